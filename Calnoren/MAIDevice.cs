using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using Calnoren.MAITransportClasses;
using System.IO.Ports;


namespace Calnoren
{
    /// <summary>
    /// MAIDevice
    /// class to access a MultiChannel device (interface).
    /// It provides functions to configure a device (e.g. setting analoge input channels) and to start/stop measurement.
    /// </summary>
    public partial class MAIDevice : IDisposable
    {

        #region DATAMEMBERS

        protected DeviceInfo m_DeviceInfo;				// struct of device informations
        protected int m_SystemID;			// num of the device 
        protected bool m_bISHighSpeedUSB;

        protected MAIChannelControllerCT	m_Counters;
        protected MAIChannelControllerTTL	m_TTLChannels;
        protected MAIChannelControllerAD	m_ADChannels;
        protected MAIChannelControllerDA	m_DAChannels;
        protected MAIChannelControllerPWM	m_PWMChannels;
	    protected MAIChannelControllerSSI m_SSIController;

        internal uint m_unADRawWordsize;
        internal bool m_bCT_is32Bit;
        internal bool m_bMustDisableDatasinksOnStopMeasure;
        internal MeasurementDeviceType m_DeviceType;
        internal uint m_nUnmanagedDevicePoolInstanceHandle;

        // unmanaged B++ component
        internal IMeasurementDevice m_UnmanagedDevice;
	    internal bool m_bIsDummyDevice;
        #endregion DATAMEMBERS

        #region PROTECTED_METHODS
        unsafe protected void GetInfoStrings()
        {
		    sbyte* strName			= m_UnmanagedDevice.GetCardName();
                IntPtr pStr1 = (IntPtr)(strName); m_DeviceInfo.m_CardName = Marshal.PtrToStringAnsi(pStr1);
            sbyte* strManufactureNumber = m_UnmanagedDevice.GetManufacture_Number();
                IntPtr pStr2 = (IntPtr)(strManufactureNumber); m_DeviceInfo.m_SerialNumber = Marshal.PtrToStringAnsi(pStr2);		// SERIAL NUMBER = MANUFACTURE NUMBER
            sbyte* strManufactureName = m_UnmanagedDevice.GetManufacture_Name();
                IntPtr pStr3 = (IntPtr)(strManufactureName); m_DeviceInfo.m_ManufactureName = Marshal.PtrToStringAnsi(pStr3);
            sbyte* m_cpProducerName = m_UnmanagedDevice.GetCardProducer();
                IntPtr pStr4 = (IntPtr)(m_cpProducerName); m_DeviceInfo.m_CardProducer = Marshal.PtrToStringAnsi(pStr4);
            sbyte* m_cpSellerName   = m_UnmanagedDevice.GetCardSeller();
                IntPtr pStr5 = (IntPtr)(m_cpSellerName); m_DeviceInfo.m_CardSeller = Marshal.PtrToStringAnsi(pStr5);
            sbyte* strCustomerName  = m_UnmanagedDevice.GetCustomer_Name();
                IntPtr pStr6 = (IntPtr)(strCustomerName); m_DeviceInfo.m_CustomerName = Marshal.PtrToStringAnsi(pStr6);
            sbyte* strCustomerNumber = m_UnmanagedDevice.GetCustomer_Number();
                IntPtr pStr7 = (IntPtr)(strCustomerNumber); m_DeviceInfo.m_CustomerNumber = Marshal.PtrToStringAnsi(pStr7);
            sbyte* strDateOfPurchase = m_UnmanagedDevice.GetCustomer_DateOfPurchase();
                IntPtr pStr8 = (IntPtr)(strDateOfPurchase); m_DeviceInfo.m_DateOfPurchase = Marshal.PtrToStringAnsi(pStr8);
        }

        protected void ChreateIOChannelObjects()
	    {
		    m_ADChannels	= new MAIChannelControllerAD(this);
		    m_Counters		= new MAIChannelControllerCT(this);
		    m_DAChannels	= new MAIChannelControllerDA(this);
		    m_TTLChannels	= new MAIChannelControllerTTL(this);
		    m_SSIController = new MAIChannelControllerSSI(this);
			m_PWMChannels	= new MAIChannelControllerPWM(this);
	    }
        #endregion PROTECTED_METHODS

        #region PRIVATE_METHODS
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool IsThereOtherMaster(uint AIHandle)
	    {
            return MAI.getDevicePool(true).GetNumberOfMasterDevicesButThisByIndex(m_nUnmanagedDevicePoolInstanceHandle) > 0 ? true :false;
	    }

        protected int GetNumberOfPCIMasterDevices()
        {
            return MAI.getDevicePool(true).GetNumberOfPCIMasterDevices();
        }

        protected void ClearInternalChanellists()
	    {
            m_DAChannels.InvalidateAndClearMeasurementChannels();
            m_ADChannels.InvalidateAndClearMeasurementChannels();
            m_ADChannels.m_StartTriggerDefined = false;
            m_Counters.InvalidateAndClearMeasurementChannels();
            m_TTLChannels.InvalidateAndClearMeasurementChannels();
	    }

	    #endregion PRIVATE_METHODS

        #region INTERNAL_METHODS

        internal void CheckErrorCode(int AIUnmanagedComponentsErrorCode)
        {
            if(AIUnmanagedComponentsErrorCode != 0)
                MAIDeviceOperationFailedException.Throw(AIUnmanagedComponentsErrorCode);                
        }

        internal void InternalFlashDataClear(uint EEPromOffsetStart)
        {
            CheckErrorCode(m_UnmanagedDevice.InternalFlashDataClear(EEPromOffsetStart));		// clear all physikal values		
        }

