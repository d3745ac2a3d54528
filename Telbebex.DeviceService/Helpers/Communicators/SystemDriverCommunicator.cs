/*
 * Implements ICommunicator for a printer reached through the operating system's driver, keyed by
 * the printer name kept in portName. Open, Close, Print and Write(byte[]) accept calls and do
 * nothing. Reading, the port-switching write and the HTTP-style write throw
 * NotImplementedException. Callers choosing this connection type can make the no-op calls but
 * never get data back.
 */
using Common.Enums;
using Common.Interfaces;
using System;
using System.Net;

namespace Telbebex.DeviceService.Helpers.Communicators
{
    public class SystemDriverCommunicator : ICommunicator
    {
        public SupportedCommunicationEnum ConnectionType { get => SupportedCommunicationEnum.PRINTER_SYSTEM_DRIVER; }
        public string portName { get; set; }
        public IPAddress remote { get; set; }
        public string terminalID { get; set; }

        /// <summary>
        /// The printer name only becomes portName; nothing is checked or opened here.
        /// </summary>
        public SystemDriverCommunicator(string PrinterName)
        {
            portName = PrinterName;
        }

        public void Open()
        {
        }
        public void Print(string PrintText)
        {
        }

        public void Write(byte[] command)
        {
        }

        public void Write(byte[] command, int staticPort)
        {
            throw new NotImplementedException();
        }

        public void Write(System.Collections.Generic.Dictionary<HttpRequestHeader, string> Headers, RequestMethodEnum requestMethod, string Route, byte[] command = null, System.Collections.Generic.List<string> CustomHeaders = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both read methods throw, so any exchange that waits for a device reply cannot run over
        /// this communicator.
        /// </summary>
        public int ReadByte()
        {
            throw new NotImplementedException();
        }

        public byte[] Read()
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
        }
    }
}
