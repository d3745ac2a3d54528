/*
 * Draws a ring as 360 one-degree wedge paths whose opacity falls from full to nearly clear, giving
 * a fading gradient circle with text centred in it. The static constructor sets a default template
 * holding a square canvas sized from LargeRadius and a text block bound to InnerText.
 * OnApplyTemplate finds that canvas and passes it, with the current fill, radius and thickness, to
 * CreateLoadAnimation, which adds the wedges as canvas children. The properties are read when the
 * template is applied, and nothing here redraws the wedges if they change later.
 */
using System;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;

namespace AvaloniaControls11.Controls.Loaders
{
    public class GradientCircle : TemplatedControl
    {
        /// <summary>
        /// A null value is allowed and is drawn as blue.
        /// </summary>
        public static readonly StyledProperty<Color?> CircleFillProperty = AvaloniaProperty.Register<GradientCircle, Color?>(
        nameof(CircleFill), Colors.Blue);

        public Color? CircleFill
        {
            get { return GetValue(CircleFillProperty); }
            set { SetValue(CircleFillProperty, value); }
        }

        /// <summary>
        /// Outer radius of the ring; the template also sizes the canvas to twice this value.
        /// </summary>
        public static readonly StyledProperty<double> LargeRadiusProperty = AvaloniaProperty.Register<GradientCircle, double>(
        nameof(LargeRadius), 70);

        public double LargeRadius
        {
            get { return GetValue(LargeRadiusProperty); }
            set { SetValue(LargeRadiusProperty, value); }
        }



        /// <summary>
        /// Width of the ring band; if it is larger than LargeRadius, nothing is drawn.
        /// </summary>
        public static readonly StyledProperty<double> CircleThicknessProperty = AvaloniaProperty.Register<GradientCircle, double>(
        nameof(CircleThickness), 7);

        public double CircleThickness
        {
            get { return GetValue(CircleThicknessProperty); }
            set { SetValue(CircleThicknessProperty, value); }
        }



        public static readonly StyledProperty<string> InnerTextProperty = AvaloniaProperty.Register<GradientCircle, string>(
        nameof(InnerText));

        public string InnerText
        {
            get { return GetValue(InnerTextProperty); }
            set { SetValue(InnerTextProperty, value); }
        }




        static GradientCircle()
        {
            // The template: the "mainCanvas" part, sized to the ring, with InnerText centred on it.
            TemplateProperty.OverrideDefaultValue<GradientCircle>(new FuncControlTemplate<GradientCircle>((circle, scope) =>
            {
                // A side of exactly 2 × LargeRadius makes the ring fit edge to edge, which the
                // size check in CreateLoadAnimation accepts.
                var canvas = new Canvas { Name = "mainCanvas", Width = circle.LargeRadius * 2, Height = circle.LargeRadius * 2 }.RegisterInNameScope(scope);
                var text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, [!TextBlock.TextProperty] = new TemplateBinding(InnerTextProperty) };
                return new Grid { Children = { canvas, text } };
            }));
        }

        public GradientCircle() : base()
        {
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            CreateLoadAnimation(e.NameScope.Find<Canvas>("mainCanvas"), CircleFill, LargeRadius, CircleThickness);
        }

        private static void CreateLoadAnimation(Panel mainPanel, Color? fill = null, double largeRadius = 70, double circleThikness = 7)
        {
            // A canvas with no explicit width reports NaN, so there is no size to centre the ring
            // in and nothing is drawn.
            if (double.IsNaN(mainPanel.Width))
            {
                return;
            }

            // The ring must fit inside the panel, and the inner radius (largeRadius − thickness)
            // must not be negative.
            if (mainPanel.Width / 2 < largeRadius || mainPanel.Height / 2 < largeRadius || circleThikness > largeRadius)
            {
                return;
            }


            // Top-left corner of the ring's bounding square, centring it in the panel; for width
            // 140 and radius 70, topX is 0.
            double topX = mainPanel.Width / 2 - largeRadius;
            double topY = mainPanel.Height / 2 - largeRadius;

            for (double i = 0; i < 360; i++)
            {

                // Wedge 0 is fully opaque and wedge 359 has opacity 1/360, so the fade runs
                // clockwise from the top.
                double opacity = 1 - (i / 360);
                double red = largeRadius;
                double rsmall = largeRadius - circleThikness;

                // Angles run clockwise from 12 o'clock: x uses sin and y uses 1 − cos, so i = 0
                // gives the top-centre point. The inner circle is shifted by the thickness so it
                // shares the outer circle's centre.
                double lsx = topX + circleThikness + rsmall * (1 + Math.Sin(i * Math.PI / 180)); //left small x
                double lsy = topY + circleThikness + rsmall * (1 - Math.Cos(i * Math.PI / 180)); //left small y

                double lbx = topX + red * (1 + Math.Sin(i * Math.PI / 180));  //left big x
                double lby = topY + red * (1 - Math.Cos(i * Math.PI / 180));  //left big y

                // The wedge ends one degree after it starts, so consecutive wedges meet without
                // gaps.
                double rcur = i + 1;
                double rbx = topX + red * (1 + Math.Sin(rcur * Math.PI / 180));  //right big x
                double rby = topY + red * (1 - Math.Cos(rcur * Math.PI / 180));  //right big y

                double rsx = topX + circleThikness + rsmall * (1 + Math.Sin(rcur * Math.PI / 180)); //right small x
                double rsy = topY + circleThikness + rsmall * (1 - Math.Cos(rcur * Math.PI / 180)); //right small y


                // Outline of one wedge, starting on the inner circle: out to the outer circle, one
                // degree clockwise along it, back in, then counter-clockwise along the inner
                // circle to the start.
                PathSegments segments = new PathSegments
                {
                new LineSegment { Point = new Point(lbx,lby) },
                new ArcSegment { Size = new Size(red,red),Point = new Point(rbx, rby), SweepDirection = SweepDirection.Clockwise, IsLargeArc = false },
                new LineSegment { Point = new Point(rsx,rsy) },
                new ArcSegment { Size = new Size(rsmall,rsmall),Point = new Point(lsx, lsy), SweepDirection = SweepDirection.CounterClockwise, IsLargeArc = false }
                };
                var pathFigure = new PathFigure { StartPoint = new Point(lsx, lsy), IsClosed = true, Segments = segments };

                var pathFigures = new PathFigures
                {
                    pathFigure
                };

                var color = fill ?? Colors.Blue;
                var greoUnit = new PathGeometry { Figures = pathFigures };

                // Each wedge gets its own brush, so each can carry its own opacity.
                var path = new Path { Fill = new SolidColorBrush(color, opacity), Data = greoUnit };

                mainPanel.Children.Add(path);
            }
        }
    }
}