        internal void RegisterWrite(uint AIAddress, uint ARValue)
        { 
            CheckErrorCode(m_UnmanagedDevice.RegisterWrite((int)AIAddress,ARValue));	
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool IsFPGAAudioDeviceInt()
        {
            return (m_UnmanagedDevice.IsFPGAAudioDevice() != 0) ? true : false;
        }

        internal void WriteXMemoryAddress(int AIRegisterID, uint AIValue)
        {
		    CheckErrorCode(m_UnmanagedDevice.WriteXMemory(AIRegisterID , AIValue));
        }
        
        internal void WriteYMemoryAddress(int AIRegisterID, uint AIValue)
        {
		    CheckErrorCode(m_UnmanagedDevice.WriteYMemory(AIRegisterID , AIValue));	
        }

        internal void WritePMemoryAddress(int AIRegisterID, uint AIValue)
        {
		    CheckErrorCode(m_UnmanagedDevice.WritePMemory(AIRegisterID , AIValue));	
        }
        internal void SetHasDatasinkLicense([MarshalAs(UnmanagedType.U1)] bool AIHasDatasinkLicense)
        {
		    CheckErrorCode(m_UnmanagedDevice.SetHasDatasinkLicense(AIHasDatasinkLicense));
        }
        internal unsafe void SetEP6Functionpointers(IntPtr AIAppendDataPtr, IntPtr AIAppendPreviewPtr, UInt32 AIInitialPreviewGap)
        {
		    CheckErrorCode(m_UnmanagedDevice.SetEP6FifoParserFunctionpointers((void*)AIAppendDataPtr, (void*)AIAppendPreviewPtr, AIInitialPreviewGap));
        }
        internal unsafe void SetEP4Functionpointers(IntPtr AIAppendDataPtr, IntPtr AIAppendPreviewPtr, UInt32 AIInitialPreviewGap)
        {
		    CheckErrorCode(m_UnmanagedDevice.SetEP4FifoParserFunctionpointers((void*)AIAppendDataPtr, (void*)AIAppendPreviewPtr, AIInitialPreviewGap));
        }
        internal void SetEP6DatasinkPreviewGap(uint AIPreviewGap)
        {
		    CheckErrorCode(m_UnmanagedDevice.SetEP6FifoParserPreviewGap(AIPreviewGap));
        }
        internal void SetEP4DatasinkPreviewGap(uint AIPreviewGap)
        {
		    CheckErrorCode(m_UnmanagedDevice.SetEP4FifoParserPreviewGap(AIPreviewGap));
        }
        internal int GetADCScalingType()
	    {
		    return m_UnmanagedDevice.GetADCScalingType();
	    }

        internal uint GetEP6FifoParserChannelCount()
	    {
		    return m_UnmanagedDevice.GetEP6FifoParserChannelCount();
	    }
        internal uint GetEP4FifoParserChannelCount()
        {
            return m_UnmanagedDevice.GetEP4FifoParserChannelCount();
        }
        internal uint GetEP6FifoParserBufferSizeInBytes()
        {
            return m_UnmanagedDevice.GetEP6FifoParserBufferSizeInBytes();
        }
        internal uint GetEP4FifoParserBufferSizeInBytes()
        {
            return m_UnmanagedDevice.GetEP4FifoParserBufferSizeInBytes();
        }
        internal uint GetEP6FifoParserBurstSizeInBytes()
        {
            return m_UnmanagedDevice.GetEP6FifoParserBurstSizeInBytes();
        }
        internal uint GetEP4FifoParserBurstSizeInBytes()
        {
            return m_UnmanagedDevice.GetEP4FifoParserBurstSizeInBytes();
        }
        internal uint GetEP6NumberOfTTLWordsToMerge()
	    {
		    return m_UnmanagedDevice.GetEP6NumberOfTTLWordsToMerge();
	    }

        #endregion INTERNAL_METHODS


        #region CONSTRUCTION
        
        /// <summary>
        /// Default Constructor MAIDevice() 
        /// Creates a dummy device,
        /// All member functions fail after it is called.  
        /// </summary>
        internal MAIDevice()
	    {
            m_bIsDummyDevice = true;
            m_DeviceInfo = new DeviceInfo();
            m_bMustDisableDatasinksOnStopMeasure = false;
        }

        /// <summary>
        /// Internal Constructor MAIDevice(uintptr)
        /// Creates a MAIDevice obj using a pointer to an unmanaged mAIComponent Measure Device interface.
        /// </summary>
        /// <param name="UnmanagedDeviceHandle"></param>
        internal MAIDevice(IntPtr UnmanagedDeviceHandle)
        {
            m_bMustDisableDatasinksOnStopMeasure = false;
            m_bIsDummyDevice = false;
            m_DeviceInfo = new DeviceInfo();

            try
            {
                if (UnmanagedDeviceHandle != IntPtr.Zero)
                {
                    //if (mac + unix + linux) then choose the managed wrapper class for our gco lib:
                    //IntPtr = 32 bit base = 4 64 bit base = 8

                    if ((Environment.OSVersion.Platform == PlatformID.MacOSX) ||
                        (Environment.OSVersion.Platform == PlatformID.Unix))
                    {
                        if (IntPtr.Size == 4)
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_32_Moni(UnmanagedDeviceHandle);
                        else
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_64_Moni(UnmanagedDeviceHandle);

                    }
                    //choose wrapper class for HSM.dll
                    else
                      if (IntPtr.Size == 4)
                        m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_32(UnmanagedDeviceHandle);
                    else
                        m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_64(UnmanagedDeviceHandle);

                    m_nUnmanagedDevicePoolInstanceHandle = (uint)m_UnmanagedDevice.GetDevicePoolNumber();
                    GetInfoStrings();
                    GetInfoIntegers();
                    GetProperties();
                    GetRemoteConnectionProperties();
                    ChreateIOChannelObjects();
                }
                else throw new MAIDeviceNotFoundException();
            }

            catch (Exception /*e*/)
            {
                throw;
            }
        }

        /// <summary>
        /// Internal Constructor MAIDevice(uint): Use this Constructor, if you wanna Open a MAI Haridware Device
        /// to get an valid	MaiDevice Object
        /// </summary>
        /// <param name="AIUnmanagedDevicePoolInstanceHandle"></param>
        internal MAIDevice(uint AIUnmanagedDevicePoolInstanceHandle)
        {
            m_bMustDisableDatasinksOnStopMeasure = false;
            m_nUnmanagedDevicePoolInstanceHandle = AIUnmanagedDevicePoolInstanceHandle;
            m_bIsDummyDevice = false;
            m_DeviceInfo = new DeviceInfo();

       
            IntPtr pnt = IntPtr.Zero;

            try
            {

                pnt = MAI.getDevicePool(true).Open(m_nUnmanagedDevicePoolInstanceHandle);

                if (pnt != IntPtr.Zero)
                {
                    //if (mac + unix + linux) then choose the managed wrapper class for our gco lib:
                    //IntPtr = 32 bit base = 4 64 bit base = 8

                    if ((Environment.OSVersion.Platform == PlatformID.MacOSX) ||
                        (Environment.OSVersion.Platform == PlatformID.Unix))
                    {                        
                        if (IntPtr.Size == 4)                            
                        {
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_32_Moni(pnt);
                        }
                        else
                        {
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_64_Moni(pnt);
                        }
                    }
                    else
                    {
                        if (IntPtr.Size == 4)
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_32(pnt);
                        else
                            m_UnmanagedDevice = new MaiComponentMeasureDeviceV7_64(pnt);
                    }
                    try
                    {
                        GetInfoStrings();
                        GetInfoIntegers();
                        GetProperties();
                        GetRemoteConnectionProperties();
                        ChreateIOChannelObjects();
                    }
                    finally
                    {
                        MAI.getDevicePool(true).Close(pnt);
                    }
                }
                else throw new MAIDeviceNotFoundException();
            }

            catch (Exception /*e*/)
            {
                throw;
            }
        }

        #endregion CONSTRUCTION

        #region DT
        /// <summary>
        /// Destructor ~MAIDevice
        /// </summary>
        ~MAIDevice()
	    {
		    Dispose(false);
	    }

        private void ProtectedDispose()
        {
            ProtectedDisposeWithErrorTrapping();
        }

        private void ProtectedDisposeWithErrorTrapping()
        {
        }

        /// <summary>
        /// Dispose function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose function.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            if (disposing)
            {
                // Free managed resources & other reference types:
                ProtectedDispose();
            }
            else
	        {
                // Free native resources if there are any:
                ProtectedDisposeWithErrorTrapping();
            }
        }
        #endregion DT
        #region public_methods
        /// <summary>
        /// Reset
        /// Resets the current connected device according to a soft-reset
        /// </summary>
        public void Reset()
        {
            CheckErrorCode(m_UnmanagedDevice.ResetDevice());
        }

