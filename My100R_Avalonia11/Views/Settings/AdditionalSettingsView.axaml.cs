/*
 * Shows a settings view whose data context is a view model resolved from the Splat locator, and
 * refreshes that model's operator code each time the view is attached to the visual tree.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AvaloniaControls11.Controls.Buttons;
using Infrastructure.Extensions;
using My100R_Avalonia11.ViewModels.Settings;
using AxisInfrastructure.ViewHelpers;

namespace My100R_Avalonia11.Views.Settings;

public class AdditionalSettingsView : UserControl
{
    private readonly AdditionalSettingsViewModel dataContext;
    internal ExecutionButton backupButton;

    public SettingFields SettingFieldsData { get; }
    
    public AdditionalSettingsView()
    {
        SettingFieldsData = new SettingFields();
        InitializeComponent();
        dataContext = Splat.Locator.Current.GetRequiredService<AdditionalSettingsViewModel>();
        DataContext = dataContext;
    }

    protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
    {
        // Runs on every attach, so the operator code is refreshed again whenever the view is
        // re-added.
        dataContext.UpdateOperatorCode();
        base.OnAttachedToVisualTree(e);
    }

    /// <summary>
    /// When loadXaml is false the markup is not loaded, yet backupButton is still looked up by name
    /// and stays null if no such control exists.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }

        backupButton = this.FindControl<ExecutionButton>("backupButton");
    }
}
