/*
 * Listens on a serial port for barcode scanner input and raises SendScannedBarcode with each chunk
 * of text read, with carriage returns removed. StartComPortListener checks that the port exists
 * and tears down any earlier connection. It then opens the port on a background task and attaches
 * the data handler, and StopComPortListener reverses these steps. When AutoConnectionEnabled is
 * set, a three-second timer reopens a port that is set but closed.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Timers;
using System.IO.Ports;
using Telbebex.DeviceService.Helpers;

namespace Telbebex.DeviceService
{
    public class COMScannerService : IDisposable
    {
        /// <summary>
        /// Static, so reads are serialized across every instance of the service, not just this one.
        /// </summary>
        private static readonly object locker = new object();
        private SerialPort serialPort = null;
        private CancellationTokenSource tokenSource = null;
        private CancellationToken token;
        private readonly System.Timers.Timer autoConnectTimer;

        public COMScannerService()
        {
            autoConnectTimer = new System.Timers.Timer(3000);
            autoConnectTimer.Elapsed += AutoConnect;
        }

        public event EventHandler<string> SendScannedBarcode;

        public bool AutoConnectionEnabled { get; set; }

        public void StartComPortListener(string portName)
        {
            if (!DeviceHelper.CheckSerialPort(portName))
            {
                throw new ArgumentException("Non-existent serial port!!! There are " +
                    string.Join(",", DeviceHelper.GetSerialPorts()) + " serial ports.");
            }

            // Disposes any earlier port and stops the timer, so a repeated start never leaves two
            // ports feeding DataReceived.
            StopComPortListener();

            tokenSource = new CancellationTokenSource();
            token = tokenSource.Token;
            // Errors while opening are swallowed, so the caller sees no failure; serialPort can
            // stay set but closed, which AutoConnect later retries.
            Task.Run(() =>
            {
                try
                {
                    serialPort = new SerialPort(portName)
                    {
                        ReadTimeout = 1000,
                        WriteTimeout = 500,
                    };

                    serialPort.Open();
                    serialPort.DataReceived += DataReceived;
                }
                catch { }
            }, token);

            // The timer must be restarted here because StopComPortListener above always stops it.
            if (AutoConnectionEnabled && !autoConnectTimer.Enabled) autoConnectTimer.Start();
        }

        public void StopComPortListener()
        {
            if (tokenSource != null) tokenSource.Cancel();
            if (autoConnectTimer.Enabled) autoConnectTimer.Stop();

            if (serialPort != null)
            {
                if (serialPort.IsOpen) serialPort.Close();
                serialPort.DataReceived -= DataReceived;
                serialPort.Dispose();
                serialPort = null;
            }
        }

        public void Dispose()
        {
            this.StopComPortListener();
            autoConnectTimer.Dispose();
        }


        private void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string receivedData = string.Empty;

            SerialPort port = serialPort;
            if (port != null && port.IsOpen)
            {
                lock (locker)
                {
                    try
                    {
                        receivedData = serialPort.ReadExisting();

                        if ((!string.IsNullOrEmpty(receivedData)) && (SendScannedBarcode != null))
                        {
                            // Each event passes whatever ReadExisting returned, e.g. "12345\r"
                            // becomes "12345".
                            SendScannedBarcode(this, receivedData.Replace("\r", ""));
                        }
                    }
                    catch (Exception)
                    {
                        receivedData = string.Empty; // reset errors
                    }
                }
            }
        }

        private void AutoConnect(Object sender, ElapsedEventArgs e)
        {
            // Reopens under the same port name, again through the existence check.
            if ((serialPort != null) && !serialPort.IsOpen) StartComPortListener(serialPort.PortName);
        }
    }
}