        /// <summary>
        /// Disconnect remote device
        /// </summary>
        public void DisconnectRemoteDevice()
        {
            int res = 0;

            res = 0;
            try
            {
                res = MAI.getDevicePool(true).RemoteDeviceDisconnect(m_nUnmanagedDevicePoolInstanceHandle);
                CheckErrorCode(res);
            }

            catch (Exception /*e*/)
            {
                throw;
            }
        }

        /// <summary>
        /// ApplySetting
        /// Applies the settings stored in the passed object to the device 
        /// </summary>
        /// <param name="AISettings"></param>
        public void ApplySetting(MAISettingsDevice AISettings)
        {

            if (AISettings == null) return;
            try
            {
                if (AISettings.Included)
                {
                    ClearAllChannelLists();
                    SetStreamingMode(AISettings.StreamingMode);
                    SetRunningMode((RunningMode)AISettings.RunningMode);
                    ConfigCard((ExternTriggerMode)AISettings.ExternTrigger, (SignalEdge)AISettings.ExtTrigSigEdge, AISettings.ExtTrigDiffMode);
                    try
                    {
                        SSIControl.SetBitWidth(AISettings.SSI_ConfigBitWidth);
                    }
                    catch (Exception /*e*/)
                    {
                    }
                    ADChannels.ApplySetting(AISettings);
                    CTChannels.ApplySetting(AISettings);
                    DAChannels.ApplySetting(AISettings);
                    TTLChannels.ApplySetting(AISettings);
                    PWMChannels.ApplySetting(AISettings);
                }
            }
            catch (Exception /*e*/)
            {
                throw;
            }
        }
        /// <summary>
        /// ClearAllChannelLists: 
        /// Resets the list of previusly configured device input channels.
        /// This method must be called before reconfiguration (i.e. take over) of a devices output (MAIChannelAD) channel list.
        /// Upon calling this method, all previously configured analog(CT, AD, DA) and digital IOs(TTL In/Out) are reset.
        /// </summary>
        public void ClearAllChannelLists()
	    {
		    CheckErrorCode(m_UnmanagedDevice.ClearAllChannelLists());	
            ClearInternalChanellists();
	    }

        /// <summary>
        /// StartMeasure
        /// Call this function to start the connected measurement device.
        /// Configure the device according to the device documentation and the real connected deviceAPI, then call thes start function.
        /// </summary>
        /// <param name="AIInitialT0Offset"></param>
        public void StartMeasure(long AIInitialT0Offset)
	    {
		    DateTime dtAct = DateTime.Now;
		    dtAct = dtAct.AddTicks(-AIInitialT0Offset);
		    CTChannels.m_dtMeasureStart = dtAct;

            dtAct = DateTime.Now;
            dtAct = dtAct.AddTicks(-AIInitialT0Offset);
		    ADChannels.m_dtMeasureStart = dtAct;

		    dtAct = DateTime.Now;
		    dtAct = dtAct.AddTicks(-AIInitialT0Offset);
		    TTLChannels.m_dtMeasureStart = dtAct;

		    CheckErrorCode(m_UnmanagedDevice.StartMeasureWithT0(AIInitialT0Offset));		// the acutal sample clock T0 is now	
	    }

