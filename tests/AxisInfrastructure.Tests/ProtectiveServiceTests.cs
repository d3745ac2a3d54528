using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using AxisInfrastructure.Enums;
using AxisInfrastructure.Models;
using AxisInfrastructure.Services.Protective;
using AxisInfrastructure.ViewModels.Settings;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Activation;
using BuildingBlocks.Services.Crypto;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Services.Network;
using Infrastructure.Models.BaseModels;
using Infrastructure.Services.Activation;
using Infrastructure.Services.Navigation;
using Xunit;

namespace AxisInfrastructure.Tests
{
    public class ProtectiveServiceTests
    {
        private class SettingsViewModel : AbstractSettingsViewModel
        {
            public SettingsViewModel(TestEnvironment env)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events,
                      Fake<IAvaloniaNavigationService>.Create((m, a) => m.Name == "NavigateTo" ? new Border() : null))
            {
            }

            protected override List<SettingsSectionModel<IList<ESettingsParameters>, IKeyValue>> InitSections() => new()
            {
                new(new List<ESettingsParameters> { ESettingsParameters.Company }, new KeyValueModel("strCompany", "CompanySettingsViewModel")),
                new(new List<ESettingsParameters> { ESettingsParameters.License }, new KeyValueModel("strLicense", "LicensingViewModel")),
            };
        }

        private static ProtectiveService CreateGuard(TestEnvironment env, IActivationResponse answer) => new(env.Settings,
            Fake<INetworkService>.Create((m, a) => m.Name == nameof(INetworkService.CheckConnectionAsync) ? Task.FromResult(true) : null),
            Fake<ICryptoService>.Create((m, a) => null),
            Fake<IActivationService>.Create((m, a) => Task.FromResult(answer)), env.Events);

        [AvaloniaFact]
        public async Task Without_activation_the_licence_is_inactive_and_a_refused_key_keeps_settings_on_the_licence_section()
        {
            using var env = new TestEnvironment();
            var refusal = new ActivationResponse(env.Translation) { StatusCode = HttpStatusCode.OK, ErrorType = EActivationErrors.InvalidUserAgent, ExpirationDate = DateTime.Today.AddYears(1).ToString() };
            var guard = CreateGuard(env, refusal);

            Assert.False(await guard.CheckLicenseAsync());
            var settings = new SettingsViewModel(env);
            Assert.False(settings.SettingsMenuIsEnabled);
            Assert.Contains(ESettingsParameters.License, settings.SelectedSection.SectionType);

            Assert.False(await guard.ActivateAsync("ABCD-EFGH-1234"));
            Assert.False(env.Settings.IsActiveLicense);
            Assert.False(settings.SettingsMenuIsEnabled);
            Assert.Contains(ESettingsParameters.License, settings.SelectedSection.SectionType);
        }

        [AvaloniaFact]
        public async Task A_key_of_the_wrong_length_is_not_sent()
        {
            using var env = new TestEnvironment();
            bool sent = false;
            var guard = new ProtectiveService(env.Settings,
                Fake<INetworkService>.Create((m, a) => Task.FromResult(true)),
                Fake<ICryptoService>.Create((m, a) => null),
                Fake<IActivationService>.Create((m, a) => { sent = true; return Task.FromResult<IActivationResponse>(null); }), env.Events);

            Assert.False(await guard.ActivateAsync("ABC"));
            Assert.False(sent);
        }
    }
}
