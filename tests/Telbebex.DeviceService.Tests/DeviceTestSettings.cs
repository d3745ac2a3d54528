using System;
using System.Collections.Generic;
using System.IO;
using Common.Helpers;
using Telbebex.CommonLibrary.Enums;
using Telbebex.DeviceService.Helpers;
using Telbebex.DeviceService.Interfaces;
using Xunit;

namespace Telbebex.DeviceService.Tests
{
    /// <summary>
    /// Device settings as the settings screens store them.
    /// </summary>
    internal class DeviceTestSettings : IDeviceSettings
    {
        /// <summary>
        /// Manufacturer and ModelType are left null; each test sets them to pick the device
        /// implementation.
        /// </summary>
        public override string Manufacturer { get; set; }
        public override string ModelType { get; set; }
        public override string ModelName { get; set; } = string.Empty;
        /// <summary>
        /// LAN on loopback is the default link, so a test only overrides Protocol when a device
        /// needs another one.
        /// </summary>
        public override string Protocol { get; set; } = "LAN";
        public override string SerialPort { get; set; } = string.Empty;
        public override string BaudRate { get; set; } = string.Empty;
        public override string IPAddress { get; set; } = "127.0.0.1";
        public override string IPPort { get; set; } = string.Empty;
        public override string? Login { get; set; }
        public override string? Password { get; set; }
        public override string? OperatorCode { get; set; }
    }

    /// <summary>
    /// Tests on the stand-in devices share their journal folder, so they run one after another,
    /// each on a fresh folder.
    /// </summary>
    [CollectionDefinition("Stand-in devices", DisableParallelization = true)]
    public class StandInDevicesCollection
    {
    }

    public abstract class StandInDeviceTests : IDisposable
    {
        protected StandInDeviceTests()
        {
            // DeviceJournal.Folder is static, which is why the collection runs serially; xUnit
            // builds a new test-class instance per test, so each test gets its own folder named by
            // a hyphen-free GUID.
            DeviceJournal.Folder = Path.Combine(Path.GetTempPath(), "device-tests-" + Guid.NewGuid().ToString("N"));
            // These names appear on printed documents, e.g. a cash payment of 10 prints as "CASH
            // 10.00".
            PaymentTypesHelper.Initialize(new PaymentNames());
        }

        public void Dispose()
        {
            // A test that printed nothing may leave no folder, so the existence check keeps Delete
            // from throwing; Delete is recursive to remove the device subfolders too.
            if (Directory.Exists(DeviceJournal.Folder))
            {
                Directory.Delete(DeviceJournal.Folder, true);
            }
        }

        private class PaymentNames : IPaymentTypesProvider
        {
            public Dictionary<EPaymentTypes, string> GetPaymentTypes() => new Dictionary<EPaymentTypes, string>
            {
                { EPaymentTypes.Cash, "CASH" },
                { EPaymentTypes.Card, "CARD" },
            };
        }
    }
}