        /// <summary>
        /// StartMeasure
        /// Call this function with now initial T0_offset to start the connected measurement device according to the current computer time.
        /// Use this method to keep the oportunity for synchronization with a real time component (e.g. MF50)
        /// Configure the device according to the device documentation and the real connected device API, then call thes start function.
        /// </summary>
        public void StartMeasure()
	    {
		    DateTime dtAct = DateTime.Now;
		    CTChannels.m_dtMeasureStart = dtAct;

		    dtAct = DateTime.Now;
		    ADChannels.m_dtMeasureStart = dtAct;

		    dtAct = DateTime.Now;
		    TTLChannels.m_dtMeasureStart = dtAct;

		    CheckErrorCode(m_UnmanagedDevice.StartMeasure());							// the acutal sample clock T0 is now	
	    }

        /// <summary>
        /// StartRecording
        /// This function is used to start the connected measurement device if uses the unmanaged datasink.
        /// To use this teqnique, a datasorce and target must have bee registered to each input channel.
        /// </summary>
        public void StartRecording()
	    {
		    m_bMustDisableDatasinksOnStopMeasure	= true;
		    DateTime dtAct = DateTime.Now;
		    ADChannels.DataSink.Enable(dtAct);

		    dtAct = DateTime.Now;
		    CTChannels.DataSink.Enable(dtAct);

		    StartMeasure();
	    }

        /// <summary>
        /// StopMeasure
        /// Stop the sample counter and disable DA-,CT-AD channels.
        /// Before the stop command is passed to the connectet device additinaly two extra functions are called if the managed datasink were previously endabled:
        /// ADChannels.DataSink.Disable() and CTChannels.DataSink.Disable() 
        /// </summary>
        public void StopMeasure()
	    {
		    if(m_bMustDisableDatasinksOnStopMeasure)
		    {
                try
                {
		    	    ADChannels.DataSink.Disable();
                }
                catch(Exception /*e*/)
                { 
                }

                try
                {
                    CTChannels.DataSink.Disable();
                }
                catch (Exception /*e*/)
                { 
                }
            }

		    CheckErrorCode(m_UnmanagedDevice.StopMeasure());									// stop hardware operation
	    }

        /// <summary>
        /// SetStreamingMode
        /// Je nach Einstellung im </see cref="StreamingMode"/>-Enumerator werden die Meßdaten in jedem Takt oder in jedem zweiten Takt über den Bus transferiert.
        /// Im Normalfall soll der Wert auf "true" gesetzt sein. 
        /// </summary>
        /// <param name="AIStreamingModeON"></param>
        public void SetStreamingMode([MarshalAs (UnmanagedType.U1)] bool AIStreamingModeON)
	    {
		    CheckErrorCode(m_UnmanagedDevice.SetStreamingMode(AIStreamingModeON ? (uint)1 : (uint)0));
	    }

        /// <summary>
        /// IsInStreamingMode
        /// Liefert true falls das Interface die Meßdaten in jedem Takt liefert,
        /// false wenn nicht - dann wird nur in jede zweitem Takt ein Datenpaket vom Interface geliefert.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsInStreamingMode()
	    {
		    return m_UnmanagedDevice.GetStreamingMode();
	    }

        /// <summary>
        /// SetRunningMode
        /// Mit dem Enumerator </see cref="RunningMode"/> kann definiert werden, ob das Device sich als Master- oder als Slave-Interface verhalten soll.
        /// Mit dem Value "allowMultipleMasters" kann dabei gezielt auf einer fehlerbehafteten Konfiguration getestet werden.
        /// </summary>
        /// <param name="AIMasterSlaveMode"></param>
        /// <param name="AIAllowMultipleMasters"></param>
        public void SetRunningMode(RunningMode AIMasterSlaveMode, [MarshalAs(UnmanagedType.U1)] bool AIAllowMultipleMasters)
	    {
		    CheckErrorCode(m_UnmanagedDevice.SetMasterSlaveInfo((uint)AIMasterSlaveMode,AIAllowMultipleMasters));
	    }

        /// <summary>
        /// SetRunningMode
        /// Mit dem Enumerator </see cref="RunningMode"/> kann definiert werden, ob das Device sich als Master- oder als Slave-Interface verhalten soll.
        /// </summary>
        /// <param name="AIMasterSlaveMode">RunningMode</param>
        public void SetRunningMode(RunningMode AIMasterSlaveMode)
	    {
		    SetRunningMode(AIMasterSlaveMode, false);
	    }

        /// <summary>
        /// ConfigCard
        /// Mit Aufruf dieser Methode ist es möglich, Parameter auf dem Interface unmittelbar einzustellen.
        /// Dies betrifft: 
        /// 1) Trigger-Modus mit der Einstellung auf keinen, extern Ein- 1) <see cref="ExternTriggerMode"/>
        /// 2) Trigger-Flanke am BNC-Eingang <see cref="SignalEdge"/>
        /// 3) den Eingangs-Modus zum Meßen single-ended oder differentiell, einstellbar über den Boolean "isDifferentionalMeasurement.
        /// </summary>
        /// <param name="AITriggerExtern"></param>
        /// <param name="AIExternEdge"></param>
        /// <param name="AIIsDifferentialMeasurement"></param>
        public void ConfigCard(ExternTriggerMode AITriggerExtern, SignalEdge AIExternEdge, [MarshalAs (UnmanagedType.U1)] bool AIIsDifferentialMeasurement)
	    {
            CheckErrorCode(m_UnmanagedDevice.ConfigCard((uint)AITriggerExtern, (uint)AIExternEdge, AIIsDifferentialMeasurement ? eMeasureMode.Differential : eMeasureMode.SingleEnded, (uint)0));
	    }

