using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.ViewModels.Settings;
using AxisUnoUI.ViewModels.Settings;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.Navigation;
using BuildingBlocks.Services.Models;
using Splat;
using System.Collections.Generic;

namespace AxisUnoUI.ViewModels
{
    /// <summary>
    /// Settings screen, whose pages are this program's settings view models: company, devices, licensing,
    /// additional, document appearance and help.
    /// </summary>
    public class SettingsViewModel : AbstractSettingsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        public SettingsViewModel() : base(
            Locator.Current.GetRequiredService<ISettingsService>(),
            Locator.Current.GetRequiredService<ILoggerService>(),
            Locator.Current.GetRequiredService<IValidationService>(),
            Locator.Current.GetRequiredService<ITranslationService>(),
            Locator.Current.GetRequiredService<IEventsAggregator>(),
            Locator.Current.GetRequiredService<IAvaloniaNavigationService>())
        {
        }

        /// <summary>
        /// Each section pairs the settings parameters it covers with a translation key and the full
        /// type name of its page's view model.
        /// </summary>
        protected override List<SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>> InitSections() => new()
        {
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters> { ESettingsParameters.strCompany }, new KeyValueModel { Key = "strCompany", Value = typeof(CompanySettingsViewModel).FullName! }),
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters> { ESettingsParameters.strPrinter, ESettingsParameters.strServices, ESettingsParameters.strScales, ESettingsParameters.strReader, ESettingsParameters.strDisplay }, new KeyValueModel { Key = "strDevices", Value = typeof(DeviceSettingsViewModel).FullName! }),
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters> { ESettingsParameters.strLicenseCheck }, new KeyValueModel { Key = "strLicensing", Value = typeof(LicensingViewModel).FullName! }),
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters> { ESettingsParameters.strDrawers, ESettingsParameters.strRounding }, new KeyValueModel { Key = "strAdditional", Value = typeof(AdditionalSettingsViewModel).FullName! }),
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters>(), new KeyValueModel { Key = "strDocument", Value = typeof(DocumentAppearanceSettingsViewModel).FullName! }),
            new SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>(new List<ESettingsParameters>(), new KeyValueModel { Key = "strHelp", Value = typeof(HelpViewModel).FullName! })
        };
    }
}
