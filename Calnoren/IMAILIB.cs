/*
 * The function table of the native measurement library (filled by its exported GetMAILIB) and the
 * two classes that pass every IDevicePool / IMeasurementDevice call on to it. The first argument
 * of each native function is the native object: the pool handle (DevicePool) or the device handle
 * that the pool's Open gave. An empty slot answers MAIOperationNotSupportedException.
 * The slot order must match stubs/device/mailib.h.
 */
using System;

/// <summary>
/// native function table (one IntPtr a function), filled by the native library's GetMAILIB
/// </summary>
public unsafe struct IMAILIB
{
    /// <summary>
    /// the table MAI loaded (MAI.loadMAILIB)
    /// </summary>
    internal static IMAILIB* Loaded;

    /// <summary>
    /// The struct's fields are laid out in declaration order, so each slot's offset is its position
    /// times IntPtr.Size: Pool_Open, at position 1, sits at offset 8 in a 64-bit process and 4 in a
    /// 32-bit one. Adding, removing or reordering any field shifts every slot after it.
    /// </summary>
    public IntPtr DevicePool;
    /// <summary>
    /// The Pool_ slots from here down to Pool_RemoteDeviceGetIPFromPoolHandle are read by
    /// NativeDevicePool and by no method of NativeMeasurementDevice.
    /// </summary>
    public IntPtr Pool_Open;
    public IntPtr Pool_Close;
    public IntPtr Pool_CloseByIndex;
    public IntPtr Pool_IsOpen;
    public IntPtr Pool_GetNumberOfMasterDevicesButThis;
    public IntPtr Pool_GetNumberOfMasterDevicesButThisByIndex;
    public IntPtr Pool_GetNumberOfPCIMasterDevices;
    public IntPtr Pool_SetDevicePoolIndex;
    public IntPtr Pool_Init;
    public IntPtr Pool_Term;
    public IntPtr Pool_Front;
    public IntPtr Pool_FrontOfType;
    public IntPtr Pool_Count;
    public IntPtr Pool_SetGPCIFile;
    public IntPtr Pool_SetGPCIFilePath;
    public IntPtr Pool_GetGPCIFilePath;
    public IntPtr Pool_SetLicenseFilePath;
    public IntPtr Pool_SetCreatePCIAsMemoryMapped;
    public IntPtr Pool_GetCreatePCIAsMemoryMapped;
    public IntPtr Pool_SetCreatePCIDevices;
    public IntPtr Pool_SetCreateETHDevices;
    public IntPtr Pool_SetCreateUSBDSPDevices;
    public IntPtr Pool_SetCreateUSBBASICDevices;
    public IntPtr Pool_SetShowMsgBoxOnCreateError;
    public IntPtr Pool_GetNumberOfUninitializedDevices;
    public IntPtr Pool_GetDeviceCreationErrorMessage;
    public IntPtr Pool_GetCreatePCIDevices;
    public IntPtr Pool_GetCreateETHDevices;
    public IntPtr Pool_GetCreateUSBDSPDevices;
    public IntPtr Pool_GetCreateUSBBASICDevices;
    public IntPtr Pool_GetShowMsgBoxOnCreateError;
    public IntPtr Pool_GetDeviceHandles;
    public IntPtr Pool_GetInternalDeviceVectorAddress;
    public IntPtr Pool_RemoteDeviceConnect;
    public IntPtr Pool_RemoteDeviceDisconnect;
    public IntPtr Pool_RemoteDevicesSearch;
    public IntPtr Pool_RemoteDevicesSearchAndConnectAll;
    public IntPtr Pool_GetMAIServer;
    public IntPtr Pool_RemoteDeviceGetIPFromPoolHandle;
    /// <summary>
    /// From here to the end of the struct, the slots are read by NativeMeasurementDevice.
    /// </summary>
    public IntPtr GetDeviceType;
    public IntPtr SetDevicePoolNumber;
    public IntPtr GetDevicePoolNumber;
    public IntPtr SetConnectedState;
    public IntPtr IsConnected;
    public IntPtr SetEP6FifoParserFunctionpointers;
    public IntPtr SetEP6FifoParserPreviewGap;
    public IntPtr SetEP4FifoParserFunctionpointers;
    public IntPtr SetEP4FifoParserPreviewGap;
    public IntPtr GetEP6FifoParserChannelCount;
    public IntPtr GetEP4FifoParserChannelCount;
    public IntPtr GetEP6NumberOfTTLWordsToMerge;
    public IntPtr GetEP6FifoParserBufferSizeInBytes;
    public IntPtr GetEP4FifoParserBufferSizeInBytes;
    public IntPtr GetEP6FifoParserBurstSizeInBytes;
    public IntPtr GetEP4FifoParserBurstSizeInBytes;
    public IntPtr GetADCScalingType;
    public IntPtr GetEP6FifoParserChannelInfo;
    public IntPtr GetEP4FifoParserChannelInfo;
    public IntPtr GetICP_Gain;
    public IntPtr GetRealtime_Gain;
    public IntPtr IsFPGAAudioDevice;
    public IntPtr RegisterRead;
    public IntPtr RegisterWrite;
    public IntPtr ReadXMemory;
    public IntPtr WriteXMemory;
    public IntPtr ReadYMemory;
    public IntPtr WriteYMemory;
    public IntPtr ReadPMemory;
    public IntPtr WritePMemory;
    /// <summary>
    /// The device's own Close; Pool_Close is a separate slot whose wrapper passes the pool and a
    /// device handle.
    /// </summary>
    public IntPtr Close;
    public IntPtr IsOpen;
    public IntPtr Reopen;
    public IntPtr GetDeviceNumber;
    public IntPtr DetectCard;
    public IntPtr PreSettings;
    public IntPtr IsHighSpeed;
    public IntPtr GetIEPEDevType;
    public IntPtr ResetDevice;
    public IntPtr LoadDeviceFirmware;
    public IntPtr ClearAllChannelLists;
    public IntPtr SetMasterSlaveInfo;
    public IntPtr GetMasterSlaveInfo;
    public IntPtr SetStreamingMode;
    public IntPtr GetStreamingMode;
    public IntPtr SetDataBufferModes;
    public IntPtr GetDataBufferModes;
    public IntPtr EnableSoftwareClock;
    public IntPtr ConfigCard;
    public IntPtr SetGlobalTriggerValues;
    public IntPtr ConfigMeasure;
    public IntPtr StartMeasure;
    public IntPtr StartMeasureWithT0;
    public IntPtr StopMeasure;
    public IntPtr GetMeasureState_Bool;
    public IntPtr GetMeasureState;
    public IntPtr GetConfigurationState;
    public IntPtr GetKernelFifoLevel;
    public IntPtr ConnectOrReconnectRemoteDevice;
    public IntPtr DisconnectRemoteDevice;
    public IntPtr GetRemoteDeviceConnectionProperties;
    public IntPtr SetHasDatasinkLicense;
    public IntPtr GetHasDatasinkLicense;
    public IntPtr SetLEDs;
    public IntPtr GetControllerFirmwareVersion;
    public IntPtr GetFrontendID;
    public IntPtr GetDigitalExtensionID;
    public IntPtr GetMeasurementProcessorVersion;
    public IntPtr GetSystemDriverVersion;
    public IntPtr GetSystemDriverVersionUINT;
    public IntPtr GetCardName;
    public IntPtr GetCardProducer;
    public IntPtr GetCardSeller;
    public IntPtr GetManufacture_Name;
    public IntPtr GetManufacture_Number;
    public IntPtr GetCustomer_Name;
    public IntPtr GetCustomer_Number;
    public IntPtr GetCustomer_DateOfPurchase;
    public IntPtr GetADChannels;
    public IntPtr GetADBits;
    public IntPtr GetADSpeed;
    public IntPtr GetDAChannels;
    public IntPtr GetDABits;
    public IntPtr GetDASpeed;
    public IntPtr GetTTLChannels;
    public IntPtr GetTTLBits;
    public IntPtr GetTTLSpeed;
    public IntPtr GetCTChannels;
    public IntPtr GetCTBits;
    public IntPtr GetCTSpeed;
    public IntPtr GetPWMChannels;
    public IntPtr GetPWMBits;
    public IntPtr GetPWMSpeed;
    public IntPtr GetSWExtention;
    public IntPtr GetHWExtention;
    public IntPtr HasSWExtention;
    public IntPtr HasHWExtention;
    public IntPtr OnlineFunctionsPossible;
    public IntPtr GetDurationOfLastADMeasure;
    public IntPtr PrivateFlashDataRead;
    public IntPtr PrivateFlashDataWrite;
    public IntPtr PrivateFlashDataClear;
    public IntPtr InternalFlashDataRead;
    public IntPtr InternalFlashDataWrite;
    public IntPtr InternalFlashDataClear;
    /// <summary>
    /// Among the AD_ slots, only AD_GetUserScalingFactors has a wrapper that returns nothing;
    /// AD_RawToDouble and AD_RawToDoubleInternal return a double and AD_GetWordsize a uint, and the
    /// rest an int.
    /// </summary>
    public IntPtr AD_GetSingleValue;
    public IntPtr AD_GetSingleVoltage;
    public IntPtr AD_ClearChannelList;
    public IntPtr AD_AddChannelToList;
    public IntPtr AD_AddChannelToListWithUserScaling;
    public IntPtr AD_GetSingleValueCh0Perf;
    public IntPtr AD_GetChannelListSize;
    public IntPtr AD_SetSampleRate;
    public IntPtr AD_GetSampleRate;
    public IntPtr AD_RawToDouble;
    public IntPtr AD_RawToDoubleInternal;
    public IntPtr AD_GetWordsize;
    public IntPtr AD_GetData8;
    public IntPtr AD_ConvertBinaryBurstToDoublePerChannel;
    public IntPtr AD_GetData16;
    public IntPtr AD_GetData32;
    public IntPtr AD_GetData;
    public IntPtr AD_GetDataFloat;
    public IntPtr AD_GetDataExt;
    public IntPtr AD_GetLastBurst;
    public IntPtr AD_GetStreamPipeLevel;
    public IntPtr AD_GetNumberOfValues;
    public IntPtr AD_GetNumberOfValuesForController;
    public IntPtr AD_GetNumberOfValuesForChannel;
    public IntPtr AD_GetStreamBufferSizeInBytes;
    public IntPtr AD_GetBufferSize;
    public IntPtr AD_StartMeasure;
    public IntPtr AD_StopMeasure;
    public IntPtr AD_GetScaledDataSize;
    public IntPtr AD_SetEventToBeRaisedWhenNumberOfBurstsAvailable;
    public IntPtr AD_SetUserScalingFactors;
    public IntPtr AD_GetUserScalingFactors;
    public IntPtr AD_IncreaseT0;
    public IntPtr AD_GetCorrectionValue;
    public IntPtr AD_SetCorrectionValue;
    public IntPtr AD_WriteCorrectionValuesToFlash;
    public IntPtr ICP_ResetAll;
    public IntPtr ICP_Set;
    public IntPtr ICP_Set_Bool;
    public IntPtr Audio_SetHPFilter;
    public IntPtr Audio_SetDACMonauralMode;
    public IntPtr Audio_SetFilterResponseForADC;
    public IntPtr Audio_SetDiffAmpForADC;
    /// <summary>
    /// TTL_ slots; their wrappers pass channel and port numbers as uint and return data through
    /// pointers supplied by the caller.
    /// </summary>
    public IntPtr TTL_ClearChannelList;
    public IntPtr TTL_InitializeTargetSettings;
    public IntPtr TTL_AddChannelToList;
    public IntPtr TTL_GetChannelListSize;
    public IntPtr TTL_SetSampleRate;
    public IntPtr TTL_GetSampleRate;
    public IntPtr TTL_GetPort;
    public IntPtr TTL_SetPort;
    public IntPtr TTL_GetBit;
    public IntPtr TTL_SetBit;
    public IntPtr TTL_SetChannelDirection;
    public IntPtr TTL_GetChannelDirection;
    public IntPtr TTL_IsChannelDirectionFixed;
    public IntPtr TTL_GetData;
    public IntPtr TTL_GetDataWordSize;
    public IntPtr TTL_GetStreamPipeLevel;
    public IntPtr TTL_GetNumberOfValues;
    public IntPtr TTL_GetBufferSize;
    public IntPtr TTL_GetPortInfos;
    public IntPtr TTL_GetPortState;
    public IntPtr TTL_GetNumberOfValuesForChannel;
    public IntPtr TTL_GetDataForChannel;
    public IntPtr TTL_StartMeasure;
    public IntPtr TTL_StopMeasure;
    public IntPtr TTL_IncreaseT0;
    /// <summary>
    /// CT_ slots; the counter-setup functions below take their settings as plain uint values in a
    /// fixed order.
    /// </summary>
    public IntPtr CT_ClearChannelList;
    public IntPtr CT_AddChannelToList;
    public IntPtr CT_GetChannelListSize;
    public IntPtr CT_SetSampleRate;
    public IntPtr CT_GetSampleRate;
    public IntPtr CT_GetType;
    public IntPtr CT_GetCounterParameters;
    public IntPtr CT_SetCounterParameter;
    public IntPtr CT_GetCounterParameter;
    public IntPtr CT_SetCounterMode;
    public IntPtr CT_GetCounterMode;
    public IntPtr CT_SetCounterParameter_SingleValue;
    public IntPtr CT_GetCounterParameter_SingleValue;
    public IntPtr CT_SetCounterMode_SingleValue;
    public IntPtr CT_GetCounterMode_SingleValue;
    public IntPtr CT_SetCounterBounceSuppression;
    public IntPtr CT_GetCounterBounceSuppression;
    public IntPtr CT_ImpulseCounter;
    public IntPtr CT_FrequencyCounter;
    public IntPtr CT_PeriodCounter;
    public IntPtr CT_PulswidthCounter;
    public IntPtr CT_IncrementalCounter;
    public IntPtr CT_IncrementalCounterExtension;
    public IntPtr CT_UpDownCounter;
    public IntPtr CT_SetUserScalingFactors;
    public IntPtr CT_GetUserScalingFactors;
    public IntPtr CT_TriggerOneChannel;
    public IntPtr CT_GetCounterParameterValueRange;
    public IntPtr CT_GetData;
    public IntPtr CT_SkipData;
    public IntPtr CT_SkipDataForChannel;
    public IntPtr CT_GetDataForChannel;
    public IntPtr CT_ScaleData;
    public IntPtr CT_ScaleDataFloat;
    public IntPtr CT_Reset;
    public IntPtr CT_GetStreamPipeLevel;
    public IntPtr CT_GetBufferSize;
    public IntPtr CT_GetNumberOfValues;
    public IntPtr CT_GetNumberOfValuesForController;
    public IntPtr CT_GetNumberOfValuesForChannel;
    public IntPtr CT_Has32BitCounters;
    public IntPtr CT_StartMeasure;
    public IntPtr CT_StopMeasure;
    public IntPtr CT_IncreaseT0;
    public IntPtr CT_GetIncrementalCounterDirections;
    /// <summary>
    /// DA_ slots for output; the data writers take caller buffers and a length pointer.
    /// </summary>
    public IntPtr DA_SetRange;
    public IntPtr DA_WriteChannelRaw;
    public IntPtr DA_WriteChannelVoltage;
    public IntPtr DA_SetADLoopBackMode;
    public IntPtr DA_ClearChannelList;
    public IntPtr DA_AddChannelToList;
    public IntPtr DA_GetChannelListSize;
    public IntPtr DA_SetSampleRate;
    public IntPtr DA_GetSampleRate;
    public IntPtr DA_WriteData;
    public IntPtr DA_WriteRawData;
    public IntPtr DA_GetFifoState;
    public IntPtr DA_GetFifoSize;
    public IntPtr DA_StartOutput;
    public IntPtr DA_StopOutput;
    public IntPtr DA_SetDSPCyclicBufferMode;
    /// <summary>
    /// PWM_ slots; frequency and ratio travel as uint values.
    /// </summary>
    public IntPtr PWM_Enable;
    public IntPtr PWM_Disable;
    public IntPtr PWM_PrepareOutput;
    public IntPtr PWM_WriteNewPWMRatio;
    public IntPtr PWM_GetPWMRatio;
    public IntPtr PWM_WriteNewFrequency;
    public IntPtr PWM_GetFrequency;
    public IntPtr PWM_GetOutputType;
    public IntPtr SSI_SetBitWidth;
    public IntPtr SSI_ConfigSSI;
    /// <summary>
    /// Realtime_ slots; the Prepare entries report an index through a uint pointer as their last
    /// argument.
    /// </summary>
    public IntPtr Realtime_PrepareTriggerEntry;
    public IntPtr Realtime_PrepareFilterEntry;
    public IntPtr Realtime_PreparePIDEntry;
    public IntPtr Realtime_ChangePIDEntry_PID;
    public IntPtr Realtime_ChangePIDEntry_NominalValue;
    public IntPtr Realtime_PrepareFFTEntry;
    public IntPtr Realtime_FFT_ReadData;
    /// <summary>
    /// vUART_ slots; every wrapper for them takes a channel number as the first argument after the
    /// device.
    /// </summary>
    public IntPtr vUART_GetBaudRate;
    public IntPtr vUART_SetBaudRate;
    public IntPtr vUART_Flush;
    public IntPtr vUART_GetState;
    public IntPtr vUART_SetState;
    public IntPtr vUART_Read;
    public IntPtr vUART_Write;
    public IntPtr vUART_RX_Avail;
    public IntPtr vUART_TX_Avail;
    public IntPtr vUART_ReadChar;
    public IntPtr vUART_WriteChar;
    /// <summary>
    /// GetProperties and GetSettings return void pointers that their wrappers cast to typed
    /// structure pointers.
    /// </summary>
    public IntPtr GetProperties;
    public IntPtr SetProperties;
    public IntPtr GetSettings;
    public IntPtr GetRecTCPRate;
    /// <summary>
    /// Last slot: 307 slots in all, so the struct takes 2456 bytes in a 64-bit process and 1228 in
    /// a 32-bit one.
    /// </summary>
    public IntPtr GetRecRTFRate;
}