        /// <summary>
        /// ConfigMeasure
        /// Mit Hilfe externer Datensenke (DataSink, z.B. File, AISink(), AIReceiver) kann das Meßdevice jetzt mit 'ConfigMeasure' und durch Aktivieren der 'DataSinks' zum Meßbeginn konfiguriert werden.
        /// Entsprechend Konfigurationen müssen für $V{kan} -Measure-Channels getrennt für alle analogen Eingangskanäle und alle Counterkanäle ausgeführt werden.
        /// Zur Konfiguration stellen Sie eine Datensenke bereit und geben Ihre Handle dann in der Methode ConfigMeasure an. 
        /// Die Datensenke bestimmt anschließend, ob die gemessen Daten in einem managed VisualC#- oder VisualBasic .NET Programm überwacht und verarbeitet werden. 
        /// </summary>
        /// <param name="AI_MixedListTarget"></param>
        /// <param name="AI_CounterListTarge"></param>
        public void ConfigMeasure(IDataSinkTarget AI_MixedListTarget, IDataSinkTarget AI_CounterListTarge)
	    {
		    ADChannels.DataSink.Target = AI_MixedListTarget;
		    CTChannels.DataSink.Target = AI_CounterListTarge;
		    ConfigMeasure();
	    }

        /// <summary>
        /// ConfigMeasure
        /// Nach Übernahme der Kanäle in die Kanalliste, wird die Meßkarte mit Hilfe dieser Funktion konfiguriert.
        /// </summary>
        public void ConfigMeasure()
	    {
            if (GetNumberOfPCIMasterDevices() > 1)
            {
                CheckErrorCode(-9990); // only 1 Master PCI device allowed ! 
            }
            CheckErrorCode(m_UnmanagedDevice.ConfigMeasure());
		    // prapare currently existing registered datasinks
		    ADChannels.DataSink.Prepare(ADChannels);
		    CTChannels.DataSink.Prepare(CTChannels);
	    }

        /// <summary>
        /// SetLEDs
        /// Schaltet die LEDs des Interfaces ein oder aus.
        /// </summary>
        /// <param name="AIRedOrFirstLEDOn"></param>
        /// <param name="AIGreenOrSecondLEDOn"></param>
        /// <param name="AIThirdLEDOn"></param>
        public void SetLEDs([MarshalAs (UnmanagedType.U1)] bool AIRedOrFirstLEDOn, [MarshalAs (UnmanagedType.U1)] bool AIGreenOrSecondLEDOn, [MarshalAs (UnmanagedType.U1)] bool AIThirdLEDOn)
	    {
		    CheckErrorCode(m_UnmanagedDevice.SetLEDs(AIRedOrFirstLEDOn, AIGreenOrSecondLEDOn, AIThirdLEDOn));
	    }

        /// <summary>
        /// PrivateFlashDataClear
        /// erst dann ausführen, wenn alle Kalibrierungsdaten auch anderswo abgespeichert sind !! 
        /// sonst sind die Daten endgültig verloren. this is einmalig
        /// </summary>
        public void PrivateFlashDataClear()
	    {
		    CheckErrorCode(m_UnmanagedDevice.PrivateFlashDataClear());		
	    }
        /// <summary>
        /// PrivateFlashDataRead
        /// Reads the private flash data into the given array (as many bytes as it holds).
        /// </summary>
        public unsafe void PrivateFlashDataRead(ref byte[] ARFlashDataContent)
	    {
		    fixed (byte* pData = ARFlashDataContent)
		    {
			    CheckErrorCode(m_UnmanagedDevice.PrivateFlashDataRead(pData, (uint)ARFlashDataContent.Length));
		    }
	    }
        /// <summary>
        /// PrivateFlashDataWrite
        /// Writes the given bytes to the private flash data.
        /// </summary>
        public unsafe void PrivateFlashDataWrite(byte[] AIFlashDataContent)
	    {
		    fixed (byte* pData = AIFlashDataContent)
		    {
			    CheckErrorCode(m_UnmanagedDevice.PrivateFlashDataWrite(pData, (uint)AIFlashDataContent.Length));
		    }
	    }
        /// <summary>
        /// GetCTChannel(int)
        /// Returns the CT (Counter) channel with the given raw index.
        /// </summary>
        /// <param name="AIIndex"> the zero-based index of the counter channel to be returned.</param>
        /// <returns>CT-Channel.</returns>
        public MAIChannelCT GetCTChannel( int AIIndex)
	    {
		    if(AIIndex < 0)													    // invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }
            else
                return this.GetCTChannel((uint)AIIndex);													// call overloaded, the unsigned GetCTChannel
        }
        /// <summary>
        /// GetCTChannel(uint)
        /// Returns the CT (Counter) channel with the given raw index.
        /// </summary>
        /// <param name="AIIndex"> the unsigned zero-based index of the counter channel to be returned.</param>
        /// <returns>CT-Channel.</returns>
        public MAIChannelCT GetCTChannel( uint AIIndex)
	    {
		    if(AIIndex >= (uint)m_Counters.HardwareChannelCount)																// invalid?
		    {
			    MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
		        return null;
            }

		    return (m_Counters.get_Item((int)AIIndex));
	    }
        /// <summary>
        /// GetTTLChannel(int)
        /// Returns the TTL channel with the given raw index.
        /// </summary>
        /// <param name="AIIndex"> the zero-based index of the TTL channel to be returned.</param>
        /// <returns>TTL-Channel.</returns>
        public MAIChannelTTL GetTTLChannel( int AIIndex)
	    {
		    if(AIIndex < 0)													    // invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }
            else
                return this.GetTTLChannel((uint)AIIndex);													// call overloaded, the unsigned GetTTLChannel
        }
        /// <summary>
        /// GetTTLChannel(uint)
        /// Returns the TTL channel with the given unsigned index.
        /// </summary>
        /// <param name="AIIndex"> the unsigned zero-based index of the TTL channel to be returned.</param>
        /// <returns>TTL-Channel.</returns>
        public MAIChannelTTL GetTTLChannel( uint AIIndex)
	    {
		    if(AIIndex >= (uint)m_TTLChannels.HardwareChannelCount)														// invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
			    return null;
            }

