/*
 * Builds the print view's item templates in code rather than XAML. Each template makes a grid with
 * an image in column 0, bound to ImagePath through the BitmapAsset converter, and a caption in
 * column 1, bound to LocalizeKey. The example variant adds a second row bound to AdditionalData
 * and registers that text block by name. InitializeComponent looks up the named parts only after
 * BuildLayout has run.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Extensions;

namespace AvaloniaControls11.Controls.PrintForm
{
	public partial class PrintView : UserControl
	{
		/// <summary>
		/// Stays null if FindControl finds no ItemsControl with this name.
		/// </summary>
		private ItemsControl? PART_PagesList;
		private ScrollViewer? PART_PagesContainer;

		/// <summary>
		/// The view has no XAML: its layout is built in code (PrintView.Layout).
		/// </summary>
		private void InitializeComponent()
		{
			BuildLayout();
			PART_PagesList = this.FindControl<ItemsControl>("PART_PagesList");
			PART_PagesContainer = this.FindControl<ScrollViewer>("PART_PagesContainer");
		}

		private IDataTemplate CreateItemTemplate()
		{
			return new FuncDataTemplate<object>((item, scope) =>
			{
				var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };

				grid.Children.Add(this.CreateItemImage(1));

				var caption = new AxisTextBlock();
				Grid.SetColumn(caption, 1);
				caption.Bind(AxisTextBlock.LocalizeTextKeyProperty, new Binding("LocalizeKey"));
				grid.Children.Add(caption);

				return grid;
			});
		}

		private IDataTemplate CreatePageFormatTemplate()
		{
			// Binds Text straight to LocalizeKey, so the key's value is shown as is, while the
			// document version template binds it to AxisTextBlock.LocalizeTextKeyProperty instead.
			return this.CreateItemWithExampleTemplate(TextBlock.TextProperty, "PART_PageFormatExample");
		}

		private IDataTemplate CreateDocumentVersionTemplate()
		{
			return this.CreateItemWithExampleTemplate(AxisTextBlock.LocalizeTextKeyProperty, "PART_DocumentVersionExample");
		}

		private IDataTemplate CreateItemWithExampleTemplate(AvaloniaProperty captionProperty, string exampleName)
		{
			return new FuncDataTemplate<object>((item, scope) =>
			{
				var grid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitions("Auto,*"),
					RowDefinitions = new RowDefinitions("Auto,Auto")
				};

				grid.Children.Add(this.CreateItemImage(2));

				var caption = new AxisTextBlock();
				Grid.SetColumn(caption, 1);
				Grid.SetRow(caption, 0);
				caption.Bind(captionProperty, new Binding("LocalizeKey"));
				grid.Children.Add(caption);

				var example = new TextBlock { Name = exampleName };
				Grid.SetColumn(example, 1);
				Grid.SetRow(example, 1);
				// Makes the example findable by name within each generated item. This is skipped
				// when no name scope is passed.
				scope?.Register(exampleName, example);
				example.Bind(TextBlock.TextProperty, new Binding("AdditionalData"));
				grid.Children.Add(example);

				return grid;
			});
		}

		private Image CreateItemImage(int rowSpan)
		{
			var image = new Image();
			Grid.SetColumn(image, 0);
			// With 1 the image keeps the default single row. With 2 it spans both the caption and
			// example rows.
			if (rowSpan > 1)
			{
				Grid.SetRow(image, 0);
				Grid.SetRowSpan(image, rowSpan);
			}

			var source = new Binding("ImagePath")
			{
				Converter = this.FindResource("BitmapAsset") as IValueConverter
			};
			image.Bind(Image.SourceProperty, source);

			return image;
		}
	}
}
