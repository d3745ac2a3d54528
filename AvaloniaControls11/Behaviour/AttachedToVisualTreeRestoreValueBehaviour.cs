namespace AvaloniaControls11.Behaviour
{
    /// <summary>
    /// Keeps a slider's value over detaching: the value it had when it left the visual tree is set
    /// again when it comes back, so the slider's range limits do not overwrite the bound value.
    /// </summary>
    public class AttachedToVisualTreeRestoreValueBehaviour : Avalonia.Xaml.Interactivity.Behavior<Slider>
    {
        private double? storedValue;

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.AttachedToVisualTree += Slider_AttachedToVisualTree;
                AssociatedObject.DetachedFromVisualTree += Slider_DetachedFromVisualTree;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.AttachedToVisualTree -= Slider_AttachedToVisualTree;
                AssociatedObject.DetachedFromVisualTree -= Slider_DetachedFromVisualTree;
            }
            base.OnDetaching();
        }

        private void Slider_DetachedFromVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
            => storedValue = AssociatedObject?.Value;

        private void Slider_AttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
        {
            if (AssociatedObject != null && storedValue.HasValue)
            {
                AssociatedObject.Value = storedValue.Value;
            }
        }
    }
}
