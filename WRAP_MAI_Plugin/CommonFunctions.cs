using System;
using System.Windows.Forms;
using Calnoren;
using Calnoren.MAITransportClasses;

namespace WRAP_MAI_Plugin
{
    internal static class CommonFunctions
    {
        internal static Calnoren.MAIDeviceList g_dev;

        internal static Calnoren.MAIDevice GetDevice(uint CardID)        
        {
            if (g_dev == null)
            {
                g_dev = Calnoren.MAI.Devices;
            }        
            Calnoren.MAIDevice device = Calnoren.MAI.GetDeviceByIndex(CardID);
            if (device == null)
            {
#if __MonoCS__
                    throw new System.Exception("Device Card ID not found.");
#else
                if (Application.CurrentCulture.Name.StartsWith("de"))
                    throw new System.Exception("Ein Gerät mit dieser Card ID ist nicht angeschlossen.");
                else
                    throw new System.Exception("Device Card ID not found.");
#endif
            }
            return device;
        }

        internal static Calnoren.MAIDevice ConnectRemoteDevice(string IPAddr, int UDPPort)
        {
            if (g_dev == null)
            {
                g_dev = Calnoren.MAI.Devices;
            }
            Calnoren.MAIDevice device = Calnoren.MAI.Devices.ConnectRemoteDevice(System.Net.IPAddress.Parse(IPAddr), UDPPort, false);
            if (device == null)
            {
#if __MonoCS__
                    throw new System.Exception("Device at " + IPAddr + "  not found.");
#else
                if (Application.CurrentCulture.Name.StartsWith("de"))
                    throw new System.Exception("Gerät nicht auf " + IPAddr + "  gefunden.");
                else
                    throw new System.Exception("Device at " + IPAddr + "  not found.");
#endif
            }
            return device;
        }

        internal static uint ConnectRemoteDevices()
        {
            return Calnoren.MAI.Devices.ConnectRemoteDevices();
        }

        internal static bool GetRemoteProperties(string Settings, out string IPAddr, out int TCPPort, out int UDPPort)
        {
            IPAddr = "";
            TCPPort = -1;
            UDPPort = -1;
            if (string.IsNullOrEmpty(Settings))
                return false;
            try
            {
                return GetRemoteProperties(MAISettingsDevice.FromXML(Settings), out IPAddr, out TCPPort, out UDPPort);
            }
            catch
            { }
            try
            {
                return GetRemoteProperties(MAIPropertiesDevice.FromXML(Settings), out IPAddr, out TCPPort, out UDPPort);
            }
            catch
            { }
            return false;
        }

        internal static bool GetRemoteProperties(MAISettingsDevice Settings, out string IPAddr, out int TCPPort, out int UDPPort)
        {
            IPAddr = "";
            TCPPort = -1;
            UDPPort = -1;
            if (Settings == null)
                return false;
            IPAddr = Settings.RemoteTCPAdress;
            TCPPort = Settings.RemoteTCPPort;
            UDPPort = Settings.RemoteUDPPort;
            if (string.IsNullOrEmpty(Settings.RemoteTCPAdress))
                return false;
            if (Settings.RemoteTCPPort < 0)
                return false;
            if (Settings.RemoteUDPPort < 0)
                return false;
            return true;
        }

        internal static bool GetRemoteProperties(MAIPropertiesDevice Settings, out string IPAddr, out int TCPPort, out int UDPPort)
        {
            IPAddr = "";
            TCPPort = -1;
            UDPPort = -1;
            if (Settings == null)
                return false;
            IPAddr = Settings.RemoteTCPAdress;
            TCPPort = Settings.RemoteTCPPort;
            UDPPort = Settings.RemoteUDPPort;
            if (string.IsNullOrEmpty(Settings.RemoteTCPAdress))
                return false;
            if (Settings.RemoteTCPPort < 0)
                return false;
            if (Settings.RemoteUDPPort < 0)
                return false;
            return true;
        }
    }
}