namespace Calnoren
{
    /// <summary>
    /// IDevicePool through the native function table
    /// </summary>
    internal abstract unsafe class NativeDevicePool
    {
        /// <summary>
        /// Each wrapper subclass supplies this from its _self field, and every call passes it as
        /// the first native argument.
        /// </summary>
        protected abstract IntPtr Self { get; }

        /// <summary>
        /// Shared by both wrapper classes; it returns the slot as a raw function pointer, which the
        /// caller casts to the signature it expects. The name taken with nameof goes into the
        /// exception, so the failing function can be told apart.
        /// </summary>
        internal static void* Slot(IntPtr AISlot, string AIName)
        {
            // The check runs on every call, not when the table is loaded, so a table with gaps
            // still loads and only calls to the missing functions fail.
            if (AISlot == IntPtr.Zero)
            {
                throw new MAIOperationNotSupportedException(AIName);
            }
            return (void*)AISlot;
        }

        /// <summary>
        /// The pattern all wrappers follow: read the slot through IMAILIB.Loaded at call time, cast
        /// it to an unmanaged Cdecl pointer whose last type argument is the return type, and call
        /// it. Nothing checks the cast against the native side, so the listed types must match the
        /// native signature exactly. The handle comes back unchanged.
        /// </summary>
        public IntPtr Open(uint nInstance)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, IntPtr>)Slot(IMAILIB.Loaded->Pool_Open, nameof(IMAILIB.Pool_Open)))(Self, nInstance);
        }

        /// <summary>
        /// Takes the handle to close besides the pool itself; CloseByIndex names the device by
        /// instance number instead and uses its own slot.
        /// </summary>
        public int Close(IntPtr hHnd)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Slot(IMAILIB.Loaded->Pool_Close, nameof(IMAILIB.Pool_Close)))(Self, hHnd);
        }

        /// <summary>
        /// The instance number goes through as a uint, with no range check here.
        /// </summary>
        public int CloseByIndex(uint nInstance)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->Pool_CloseByIndex, nameof(IMAILIB.Pool_CloseByIndex)))(Self, nInstance);
        }

        /// <summary>
        /// Returns the native int as it is, without turning it into a bool.
        /// </summary>
        public int IsOpen(uint nInstance)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->Pool_IsOpen, nameof(IMAILIB.Pool_IsOpen)))(Self, nInstance);
        }

        /// <summary>
        /// Passes the device as an IntPtr handle; the ByIndex variant below takes a uint instance
        /// number and reads another slot.
        /// </summary>
        public int GetNumberOfMasterDevicesButThis(IntPtr AIMasterDevice)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetNumberOfMasterDevicesButThis, nameof(IMAILIB.Pool_GetNumberOfMasterDevicesButThis)))(Self, AIMasterDevice);
        }

        /// <summary>
        /// Same result type as the handle form, but the device goes as a uint index.
        /// </summary>
        public int GetNumberOfMasterDevicesButThisByIndex(uint AIMasterDevice)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->Pool_GetNumberOfMasterDevicesButThisByIndex, nameof(IMAILIB.Pool_GetNumberOfMasterDevicesButThisByIndex)))(Self, AIMasterDevice);
        }

        /// <summary>
        /// Takes nothing beyond the pool and returns the native int unchanged.
        /// </summary>
        public int GetNumberOfPCIMasterDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetNumberOfPCIMasterDevices, nameof(IMAILIB.Pool_GetNumberOfPCIMasterDevices)))(Self);
        }

        /// <summary>
        /// The device handle travels as an IntPtr second argument.
        /// </summary>
        public int SetDevicePoolIndex(IntPtr AIDevice)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Slot(IMAILIB.Loaded->Pool_SetDevicePoolIndex, nameof(IMAILIB.Pool_SetDevicePoolIndex)))(Self, AIDevice);
        }

        /// <summary>
        /// The int result is passed back without inspection; no value of it raises an exception
        /// here.
        /// </summary>
        public int Init()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_Init, nameof(IMAILIB.Pool_Init)))(Self);
        }

        /// <summary>
        /// The function pointer type ends in void, so nothing is returned.
        /// </summary>
        public void Term()
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, void>)Slot(IMAILIB.Loaded->Pool_Term, nameof(IMAILIB.Pool_Term)))(Self);
        }

        /// <summary>
        /// Returns the native pointer value as an IntPtr; a zero value is passed back as it is.
        /// </summary>
        public IntPtr Front()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Slot(IMAILIB.Loaded->Pool_Front, nameof(IMAILIB.Pool_Front)))(Self);
        }

        /// <summary>
        /// The device type is sent as a plain int, not as an enum.
        /// </summary>
        public IntPtr FrontOfType(int nDeviceType)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, IntPtr>)Slot(IMAILIB.Loaded->Pool_FrontOfType, nameof(IMAILIB.Pool_FrontOfType)))(Self, nDeviceType);
        }

        /// <summary>
        /// The count comes back as the return value itself rather than through an out pointer.
        /// </summary>
        public int Count()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_Count, nameof(IMAILIB.Pool_Count)))(Self);
        }

        /// <summary>
        /// The path arrives as a raw sbyte pointer plus a length and is passed on without copying,
        /// so the caller's buffer must stay fixed for the call.
        /// </summary>
        public void SetGPCIFile(sbyte* AIGPCIFilePath, uint AILength)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, uint, void>)Slot(IMAILIB.Loaded->Pool_SetGPCIFile, nameof(IMAILIB.Pool_SetGPCIFile)))(Self, AIGPCIFilePath, AILength);
        }

        /// <summary>
        /// Same argument types as SetGPCIFile, but reads a separate slot.
        /// </summary>
        public void SetGPCIFilePath(sbyte* AIGPCIFilePath, uint AILength)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, uint, void>)Slot(IMAILIB.Loaded->Pool_SetGPCIFilePath, nameof(IMAILIB.Pool_SetGPCIFilePath)))(Self, AIGPCIFilePath, AILength);
        }

        /// <summary>
        /// Returns the native char pointer itself; no managed string is built here, and nothing
        /// here frees the memory it points at.
        /// </summary>
        public sbyte* GetGPCIFilePath()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->Pool_GetGPCIFilePath, nameof(IMAILIB.Pool_GetGPCIFilePath)))(Self);
        }

        /// <summary>
        /// Pointer and length are forwarded just as for the GPCI path setters.
        /// </summary>
        public void SetLicenseFilePath(sbyte* AILicFilePath, uint AILength)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, uint, void>)Slot(IMAILIB.Loaded->Pool_SetLicenseFilePath, nameof(IMAILIB.Pool_SetLicenseFilePath)))(Self, AILicFilePath, AILength);
        }

        /// <summary>
        /// The bool is sent as one byte, 1 for true and 0 for false, rather than as a managed bool.
        /// </summary>
        public void SetCreatePCIAsMemoryMapped(bool AIMemoryMappedPCI)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetCreatePCIAsMemoryMapped, nameof(IMAILIB.Pool_SetCreatePCIAsMemoryMapped)))(Self, (byte)(AIMemoryMappedPCI ? 1 : 0));
        }

        /// <summary>
        /// Any nonzero byte from the native side counts as true.
        /// </summary>
        public bool GetCreatePCIAsMemoryMapped()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte>)Slot(IMAILIB.Loaded->Pool_GetCreatePCIAsMemoryMapped, nameof(IMAILIB.Pool_GetCreatePCIAsMemoryMapped)))(Self) != 0;
        }

        /// <summary>
        /// Uses the same 0/1 byte as the other Set flags; the matching GetCreatePCIDevices returns
        /// an int rather than a bool.
        /// </summary>
        public void SetCreatePCIDevices(bool AICreate)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetCreatePCIDevices, nameof(IMAILIB.Pool_SetCreatePCIDevices)))(Self, (byte)(AICreate ? 1 : 0));
        }

        /// <summary>
        /// A 0/1 byte, like the other creation flags.
        /// </summary>
        public void SetCreateETHDevices(bool AICreate)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetCreateETHDevices, nameof(IMAILIB.Pool_SetCreateETHDevices)))(Self, (byte)(AICreate ? 1 : 0));
        }

        /// <summary>
        /// A 0/1 byte, like the other creation flags.
        /// </summary>
        public void SetCreateUSBDSPDevices(bool AICreate)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetCreateUSBDSPDevices, nameof(IMAILIB.Pool_SetCreateUSBDSPDevices)))(Self, (byte)(AICreate ? 1 : 0));
        }

        /// <summary>
        /// A 0/1 byte, like the other creation flags.
        /// </summary>
        public void SetCreateUSBBASICDevices(bool AICreate)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetCreateUSBBASICDevices, nameof(IMAILIB.Pool_SetCreateUSBBASICDevices)))(Self, (byte)(AICreate ? 1 : 0));
        }

        /// <summary>
        /// The message flag is sent as a 0/1 byte.
        /// </summary>
        public void SetShowMsgBoxOnCreateError(bool AINotifyCreateErrors)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->Pool_SetShowMsgBoxOnCreateError, nameof(IMAILIB.Pool_SetShowMsgBoxOnCreateError)))(Self, (byte)(AINotifyCreateErrors ? 1 : 0));
        }

        /// <summary>
        /// The count is the return value itself.
        /// </summary>
        public int GetNumberOfUninitializedDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetNumberOfUninitializedDevices, nameof(IMAILIB.Pool_GetNumberOfUninitializedDevices)))(Self);
        }

        /// <summary>
        /// The native side writes into the caller's buffer; nTextBufferLength is passed on
        /// unchanged and not compared with the real buffer here.
        /// </summary>
        public int GetDeviceCreationErrorMessage(uint nNumber, sbyte* AOText, uint nTextBufferLength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte*, uint, int>)Slot(IMAILIB.Loaded->Pool_GetDeviceCreationErrorMessage, nameof(IMAILIB.Pool_GetDeviceCreationErrorMessage)))(Self, nNumber, AOText, nTextBufferLength);
        }

        /// <summary>
        /// Returns the flag as a raw int, unlike GetCreatePCIAsMemoryMapped, which compares its
        /// byte with zero.
        /// </summary>
        public int GetCreatePCIDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetCreatePCIDevices, nameof(IMAILIB.Pool_GetCreatePCIDevices)))(Self);
        }

        /// <summary>
        /// Raw int flag, without conversion to bool.
        /// </summary>
        public int GetCreateETHDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetCreateETHDevices, nameof(IMAILIB.Pool_GetCreateETHDevices)))(Self);
        }

        /// <summary>
        /// Raw int flag, without conversion to bool.
        /// </summary>
        public int GetCreateUSBDSPDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetCreateUSBDSPDevices, nameof(IMAILIB.Pool_GetCreateUSBDSPDevices)))(Self);
        }

        /// <summary>
        /// Raw int flag, without conversion to bool.
        /// </summary>
        public int GetCreateUSBBASICDevices()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetCreateUSBBASICDevices, nameof(IMAILIB.Pool_GetCreateUSBBASICDevices)))(Self);
        }

        /// <summary>
        /// Raw int flag, although SetShowMsgBoxOnCreateError takes a bool.
        /// </summary>
        public int GetShowMsgBoxOnCreateError()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Pool_GetShowMsgBoxOnCreateError, nameof(IMAILIB.Pool_GetShowMsgBoxOnCreateError)))(Self);
        }

        /// <summary>
        /// Both pointers are passed on for the native side to use; the enum is cast to its int
        /// value, so a member whose value is 2 is sent as 2.
        /// </summary>
        public int GetDeviceHandles(uint* Handles, uint* iHandleCount, eMEASUREMENT_DEVICE_TYPE eDeviceType)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, uint*, int, int>)Slot(IMAILIB.Loaded->Pool_GetDeviceHandles, nameof(IMAILIB.Pool_GetDeviceHandles)))(Self, Handles, iHandleCount, (int)eDeviceType);
        }

        /// <summary>
        /// Passes the address of the caller's pointer variable so that the native side can store an
        /// address in it.
        /// </summary>
        public int GetInternalDeviceVectorAddress(IntPtr** pVectorAddress)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr**, int>)Slot(IMAILIB.Loaded->Pool_GetInternalDeviceVectorAddress, nameof(IMAILIB.Pool_GetInternalDeviceVectorAddress)))(Self, pVectorAddress);
        }

        /// <summary>
        /// The host name and AOIsNew go through as raw pointers; only AIShowErrormessage is
        /// converted, to a 0/1 byte.
        /// </summary>
        public int RemoteDeviceConnect(sbyte* AIHostname, int AITCPCommandPort, int AIUDPIncomingDataPort, bool* AOIsNew, bool AIShowErrormessage)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, int, int, bool*, byte, int>)Slot(IMAILIB.Loaded->Pool_RemoteDeviceConnect, nameof(IMAILIB.Pool_RemoteDeviceConnect)))(Self, AIHostname, AITCPCommandPort, AIUDPIncomingDataPort, AOIsNew, (byte)(AIShowErrormessage ? 1 : 0));
        }

        /// <summary>
        /// The instance number is forwarded as a uint.
        /// </summary>
        public int RemoteDeviceDisconnect(uint nInstance)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->Pool_RemoteDeviceDisconnect, nameof(IMAILIB.Pool_RemoteDeviceDisconnect)))(Self, nInstance);
        }

        /// <summary>
        /// Timeout and port are plain ints forwarded in this order.
        /// </summary>
        public int RemoteDevicesSearch(int timeoutMs, int UDPPort)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, int, int>)Slot(IMAILIB.Loaded->Pool_RemoteDevicesSearch, nameof(IMAILIB.Pool_RemoteDevicesSearch)))(Self, timeoutMs, UDPPort);
        }

        /// <summary>
        /// Four ints go in the order timeout, discovery port, TCP port, incoming UDP port; swapping
        /// two of them still compiles, since only the types are checked.
        /// </summary>
        public int RemoteDevicesSearchAndConnectAll(int timeoutMs, int UDPDiscoverPort, int TCP_PortNr, int UDP_IN_PortNr)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, int, int, int, int>)Slot(IMAILIB.Loaded->Pool_RemoteDevicesSearchAndConnectAll, nameof(IMAILIB.Pool_RemoteDevicesSearchAndConnectAll)))(Self, timeoutMs, UDPDiscoverPort, TCP_PortNr, UDP_IN_PortNr);
        }

        /// <summary>
        /// The index and buffer size are ints, and the address text is written into the caller's
        /// sbyte buffer.
        /// </summary>
        public int GetMAIServer(int nIndex, sbyte* sIPv4Address, int nBufferSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, sbyte*, int, int>)Slot(IMAILIB.Loaded->Pool_GetMAIServer, nameof(IMAILIB.Pool_GetMAIServer)))(Self, nIndex, sIPv4Address, nBufferSize);
        }

        /// <summary>
        /// One buffer and two out pointers of different types, uint* for the TCP port and int* for
        /// the UDP port, in the order the function pointer type lists them.
        /// </summary>
        public int RemoteDeviceGetIPFromPoolHandle(uint nInstance, sbyte* sIPv4Address, int nBuffersize, uint* nTCPPort, int* nUDPPort)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte*, int, uint*, int*, int>)Slot(IMAILIB.Loaded->Pool_RemoteDeviceGetIPFromPoolHandle, nameof(IMAILIB.Pool_RemoteDeviceGetIPFromPoolHandle)))(Self, nInstance, sIPv4Address, nBuffersize, nTCPPort, nUDPPort);
        }

    }

    /// <summary>
    /// IMeasurementDevice through the native function table
    /// </summary>
    internal abstract unsafe class NativeMeasurementDevice
    {
        /// <summary>
        /// Each device subclass supplies this from its _self field; it is the first native argument
        /// on every call below.
        /// </summary>
        protected abstract IntPtr Self { get; }

        /// <summary>
        /// Delegates to NativeDevicePool.Slot, so both wrapper families raise the same exception
        /// for an unfilled slot.
        /// </summary>
        private static void* Slot(IntPtr AISlot, string AIName)
        {
            return NativeDevicePool.Slot(AISlot, AIName);
        }

        /// <summary>
        /// The native int is cast straight to eMEASUREMENT_DEVICE_TYPE; a value with no named
        /// member is kept as that number rather than rejected.
        /// </summary>
        public eMEASUREMENT_DEVICE_TYPE GetDeviceType()
        {
            return (eMEASUREMENT_DEVICE_TYPE)((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDeviceType, nameof(IMAILIB.GetDeviceType)))(Self);
        }

        /// <summary>
        /// The pool number is sent as an int.
        /// </summary>
        public void SetDevicePoolNumber(int AIDevicePoolNumber)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, int, void>)Slot(IMAILIB.Loaded->SetDevicePoolNumber, nameof(IMAILIB.SetDevicePoolNumber)))(Self, AIDevicePoolNumber);
        }

        /// <summary>
        /// The number comes back as the return value.
        /// </summary>
        public int GetDevicePoolNumber()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDevicePoolNumber, nameof(IMAILIB.GetDevicePoolNumber)))(Self);
        }

        /// <summary>
        /// The bool is sent as a 0/1 byte.
        /// </summary>
        public void SetConnectedState(bool AIIsConnected)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, byte, void>)Slot(IMAILIB.Loaded->SetConnectedState, nameof(IMAILIB.SetConnectedState)))(Self, (byte)(AIIsConnected ? 1 : 0));
        }

        /// <summary>
        /// Returns the native int, while SetConnectedState takes a bool.
        /// </summary>
        public int IsConnected()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->IsConnected, nameof(IMAILIB.IsConnected)))(Self);
        }

        /// <summary>
        /// Both callback addresses go through as void*; this method does nothing to keep their
        /// targets alive or fixed in memory.
        /// </summary>
        public int SetEP6FifoParserFunctionpointers(void* AIpFAppendData, void* AIpFAppendPreview, uint AIInitialPreviewGap)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, void*, void*, uint, int>)Slot(IMAILIB.Loaded->SetEP6FifoParserFunctionpointers, nameof(IMAILIB.SetEP6FifoParserFunctionpointers)))(Self, AIpFAppendData, AIpFAppendPreview, AIInitialPreviewGap);
        }

        /// <summary>
        /// The gap travels as a uint by value.
        /// </summary>
        public int SetEP6FifoParserPreviewGap(uint AINewPreviewGap)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->SetEP6FifoParserPreviewGap, nameof(IMAILIB.SetEP6FifoParserPreviewGap)))(Self, AINewPreviewGap);
        }

        /// <summary>
        /// Same shape as the EP6 setter but reads the EP4 slot.
        /// </summary>
        public int SetEP4FifoParserFunctionpointers(void* AIpFAppendData, void* AIpFAppendPreview, uint AIInitialPreviewGap)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, void*, void*, uint, int>)Slot(IMAILIB.Loaded->SetEP4FifoParserFunctionpointers, nameof(IMAILIB.SetEP4FifoParserFunctionpointers)))(Self, AIpFAppendData, AIpFAppendPreview, AIInitialPreviewGap);
        }

        /// <summary>
        /// The EP4 counterpart of SetEP6FifoParserPreviewGap.
        /// </summary>
        public int SetEP4FifoParserPreviewGap(uint AINewPreviewGap)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->SetEP4FifoParserPreviewGap, nameof(IMAILIB.SetEP4FifoParserPreviewGap)))(Self, AINewPreviewGap);
        }

        /// <summary>
        /// The uint result is passed back unchanged.
        /// </summary>
        public uint GetEP6FifoParserChannelCount()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP6FifoParserChannelCount, nameof(IMAILIB.GetEP6FifoParserChannelCount)))(Self);
        }

        /// <summary>
        /// The uint result is passed back unchanged.
        /// </summary>
        public uint GetEP4FifoParserChannelCount()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP4FifoParserChannelCount, nameof(IMAILIB.GetEP4FifoParserChannelCount)))(Self);
        }

        /// <summary>
        /// The uint result is passed back unchanged.
        /// </summary>
        public uint GetEP6NumberOfTTLWordsToMerge()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP6NumberOfTTLWordsToMerge, nameof(IMAILIB.GetEP6NumberOfTTLWordsToMerge)))(Self);
        }

        /// <summary>
        /// A byte count returned as uint.
        /// </summary>
        public uint GetEP6FifoParserBufferSizeInBytes()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP6FifoParserBufferSizeInBytes, nameof(IMAILIB.GetEP6FifoParserBufferSizeInBytes)))(Self);
        }

        /// <summary>
        /// A byte count returned as uint.
        /// </summary>
        public uint GetEP4FifoParserBufferSizeInBytes()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP4FifoParserBufferSizeInBytes, nameof(IMAILIB.GetEP4FifoParserBufferSizeInBytes)))(Self);
        }

        /// <summary>
        /// A byte count returned as uint.
        /// </summary>
        public uint GetEP6FifoParserBurstSizeInBytes()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP6FifoParserBurstSizeInBytes, nameof(IMAILIB.GetEP6FifoParserBurstSizeInBytes)))(Self);
        }

        /// <summary>
        /// A byte count returned as uint.
        /// </summary>
        public uint GetEP4FifoParserBurstSizeInBytes()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->GetEP4FifoParserBurstSizeInBytes, nameof(IMAILIB.GetEP4FifoParserBurstSizeInBytes)))(Self);
        }

        /// <summary>
        /// The scaling type comes back as a plain int.
        /// </summary>
        public int GetADCScalingType()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetADCScalingType, nameof(IMAILIB.GetADCScalingType)))(Self);
        }

        /// <summary>
        /// Four uint pointers that the native call fills for the given channel; the int result is
        /// separate.
        /// </summary>
        public int GetEP6FifoParserChannelInfo(uint AIChannel, uint* AOOffset, uint* AOSize, uint* AOType, uint* AOSkipData)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, uint*, uint*, uint*, int>)Slot(IMAILIB.Loaded->GetEP6FifoParserChannelInfo, nameof(IMAILIB.GetEP6FifoParserChannelInfo)))(Self, AIChannel, AOOffset, AOSize, AOType, AOSkipData);
        }

        /// <summary>
        /// Same shape as the EP6 version, reading the EP4 slot.
        /// </summary>
        public int GetEP4FifoParserChannelInfo(uint AIChannel, uint* AOOffset, uint* AOSize, uint* AOType, uint* AOSkipData)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, uint*, uint*, uint*, int>)Slot(IMAILIB.Loaded->GetEP4FifoParserChannelInfo, nameof(IMAILIB.GetEP4FifoParserChannelInfo)))(Self, AIChannel, AOOffset, AOSize, AOType, AOSkipData);
        }

        /// <summary>
        /// The gain is returned directly as a double, not through a pointer.
        /// </summary>
        public double GetICP_Gain(uint AIADChannelNumber)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double>)Slot(IMAILIB.Loaded->GetICP_Gain, nameof(IMAILIB.GetICP_Gain)))(Self, AIADChannelNumber);
        }

        /// <summary>
        /// The gain is returned directly as a double.
        /// </summary>
        public double GetRealtime_Gain(uint AIADChannelNumber)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double>)Slot(IMAILIB.Loaded->GetRealtime_Gain, nameof(IMAILIB.GetRealtime_Gain)))(Self, AIADChannelNumber);
        }

        /// <summary>
        /// Returns the native int rather than a bool.
        /// </summary>
        public int IsFPGAAudioDevice()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->IsFPGAAudioDevice, nameof(IMAILIB.IsFPGAAudioDevice)))(Self);
        }

        /// <summary>
        /// The value comes back through ARValue, and the int result is separate from it.
        /// </summary>
        public int RegisterRead(int AIAddress, uint* ARValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint*, int>)Slot(IMAILIB.Loaded->RegisterRead, nameof(IMAILIB.RegisterRead)))(Self, AIAddress, ARValue);
        }

        /// <summary>
        /// The new value goes by value even though its name has the AR prefix.
        /// </summary>
        public int RegisterWrite(int AIAddress, uint ARValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint, int>)Slot(IMAILIB.Loaded->RegisterWrite, nameof(IMAILIB.RegisterWrite)))(Self, AIAddress, ARValue);
        }

        /// <summary>
        /// Reads AILength words into ARValues; the buffer must hold at least that many, which is
        /// not checked here.
        /// </summary>
        public int ReadXMemory(int AIStartRegisterID, uint* ARValues, uint AILength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint*, uint, int>)Slot(IMAILIB.Loaded->ReadXMemory, nameof(IMAILIB.ReadXMemory)))(Self, AIStartRegisterID, ARValues, AILength);
        }

        /// <summary>
        /// Writes a single value by value, unlike the read, which fills a buffer.
        /// </summary>
        public int WriteXMemory(int AIRegisterID, uint AIValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint, int>)Slot(IMAILIB.Loaded->WriteXMemory, nameof(IMAILIB.WriteXMemory)))(Self, AIRegisterID, AIValue);
        }

        /// <summary>
        /// Same shape as ReadXMemory, reading its own slot.
        /// </summary>
        public int ReadYMemory(int AIStartRegisterID, uint* ARValues, uint AILength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint*, uint, int>)Slot(IMAILIB.Loaded->ReadYMemory, nameof(IMAILIB.ReadYMemory)))(Self, AIStartRegisterID, ARValues, AILength);
        }

        /// <summary>
        /// Same shape as WriteXMemory.
        /// </summary>
        public int WriteYMemory(int AIRegisterID, uint AIValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint, int>)Slot(IMAILIB.Loaded->WriteYMemory, nameof(IMAILIB.WriteYMemory)))(Self, AIRegisterID, AIValue);
        }

        /// <summary>
        /// Same shape as ReadXMemory.
        /// </summary>
        public int ReadPMemory(int AIStartRegisterID, uint* ARValues, uint AILength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint*, uint, int>)Slot(IMAILIB.Loaded->ReadPMemory, nameof(IMAILIB.ReadPMemory)))(Self, AIStartRegisterID, ARValues, AILength);
        }

        /// <summary>
        /// Same shape as WriteXMemory.
        /// </summary>
        public int WritePMemory(int AIRegisterID, uint AIValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int, uint, int>)Slot(IMAILIB.Loaded->WritePMemory, nameof(IMAILIB.WritePMemory)))(Self, AIRegisterID, AIValue);
        }

        /// <summary>
        /// Closes through the device slot; the pool-level Close takes the pool and a handle through
        /// another slot.
        /// </summary>
        public int Close()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Close, nameof(IMAILIB.Close)))(Self);
        }

        /// <summary>
        /// Returns the native int without conversion.
        /// </summary>
        public int IsOpen()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->IsOpen, nameof(IMAILIB.IsOpen)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int Reopen()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->Reopen, nameof(IMAILIB.Reopen)))(Self);
        }

        /// <summary>
        /// The number is the return value itself.
        /// </summary>
        public int GetDeviceNumber()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDeviceNumber, nameof(IMAILIB.GetDeviceNumber)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int DetectCard()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->DetectCard, nameof(IMAILIB.DetectCard)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int PreSettings()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->PreSettings, nameof(IMAILIB.PreSettings)))(Self);
        }

        /// <summary>
        /// The speed flag comes back through the uint pointer and the status as the return value.
        /// </summary>
        public int IsHighSpeed(uint* IsHighSpeedUSB)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->IsHighSpeed, nameof(IMAILIB.IsHighSpeed)))(Self, IsHighSpeedUSB);
        }

        /// <summary>
        /// Returns the type as a plain int.
        /// </summary>
        public int GetIEPEDevType()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetIEPEDevType, nameof(IMAILIB.GetIEPEDevType)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int ResetDevice()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->ResetDevice, nameof(IMAILIB.ResetDevice)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int LoadDeviceFirmware()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->LoadDeviceFirmware, nameof(IMAILIB.LoadDeviceFirmware)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int ClearAllChannelLists()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->ClearAllChannelLists, nameof(IMAILIB.ClearAllChannelLists)))(Self);
        }

        /// <summary>
        /// The mode goes as a uint and the multiple-masters flag as a 0/1 byte.
        /// </summary>
        public int SetMasterSlaveInfo(uint AIMasterSlaveMode, bool AIAllowMultipleMasters)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, int>)Slot(IMAILIB.Loaded->SetMasterSlaveInfo, nameof(IMAILIB.SetMasterSlaveInfo)))(Self, AIMasterSlaveMode, (byte)(AIAllowMultipleMasters ? 1 : 0));
        }

        /// <summary>
        /// The information comes back as the return value.
        /// </summary>
        public int GetMasterSlaveInfo()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetMasterSlaveInfo, nameof(IMAILIB.GetMasterSlaveInfo)))(Self);
        }

        /// <summary>
        /// Takes a uint mode, while GetStreamingMode returns a bool made from a byte compared with
        /// zero.
        /// </summary>
        public int SetStreamingMode(uint nStreamingMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->SetStreamingMode, nameof(IMAILIB.SetStreamingMode)))(Self, nStreamingMode);
        }

        /// <summary>
        /// Any nonzero byte means true.
        /// </summary>
        public bool GetStreamingMode()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte>)Slot(IMAILIB.Loaded->GetStreamingMode, nameof(IMAILIB.GetStreamingMode)))(Self) != 0;
        }

        /// <summary>
        /// Three uint flags in AD, CT, TTL order; GetDataBufferModes fills the same three in the
        /// same order.
        /// </summary>
        public int SetDataBufferModes(uint bGetADDataInStreamBuffer, uint bGetCTDataInStreamBuffer, uint bGetTTLDataInStreamBuffer)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, int>)Slot(IMAILIB.Loaded->SetDataBufferModes, nameof(IMAILIB.SetDataBufferModes)))(Self, bGetADDataInStreamBuffer, bGetCTDataInStreamBuffer, bGetTTLDataInStreamBuffer);
        }

        /// <summary>
        /// The three pointers are filled in the order AD, CT, TTL.
        /// </summary>
        public int GetDataBufferModes(uint* bGetADDataInStreamBuffer, uint* bGetCTDataInStreamBuffer, uint* bGetTTLDataInStreamBuffer)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, uint*, uint*, int>)Slot(IMAILIB.Loaded->GetDataBufferModes, nameof(IMAILIB.GetDataBufferModes)))(Self, bGetADDataInStreamBuffer, bGetCTDataInStreamBuffer, bGetTTLDataInStreamBuffer);
        }

        /// <summary>
        /// Two uints by value.
        /// </summary>
        public int EnableSoftwareClock(uint AIFetchADDataInUserMode, uint AISoftwareADBufferSizeInBursts)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->EnableSoftwareClock, nameof(IMAILIB.EnableSoftwareClock)))(Self, AIFetchADDataInUserMode, AISoftwareADBufferSizeInBursts);
        }

        /// <summary>
        /// The mode enum is cast to int and placed third; the other three arguments go as uint.
        /// </summary>
        public int ConfigCard(uint TriggerExtern, uint ExternEdge, eMeasureMode mode, uint p4)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int, uint, int>)Slot(IMAILIB.Loaded->ConfigCard, nameof(IMAILIB.ConfigCard)))(Self, TriggerExtern, ExternEdge, (int)mode, p4);
        }

        /// <summary>
        /// Three uint counts forwarded in order.
        /// </summary>
        public int SetGlobalTriggerValues(uint nPreTrigger, uint nPostTrigger, uint nWaitForStartTrigger)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, int>)Slot(IMAILIB.Loaded->SetGlobalTriggerValues, nameof(IMAILIB.SetGlobalTriggerValues)))(Self, nPreTrigger, nPostTrigger, nWaitForStartTrigger);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int ConfigMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->ConfigMeasure, nameof(IMAILIB.ConfigMeasure)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int StartMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->StartMeasure, nameof(IMAILIB.StartMeasure)))(Self);
        }

        /// <summary>
        /// The offset is a 64-bit long.
        /// </summary>
        public int StartMeasureWithT0(long AIInitialT0Offset)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, long, int>)Slot(IMAILIB.Loaded->StartMeasureWithT0, nameof(IMAILIB.StartMeasureWithT0)))(Self, AIInitialT0Offset);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int StopMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->StopMeasure, nameof(IMAILIB.StopMeasure)))(Self);
        }

        /// <summary>
        /// Four bool pointers go through as they are, one for each subsystem, in AD, DA, CT, TTL
        /// order.
        /// </summary>
        public int GetMeasureState_Bool(bool* AO_ADIsRunning, bool* AO_DAIsRunning, bool* AO_CTIsRunning, bool* AO_TTLIsRunning)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, bool*, bool*, bool*, bool*, int>)Slot(IMAILIB.Loaded->GetMeasureState_Bool, nameof(IMAILIB.GetMeasureState_Bool)))(Self, AO_ADIsRunning, AO_DAIsRunning, AO_CTIsRunning, AO_TTLIsRunning);
        }

        /// <summary>
        /// The state comes back through the uint pointer.
        /// </summary>
        public int GetMeasureState(uint* AOMeasureState)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->GetMeasureState, nameof(IMAILIB.GetMeasureState)))(Self, AOMeasureState);
        }

        /// <summary>
        /// Four bool pointers in the same AD, DA, CT, TTL order as GetMeasureState_Bool.
        /// </summary>
        public int GetConfigurationState(bool* AO_ADIsConfigured, bool* AO_DAIsConfigured, bool* AO_CTIsConfigured, bool* AO_TTLIsConfigured)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, bool*, bool*, bool*, bool*, int>)Slot(IMAILIB.Loaded->GetConfigurationState, nameof(IMAILIB.GetConfigurationState)))(Self, AO_ADIsConfigured, AO_DAIsConfigured, AO_CTIsConfigured, AO_TTLIsConfigured);
        }

        /// <summary>
        /// The level comes back through the uint pointer.
        /// </summary>
        public int GetKernelFifoLevel(uint* FIFOLevel)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->GetKernelFifoLevel, nameof(IMAILIB.GetKernelFifoLevel)))(Self, FIFOLevel);
        }

        /// <summary>
        /// The address is a raw sbyte pointer, the port a uint and the UDP choice an int.
        /// </summary>
        public int ConnectOrReconnectRemoteDevice(sbyte* AIIPAdress, uint AIIPPort, int AIUseUDPForDataTransmission)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, uint, int, int>)Slot(IMAILIB.Loaded->ConnectOrReconnectRemoteDevice, nameof(IMAILIB.ConnectOrReconnectRemoteDevice)))(Self, AIIPAdress, AIIPPort, AIUseUDPForDataTransmission);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int DisconnectRemoteDevice()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->DisconnectRemoteDevice, nameof(IMAILIB.DisconnectRemoteDevice)))(Self);
        }

        /// <summary>
        /// The address goes into the caller's buffer, and port and UDP choice through separate
        /// pointers.
        /// </summary>
        public int GetRemoteDeviceConnectionProperties(sbyte* sIPv4Address, int nBuffersize, uint* AIIPPort, int* AIUseUDPForDataTransmission)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, int, uint*, int*, int>)Slot(IMAILIB.Loaded->GetRemoteDeviceConnectionProperties, nameof(IMAILIB.GetRemoteDeviceConnectionProperties)))(Self, sIPv4Address, nBuffersize, AIIPPort, AIUseUDPForDataTransmission);
        }

        /// <summary>
        /// The flag is sent as a 0/1 byte.
        /// </summary>
        public int SetHasDatasinkLicense(bool AIHasLicense)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte, int>)Slot(IMAILIB.Loaded->SetHasDatasinkLicense, nameof(IMAILIB.SetHasDatasinkLicense)))(Self, (byte)(AIHasLicense ? 1 : 0));
        }

        /// <summary>
        /// The answer is written through a bool pointer rather than returned.
        /// </summary>
        public int GetHasDatasinkLicense(bool* AOHasLicense)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, bool*, int>)Slot(IMAILIB.Loaded->GetHasDatasinkLicense, nameof(IMAILIB.GetHasDatasinkLicense)))(Self, AOHasLicense);
        }

        /// <summary>
        /// Three bools become three 0/1 bytes in the given order.
        /// </summary>
        public int SetLEDs(bool AIRedOrFirstLEDOn, bool AIGreenOrSecondLEDOn, bool AIThirdLEDOn)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte, byte, byte, int>)Slot(IMAILIB.Loaded->SetLEDs, nameof(IMAILIB.SetLEDs)))(Self, (byte)(AIRedOrFirstLEDOn ? 1 : 0), (byte)(AIGreenOrSecondLEDOn ? 1 : 0), (byte)(AIThirdLEDOn ? 1 : 0));
        }

        /// <summary>
        /// The version is the return value itself.
        /// </summary>
        public int GetControllerFirmwareVersion()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetControllerFirmwareVersion, nameof(IMAILIB.GetControllerFirmwareVersion)))(Self);
        }

        /// <summary>
        /// The ID is returned as an int.
        /// </summary>
        public int GetFrontendID()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetFrontendID, nameof(IMAILIB.GetFrontendID)))(Self);
        }

        /// <summary>
        /// The ID is returned as an int.
        /// </summary>
        public int GetDigitalExtensionID()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDigitalExtensionID, nameof(IMAILIB.GetDigitalExtensionID)))(Self);
        }

        /// <summary>
        /// The version is returned as an int.
        /// </summary>
        public int GetMeasurementProcessorVersion()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetMeasurementProcessorVersion, nameof(IMAILIB.GetMeasurementProcessorVersion)))(Self);
        }

        /// <summary>
        /// Passes the caller's buffer with no length, so its size is not made known to the native
        /// side.
        /// </summary>
        public int GetSystemDriverVersion(sbyte* DLLVersion)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*, int>)Slot(IMAILIB.Loaded->GetSystemDriverVersion, nameof(IMAILIB.GetSystemDriverVersion)))(Self, DLLVersion);
        }

        /// <summary>
        /// A numeric form returned as int.
        /// </summary>
        public int GetSystemDriverVersionUINT()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetSystemDriverVersionUINT, nameof(IMAILIB.GetSystemDriverVersionUINT)))(Self);
        }

        /// <summary>
        /// Returns the native char pointer itself; no managed string is built.
        /// </summary>
        public sbyte* GetCardName()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCardName, nameof(IMAILIB.GetCardName)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetCardProducer()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCardProducer, nameof(IMAILIB.GetCardProducer)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetCardSeller()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCardSeller, nameof(IMAILIB.GetCardSeller)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetManufacture_Name()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetManufacture_Name, nameof(IMAILIB.GetManufacture_Name)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetManufacture_Number()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetManufacture_Number, nameof(IMAILIB.GetManufacture_Number)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetCustomer_Name()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCustomer_Name, nameof(IMAILIB.GetCustomer_Name)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is.
        /// </summary>
        public sbyte* GetCustomer_Number()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCustomer_Number, nameof(IMAILIB.GetCustomer_Number)))(Self);
        }

        /// <summary>
        /// Native char pointer returned as is; the text is not parsed into a date here.
        /// </summary>
        public sbyte* GetCustomer_DateOfPurchase()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, sbyte*>)Slot(IMAILIB.Loaded->GetCustomer_DateOfPurchase, nameof(IMAILIB.GetCustomer_DateOfPurchase)))(Self);
        }

        /// <summary>
        /// The count is the return value itself.
        /// </summary>
        public int GetADChannels()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetADChannels, nameof(IMAILIB.GetADChannels)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetADBits()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetADBits, nameof(IMAILIB.GetADBits)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetADSpeed()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetADSpeed, nameof(IMAILIB.GetADSpeed)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetDAChannels()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDAChannels, nameof(IMAILIB.GetDAChannels)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetDABits()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDABits, nameof(IMAILIB.GetDABits)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetDASpeed()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetDASpeed, nameof(IMAILIB.GetDASpeed)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetTTLChannels()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetTTLChannels, nameof(IMAILIB.GetTTLChannels)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetTTLBits()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetTTLBits, nameof(IMAILIB.GetTTLBits)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetTTLSpeed()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetTTLSpeed, nameof(IMAILIB.GetTTLSpeed)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetCTChannels()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetCTChannels, nameof(IMAILIB.GetCTChannels)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetCTBits()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetCTBits, nameof(IMAILIB.GetCTBits)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetCTSpeed()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetCTSpeed, nameof(IMAILIB.GetCTSpeed)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetPWMChannels()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetPWMChannels, nameof(IMAILIB.GetPWMChannels)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetPWMBits()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetPWMBits, nameof(IMAILIB.GetPWMBits)))(Self);
        }

        /// <summary>
        /// Returned as an int.
        /// </summary>
        public int GetPWMSpeed()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->GetPWMSpeed, nameof(IMAILIB.GetPWMSpeed)))(Self);
        }

        /// <summary>
        /// The extension value comes back through the uint pointer.
        /// </summary>
        public int GetSWExtention(uint* pSoftwareExtension)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->GetSWExtention, nameof(IMAILIB.GetSWExtention)))(Self, pSoftwareExtension);
        }

        /// <summary>
        /// The extension value comes back through the uint pointer.
        /// </summary>
        public int GetHWExtention(uint* pHardwareExtension)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->GetHWExtention, nameof(IMAILIB.GetHWExtention)))(Self, pHardwareExtension);
        }

        /// <summary>
        /// The query goes as a uint; the byte result compared with zero gives the bool.
        /// </summary>
        public bool HasSWExtention(uint AIQuery)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte>)Slot(IMAILIB.Loaded->HasSWExtention, nameof(IMAILIB.HasSWExtention)))(Self, AIQuery) != 0;
        }

        /// <summary>
        /// Same conversion as HasSWExtention.
        /// </summary>
        public bool HasHWExtention(uint AIQuery)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte>)Slot(IMAILIB.Loaded->HasHWExtention, nameof(IMAILIB.HasHWExtention)))(Self, AIQuery) != 0;
        }

        /// <summary>
        /// A nonzero byte means true.
        /// </summary>
        public bool OnlineFunctionsPossible()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte>)Slot(IMAILIB.Loaded->OnlineFunctionsPossible, nameof(IMAILIB.OnlineFunctionsPossible)))(Self) != 0;
        }

        /// <summary>
        /// Two long pointers for the two kinds of tick.
        /// </summary>
        public int GetDurationOfLastADMeasure(long* AR_in_PC_Ticks, long* AR_in_DateTime_Ticks)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, long*, long*, int>)Slot(IMAILIB.Loaded->GetDurationOfLastADMeasure, nameof(IMAILIB.GetDurationOfLastADMeasure)))(Self, AR_in_PC_Ticks, AR_in_DateTime_Ticks);
        }

        /// <summary>
        /// A byte buffer and its length; the buffer must hold nLength bytes, which is not checked
        /// here.
        /// </summary>
        public int PrivateFlashDataRead(byte* PrivateData, uint nLength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, uint, int>)Slot(IMAILIB.Loaded->PrivateFlashDataRead, nameof(IMAILIB.PrivateFlashDataRead)))(Self, PrivateData, nLength);
        }

        /// <summary>
        /// Same shape as PrivateFlashDataRead.
        /// </summary>
        public int PrivateFlashDataWrite(byte* PrivateData, uint nLength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, uint, int>)Slot(IMAILIB.Loaded->PrivateFlashDataWrite, nameof(IMAILIB.PrivateFlashDataWrite)))(Self, PrivateData, nLength);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int PrivateFlashDataClear()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->PrivateFlashDataClear, nameof(IMAILIB.PrivateFlashDataClear)))(Self);
        }

        /// <summary>
        /// The offset is placed before the buffer and its length.
        /// </summary>
        public int InternalFlashDataRead(uint EEPromOffsetStart, byte* PrivateData, uint nLength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte*, uint, int>)Slot(IMAILIB.Loaded->InternalFlashDataRead, nameof(IMAILIB.InternalFlashDataRead)))(Self, EEPromOffsetStart, PrivateData, nLength);
        }

        /// <summary>
        /// Same shape as InternalFlashDataRead.
        /// </summary>
        public int InternalFlashDataWrite(uint EEPromOffsetStart, byte* PrivateData, uint nLength)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte*, uint, int>)Slot(IMAILIB.Loaded->InternalFlashDataWrite, nameof(IMAILIB.InternalFlashDataWrite)))(Self, EEPromOffsetStart, PrivateData, nLength);
        }

        /// <summary>
        /// Only the offset is passed.
        /// </summary>
        public int InternalFlashDataClear(uint EEPromOffsetStart)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->InternalFlashDataClear, nameof(IMAILIB.InternalFlashDataClear)))(Self, EEPromOffsetStart);
        }

        /// <summary>
        /// Four uint settings by value, then the raw value through an int pointer.
        /// </summary>
        public int AD_GetSingleValue(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, int* nRawValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int*, int>)Slot(IMAILIB.Loaded->AD_GetSingleValue, nameof(IMAILIB.AD_GetSingleValue)))(Self, nChannel, nOversampling, nGain, nBipolar, nRawValue);
        }

        /// <summary>
        /// The voltage comes through a double pointer and the raw value through an int pointer, in
        /// that order.
        /// </summary>
        public int AD_GetSingleVoltage(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, double* bVoltage, int* nRawValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, double*, int*, int>)Slot(IMAILIB.Loaded->AD_GetSingleVoltage, nameof(IMAILIB.AD_GetSingleVoltage)))(Self, nChannel, nOversampling, nGain, nBipolar, bVoltage, nRawValue);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int AD_ClearChannelList()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->AD_ClearChannelList, nameof(IMAILIB.AD_ClearChannelList)))(Self);
        }

        /// <summary>
        /// Four uint settings by value.
        /// </summary>
        public int AD_AddChannelToList(uint nChannel, uint nOversampling, uint nGain, uint nBipolar)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->AD_AddChannelToList, nameof(IMAILIB.AD_AddChannelToList)))(Self, nChannel, nOversampling, nGain, nBipolar);
        }

        /// <summary>
        /// Seven arguments after the device: four channel settings, the mode as a uint, and the two
        /// factors as doubles.
        /// </summary>
        public int AD_AddChannelToListWithUserScaling(uint nChannel, uint nOversampling, uint nGain, uint nBipolar, uint AIUserScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, uint, double, double, int>)Slot(IMAILIB.Loaded->AD_AddChannelToListWithUserScaling, nameof(IMAILIB.AD_AddChannelToListWithUserScaling)))(Self, nChannel, nOversampling, nGain, nBipolar, AIUserScalingMode, AIUserScalingFactorA, AIUserScalingFactorB);
        }

        /// <summary>
        /// The iteration count goes as a uint.
        /// </summary>
        public int AD_GetSingleValueCh0Perf(uint Iterations)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->AD_GetSingleValueCh0Perf, nameof(IMAILIB.AD_GetSingleValueCh0Perf)))(Self, Iterations);
        }

        /// <summary>
        /// The size comes back through the uint pointer.
        /// </summary>
        public int AD_GetChannelListSize(uint* nCLSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->AD_GetChannelListSize, nameof(IMAILIB.AD_GetChannelListSize)))(Self, nCLSize);
        }

        /// <summary>
        /// The rate goes by value as a double.
        /// </summary>
        public int AD_SetSampleRate(double fFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double, int>)Slot(IMAILIB.Loaded->AD_SetSampleRate, nameof(IMAILIB.AD_SetSampleRate)))(Self, fFrequency);
        }

        /// <summary>
        /// The rate comes back through the double pointer.
        /// </summary>
        public int AD_GetSampleRate(double* pdFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->AD_GetSampleRate, nameof(IMAILIB.AD_GetSampleRate)))(Self, pdFrequency);
        }

        /// <summary>
        /// Both arguments by value; the converted value is returned directly as a double.
        /// </summary>
        public double AD_RawToDouble(uint AIChannelListEntry, uint AIRawData)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double>)Slot(IMAILIB.Loaded->AD_RawToDouble, nameof(IMAILIB.AD_RawToDouble)))(Self, AIChannelListEntry, AIRawData);
        }

        /// <summary>
        /// The raw data goes as a byte pointer rather than a number.
        /// </summary>
        public double AD_RawToDoubleInternal(uint AIChannelListEntry, byte* ARRawData)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte*, double>)Slot(IMAILIB.Loaded->AD_RawToDoubleInternal, nameof(IMAILIB.AD_RawToDoubleInternal)))(Self, AIChannelListEntry, ARRawData);
        }

        /// <summary>
        /// The size is returned as a uint.
        /// </summary>
        public uint AD_GetWordsize()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint>)Slot(IMAILIB.Loaded->AD_GetWordsize, nameof(IMAILIB.AD_GetWordsize)))(Self);
        }

        /// <summary>
        /// A byte buffer, the length as a uint pointer and a uint flag.
        /// </summary>
        public int AD_GetData8(byte* pBuffer, uint* nLen, uint AIPartBlock)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, uint*, uint, int>)Slot(IMAILIB.Loaded->AD_GetData8, nameof(IMAILIB.AD_GetData8)))(Self, pBuffer, nLen, AIPartBlock);
        }

        /// <summary>
        /// A raw byte buffer in, an offset, and a double buffer for the output.
        /// </summary>
        public int AD_ConvertBinaryBurstToDoublePerChannel(byte* pRawData, uint AIOffset, double* pOuputData)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, uint, double*, int>)Slot(IMAILIB.Loaded->AD_ConvertBinaryBurstToDoublePerChannel, nameof(IMAILIB.AD_ConvertBinaryBurstToDoublePerChannel)))(Self, pRawData, AIOffset, pOuputData);
        }

        /// <summary>
        /// Same shape as AD_GetData8 with ushort elements.
        /// </summary>
        public int AD_GetData16(ushort* pBuffer, uint* nLen, uint AIPartBlock)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, ushort*, uint*, uint, int>)Slot(IMAILIB.Loaded->AD_GetData16, nameof(IMAILIB.AD_GetData16)))(Self, pBuffer, nLen, AIPartBlock);
        }

        /// <summary>
        /// Same shape as AD_GetData8 with uint elements.
        /// </summary>
        public int AD_GetData32(uint* pBuffer, uint* nLen, uint AIPartBlock)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, uint*, uint, int>)Slot(IMAILIB.Loaded->AD_GetData32, nameof(IMAILIB.AD_GetData32)))(Self, pBuffer, nLen, AIPartBlock);
        }

        /// <summary>
        /// AIReadPartial becomes a 0/1 byte in fifth place; every pointer goes through unchanged.
        /// </summary>
        public int AD_GetData(uint nChannelListEntry, int* RawData, double* Value, bool AIReadPartial, uint* nLength, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, double*, byte, uint*, long*, double*, int>)Slot(IMAILIB.Loaded->AD_GetData, nameof(IMAILIB.AD_GetData)))(Self, nChannelListEntry, RawData, Value, (byte)(AIReadPartial ? 1 : 0), nLength, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// Like AD_GetData, but the values come back through a float pointer.
        /// </summary>
        public int AD_GetDataFloat(uint nChannelListEntry, int* RawData, float* Value, bool AIReadPartial, uint* nLength, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, float*, byte, uint*, long*, double*, int>)Slot(IMAILIB.Loaded->AD_GetDataFloat, nameof(IMAILIB.AD_GetDataFloat)))(Self, nChannelListEntry, RawData, Value, (byte)(AIReadPartial ? 1 : 0), nLength, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// Takes both a double and a float buffer, followed by the same partial flag as a byte.
        /// </summary>
        public int AD_GetDataExt(uint nChannelListEntry, int* RawData, double* pDoubleValues, float* pFloatValues, bool AIReadPartial, uint* nLength, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, double*, float*, byte, uint*, long*, double*, int>)Slot(IMAILIB.Loaded->AD_GetDataExt, nameof(IMAILIB.AD_GetDataExt)))(Self, nChannelListEntry, RawData, pDoubleValues, pFloatValues, (byte)(AIReadPartial ? 1 : 0), nLength, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// The raw values, scaled values and their count each go through a pointer.
        /// </summary>
        public int AD_GetLastBurst(int* RawData, double* Value, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int*, double*, uint*, int>)Slot(IMAILIB.Loaded->AD_GetLastBurst, nameof(IMAILIB.AD_GetLastBurst)))(Self, RawData, Value, nNumberOfValues);
        }

        /// <summary>
        /// The level comes back through a double pointer.
        /// </summary>
        public int AD_GetStreamPipeLevel(double* fStreamPipeLevel)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->AD_GetStreamPipeLevel, nameof(IMAILIB.AD_GetStreamPipeLevel)))(Self, fStreamPipeLevel);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int AD_GetNumberOfValues(uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->AD_GetNumberOfValues, nameof(IMAILIB.AD_GetNumberOfValues)))(Self, nNumberOfValues);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int AD_GetNumberOfValuesForController(uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->AD_GetNumberOfValuesForController, nameof(IMAILIB.AD_GetNumberOfValuesForController)))(Self, nNumberOfValues);
        }

        /// <summary>
        /// The entry goes by value and the count comes back through a pointer.
        /// </summary>
        public int AD_GetNumberOfValuesForChannel(uint AIChannelListEntry, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->AD_GetNumberOfValuesForChannel, nameof(IMAILIB.AD_GetNumberOfValuesForChannel)))(Self, AIChannelListEntry, nNumberOfValues);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int AD_GetStreamBufferSizeInBytes(uint* NumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->AD_GetStreamBufferSizeInBytes, nameof(IMAILIB.AD_GetStreamBufferSizeInBytes)))(Self, NumberOfValues);
        }

        /// <summary>
        /// The channel number goes by value and the size comes back through a pointer.
        /// </summary>
        public int AD_GetBufferSize(uint AIMeasurementChannelNumber, uint* AONumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->AD_GetBufferSize, nameof(IMAILIB.AD_GetBufferSize)))(Self, AIMeasurementChannelNumber, AONumberOfValues);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int AD_StartMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->AD_StartMeasure, nameof(IMAILIB.AD_StartMeasure)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int AD_StopMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->AD_StopMeasure, nameof(IMAILIB.AD_StopMeasure)))(Self);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int AD_GetScaledDataSize(uint* nLen)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->AD_GetScaledDataSize, nameof(IMAILIB.AD_GetScaledDataSize)))(Self, nLen);
        }

        /// <summary>
        /// The event handle goes through as a void pointer, not wrapped in a managed handle.
        /// </summary>
        public int AD_SetEventToBeRaisedWhenNumberOfBurstsAvailable(void* hEventHandle, uint nNumberOfBursts)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, void*, uint, int>)Slot(IMAILIB.Loaded->AD_SetEventToBeRaisedWhenNumberOfBurstsAvailable, nameof(IMAILIB.AD_SetEventToBeRaisedWhenNumberOfBurstsAvailable)))(Self, hEventHandle, nNumberOfBursts);
        }

        /// <summary>
        /// The mode goes as a uint and the two factors as doubles.
        /// </summary>
        public int AD_SetUserScalingFactors(uint AIChannelListEntry, uint AIMode, double AI_A, double AI_B)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double, double, int>)Slot(IMAILIB.Loaded->AD_SetUserScalingFactors, nameof(IMAILIB.AD_SetUserScalingFactors)))(Self, AIChannelListEntry, AIMode, AI_A, AI_B);
        }

        /// <summary>
        /// Returns nothing; all results arrive only through the three pointers.
        /// </summary>
        public void AD_GetUserScalingFactors(uint AIChannelListEntry, uint* AOMode, double* AO_A, double* AO_B)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, double*, double*, void>)Slot(IMAILIB.Loaded->AD_GetUserScalingFactors, nameof(IMAILIB.AD_GetUserScalingFactors)))(Self, AIChannelListEntry, AOMode, AO_A, AO_B);
        }

        /// <summary>
        /// The offset is a 64-bit long.
        /// </summary>
        public int AD_IncreaseT0(uint AIMeasurementChannelNumber, long AIT0Offset)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, long, int>)Slot(IMAILIB.Loaded->AD_IncreaseT0, nameof(IMAILIB.AD_IncreaseT0)))(Self, AIMeasurementChannelNumber, AIT0Offset);
        }

        /// <summary>
        /// The value comes back through a float pointer.
        /// </summary>
        public int AD_GetCorrectionValue(uint nChannel, float* AOCorrectionValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, float*, int>)Slot(IMAILIB.Loaded->AD_GetCorrectionValue, nameof(IMAILIB.AD_GetCorrectionValue)))(Self, nChannel, AOCorrectionValue);
        }

        /// <summary>
        /// The value goes by value as a float.
        /// </summary>
        public int AD_SetCorrectionValue(uint nChannel, float AICorrectionValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, float, int>)Slot(IMAILIB.Loaded->AD_SetCorrectionValue, nameof(IMAILIB.AD_SetCorrectionValue)))(Self, nChannel, AICorrectionValue);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int AD_WriteCorrectionValuesToFlash()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->AD_WriteCorrectionValuesToFlash, nameof(IMAILIB.AD_WriteCorrectionValuesToFlash)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int ICP_ResetAll()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->ICP_ResetAll, nameof(IMAILIB.ICP_ResetAll)))(Self);
        }

        /// <summary>
        /// The ICP type enum is cast to int and the gain bool becomes a 0/1 byte.
        /// </summary>
        public int ICP_Set(uint AIChannel, tICP_TYPE AIICPType, bool AIGain)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int, byte, int>)Slot(IMAILIB.Loaded->ICP_Set, nameof(IMAILIB.ICP_Set)))(Self, AIChannel, (int)AIICPType, (byte)(AIGain ? 1 : 0));
        }

        /// <summary>
        /// Four bools become four 0/1 bytes in the given order.
        /// </summary>
        public int ICP_Set_Bool(uint AIChannel, bool AIICPOn, bool AIDCOn, bool AICurrentSourceOn, bool AIGainOn)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, byte, byte, byte, int>)Slot(IMAILIB.Loaded->ICP_Set_Bool, nameof(IMAILIB.ICP_Set_Bool)))(Self, AIChannel, (byte)(AIICPOn ? 1 : 0), (byte)(AIDCOn ? 1 : 0), (byte)(AICurrentSourceOn ? 1 : 0), (byte)(AIGainOn ? 1 : 0));
        }

        /// <summary>
        /// The filter flag is sent as a 0/1 byte.
        /// </summary>
        public int Audio_SetHPFilter(uint AIChannel, bool AIFilterOn)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, int>)Slot(IMAILIB.Loaded->Audio_SetHPFilter, nameof(IMAILIB.Audio_SetHPFilter)))(Self, AIChannel, (byte)(AIFilterOn ? 1 : 0));
        }

        /// <summary>
        /// The flag is sent as a 0/1 byte.
        /// </summary>
        public int Audio_SetDACMonauralMode(bool AIEnabled)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte, int>)Slot(IMAILIB.Loaded->Audio_SetDACMonauralMode, nameof(IMAILIB.Audio_SetDACMonauralMode)))(Self, (byte)(AIEnabled ? 1 : 0));
        }

        /// <summary>
        /// The ADC number as a uint and the flag as a 0/1 byte.
        /// </summary>
        public int Audio_SetFilterResponseForADC(uint ADCNumber, bool LowGroupDelay)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, int>)Slot(IMAILIB.Loaded->Audio_SetFilterResponseForADC, nameof(IMAILIB.Audio_SetFilterResponseForADC)))(Self, ADCNumber, (byte)(LowGroupDelay ? 1 : 0));
        }

        /// <summary>
        /// The ADC number as a uint and the flag as a 0/1 byte.
        /// </summary>
        public int Audio_SetDiffAmpForADC(uint ADCNumber, bool DiffAmpBit)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, int>)Slot(IMAILIB.Loaded->Audio_SetDiffAmpForADC, nameof(IMAILIB.Audio_SetDiffAmpForADC)))(Self, ADCNumber, (byte)(DiffAmpBit ? 1 : 0));
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int TTL_ClearChannelList()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->TTL_ClearChannelList, nameof(IMAILIB.TTL_ClearChannelList)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int TTL_InitializeTargetSettings()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->TTL_InitializeTargetSettings, nameof(IMAILIB.TTL_InitializeTargetSettings)))(Self);
        }

        /// <summary>
        /// The bool becomes a 0/1 byte placed between the two uints.
        /// </summary>
        public int TTL_AddChannelToList(uint nChannel, bool bAddToADChannellist, uint nDigitalType)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, uint, int>)Slot(IMAILIB.Loaded->TTL_AddChannelToList, nameof(IMAILIB.TTL_AddChannelToList)))(Self, nChannel, (byte)(bAddToADChannellist ? 1 : 0), nDigitalType);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int TTL_GetChannelListSize(uint* nCLSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetChannelListSize, nameof(IMAILIB.TTL_GetChannelListSize)))(Self, nCLSize);
        }

        /// <summary>
        /// The rate goes by value as a double.
        /// </summary>
        public int TTL_SetSampleRate(double fFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double, int>)Slot(IMAILIB.Loaded->TTL_SetSampleRate, nameof(IMAILIB.TTL_SetSampleRate)))(Self, fFrequency);
        }

        /// <summary>
        /// The rate comes back through a double pointer.
        /// </summary>
        public int TTL_GetSampleRate(double* pdFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->TTL_GetSampleRate, nameof(IMAILIB.TTL_GetSampleRate)))(Self, pdFrequency);
        }

        /// <summary>
        /// The value comes back through a uint pointer.
        /// </summary>
        public int TTL_GetPort(uint Port, uint* nPortValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetPort, nameof(IMAILIB.TTL_GetPort)))(Self, Port, nPortValue);
        }

        /// <summary>
        /// Port number and value go by value.
        /// </summary>
        public int TTL_SetPort(uint nPort, uint nPortValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->TTL_SetPort, nameof(IMAILIB.TTL_SetPort)))(Self, nPort, nPortValue);
        }

        /// <summary>
        /// The bit comes back through a uint pointer.
        /// </summary>
        public int TTL_GetBit(uint nChannel, uint* nBit)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetBit, nameof(IMAILIB.TTL_GetBit)))(Self, nChannel, nBit);
        }

        /// <summary>
        /// Channel and bit go by value.
        /// </summary>
        public int TTL_SetBit(uint nChannel, uint nBit)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->TTL_SetBit, nameof(IMAILIB.TTL_SetBit)))(Self, nChannel, nBit);
        }

        /// <summary>
        /// Channel and direction go by value.
        /// </summary>
        public int TTL_SetChannelDirection(uint nChannel, uint nDirectionValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->TTL_SetChannelDirection, nameof(IMAILIB.TTL_SetChannelDirection)))(Self, nChannel, nDirectionValue);
        }

        /// <summary>
        /// The direction comes back through a uint pointer.
        /// </summary>
        public int TTL_GetChannelDirection(uint nChannel, uint* nDirection)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetChannelDirection, nameof(IMAILIB.TTL_GetChannelDirection)))(Self, nChannel, nDirection);
        }

        /// <summary>
        /// The answer comes back through a uint pointer.
        /// </summary>
        public int TTL_IsChannelDirectionFixed(uint nChannel, uint* nDirection)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->TTL_IsChannelDirectionFixed, nameof(IMAILIB.TTL_IsChannelDirectionFixed)))(Self, nChannel, nDirection);
        }

        /// <summary>
        /// A byte buffer whose word size the caller gives as a separate uint; TTL_GetDataWordSize
        /// below reports a word size through a pointer.
        /// </summary>
        public int TTL_GetData(byte* AODataBuffer, uint* ARNumberOfBurstsToGet, uint AIOutputBufferWordSizeInBytes, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, uint*, uint, long*, double*, int>)Slot(IMAILIB.Loaded->TTL_GetData, nameof(IMAILIB.TTL_GetData)))(Self, AODataBuffer, ARNumberOfBurstsToGet, AIOutputBufferWordSizeInBytes, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int TTL_GetDataWordSize(uint* AOOutputBufferWordSizeInBytes)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetDataWordSize, nameof(IMAILIB.TTL_GetDataWordSize)))(Self, AOOutputBufferWordSizeInBytes);
        }

        /// <summary>
        /// The level comes back through a double pointer.
        /// </summary>
        public int TTL_GetStreamPipeLevel(double* fStreamPipeLevel)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->TTL_GetStreamPipeLevel, nameof(IMAILIB.TTL_GetStreamPipeLevel)))(Self, fStreamPipeLevel);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int TTL_GetNumberOfValues(uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetNumberOfValues, nameof(IMAILIB.TTL_GetNumberOfValues)))(Self, nNumberOfValues);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int TTL_GetBufferSize(uint* AONumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetBufferSize, nameof(IMAILIB.TTL_GetBufferSize)))(Self, AONumberOfValues);
        }

        /// <summary>
        /// Four uint pointers for the native side to fill in the listed order.
        /// </summary>
        public int TTL_GetPortInfos(uint* NumberOfPorts, uint* PortWidth, uint* NumberOfDigIn, uint* NumberOfDigOut)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, uint*, uint*, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetPortInfos, nameof(IMAILIB.TTL_GetPortInfos)))(Self, NumberOfPorts, PortWidth, NumberOfDigIn, NumberOfDigOut);
        }

        /// <summary>
        /// The port number goes by value, followed by three out pointers.
        /// </summary>
        public int TTL_GetPortState(uint PortNumber, uint* AOPortWidth, uint* AOPortState, uint* AOPortDirection)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, uint*, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetPortState, nameof(IMAILIB.TTL_GetPortState)))(Self, PortNumber, AOPortWidth, AOPortState, AOPortDirection);
        }

        /// <summary>
        /// The entry goes by value and the count comes back through a pointer.
        /// </summary>
        public int TTL_GetNumberOfValuesForChannel(uint nChannelListEntry, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->TTL_GetNumberOfValuesForChannel, nameof(IMAILIB.TTL_GetNumberOfValuesForChannel)))(Self, nChannelListEntry, nNumberOfValues);
        }

        /// <summary>
        /// bReadPartial becomes a 0/1 byte; the pointers pass unchanged.
        /// </summary>
        public int TTL_GetDataForChannel(uint nChannelListEntry, int* RawData, bool bReadPartial, uint* nLength, long* DateTimeT0, double* DateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, byte, uint*, long*, double*, int>)Slot(IMAILIB.Loaded->TTL_GetDataForChannel, nameof(IMAILIB.TTL_GetDataForChannel)))(Self, nChannelListEntry, RawData, (byte)(bReadPartial ? 1 : 0), nLength, DateTimeT0, DateTimeDeltaT);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int TTL_StartMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->TTL_StartMeasure, nameof(IMAILIB.TTL_StartMeasure)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int TTL_StopMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->TTL_StopMeasure, nameof(IMAILIB.TTL_StopMeasure)))(Self);
        }

        /// <summary>
        /// Takes only the offset, as a long, with no channel number, unlike AD_IncreaseT0.
        /// </summary>
        public int TTL_IncreaseT0(long AIT0Offset)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, long, int>)Slot(IMAILIB.Loaded->TTL_IncreaseT0, nameof(IMAILIB.TTL_IncreaseT0)))(Self, AIT0Offset);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int CT_ClearChannelList()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->CT_ClearChannelList, nameof(IMAILIB.CT_ClearChannelList)))(Self);
        }

        /// <summary>
        /// The bool becomes a 0/1 byte after the channel.
        /// </summary>
        public int CT_AddChannelToList(uint nChannel, bool bAddToADChannellist)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, byte, int>)Slot(IMAILIB.Loaded->CT_AddChannelToList, nameof(IMAILIB.CT_AddChannelToList)))(Self, nChannel, (byte)(bAddToADChannellist ? 1 : 0));
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int CT_GetChannelListSize(uint* nCLSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_GetChannelListSize, nameof(IMAILIB.CT_GetChannelListSize)))(Self, nCLSize);
        }

        /// <summary>
        /// The rate goes by value as a double.
        /// </summary>
        public int CT_SetSampleRate(double fFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double, int>)Slot(IMAILIB.Loaded->CT_SetSampleRate, nameof(IMAILIB.CT_SetSampleRate)))(Self, fFrequency);
        }

        /// <summary>
        /// The rate comes back through a double pointer.
        /// </summary>
        public int CT_GetSampleRate(double* pdFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->CT_GetSampleRate, nameof(IMAILIB.CT_GetSampleRate)))(Self, pdFrequency);
        }

        /// <summary>
        /// The type comes back through a uint pointer.
        /// </summary>
        public int CT_GetType(uint nChannel, uint* AOCounterType)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetType, nameof(IMAILIB.CT_GetType)))(Self, nChannel, AOCounterType);
        }

        /// <summary>
        /// The mode goes by value and the result comes back through a uint pointer.
        /// </summary>
        public int CT_GetCounterParameters(uint AIMode, uint* AOAvailableCounterParameters)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetCounterParameters, nameof(IMAILIB.CT_GetCounterParameters)))(Self, AIMode, AOAvailableCounterParameters);
        }

        /// <summary>
        /// The value is a signed int, while entry and parameter are uint.
        /// </summary>
        public int CT_SetCounterParameter(uint AICLEntry, uint AIParameter, int AIValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int, int>)Slot(IMAILIB.Loaded->CT_SetCounterParameter, nameof(IMAILIB.CT_SetCounterParameter)))(Self, AICLEntry, AIParameter, AIValue);
        }

        /// <summary>
        /// The value comes back through an int pointer.
        /// </summary>
        public int CT_GetCounterParameter(uint AICLEntry, uint AIParameter, int* AOValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int*, int>)Slot(IMAILIB.Loaded->CT_GetCounterParameter, nameof(IMAILIB.CT_GetCounterParameter)))(Self, AICLEntry, AIParameter, AOValue);
        }

        /// <summary>
        /// Entry and mode both go as uint.
        /// </summary>
        public int CT_SetCounterMode(uint AICLEntry, uint AICounterMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->CT_SetCounterMode, nameof(IMAILIB.CT_SetCounterMode)))(Self, AICLEntry, AICounterMode);
        }

        /// <summary>
        /// The mode comes back through a uint pointer.
        /// </summary>
        public int CT_GetCounterMode(uint AICLEntry, uint* AICounterMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetCounterMode, nameof(IMAILIB.CT_GetCounterMode)))(Self, AICLEntry, AICounterMode);
        }

        /// <summary>
        /// Same argument types as CT_SetCounterParameter, but names a channel number and reads its
        /// own slot.
        /// </summary>
        public int CT_SetCounterParameter_SingleValue(uint AIChannelNumber, uint AIParameter, int AIValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int, int>)Slot(IMAILIB.Loaded->CT_SetCounterParameter_SingleValue, nameof(IMAILIB.CT_SetCounterParameter_SingleValue)))(Self, AIChannelNumber, AIParameter, AIValue);
        }

        /// <summary>
        /// The value comes back through an int pointer.
        /// </summary>
        public int CT_GetCounterParameter_SingleValue(uint AIChannelNumber, uint AIParameter, int* AOValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int*, int>)Slot(IMAILIB.Loaded->CT_GetCounterParameter_SingleValue, nameof(IMAILIB.CT_GetCounterParameter_SingleValue)))(Self, AIChannelNumber, AIParameter, AOValue);
        }

        /// <summary>
        /// Channel and mode both go as uint.
        /// </summary>
        public int CT_SetCounterMode_SingleValue(uint AIChannelNumber, uint AICounterMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->CT_SetCounterMode_SingleValue, nameof(IMAILIB.CT_SetCounterMode_SingleValue)))(Self, AIChannelNumber, AICounterMode);
        }

        /// <summary>
        /// The mode comes back through a uint pointer.
        /// </summary>
        public int CT_GetCounterMode_SingleValue(uint AIChannelNumber, uint* AICounterMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetCounterMode_SingleValue, nameof(IMAILIB.CT_GetCounterMode_SingleValue)))(Self, AIChannelNumber, AICounterMode);
        }

        /// <summary>
        /// The index goes by value as a uint.
        /// </summary>
        public int CT_SetCounterBounceSuppression(uint BounceSuppressionIndex)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->CT_SetCounterBounceSuppression, nameof(IMAILIB.CT_SetCounterBounceSuppression)))(Self, BounceSuppressionIndex);
        }

        /// <summary>
        /// The index comes back through a uint pointer.
        /// </summary>
        public int CT_GetCounterBounceSuppression(uint* BounceSuppressionIndex)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_GetCounterBounceSuppression, nameof(IMAILIB.CT_GetCounterBounceSuppression)))(Self, BounceSuppressionIndex);
        }

        /// <summary>
        /// Four uints in order: channel, preset, up/down and edge.
        /// </summary>
        public int CT_ImpulseCounter(uint nChannel, uint nPresetValue, uint nUpDown, uint nEdge)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_ImpulseCounter, nameof(IMAILIB.CT_ImpulseCounter)))(Self, nChannel, nPresetValue, nUpDown, nEdge);
        }

        /// <summary>
        /// Four uints in order: channel, resolution, edge and the period flag.
        /// </summary>
        public int CT_FrequencyCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_FrequencyCounter, nameof(IMAILIB.CT_FrequencyCounter)))(Self, nChannel, nResolution, nEdge, nEachPeriod);
        }

        /// <summary>
        /// Same argument layout as CT_FrequencyCounter.
        /// </summary>
        public int CT_PeriodCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_PeriodCounter, nameof(IMAILIB.CT_PeriodCounter)))(Self, nChannel, nResolution, nEdge, nEachPeriod);
        }

        /// <summary>
        /// Same argument layout as CT_FrequencyCounter.
        /// </summary>
        public int CT_PulswidthCounter(uint nChannel, uint nResolution, uint nEdge, uint nEachPeriod)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_PulswidthCounter, nameof(IMAILIB.CT_PulswidthCounter)))(Self, nChannel, nResolution, nEdge, nEachPeriod);
        }

        /// <summary>
        /// Seven uints after the device; since only types are checked, swapping two of them still
        /// compiles.
        /// </summary>
        public int CT_IncrementalCounter(uint nChannel, uint nResolution, uint nEdge, uint nSoftwareReset, uint nHardwareReset, uint nHWResetEdge, uint nInterpolation)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_IncrementalCounter, nameof(IMAILIB.CT_IncrementalCounter)))(Self, nChannel, nResolution, nEdge, nSoftwareReset, nHardwareReset, nHWResetEdge, nInterpolation);
        }

        /// <summary>
        /// Channel, resolution and extension mode, all as uint.
        /// </summary>
        public int CT_IncrementalCounterExtension(uint nChannel, uint nResolution, uint AIExtensionMode)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_IncrementalCounterExtension, nameof(IMAILIB.CT_IncrementalCounterExtension)))(Self, nChannel, nResolution, AIExtensionMode);
        }

        /// <summary>
        /// Five uints; CT_ImpulseCounter's four plus a software reset.
        /// </summary>
        public int CT_UpDownCounter(uint nChannel, uint nPresetValue, uint nUpDown, uint nEdge, uint nSoftwareReset)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->CT_UpDownCounter, nameof(IMAILIB.CT_UpDownCounter)))(Self, nChannel, nPresetValue, nUpDown, nEdge, nSoftwareReset);
        }

        /// <summary>
        /// The mode goes as a uint and the factors as doubles.
        /// </summary>
        public int CT_SetUserScalingFactors(uint AIChannelListEntry, uint AIMode, double AI_A, double AI_B)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double, double, int>)Slot(IMAILIB.Loaded->CT_SetUserScalingFactors, nameof(IMAILIB.CT_SetUserScalingFactors)))(Self, AIChannelListEntry, AIMode, AI_A, AI_B);
        }

        /// <summary>
        /// Unlike AD_GetUserScalingFactors, this returns the native int besides filling the three
        /// pointers.
        /// </summary>
        public int CT_GetUserScalingFactors(uint AIChannelListEntry, uint* AIMode, double* AI_A, double* AI_B)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, double*, double*, int>)Slot(IMAILIB.Loaded->CT_GetUserScalingFactors, nameof(IMAILIB.CT_GetUserScalingFactors)))(Self, AIChannelListEntry, AIMode, AI_A, AI_B);
        }

        /// <summary>
        /// The single value comes back through a uint pointer.
        /// </summary>
        public int CT_TriggerOneChannel(uint nChannel, uint* pSingleValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_TriggerOneChannel, nameof(IMAILIB.CT_TriggerOneChannel)))(Self, nChannel, pSingleValue);
        }

        /// <summary>
        /// Minimum and maximum come back through two int pointers.
        /// </summary>
        public int CT_GetCounterParameterValueRange(uint AIParameter, int* AOMinValue, int* AOMaxValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, int*, int>)Slot(IMAILIB.Loaded->CT_GetCounterParameterValueRange, nameof(IMAILIB.CT_GetCounterParameterValueRange)))(Self, AIParameter, AOMinValue, AOMaxValue);
        }

        /// <summary>
        /// A uint buffer and length pointer, a uint flag, then the time pointers.
        /// </summary>
        public int CT_GetData(uint* pBuffer, uint* nLen, uint bPartBlock, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, uint*, uint, long*, double*, int>)Slot(IMAILIB.Loaded->CT_GetData, nameof(IMAILIB.CT_GetData)))(Self, pBuffer, nLen, bPartBlock, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// The length goes through a uint pointer.
        /// </summary>
        public int CT_SkipData(uint* nLen)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_SkipData, nameof(IMAILIB.CT_SkipData)))(Self, nLen);
        }

        /// <summary>
        /// The channel goes by value and the length through a pointer.
        /// </summary>
        public int CT_SkipDataForChannel(uint nChannel, uint* nLen)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_SkipDataForChannel, nameof(IMAILIB.CT_SkipDataForChannel)))(Self, nChannel, nLen);
        }

        /// <summary>
        /// Buffer, length and time values all go through pointers.
        /// </summary>
        public int CT_GetDataForChannel(uint nChannel, uint* pBuffer, uint* nLen, long* AODateTimeT0, double* AODateTimeDeltaT)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, uint*, long*, double*, int>)Slot(IMAILIB.Loaded->CT_GetDataForChannel, nameof(IMAILIB.CT_GetDataForChannel)))(Self, nChannel, pBuffer, nLen, AODateTimeT0, AODateTimeDeltaT);
        }

        /// <summary>
        /// Raw int input, double output, a length by value and a pointer for the first raw value.
        /// </summary>
        public int CT_ScaleData(uint AIChannel, int* pAInBuffer, double* pAOutBuffer, uint AILen, int* ARFirstRawValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, double*, uint, int*, int>)Slot(IMAILIB.Loaded->CT_ScaleData, nameof(IMAILIB.CT_ScaleData)))(Self, AIChannel, pAInBuffer, pAOutBuffer, AILen, ARFirstRawValue);
        }

        /// <summary>
        /// Like CT_ScaleData, but writes floats.
        /// </summary>
        public int CT_ScaleDataFloat(uint AIChannel, int* pAInBuffer, float* pAOutBuffer, uint AILen, int* ARFirstRawValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, float*, uint, int*, int>)Slot(IMAILIB.Loaded->CT_ScaleDataFloat, nameof(IMAILIB.CT_ScaleDataFloat)))(Self, AIChannel, pAInBuffer, pAOutBuffer, AILen, ARFirstRawValue);
        }

        /// <summary>
        /// The hardware channel number goes by value.
        /// </summary>
        public int CT_Reset(uint AIHardwareChannelNumber)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->CT_Reset, nameof(IMAILIB.CT_Reset)))(Self, AIHardwareChannelNumber);
        }

        /// <summary>
        /// The level comes back through a double pointer.
        /// </summary>
        public int CT_GetStreamPipeLevel(double* fStreamPipeLevel)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->CT_GetStreamPipeLevel, nameof(IMAILIB.CT_GetStreamPipeLevel)))(Self, fStreamPipeLevel);
        }

        /// <summary>
        /// The channel goes by value and the size comes back through a pointer.
        /// </summary>
        public int CT_GetBufferSize(uint AIMeasurementChannelNumber, uint* AONumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetBufferSize, nameof(IMAILIB.CT_GetBufferSize)))(Self, AIMeasurementChannelNumber, AONumberOfValues);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int CT_GetNumberOfValues(uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_GetNumberOfValues, nameof(IMAILIB.CT_GetNumberOfValues)))(Self, nNumberOfValues);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int CT_GetNumberOfValuesForController(uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_GetNumberOfValuesForController, nameof(IMAILIB.CT_GetNumberOfValuesForController)))(Self, nNumberOfValues);
        }

        /// <summary>
        /// The entry goes by value and the count comes back through a pointer.
        /// </summary>
        public int CT_GetNumberOfValuesForChannel(uint AIChannelListEntry, uint* NumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->CT_GetNumberOfValuesForChannel, nameof(IMAILIB.CT_GetNumberOfValuesForChannel)))(Self, AIChannelListEntry, NumberOfValues);
        }

        /// <summary>
        /// Returns a raw int rather than a bool.
        /// </summary>
        public int CT_Has32BitCounters()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->CT_Has32BitCounters, nameof(IMAILIB.CT_Has32BitCounters)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int CT_StartMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->CT_StartMeasure, nameof(IMAILIB.CT_StartMeasure)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int CT_StopMeasure()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->CT_StopMeasure, nameof(IMAILIB.CT_StopMeasure)))(Self);
        }

        /// <summary>
        /// The channel as a uint and the offset as a long.
        /// </summary>
        public int CT_IncreaseT0(uint AIMeasurementChannelNumber, long AIT0Offset)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, long, int>)Slot(IMAILIB.Loaded->CT_IncreaseT0, nameof(IMAILIB.CT_IncreaseT0)))(Self, AIMeasurementChannelNumber, AIT0Offset);
        }

        /// <summary>
        /// The directions come back through a uint pointer.
        /// </summary>
        public int CT_GetIncrementalCounterDirections(uint* nDirectionValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->CT_GetIncrementalCounterDirections, nameof(IMAILIB.CT_GetIncrementalCounterDirections)))(Self, nDirectionValue);
        }

        /// <summary>
        /// The range goes by value as a uint.
        /// </summary>
        public int DA_SetRange(uint nRange)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->DA_SetRange, nameof(IMAILIB.DA_SetRange)))(Self, nRange);
        }

        /// <summary>
        /// The raw value is a signed int.
        /// </summary>
        public int DA_WriteChannelRaw(uint nChannel, int RawValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int, int>)Slot(IMAILIB.Loaded->DA_WriteChannelRaw, nameof(IMAILIB.DA_WriteChannelRaw)))(Self, nChannel, RawValue);
        }

        /// <summary>
        /// The voltage goes by value as a double.
        /// </summary>
        public int DA_WriteChannelVoltage(uint nChannel, double VoltageValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double, int>)Slot(IMAILIB.Loaded->DA_WriteChannelVoltage, nameof(IMAILIB.DA_WriteChannelVoltage)))(Self, nChannel, VoltageValue);
        }

        /// <summary>
        /// The flag is sent as a 0/1 byte.
        /// </summary>
        public int DA_SetADLoopBackMode(bool AILoopbackEnabled)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte, int>)Slot(IMAILIB.Loaded->DA_SetADLoopBackMode, nameof(IMAILIB.DA_SetADLoopBackMode)))(Self, (byte)(AILoopbackEnabled ? 1 : 0));
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int DA_ClearChannelList()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->DA_ClearChannelList, nameof(IMAILIB.DA_ClearChannelList)))(Self);
        }

        /// <summary>
        /// The channel goes by value.
        /// </summary>
        public int DA_AddChannelToList(uint nChannel)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->DA_AddChannelToList, nameof(IMAILIB.DA_AddChannelToList)))(Self, nChannel);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int DA_GetChannelListSize(uint* nCLSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint*, int>)Slot(IMAILIB.Loaded->DA_GetChannelListSize, nameof(IMAILIB.DA_GetChannelListSize)))(Self, nCLSize);
        }

        /// <summary>
        /// The rate goes by value as a double.
        /// </summary>
        public int DA_SetSampleRate(double fFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double, int>)Slot(IMAILIB.Loaded->DA_SetSampleRate, nameof(IMAILIB.DA_SetSampleRate)))(Self, fFrequency);
        }

        /// <summary>
        /// The rate comes back through a double pointer.
        /// </summary>
        public int DA_GetSampleRate(double* pdFrequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double*, int>)Slot(IMAILIB.Loaded->DA_GetSampleRate, nameof(IMAILIB.DA_GetSampleRate)))(Self, pdFrequency);
        }

        /// <summary>
        /// Scaled doubles through a pointer, the length through a uint pointer and a uint flag.
        /// </summary>
        public int DA_WriteData(uint nChannel, double* fScaledValues, uint* nLength, uint bPartBlock)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double*, uint*, uint, int>)Slot(IMAILIB.Loaded->DA_WriteData, nameof(IMAILIB.DA_WriteData)))(Self, nChannel, fScaledValues, nLength, bPartBlock);
        }

        /// <summary>
        /// Like DA_WriteData, but raw ints and a channel list entry.
        /// </summary>
        public int DA_WriteRawData(uint nChannelListEntry, int* pBuffer, uint* nLength, uint bPartBlock)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int*, uint*, uint, int>)Slot(IMAILIB.Loaded->DA_WriteRawData, nameof(IMAILIB.DA_WriteRawData)))(Self, nChannelListEntry, pBuffer, nLength, bPartBlock);
        }

        /// <summary>
        /// The count comes back through a uint pointer.
        /// </summary>
        public int DA_GetFifoState(uint nChannel, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->DA_GetFifoState, nameof(IMAILIB.DA_GetFifoState)))(Self, nChannel, nNumberOfValues);
        }

        /// <summary>
        /// The size comes back through a uint pointer.
        /// </summary>
        public int DA_GetFifoSize(uint nChannel, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->DA_GetFifoSize, nameof(IMAILIB.DA_GetFifoSize)))(Self, nChannel, nNumberOfValues);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int DA_StartOutput()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->DA_StartOutput, nameof(IMAILIB.DA_StartOutput)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int DA_StopOutput()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->DA_StopOutput, nameof(IMAILIB.DA_StopOutput)))(Self);
        }

        /// <summary>
        /// The flag becomes a 0/1 byte, the correction a double, and the size comes back through a
        /// uint pointer.
        /// </summary>
        public int DA_SetDSPCyclicBufferMode(bool AIIsactive, double AISampleRateCorrection, uint* AODABufferSize)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, byte, double, uint*, int>)Slot(IMAILIB.Loaded->DA_SetDSPCyclicBufferMode, nameof(IMAILIB.DA_SetDSPCyclicBufferMode)))(Self, (byte)(AIIsactive ? 1 : 0), AISampleRateCorrection, AODABufferSize);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int PWM_Enable()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->PWM_Enable, nameof(IMAILIB.PWM_Enable)))(Self);
        }

        /// <summary>
        /// Takes no arguments beyond the device.
        /// </summary>
        public int PWM_Disable()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, int>)Slot(IMAILIB.Loaded->PWM_Disable, nameof(IMAILIB.PWM_Disable)))(Self);
        }

        /// <summary>
        /// Three uints and the IsPWM bool as a 0/1 byte.
        /// </summary>
        public int PWM_PrepareOutput(uint nChannel, uint BaseFrequency, uint nStartRatio, bool IsPWM)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, byte, int>)Slot(IMAILIB.Loaded->PWM_PrepareOutput, nameof(IMAILIB.PWM_PrepareOutput)))(Self, nChannel, BaseFrequency, nStartRatio, (byte)(IsPWM ? 1 : 0));
        }

        /// <summary>
        /// Channel and ratio go by value.
        /// </summary>
        public int PWM_WriteNewPWMRatio(uint nChannel, uint nRatio)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->PWM_WriteNewPWMRatio, nameof(IMAILIB.PWM_WriteNewPWMRatio)))(Self, nChannel, nRatio);
        }

        /// <summary>
        /// The ratio comes back through a uint pointer.
        /// </summary>
        public int PWM_GetPWMRatio(uint nChannel, uint* nRatio)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->PWM_GetPWMRatio, nameof(IMAILIB.PWM_GetPWMRatio)))(Self, nChannel, nRatio);
        }

        /// <summary>
        /// Channel and frequency go by value as uint.
        /// </summary>
        public int PWM_WriteNewFrequency(uint nChannel, uint Frequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->PWM_WriteNewFrequency, nameof(IMAILIB.PWM_WriteNewFrequency)))(Self, nChannel, Frequency);
        }

        /// <summary>
        /// The frequency comes back through a uint pointer.
        /// </summary>
        public int PWM_GetFrequency(uint nChannel, uint* Frequency)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->PWM_GetFrequency, nameof(IMAILIB.PWM_GetFrequency)))(Self, nChannel, Frequency);
        }

        /// <summary>
        /// The output type comes back through a bool pointer.
        /// </summary>
        public int PWM_GetOutputType(uint nChannel, bool* IsPWM)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, bool*, int>)Slot(IMAILIB.Loaded->PWM_GetOutputType, nameof(IMAILIB.PWM_GetOutputType)))(Self, nChannel, IsPWM);
        }

        /// <summary>
        /// The width goes by value.
        /// </summary>
        public int SSI_SetBitWidth(uint nBitWidth)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, int>)Slot(IMAILIB.Loaded->SSI_SetBitWidth, nameof(IMAILIB.SSI_SetBitWidth)))(Self, nBitWidth);
        }

        /// <summary>
        /// Five uints forwarded in the listed order.
        /// </summary>
        public int SSI_ConfigSSI(uint nReset, uint nResetEdge, uint nActivePassiveMode, uint nClockFrequency, uint nEdge)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, uint, uint, int>)Slot(IMAILIB.Loaded->SSI_ConfigSSI, nameof(IMAILIB.SSI_ConfigSSI)))(Self, nReset, nResetEdge, nActivePassiveMode, nClockFrequency, nEdge);
        }

        /// <summary>
        /// After the entry there are two groups of the same shape, start then stop: one uint, two
        /// doubles and seven uints each, then nRetriggerbar and the index pointer. Only the types
        /// are checked, so swapping two same-typed arguments here compiles silently.
        /// </summary>
        public int Realtime_PrepareTriggerEntry(uint nChannelListEntry, uint nStartTriggerAktiv, double dStartSchwellwert1, double dStartSchwellwert2, uint nStartTriggerTyp, uint nStartEnableAtStart, uint nStartTriggerMessung, uint nStartTriggerSetTTL, uint nStartTriggerTTLKlemme, uint nStartTriggerTTLZustand, uint nStartTriggerTTLFlanke, uint nStopTriggerAktiv, double dStopSchwellwert1, double dStopSchwellwert2, uint nStopTriggerTyp, uint nStopEnableAtStart, uint nStopTriggerMessung, uint nStopTriggerSetTTL, uint nStopTriggerTTLKlemme, uint nStopTriggerTTLZustand, uint nStopTriggerTTLFlanke, uint nRetriggerbar, uint* AOIndexInChannelsRTList)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double, double, uint, uint, uint, uint, uint, uint, uint, uint, double, double, uint, uint, uint, uint, uint, uint, uint, uint, uint*, int>)Slot(IMAILIB.Loaded->Realtime_PrepareTriggerEntry, nameof(IMAILIB.Realtime_PrepareTriggerEntry)))(Self, nChannelListEntry, nStartTriggerAktiv, dStartSchwellwert1, dStartSchwellwert2, nStartTriggerTyp, nStartEnableAtStart, nStartTriggerMessung, nStartTriggerSetTTL, nStartTriggerTTLKlemme, nStartTriggerTTLZustand, nStartTriggerTTLFlanke, nStopTriggerAktiv, dStopSchwellwert1, dStopSchwellwert2, nStopTriggerTyp, nStopEnableAtStart, nStopTriggerMessung, nStopTriggerSetTTL, nStopTriggerTTLKlemme, nStopTriggerTTLZustand, nStopTriggerTTLFlanke, nRetriggerbar, AOIndexInChannelsRTList);
        }

        /// <summary>
        /// The coefficients go as a double pointer, followed by the gain and the index pointer.
        /// </summary>
        public int Realtime_PrepareFilterEntry(uint AIChannelListEntry, uint AIFilterMode, uint AIFilterOrder, double* AICoefficients, double AIOutputGain, uint* AOIndexIndChannelsRTList)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, double*, double, uint*, int>)Slot(IMAILIB.Loaded->Realtime_PrepareFilterEntry, nameof(IMAILIB.Realtime_PrepareFilterEntry)))(Self, AIChannelListEntry, AIFilterMode, AIFilterOrder, AICoefficients, AIOutputGain, AOIndexIndChannelsRTList);
        }

        /// <summary>
        /// Note that nSampleFreq travels as a double despite its prefix, and nReglerArt and
        /// nDAKanal as uint.
        /// </summary>
        public int Realtime_PreparePIDEntry(uint nChannelListEntry, double dPAnteil, double dIAnteil, double dDAnteil, uint nReglerArt, double Gain, double dSollwert, double dMinValue, double dMaxValue, uint nDAKanal, double nSampleFreq, uint* AOIndexInChannelsRTList)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double, double, double, uint, double, double, double, double, uint, double, uint*, int>)Slot(IMAILIB.Loaded->Realtime_PreparePIDEntry, nameof(IMAILIB.Realtime_PreparePIDEntry)))(Self, nChannelListEntry, dPAnteil, dIAnteil, dDAnteil, nReglerArt, Gain, dSollwert, dMinValue, dMaxValue, nDAKanal, nSampleFreq, AOIndexInChannelsRTList);
        }

        /// <summary>
        /// Three doubles after the entry and the list index.
        /// </summary>
        public int Realtime_ChangePIDEntry_PID(uint nChannelListEntry, uint AIRealtimelistindex, double AIPAnteil, double AIIAnteil, double AIDAnteil)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double, double, double, int>)Slot(IMAILIB.Loaded->Realtime_ChangePIDEntry_PID, nameof(IMAILIB.Realtime_ChangePIDEntry_PID)))(Self, nChannelListEntry, AIRealtimelistindex, AIPAnteil, AIIAnteil, AIDAnteil);
        }

        /// <summary>
        /// One double value after the entry and the list index.
        /// </summary>
        public int Realtime_ChangePIDEntry_NominalValue(uint nChannelListEntry, uint AIRealtimelistindex, double AINominalValue)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, double, int>)Slot(IMAILIB.Loaded->Realtime_ChangePIDEntry_NominalValue, nameof(IMAILIB.Realtime_ChangePIDEntry_NominalValue)))(Self, nChannelListEntry, AIRealtimelistindex, AINominalValue);
        }

        /// <summary>
        /// The index comes back through the last pointer, as with the other Prepare entries.
        /// </summary>
        public int Realtime_PrepareFFTEntry(uint nChannelListEntry, uint nAnzahlPunkte, uint nSpektrum, double dGain, uint nFensterFunktion, double dParameter, uint* AOIndexInChannelsRTList)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, uint, double, uint, double, uint*, int>)Slot(IMAILIB.Loaded->Realtime_PrepareFFTEntry, nameof(IMAILIB.Realtime_PrepareFFTEntry)))(Self, nChannelListEntry, nAnzahlPunkte, nSpektrum, dGain, nFensterFunktion, dParameter, AOIndexInChannelsRTList);
        }

        /// <summary>
        /// The data goes through a double pointer and the count through a uint pointer.
        /// </summary>
        public int Realtime_FFT_ReadData(uint nChannelListEntry, double* FFTData, uint* nNumberOfValues)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, double*, uint*, int>)Slot(IMAILIB.Loaded->Realtime_FFT_ReadData, nameof(IMAILIB.Realtime_FFT_ReadData)))(Self, nChannelListEntry, FFTData, nNumberOfValues);
        }

        /// <summary>
        /// The rate comes back through a uint pointer.
        /// </summary>
        public int vUART_GetBaudRate(uint nChannel, uint* nBaudRate)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->vUART_GetBaudRate, nameof(IMAILIB.vUART_GetBaudRate)))(Self, nChannel, nBaudRate);
        }

        /// <summary>
        /// Channel and rate go by value.
        /// </summary>
        public int vUART_SetBaudRate(uint nChannel, uint nBaudRate)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->vUART_SetBaudRate, nameof(IMAILIB.vUART_SetBaudRate)))(Self, nChannel, nBaudRate);
        }

        /// <summary>
        /// The timeout goes as a uint.
        /// </summary>
        public int vUART_Flush(uint nChannel, uint nTimeout)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->vUART_Flush, nameof(IMAILIB.vUART_Flush)))(Self, nChannel, nTimeout);
        }

        /// <summary>
        /// The state comes back through a uint pointer.
        /// </summary>
        public int vUART_GetState(uint nChannel, uint* bIsEnabled)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint*, int>)Slot(IMAILIB.Loaded->vUART_GetState, nameof(IMAILIB.vUART_GetState)))(Self, nChannel, bIsEnabled);
        }

        /// <summary>
        /// The state goes by value as a uint.
        /// </summary>
        public int vUART_SetState(uint nChannel, uint bIsEnabled)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, uint, int>)Slot(IMAILIB.Loaded->vUART_SetState, nameof(IMAILIB.vUART_SetState)))(Self, nChannel, bIsEnabled);
        }

        /// <summary>
        /// Passes the address of the caller's sbyte pointer, plus a length pointer and a timeout.
        /// </summary>
        public int vUART_Read(uint nChannel, sbyte** bInStringBuffer, uint* nLength, uint nTimeout)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte**, uint*, uint, int>)Slot(IMAILIB.Loaded->vUART_Read, nameof(IMAILIB.vUART_Read)))(Self, nChannel, bInStringBuffer, nLength, nTimeout);
        }

        /// <summary>
        /// The text goes as a single sbyte pointer, with a length pointer and a timeout.
        /// </summary>
        public int vUART_Write(uint nChannel, sbyte* bOutStringBuffer, uint* nLength, uint nTimeout)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte*, uint*, uint, int>)Slot(IMAILIB.Loaded->vUART_Write, nameof(IMAILIB.vUART_Write)))(Self, nChannel, bOutStringBuffer, nLength, nTimeout);
        }

        /// <summary>
        /// The answer comes back through a bool pointer.
        /// </summary>
        public int vUART_RX_Avail(uint nChannel, bool* bRXAvail)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, bool*, int>)Slot(IMAILIB.Loaded->vUART_RX_Avail, nameof(IMAILIB.vUART_RX_Avail)))(Self, nChannel, bRXAvail);
        }

        /// <summary>
        /// The answer comes back through a bool pointer.
        /// </summary>
        public int vUART_TX_Avail(uint nChannel, bool* bTXAvail)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, bool*, int>)Slot(IMAILIB.Loaded->vUART_TX_Avail, nameof(IMAILIB.vUART_TX_Avail)))(Self, nChannel, bTXAvail);
        }

        /// <summary>
        /// The character comes back through an sbyte pointer.
        /// </summary>
        public int vUART_ReadChar(uint nChannel, sbyte* cRX)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte*, int>)Slot(IMAILIB.Loaded->vUART_ReadChar, nameof(IMAILIB.vUART_ReadChar)))(Self, nChannel, cRX);
        }

        /// <summary>
        /// The character goes by value as an sbyte.
        /// </summary>
        public int vUART_WriteChar(uint nChannel, sbyte cTX)
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, uint, sbyte, int>)Slot(IMAILIB.Loaded->vUART_WriteChar, nameof(IMAILIB.vUART_WriteChar)))(Self, nChannel, cTX);
        }

        /// <summary>
        /// The native side returns a void pointer, which is cast to a MeasurementDeviceProperties
        /// pointer; nothing checks what it points at.
        /// </summary>
        public measurement.MeasurementDeviceProperties* GetProperties()
        {
            return (measurement.MeasurementDeviceProperties*)((delegate* unmanaged[Cdecl]<IntPtr, void*>)Slot(IMAILIB.Loaded->GetProperties, nameof(IMAILIB.GetProperties)))(Self);
        }

        /// <summary>
        /// The typed pointer converts to void* for the call; nothing is returned.
        /// </summary>
        public void SetProperties(measurement.MeasurementDeviceProperties* AIProperties)
        {
            ((delegate* unmanaged[Cdecl]<IntPtr, void*, void>)Slot(IMAILIB.Loaded->SetProperties, nameof(IMAILIB.SetProperties)))(Self, AIProperties);
        }

        /// <summary>
        /// Returns the native void pointer cast to a cSettings pointer.
        /// </summary>
        public settings.cSettings* GetSettings()
        {
            return (settings.cSettings*)((delegate* unmanaged[Cdecl]<IntPtr, void*>)Slot(IMAILIB.Loaded->GetSettings, nameof(IMAILIB.GetSettings)))(Self);
        }

        /// <summary>
        /// The rate is returned directly as a double.
        /// </summary>
        public double GetRecTCPRate()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double>)Slot(IMAILIB.Loaded->GetRecTCPRate, nameof(IMAILIB.GetRecTCPRate)))(Self);
        }

        /// <summary>
        /// The rate is returned directly as a double.
        /// </summary>
        public double GetRecRTFRate()
        {
            return ((delegate* unmanaged[Cdecl]<IntPtr, double>)Slot(IMAILIB.Loaded->GetRecRTFRate, nameof(IMAILIB.GetRecRTFRate)))(Self);
        }

    }

    internal partial class DevicePoolWrapper32 : NativeDevicePool { protected override IntPtr Self => _self; }
    internal partial class DevicePoolWrapper64 : NativeDevicePool { protected override IntPtr Self => _self; }
    internal partial class DevicePoolWrapper32_Moni : NativeDevicePool { protected override IntPtr Self => _self; }
    internal partial class DevicePoolWrapper64_Moni : NativeDevicePool { protected override IntPtr Self => _self; }
    internal partial class MaiComponentMeasureDeviceV7_32 : NativeMeasurementDevice { protected override IntPtr Self => _self; }
    internal partial class MaiComponentMeasureDeviceV7_64 : NativeMeasurementDevice { protected override IntPtr Self => _self; }
    internal partial class MaiComponentMeasureDeviceV7_32_Moni : NativeMeasurementDevice { protected override IntPtr Self => _self; }
    internal partial class MaiComponentMeasureDeviceV7_64_Moni : NativeMeasurementDevice { protected override IntPtr Self => _self; }
}
