using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Management;
using System.Xml.Schema;

/// <summary>
/// Non channel related unmanaged buffer data callback
/// </summary>
/// <param name="AIData">pointer to current fetched buffer last known position</param>
/// <param name="AILength">number of bytes to be requested in byte count</param>
unsafe internal delegate void UnmanagedBufferProcessorDelegate(Byte* AIData, Int32 AILength);

namespace Calnoren
{
    /// <summary>
    /// Non channel related stream buffer data callback (only with equal lengths)
    /// </summary>
    /// <param name="AIData">pointer to buffer start</param>
    /// <param name="AILength">length of data to be transferred</param>
    unsafe internal delegate void AppendStreamDataDelegate(Byte* AIData, Int32 AILength);
    
    /// <summary>
    /// Convenience struct for ease of DataSinkChannel interoperation
    /// </summary>
    internal struct DataSinkChannelInfo
    {
        public String Name;
        public String Unit;
        
        public UInt32 Type;
        public UInt32 CounterMode;
        public UInt32 FParserOffset;
        public UInt32 CounterResolution;
        public UInt32 VirtualChannel;
        public UInt32 WordSizeInBytes;
        public UInt32 Gain;
        public UInt32 Oversampling;
        public Double RealtimeGain;
        public Double ICPGain;
        public UInt32 Polarity;
        public UInt32 UserScalingMode;

        public Double UserScalingFactorA;
        public Double UserScalingFactorB;
        unsafe public Byte* LastValueInBuffer;
        unsafe public Byte* LastValueInPreviewBuffer;

        public MAIMeasurementChannelBase m_Channel;

        public UInt32 HardwareChannelNumber;

        public Int32 MeasurementChannelListNumber;

        public Int32 LastCounterValueRaw;
    }