		    return (m_TTLChannels.get_Item((int)AIIndex));
	    }
        /// <summary>
        /// GetADChannel(int)
        /// Returns the AD (Analog/Digital read) channel with the given raw index.
        /// </summary>
        /// <param name="AIIndex"> the zero-based index of the AD channel to be returned.</param>
        /// <returns>AD-Channel.</returns>
        public MAIChannelAD GetADChannel( int AIIndex)
	    {
		    if(AIIndex < 0)													    // invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }
            else
                return this.GetADChannel((uint)AIIndex);														// call overloaded, the unsigned GetADChannel
        }
        /// <summary>
        /// GetADChannel(uint)
        /// Returns the AD (Analog/Digital read) channel with the given unsigned index.
        /// </summary>
        /// <param name="AIIndex">the unsigned zero-based index of the AD channel to be returned.</param>
        /// <returns>AD-Channel.</returns>
        public MAIChannelAD GetADChannel( uint AIIndex)
	    {
		    if(AIIndex >= (uint)m_ADChannels.HardwareChannelCount)																// invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }

		    return (m_ADChannels.get_Item((int)AIIndex));
	    }
        /// <summary>
        /// GetDAChannel( int);
        /// Returns an an DA (Analog write) channel with the given zero-based index.
        /// </summary>
        /// <param name="AIIndex">the zero-based index of the DA channel to be returned.</param>
        /// <returns>DA-Channel.</returns>
        public MAIChannelDA  GetDAChannel( int AIIndex)
	    {
		    if(AIIndex < 0)													    // invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }
            else
                return this.GetDAChannel((uint)AIIndex);														// call overloaded, the unsigned GetDAChannel
        }
        /// <summary>
        /// GetDAChannel(uint)
        /// Returns an an DA (Analog write) channel with the given unsigned index.
        /// </summary>
        /// <param name="AIIndex">the unsigned zero-based index of the DA channel to be returned.</param>
        /// <returns>DA-Channel.</returns>
        public MAIChannelDA GetDAChannel(uint AIIndex)
	    {
		    if(AIIndex >= (uint)m_DAChannels.HardwareChannelCount)																// invalid?
		    {
                MAI.s_LastErrorNumber = -1030;
                MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
                return null;
            }

		    return (m_DAChannels.get_Item((int)AIIndex));
	    }
        /// <summary>
        /// GetCTChannels
        /// Returns a list of references to all CT-Channels of the device being subject of the list.
        /// </summary>
        /// <returns></returns>
        public List<MAIChannelCT> GetCTChannels()
	    {
		    return new List<MAIChannelCT>(m_Counters);	
	    }
        /// <summary>
        /// GetTTLChannels
        /// Returns a list of references to all TTL-Channels of the device being subject of the list.
        /// </summary>
        /// <returns></returns>
        public List<MAIChannelTTL> GetTTLChannels()
	    {
		    return new List<MAIChannelTTL>(m_TTLChannels);	
	    }
        /// <summary>
        /// GetADChannels
        /// Returns a list of references to all AD-Channels of the device being subject of the list.
        /// It can be used to access the channel objects after a new device was created and configured (e.g. Range, Timeout, Timebase, Number of samples to measure,...)
        /// </summary>
        /// <returns></returns>
        public List<MAIChannelAD> GetADChannels()
	    {
            return new List<MAIChannelAD>(m_ADChannels);	
	    }
        /// <summary>
        /// GetDAChannels
        /// Returns a list of references to all DA-Channels of the device being subject of the list.
        /// It can be used to access the channel objects after a new device was created and configured (e.g. Range, Timeout, Timebase, Number of samples to measure,...)
        /// </summary>
        /// <returns></returns>
        public List<MAIChannelDA> GetDAChannels()
	    {
            return new List<MAIChannelDA>(m_DAChannels);	
	    }
        /// <summary>
        /// ConvertBinaryToRaw
        /// Converts the value from a measurement device of its internal AD-converter into a valid raw value (-the display unit of the channel-)
        /// Needed for low level channel access.
        /// </summary>
        /// <param name="AISingleValue">byte addressing the AD-value from the device's memory.</param>
        /// <param name="AIStartIndex">startindex </param>
        /// <returns>AD-Channel.</returns>
        public double ConvertBinaryToRaw(byte[] AISingleValue, uint AIStartIndex)
	    {
		    if(m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB_BASIC)
		    {
                return (double)((double)BitConverter.ToUInt16(AISingleValue, (int)AIStartIndex) / 65535);
		    }
		    else
		    {
                uint ui = BitConverter.ToUInt32(AISingleValue, (int)AIStartIndex);
                if ((ui & 0x0800000) != 0)
                    return (double)(((-1 + ((double)(ui & 0x7ffff) / 0x7ffff))*10));
                else
                    return (double)((((double)(ui & 0x7ffff) / 0x7ffff) * 10));
            }
	    }
        /// <summary>
        /// GetSizeOfBinaryDataWordInBytes()
        /// Gets the size of a single raw value read from the device in bytes
        /// Needed for low level channel access.
        /// </summary>
        /// <returns>byte addressing one word in the binary data space (device momory) </returns>
        public uint GetSizeOfBinaryDataWordInBytes()
	    {
            if (m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB_BASIC)
			    return 2;
		    else
			    return 4;
	    }
        /// <summary>
        /// GetMaxRawValue
        /// This function returns the possible maximum positive value of the underlying AD-converter in the display unit of the connected device.
        /// Needed for low level channel access.
        /// </summary>
        /// <returns></returns>
        public double GetMaxRawValue()
	    {
		    if(m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB_BASIC)
                return (double)65535;
		    else
			    return (double)524287;
	    }
        /// <summary>
        /// HasSoftwareExtension
        /// This function checks if the current device is capable of performing a specific extension.
        /// The query is available through the following enumerator: <see cref="SWExtension"/>
        /// </summary>
        /// <param name="AISWEQuery"></param>
        /// <returns>true if the device is capable of the questions extension false for all other results</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool HasSoftwareExtension(SWExtension AISWEQuery)
	    {
		    return m_UnmanagedDevice.HasSWExtention((uint)AISWEQuery);
	    }
        /// <summary>
        /// HasHardwareExtension
        /// This function checks if the current device is capable of performing a specific extension.
        /// The query is available through the following enumerator: <see cref="HWExtension"/>
        /// </summary>
        /// <param name="AIHWEQuery"></param>
        /// <returns>true if the device is capable of the questions extension false for all other results</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool HasHardwareExtension(HWExtension AIHWEQuery)
	    {
		    return m_UnmanagedDevice.HasHWExtention((uint)AIHWEQuery);
	    }
        /// <summary>
        /// GetHardwareExtensions
        /// Returns the bits of the hardware extensions installed (<see cref="HWExtension"/>).
        /// </summary>
        public unsafe uint GetHardwareExtensions()
	    {
		    uint tmpExtension = 0;
		    CheckErrorCode(m_UnmanagedDevice.GetHWExtention(&tmpExtension));
		    return tmpExtension;
	    }
        /// <summary>
        /// GetSoftwareExtensions
        /// Returns the bits of the software extensions possible (<see cref="SWExtension"/>).
        /// </summary>
        public unsafe uint GetSoftwareExtensions()
	    {
		    uint tmpExtension = 0;
		    CheckErrorCode(m_UnmanagedDevice.GetSWExtention(&tmpExtension));
		    return tmpExtension;
	    }
        /// <summary>
        /// GetWDMDriverVersion
        /// Returns the version of the system driver of the device as text.
        /// </summary>
        public unsafe string GetWDMDriverVersion()
	    {
		    sbyte* tmpVersion = stackalloc sbyte[256];
		    tmpVersion[0] = 0;
		    CheckErrorCode(m_UnmanagedDevice.GetSystemDriverVersion(tmpVersion));
		    return Marshal.PtrToStringAnsi((IntPtr)tmpVersion);
	    }

