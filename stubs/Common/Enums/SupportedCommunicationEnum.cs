// Stands in for the connection-type enum of the device-common library. Every name a device catalogue,
// a settings screen or a communicator uses is a member. Names of one kind of link share one value
// (Serial/Com/COM/USB, Lan/LAN/Ethernet/LanTcp, WiFi/Wi_Fi/WlanTcp, and a communicator's own name
// with the protocol name it is opened for), so the catalogue of each device and the code that
// opens the link look up the same entry.
namespace Common.Enums
{
    /// <summary>
    /// Kinds of connection to a device.
    /// </summary>
    public enum SupportedCommunicationEnum
    {
        Serial = 0,
        Com = Serial,
        COM = Serial,
        USB = Serial,
        ComPort = 1,
        USBBridge = 2,
        MCR = 3,
        Bluetooth = 4,
        Lan = 5,
        LAN = Lan,
        Ethernet = Lan,
        LanTcp = Lan,
        WiFi = 6,
        Wi_Fi = WiFi,
        WlanTcp = WiFi,
        Wi_Fi_LAN = 7,
        BluetoothHTML = 8,
        UdpNetwork = 9,
        TCP = 10,
        LPT = 11,
        GSM = 12,
        ECR = 13,
        Service_ECR = ECR,
        ExternDLL = 14,
        Service_DLL = ExternDLL,
        HTTPConnector = 15,
        Http = HTTPConnector,
        SystemDriver = 16,
        PRINTER_SYSTEM_DRIVER = SystemDriver
    }
}