    /// <summary>
    /// MAI Device Pool Interface
    /// </summary>
    internal interface IDevicePool
    {
        /// <summary>
        /// Direct device pool objects open method to device handle, alike Close(UInt32)
        /// </summary>
        /// <param name="nInstance">unique device instance number</param>
        /// <returns>device handle (opaque pointer)</returns>
        IntPtr Open(UInt32 nInstance);
        /// <summary>
        /// Direct device pool objects close method by specific device handle, alike CloseByIndex(UInt32)
        /// </summary>
        /// <param name="hHnd">unique device handle</param>
        /// <returns>non-zero on success</returns>
        int Close(IntPtr hHnd);
        /// <summary>
        /// Direct device pool objects close method by specific device instance index, alike Close(UInt32)
        /// </summary>
        /// <param name="nInstance">unique device instance number</param>
        /// <returns>non-zero on success</returns>
        int CloseByIndex(UInt32 nInstance);
        /// <summary>
        /// Direct device pool objects query if is open method by specific device instance number
        /// </summary>
        /// <param name="nInstance">unique device instance number</param>
        /// <returns>non-zero on success</returns>
        int IsOpen(UInt32 nInstance);
        /// <summary>
        /// Direct device pool objects query method for number of device, besides a device given by device handle. 
        /// </summary>
        /// <param name="AIMasterDevice">unique device handle</param>
        /// <returns>non-zero on success</returns>
        int GetNumberOfMasterDevicesButThis(IntPtr AIMasterDevice);
        /// <summary>
        /// Direct device pool objects query method for number of device, besides a device given by device instance number.
        /// </summary>
        /// <param name="AIMasterDevice">unique device instance</param>
        /// <returns>non-zero on success</returns>
        int GetNumberOfMasterDevicesButThisByIndex(UInt32 AIMasterDevice);
        /// <summary>
        /// Direct device pool objects query method for number of pci devices known to the pool
        /// </summary>
        /// <returns>non-zero on success</returns>
        int GetNumberOfPCIMasterDevices();
        /// <summary>
        /// Convenience for setting the pool index by pool handle.
        /// </summary>
        /// <param name="AIDevice">unique device instance by handle</param>
        /// <returns>non-zero on success. This incremental counter starts at one, zero means wrong handle given when this call has been made by application</returns>
        int SetDevicePoolIndex(IntPtr AIDevice);
        /// <summary>
        /// Device pool initialization 
        /// </summary>
        /// <returns>non-zero on successful pool initialization (not all errors can be handled by this call, refer to GetNumberOfUninitializedDevices())</returns>
        int Init();
        /// <summary>
        /// Device pool termination procedure, this terminates all managed handles and tries to close them gracefully.
        /// </summary>
        void Term();
        /// <summary>
        /// Gets the foremost semi-abstract device object (base device)
        /// </summary>
        /// <remarks>please note that this device has to be casted to its particular device type before its contextual functions may be called (channel/device abstraction tree is not masked from this device object)</remarks>
        /// <returns>unmanaged device handle</returns>
        IntPtr Front();
        /// <summary>
        /// Gets the top device of the poll type chain.
        /// </summary>
        /// <param name="nDeviceType">requested device type id (unique) of MAI unmanaged eMEASUREMENT_DEVICE_TYPE</param>
        /// <returns>unmanaged device handle</returns>
        IntPtr FrontOfType(Int32 nDeviceType);
        /// <summary>
        /// of MAIDeviceList
        /// Convenience method to get the total number of devices that are known by the device pool. Suitable for an interation through the pool.
        /// </summary>
        /// <returns>non-zero on success</returns>
        int Count();
        /// <summary>
        /// Sets the path to the .gpci file to be used when the device pool is initialized (for init() and init(path) alike)
        /// </summary>
        /// <param name="AIGPCIFilePath">char* pointer string array</param>
        /// <param name="AILength">length of the allocated c-string buffer</param>
        unsafe void SetGPCIFile(SByte* AIGPCIFilePath, UInt32 AILength);
        /// <summary>
        /// Sets the path to the gpci file to be used when the device pool is initialized (for init() and init(path) alike)
        /// </summary>
        /// <param name="AIGPCIFilePath">char* pointer string array</param>
        /// <param name="AILength">length of the allocated c-string buffer</param>
        unsafe void SetGPCIFilePath(SByte* AIGPCIFilePath, UInt32 AILength);
        /// <summary>
        /// Gets the path to the gpci file to be used when the device pool is initialized (for init() and init(path) alike)
        /// </summary>
        /// <returns>char* pointer string array (but will never return null)</returns>
        unsafe SByte* GetGPCIFilePath();
        /// <summary>
        /// Sets the path to the license file to be used when the device pool is initialized (for init() and init(path) alike)
        /// </summary>
        /// <param name="AILicFilePath">char* pointer string array</param>
        /// <param name="AILength">length of the allocated c-string buffer</param>
        unsafe void SetLicenseFilePath(SByte* AILicFilePath, UInt32 AILength);
        /// <summary>
        /// Sets the request for Services to be created as memory mapped device nodes (instead of Memory Mapped IO, "native mode")
        /// </summary>
        /// <param name="AIMemoryMappedPCI">true if so</param>
        void SetCreatePCIAsMemoryMapped([MarshalAs(UnmanagedType.U1)] Boolean AIMemoryMappedPCI);
        /// <summary>
        /// Gets the request for Services to be created as memory mapped device nodes (instead of Memory Mapped IO, "native mode")
        /// </summary>
        /// <returns>true if so</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        Boolean GetCreatePCIAsMemoryMapped();
        /// <summary>
        /// Sets whether PCI devices (Services) are allowed to be instantiated on a init() call within device pool.
        /// </summary>
        /// <param name="AICreate">true if so</param>
        void SetCreatePCIDevices([MarshalAs(UnmanagedType.U1)] Boolean AICreate);
        /// <summary>
        /// Sets whether Ethernet devices are allowed to be instantiated on a init() call within device pool (Experimental, use with care, not fully implemented!)
        /// </summary>
        /// <param name="AICreate">true if so</param>
        void SetCreateETHDevices([MarshalAs(UnmanagedType.U1)] Boolean AICreate);
        /// <summary>
        /// Sets whether USB Signal Processing Engines are allowed to be instantiated on a init() call within device pool (such as RETURN!, TALON2, USB1083 and so on)
        /// </summary>
        /// <param name="AICreate">true if so</param>
        void SetCreateUSBDSPDevices([MarshalAs(UnmanagedType.U1)] Boolean AICreate);
        /// <summary>
        /// Sets whether USB Basic interface Devices are allowed to be instantiated on a init() call within device pool (such as REAPER, HAWK, EAGLE and so on)
        /// </summary>
        /// <param name="AICreate">true if so</param>
        void SetCreateUSBBASICDevices([MarshalAs(UnmanagedType.U1)] Boolean AICreate);
        /// <summary>
        /// Sets whether a callback to the application for (null) error message should be issued
        /// </summary>
        /// <param name="AINotifyCreateErrors">true if so</param>
        void SetShowMsgBoxOnCreateError([MarshalAs(UnmanagedType.U1)] Boolean AINotifyCreateErrors);
        /// <summary>
        /// Gets the number of uninitialized devices
        /// </summary>
        /// <returns>number</returns>
        int GetNumberOfUninitializedDevices();
        /// <summary>
        /// Gets the device creation error message for a given device type id
        /// </summary>
        /// <param name="nNumber">device type id of MAI unmanaged eMEASUREMENT_DEVICE_TYPE</param>
        /// <param name="AOText">char* allocated well for filling the error message with</param>
        /// <param name="nTextBufferLength">string buffer length</param>
        /// <returns>length of error message to be displayed</returns>
        unsafe int GetDeviceCreationErrorMessage(UInt32 nNumber, SByte* AOText, UInt32 nTextBufferLength);
        /// <summary>
        /// Convenes the current set for requesting the device pool to create PCI Devices on an init() call
        /// </summary>
        /// <returns>0 if the request has not been issued</returns>
        int GetCreatePCIDevices();
        /// <summary>
        /// Convenes the current set for requesting the device pool to create ETH Devices on an init() call
        /// </summary>
        /// <returns>0 if the request has not been issued</returns>
        int GetCreateETHDevices();
        /// <summary>
        /// Convenes the current set for requesting the device pool to create USB DSP Devices on an init() call
        /// </summary>
        /// <returns>0 if the request has not been issued</returns>
        int GetCreateUSBDSPDevices();
        /// <summary>
        /// Convenes the current set for requesting the device pool to create USB BASIC DEVICES Devices on an init() call
        /// </summary>
        /// <returns>0 if the request has not been issued</returns>
        int GetCreateUSBBASICDevices();
        /// <summary>
        /// Convenes the current set for requesting the device pool to post up a error message box whenever a device could not be created on an init() call
        /// </summary>
        /// <returns>0 if the request has not been issued</returns>
        int GetShowMsgBoxOnCreateError();
        /// <summary>
        /// First call fetches the number of devices of eMEASUREMENT_DEVICE_TYPE. When the handle array pointer then is given
        /// with a previously allocated array length != 0 , the handles will be returned in an enum typedef (unmanaged)
        /// </summary>
        /// <param name="Handles">either NULL for the first call setting up the iHandleCount number of devices, or the returning memory allocated enum</param>
        /// <param name="iHandleCount">reference s.a.</param>
        /// <param name="eDeviceType">requested device type</param>
        /// <returns>error code as in MCErrorCode</returns>
        unsafe int GetDeviceHandles(UInt32* Handles, UInt32* iHandleCount, eMEASUREMENT_DEVICE_TYPE eDeviceType);
        /// <summary>
        /// Only used internally. Gets the internal device pool data structure address in memory (vector of unmanaged device pointer)
        /// Furtermore do not use directly. 
        /// </summary>
        /// <param name="pVectorAddress">address of vector objects in memory (may __not__ be null, unmanaged parameter)</param>
        /// <returns>length of the vector returned in byte</returns>
        unsafe int GetInternalDeviceVectorAddress(IntPtr** pVectorAddress);
        /// <summary>
        /// Remote device connect, connects to a device found at a specific IP Address
        /// </summary>
        /// <param name="AIHostname">IPv4 Address</param>
        /// <param name="AITCPCommandPort">Port Number (typically 42000)</param>
        /// <param name="AIUDPIncomingDataPort">Port Number (typically 42000)</param>
        /// <param name="AOIsNew">ignored lpBOOL (callers should have created a space for this outgoing BOOL)</param>
        /// <param name="AIShowErrormessage">If true throws a error message to the "AppThreadExceptionAdapter" class for the current calling process to handle (for console application this may be replaced by forking an exception event for this purpose)</param>
        /// <returns>Non zero if an error has occurred</returns>
        unsafe int RemoteDeviceConnect(SByte* AIHostname, Int32 AITCPCommandPort, Int32 AIUDPIncomingDataPort, Boolean* AOIsNew, [MarshalAs(UnmanagedType.U1)] Boolean AIShowErrormessage);
        /// <summary>
        /// Convenient method to disconnect from a remote MAI device on a given device instance number
        /// </summary>
        /// <param name="nInstance">device instance number</param>
        /// <returns>0 if the device has been disconnected</returns>
        int RemoteDeviceDisconnect(UInt32 nInstance);
        /// <summary>
        /// Convenient method for finding MAI remote devices available in the network in the timeframe timeoutMs and UDPPort given
        /// </summary>
        /// <param name="timeoutMs">timeout measured in ms, default is for unspecified 42000</param>
        /// <param name="UDPPort">udp port number, default is 42000 when unspecified</param>
        /// <returns>number of known units</returns>
        int RemoteDevicesSearch(Int32 timeoutMs, Int32 UDPPort);
        /// <summary>
        /// Convenient method for finding MAI remote devices available in the network and Connect Remote Devices (if any)
        /// </summary>
        /// <param name="timeoutMs">timeout measured in ms</param>
        /// <param name="UDPDiscoverPort">udp port number used for the discovery</param>
        /// <param name="TCP_PortNr">tcp command port number</param>
        /// <param name="UDP_IN_PortNr">udp incoming data port number</param>
        /// <returns>number of known units</returns>
        int RemoteDevicesSearchAndConnectAll(Int32 timeoutMs, Int32 UDPDiscoverPort, Int32 TCP_PortNr, Int32 UDP_IN_PortNr);
        /// <summary>
        /// fetches a remote device ipv4 address by its instance number in the device pool
        /// </summary>
        /// <param name="nIndex">instance number</param>
        /// <param name="sIPv4Address">non-zero pointer to buffer of char*</param>
        /// <param name="nBufferSize">size of allocated buffer</param>
        /// <returns>-1 on error or the length of the IP in bytes</returns>
        unsafe int GetMAIServer(Int32 nIndex, SByte* sIPv4Address, Int32 nBufferSize);
        /// <summary>
        /// answers an ipv4 ip address from a pool handle
        /// </summary>
        /// <param name="nInstance">native handle</param>
        /// <param name="sIPv4Address">non-zero pointer to buffer of char*</param>
        /// <param name="nBuffersize">size of allocated buffer</param>
        /// <param name="nTCPPort">device tcp port</param>
        /// <param name="nUDPPort">device udp port</param>
        /// <returns>non-zero if failure</returns>
        unsafe int RemoteDeviceGetIPFromPoolHandle(UInt32 nInstance, SByte* sIPv4Address, Int32 nBuffersize, UInt32* nTCPPort, Int32* nUDPPort);
    }
}
