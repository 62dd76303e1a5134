using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

namespace Calnoren
{
    public partial class MAIDeviceList
    {
        /// <summary>
        /// Builds a managed MAIDevice for every device instance of the device pool.
        /// </summary>
        /// <returns>new list of the devices of the pool</returns>
        internal static List<MAIDevice> GetUnmanagedDevices()
        {
            List<MAIDevice> tmpList = new List<MAIDevice>();
            IDevicePool tmpPool = MAI.getDevicePool(true);

            int tmpCount = tmpPool.Count();
            for (int i = 0; i < tmpCount; i++)
            {
                tmpList.Add(new MAIDevice((UInt32)i));
            }
            return tmpList;
        }

        /// <summary>
        /// Gets the messages of the devices the pool could not create
        /// </summary>
        /// <returns>one message per uninitialized device</returns>
        internal static unsafe List<string> GetDeviceCreationErrorMessages()
        {
            List<string> tmpMessages = new List<string>();
            IDevicePool tmpPool = MAI.getDevicePool(true);
            sbyte* tmpText = stackalloc sbyte[1024];

            int tmpCount = tmpPool.GetNumberOfUninitializedDevices();
            for (uint i = 0; i < tmpCount; i++)
            {
                tmpText[0] = 0;
                tmpPool.GetDeviceCreationErrorMessage(i, tmpText, 1024);
                tmpMessages.Add(Marshal.PtrToStringAnsi((IntPtr)tmpText));
            }
            return tmpMessages;
        }

        /// <summary>
        /// Connects the remote device at the given address and adds it to the device list.
        /// </summary>
        /// <param name="AIAddress">IPv4 address of the remote device</param>
        /// <param name="AIPort">port of the remote device (command and data)</param>
        /// <param name="AIShowErrormessage">true to let the device pool report a failed connection</param>
        /// <returns>the connected device, or null if none answered at that address</returns>
        public unsafe MAIDevice ConnectRemoteDevice(IPAddress AIAddress, int AIPort, bool AIShowErrormessage)
        {
            string tmpHost = AIAddress.ToString();
            bool tmpIsNew = false;
            IntPtr tmpHostname = Marshal.StringToHGlobalAnsi(tmpHost);
            try
            {
                if (MAI.getDevicePool(true).RemoteDeviceConnect((sbyte*)tmpHostname, AIPort, AIPort, &tmpIsNew, AIShowErrormessage) != 0)
                {
                    return null;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(tmpHostname);
            }

            foreach (MAIDevice tmpDevice in GetDevices())
            {
                if (tmpDevice.Info.RemoteTCPAddress == tmpHost)
                {
                    return tmpDevice;
                }
            }
            return null;
        }
    }
}
