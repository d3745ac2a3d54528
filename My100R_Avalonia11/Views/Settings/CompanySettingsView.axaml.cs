using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using AxisInfrastructure.ViewHelpers;
using My100R_Avalonia11.ViewModels.Settings;
using Infrastructure.Extensions;
using Splat;

namespace My100R_Avalonia11.Views.Settings;

public class CompanySettingsView : UserControl
{
    /// <summary>
    /// Конструктор UserControl окна "Настройки компании".
    /// </summary>
    public CompanySettingsView()
    {
        // Set before the XAML loads, because the MaxLength and InputDataChecker bindings are
        // OneTime and read this object only once.
        CompanyFieldsData = new CompanyFields();
        InitializeComponent();
        DataContext = Locator.Current.GetRequiredService<CompanySettingsViewModel>();
    }

    /// <summary>
    /// Хранение данных о требованиях к полям компании.
    /// </summary>
    public CompanyFields CompanyFieldsData { get; }
    
    public void InitializeComponent(bool loadXaml = true) {
        if (loadXaml) AvaloniaXamlLoader.Load(this);
    }
}
