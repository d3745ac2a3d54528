/*
 * Tests licence handling. ProtectiveService runs with a network that always reports a connection,
 * a crypto service answering null, and an activation service returning a fixed response. After its
 * licence check, a settings view model must stay locked on the licence section. The licensing page
 * must check the key's length before calling activation at all, and a refused activation must
 * leave the licence inactive.
 */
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
        /// <summary>
        /// Lists Company before License, so the test shows that an inactive licence selects the
        /// licence section even though it is not first. NavigateTo returns a plain Border so
        /// navigation succeeds under the headless platform.
        /// </summary>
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

        /// <summary>
        /// The network answers only CheckConnectionAsync with true. The activation service returns
        /// the same answer to every call.
        /// </summary>
        private static ProtectiveService CreateGuard(TestEnvironment env, IActivationResponse answer) => new(env.Settings,
            Fake<INetworkService>.Create((m, a) => m.Name == nameof(INetworkService.CheckConnectionAsync) ? Task.FromResult(true) : null),
            Fake<ICryptoService>.Create((m, a) => null),
            Fake<IActivationService>.Create((m, a) => Task.FromResult(answer)), env.Events);

        [AvaloniaFact]
        public async Task Without_activation_the_licence_is_inactive_and_a_refused_status_keeps_settings_on_the_licence_section()
        {
            using var env = new TestEnvironment();
            // The HTTP status is OK and the expiration is a year ahead, yet the InvalidUserAgent
            // error type alone must make the check fail.
            var refusal = new ActivationResponse(env.Translation) { StatusCode = HttpStatusCode.OK, ErrorType = EActivationErrors.InvalidUserAgent, ExpirationDate = DateTime.Today.AddYears(1).ToString() };
            var guard = CreateGuard(env, refusal);

            Assert.False(await guard.CheckLicenseAsync());
            // Built after the check, so it reads the resulting inactive state: the menu is
            // disabled and the licence section is selected.
            var settings = new SettingsViewModel(env);
            Assert.False(settings.SettingsMenuIsEnabled);
            Assert.Contains(ESettingsParameters.License, settings.SelectedSection.SectionType);
        }

        private class LicensingViewModel : AbstractLicensingViewModel
        {
            public LicensingViewModel(TestEnvironment env, IActivationService activation)
                : base(env.Settings, env.Logger, env.Validation, env.Translation, env.Events, env.Configuration, activation)
            {
            }
        }

        [AvaloniaFact]
        public async Task Licensing_page_sends_only_a_key_of_twelve_characters_and_a_refusal_keeps_the_licence_inactive()
        {
            using var env = new TestEnvironment();
            int sent = 0;
            var refusal = new ActivationResponse(env.Translation) { StatusCode = HttpStatusCode.OK, ErrorType = EActivationErrors.InvalidUserAgent, Message = "msgInvalidLicenseKey" };
            // sent counts every call to the activation service.
            var page = new LicensingViewModel(env, Fake<IActivationService>.Create((m, a) => { sent++; return Task.FromResult<IActivationResponse>(refusal); }));

            // Three characters are rejected before any call, and the localized invalid-key message
            // is set at once.
            page.LicenseCode = "ABC";
            ((System.Windows.Input.ICommand)page.ActivateCommand).Execute(null);
            Assert.Equal(0, sent);
            Assert.Equal(env.Translation.LocalizeInterface("msgInvalidLicenseKey"), page.Status);

            // 14 characters with the dashes, 12 without, so the dashes are not counted and the key
            // is sent.
            page.LicenseCode = "ABCD-EFGH-1234";
            // Clearing the status lets the loop detect the asynchronous answer, polling up to 100
            // × 20 ms.
            page.Status = string.Empty;
            ((System.Windows.Input.ICommand)page.ActivateCommand).Execute(null);
            for (int i = 0; i < 100 && page.Status == string.Empty; i++)
                await Task.Delay(20);
            Assert.Equal(1, sent);
            Assert.False(env.Settings.IsActiveLicense);
        }
    }
}
