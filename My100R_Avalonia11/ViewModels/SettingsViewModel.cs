/*
 * Builds the settings view model. It resolves six services from Splat's current locator and
 * declares the settings sections, each tying a list of settings parameters to a key and the full
 * type name of that section's view model.
 */
using AxisInfrastructure.ViewModels.Settings;
using AxisInfrastructure.Enums;
using BuildingBlocks.Services.GlobalEvents;
using BuildingBlocks.Services.Logger;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using BuildingBlocks.Services.Validation;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.Navigation;
using System.Collections.Generic;
using AxisInfrastructure.Models;
using Avalonia.Controls;
using My100R_Avalonia11.ViewModels.Settings;

namespace My100R_Avalonia11.ViewModels
{
    public class SettingsViewModel : AbstractSettingsViewModel
    {
        /// <summary>
        /// Lookups run on each construction, in the base constructor's parameter order.
        /// </summary>
        public SettingsViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ILoggerService>(), 
            Splat.Locator.Current.GetRequiredService<IValidationService>(), 
            Splat.Locator.Current.GetRequiredService<ITranslationService>(), 
            Splat.Locator.Current.GetRequiredService<IEventsAggregator>(), 
            Splat.Locator.Current.GetRequiredService<IAvaloniaNavigationService>())
        {
        }

        /// <summary>
        /// Returns six sections in this order, building a new list on every call. Each section
        /// pairs a list of ESettingsParameters with a KeyValueModel whose Key is a name string and
        /// whose Value is a view model's full type name. For example, the devices section groups
        /// printer, services, scales, reader and display under strDevices and
        /// DeviceSettingsViewModel. The document and help sections pass empty parameter lists, so
        /// they are tied to no parameter. A new section needs its own entry here.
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
