/*
 * Checks ScanService against a Linux pseudo-terminal opened through libc. The slave device path is
 * given as the scanner port, and the test writes scanner data to the master side. The service
 * opens the port on its own, so the test polls /proc/self/fd until that device is held open before
 * writing. A missing device path shows that Start returns false and leaves no port name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using BuildingBlocks.Enums;
using BuildingBlocks.Services.Settings;
using Infrastructure.Services.Scan;
using Xunit;

namespace Infrastructure.Tests
{
    /// <summary>
    /// ScanService on a pseudo-terminal: the test writes to its master side as a scanner would.
    /// </summary>
    public class ScanServiceTests
    {
        /// <summary>
        /// These are plain libc calls. Their results are checked by hand, and the master descriptor
        /// is released with close.
        /// </summary>
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern nint write(int fd, byte[] buffer, nint count);
        [DllImport("libc", SetLastError = true)] private static extern int close(int fd);

        private static ISettingsService Settings(string port) => Fake<ISettingsService>.Create(("get_AppSettings", (_, _) =>
            new Dictionary<ESettingKeys, ISettingsElement> { { ESettingKeys.ScannerSerialPort, new SettingValue(port) } }));

        /// <summary>Whether this process holds <paramref name="device"/> open.</summary>
        private static bool IsOpen(string device) =>
            Directory.GetFiles("/proc/self/fd").Any(fd => { try { return new FileInfo(fd).LinkTarget == device; } catch (IOException) { return false; } });

        [Fact]
        public async Task ScannedCode_OnTheConfiguredPort_IsRaised()
        {
            // A pseudo-terminal must be granted and unlocked before its slave side can be opened.
            // Any failure of these three steps fails the assert.
            int master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            Assert.True(master >= 0 && grantpt(master) == 0 && unlockpt(master) == 0);
            // ptsname gives the slave device path, which becomes the port in the service settings.
            string port = Marshal.PtrToStringAnsi(ptsname(master));
            try
            {
                using var service = new ScanService(Settings(port));
                var scanned = new TaskCompletionSource<string>();
                service.SendScannedDataEvent += code => scanned.TrySetResult(code);
                // The test polls up to 100 times every 50 ms, about 5 seconds, and then waits
                // another 200 ms. This gives the service time to finish setting up the port before
                // any bytes arrive.
                for (int i = 0; i < 100 && !IsOpen(port); i++)
                    await Task.Delay(50);
                await Task.Delay(200);

                // The code ends with a carriage return, and the event delivers it without that
                // terminator.
                byte[] data = Encoding.ASCII.GetBytes("4006381333931\r");
                write(master, data, data.Length);

                Assert.Equal(port, service.PortName);
                // WhenAny with a 5 second delay bounds the wait. If the event never fires, the
                // assert fails instead of the test hanging.
                Assert.Same(scanned.Task, await Task.WhenAny(scanned.Task, Task.Delay(5000)));
                Assert.Equal("4006381333931", scanned.Task.Result);
            }
            finally
            {
                // The master is closed in finally, even when an assert throws.
                close(master);
            }
        }

        [Fact]
        public void MissingPort_IsNotListenedOn()
        {
            using var service = new ScanService(Settings("/dev/no-such-scanner"));

            // The port can't be opened, so Start returns false and PortName stays null.
            Assert.False(service.Start());
            Assert.Null(service.PortName);
        }
    }
}