        /// <summary>
        /// LoadXMLConfig
        /// Currently has no effect.
        /// </summary>
        /// <param name="AIFilename"></param>
        public void LoadXMLConfig(string AIFilename)
	    {
        }

        #endregion public_methods

        #region properties
        public DeviceInfo Info
        {
            get
            {
                return m_DeviceInfo;
            }
        }
        /// <summary>
        /// DeviceType
        /// Gets an constant of the Enumerator MeasurementDeviceType, identifying the type of the underlying device.
        /// Internal device codes are assigned to fix constants to assure firmware version independet identification.
        ///  <see cref="MeasurementDeviceType"/>
        /// </summary>
        public MeasurementDeviceType DeviceType
        {
            get
            {
                return m_DeviceType;
            }
        }
        /// <summary>
        /// IsHighSpeedUSB
        /// Returns true if the device is connected via high speed USB.
        /// </summary>
        public Boolean IsHighSpeedUSB
        {
            [return: MarshalAs (UnmanagedType.U1)]
            get
            {
                return m_bISHighSpeedUSB;
            }
        }

        public MAIChannelControllerCT CTChannels
        {
            get
            {
                return m_Counters;
            }
        }

        public MAIChannelControllerTTL TTLChannels
        {
            get
            {
                return m_TTLChannels;
            }
        }

        public MAIChannelControllerAD ADChannels
        {
            get
            {
                return m_ADChannels;
            }
        }

        public MAIChannelControllerDA DAChannels
        {
            get
            {
                return m_DAChannels;
            }
        }

        public MAIChannelControllerPWM PWMChannels
        {
            get
            {
                return m_PWMChannels;
            }
        }

        public MAIChannelControllerSSI SSIControl
        {
            get
            {
                return m_SSIController;
            }
        }

        public uint NumberOfCTChannels
        {
            get
            {
                return (uint)m_Counters.m_ExistingChannels.Count;
            }
        }

        public uint NumberOfTTLChannels
        {
            get
            {
                return (uint)m_TTLChannels.m_ExistingChannels.Count;
            }
        }

        public uint NumberOfADChannels
        {
            get
            {
                return (uint)m_ADChannels.m_ExistingChannels.Count;
            }
        }

        public uint NumberOfDAChannels
        {
            get
            {
                return (uint)m_DAChannels.m_ExistingChannels.Count;
            }
        }

        public uint NumberOfPWMChannels
        {
            get
            {
                return (uint)m_PWMChannels.m_ExistingChannels.Count;
            }
        }

        public uint NumberOfCreatedCTMeasurementChannels
        {
            get
            {
                return (uint)m_Counters.m_MeasurementChannels.Count;
            }
        }

        public uint NumberOfCreatedTTLMeasurementChannels
        {
            get
            {
                return (uint)m_TTLChannels.m_MeasurementChannels.Count;
            }
        }

        public uint NumberOfCreatedADMeasurementChannels
        {
            get
            {
                return (uint)m_ADChannels.m_MeasurementChannels.Count;
            }
        }

