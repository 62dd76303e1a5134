/*
 * Describes the calls made into the underlying device pool. Handles are passed as IntPtr or as
 * numeric instances, strings as sbyte pointers with a length, and bool flags are marshaled as one
 * byte. Within this document, MAIDeviceList calls Init before it rebuilds its list on a USB event,
 * calls Term when it is destroyed, and uses RemoteDevicesSearchAndConnectAll to bring in devices
 * over the LAN.
 */
using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// Interface of the underlying device pool.
    /// </summary>
    internal unsafe interface IDevicePool
    {
        IntPtr Open(uint nInstance);
        int Close(IntPtr hHnd);
        int CloseByIndex(uint nInstance);
        int IsOpen(uint nInstance);
        int GetNumberOfMasterDevicesButThis(IntPtr AIMasterDevice);
        int GetNumberOfMasterDevicesButThisByIndex(uint AIMasterDevice);
        int GetNumberOfPCIMasterDevices();
        int SetDevicePoolIndex(IntPtr AIDevice);
        int Init();
        void Term();
        IntPtr Front();
        IntPtr FrontOfType(int nDeviceType);
        int Count();
        void SetGPCIFile(sbyte* AIGPCIFilePath, uint AILength);
        void SetGPCIFilePath(sbyte* AIGPCIFilePath, uint AILength);
        sbyte* GetGPCIFilePath();
        void SetLicenseFilePath(sbyte* AILicFilePath, uint AILength);
        /// <summary>
        /// U1 marshals the managed bool as a single byte, so both sides agree on a one-byte bool
        /// instead of the default four-byte form.
        /// </summary>
        void SetCreatePCIAsMemoryMapped([MarshalAs(UnmanagedType.U1)] bool AIMemoryMappedPCI);
        /// <summary>
        /// The return value is read back as a one-byte bool, matching the setter above.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetCreatePCIAsMemoryMapped();
        void SetCreatePCIDevices([MarshalAs(UnmanagedType.U1)] bool AICreate);
        void SetCreateETHDevices([MarshalAs(UnmanagedType.U1)] bool AICreate);
        void SetCreateUSBDSPDevices([MarshalAs(UnmanagedType.U1)] bool AICreate);
        void SetCreateUSBBASICDevices([MarshalAs(UnmanagedType.U1)] bool AICreate);
        void SetShowMsgBoxOnCreateError([MarshalAs(UnmanagedType.U1)] bool AINotifyCreateErrors);
        int GetNumberOfUninitializedDevices();
        int GetDeviceCreationErrorMessage(uint nNumber, sbyte* AOText, uint nTextBufferLength);
        int GetCreatePCIDevices();
        int GetCreateETHDevices();
        int GetCreateUSBDSPDevices();
        int GetCreateUSBBASICDevices();
        int GetShowMsgBoxOnCreateError();
        int GetDeviceHandles(uint* Handles, uint* iHandleCount, eMEASUREMENT_DEVICE_TYPE eDeviceType);
        int GetInternalDeviceVectorAddress(IntPtr** pVectorAddress);
        int RemoteDeviceConnect(sbyte* AIHostname, int AITCPCommandPort, int AIUDPIncomingDataPort, bool* AOIsNew, [MarshalAs(UnmanagedType.U1)] bool AIShowErrormessage);
        int RemoteDeviceDisconnect(uint nInstance);
        int RemoteDevicesSearch(int timeoutMs, int UDPPort);
        /// <summary>
        /// MAIDeviceList.ConnectRemoteDevices passes 100 ms, 42000 for both the discover and TCP
        /// ports, and -1 for the incoming UDP port, then casts the result to uint as the number of
        /// devices found.
        /// </summary>
        int RemoteDevicesSearchAndConnectAll(int timeoutMs, int UDPDiscoverPort, int TCP_PortNr, int UDP_IN_PortNr);
        int GetMAIServer(int nIndex, sbyte* sIPv4Address, int nBufferSize);
        int RemoteDeviceGetIPFromPoolHandle(uint nInstance, sbyte* sIPv4Address, int nBuffersize, uint* nTCPPort, int* nUDPPort);
    }
}