        public uint NumberOfCreatedDAOutputChannels
        {
            get
            {
                return (uint)m_DAChannels.m_MeasurementChannels.Count;
            }
        }

        public MAIDeviceMeasurementState MeasurementState
        {
            get
            {
                return GetMeasurementState();
            }
        }

        public Boolean IsUSBBasicDevice
        {
            [return: MarshalAs (UnmanagedType.U1)]
            get
            {
                return (m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB_BASIC) ? true : false;
            }
        }

        public Boolean IsDSPDevice
        {
            [return: MarshalAs (UnmanagedType.U1)]
            get
            {
                return ((m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB) ||
                        (m_DeviceType == MeasurementDeviceType.MULTICHOICE_PCI)) ? true : false;
            }
        }
		
        public Boolean IsAudioDevice
        {
            [return: MarshalAs (UnmanagedType.U1)]
            get
            {
                return IsFPGAAudioDeviceInt();
            }
        }

        public uint DPIHandle
        {
            get
            {
                return m_nUnmanagedDevicePoolInstanceHandle;
            }
        }

        public bool HasDatasinkLicense
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetHasDatasinkLicense();
            }
        }
 
        public MAIPropertiesDevice Properties
        {
            get
            {
                MAIPropertiesDevice devProperty = null;
                {
                    devProperty = new MAIPropertiesDevice();
                    devProperty.NumberOfADChannels = (uint)m_ADChannels.m_ExistingChannels.Count;
                    devProperty.ADChannels = new List<MAIPropertiesChannelAD>();
                    for (Int32 channelIndex = 0; channelIndex < m_ADChannels.m_ExistingChannels.Count; channelIndex++)
                    {
                        devProperty.ADChannels.Add(m_ADChannels.get_Item(channelIndex).Properties);
                    }

                    devProperty.NumberOfDAChannels = 0;
                    devProperty.DAChannels = new List<MAIPropertiesChannelDA>();
		    if (this.DeviceType != MeasurementDeviceType.MULTICHOICE_ETH) {
                      devProperty.NumberOfDAChannels = (uint)m_DAChannels.m_ExistingChannels.Count;
                      for (Int32 channelIndex = 0; channelIndex < m_DAChannels.m_ExistingChannels.Count; channelIndex++)
                      {
                        devProperty.DAChannels.Add(m_DAChannels.get_Item(channelIndex).Properties);
                      }
		    }

                    devProperty.NumberOfCTChannels = (uint)m_Counters.m_ExistingChannels.Count;
                    devProperty.CTChannels = new List<MAIPropertiesChannelCT>();
                    for (Int32 channelIndex = 0; channelIndex < m_Counters.m_ExistingChannels.Count; channelIndex++)
                    {
                        devProperty.CTChannels.Add(m_Counters.get_Item(channelIndex).Properties);
                    }

                    devProperty.NumberOfTTLChannels = (uint)m_TTLChannels.m_ExistingChannels.Count;
                    devProperty.TTLChannels = new List<MAIPropertiesChannelTTL>();
                    for (Int32 channelIndex = 0; channelIndex < m_TTLChannels.m_ExistingChannels.Count; channelIndex++)
                    {
                        devProperty.TTLChannels.Add(m_TTLChannels.get_Item(channelIndex).Properties);
                    }

                    devProperty.NumberOfPWMChannels = (uint)m_PWMChannels.m_ExistingChannels.Count;

                    devProperty.SerialNumber = Info.SerialNumber;
                    devProperty.DeviceType = ((MeasurementDeviceType)DeviceType).ToString();
                    devProperty.RemoteTCPAdress = Info.RemoteTCPAddress;
                    devProperty.RemoteTCPPort = Info.RemoteTCPPort;
                    devProperty.RemoteUDPPort = Info.RemoteUDPPort;

                    devProperty.HasSSIController = (DeviceType != MeasurementDeviceType.MULTICHOICE_USB_BASIC && DeviceType != MeasurementDeviceType.MULTICHOICE_ETH) ? true : false;
                    devProperty.HasSWXFilter = HasSoftwareExtension(SWExtension.Online_Filter);
                    devProperty.HasSWXPIDController = HasSoftwareExtension(SWExtension.Online_PID);
                    devProperty.HasSWXFFTAnalyzer = HasSoftwareExtension(SWExtension.Online_FFT);
                    devProperty.HasOnlineTrigger = (DeviceType != MeasurementDeviceType.MULTICHOICE_USB_BASIC && DeviceType != MeasurementDeviceType.MULTICHOICE_ETH) ? true : false;

                    devProperty.AD_SampleRateMin = 1000.00 * 0.001;
                    devProperty.AD_SampleRateMax = Info.ADSampleRate * 1000;
                    devProperty.DA_SampleRateMin = 1000.00 * 0.001;
                    devProperty.DA_SampleRateMax = Info.DASampleRate * 1000 ;

                    devProperty.CT_SampleRateMin = 1000.00 * 0.001;
                    devProperty.CT_SampleRateMax = Info.CTSampleRate * 1000 ;
                    devProperty.TTL_SampleRateMin = 1000.00 * 0.001;
                    devProperty.TTL_SampleRateMax = Info.TTLSampleRate * 1000 ;
                    devProperty.HasCTScanlist = (DeviceType != MeasurementDeviceType.MULTICHOICE_USB_BASIC && DeviceType != MeasurementDeviceType.MULTICHOICE_ETH) ? true : false;
                    devProperty.HasStandardBasicCardCounters = ((DeviceType == MeasurementDeviceType.MULTICHOICE_USB_BASIC || DeviceType == MeasurementDeviceType.MULTICHOICE_ETH) && (!Info.SerialNumber.Contains("G0C-1015") && !Info.SerialNumber.Contains("G0C-1023"))) ? true : false;
                }

                return devProperty;
            }
        }
        #endregion properties
    }
}
