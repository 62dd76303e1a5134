using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Threading;

namespace Calnoren
{
    /*! 
    \class MAIDataSink 
    \brief The class MAIDataSink is used on a MAI measurement object to control and retrieve the data acquisition.
    
    If the Preview in MAIDataSink is enabled, the data are appended to the Preview object. If a
    target is attached, the attached instance receives the data. If both are unset, the data are
    read from the cyclic buffer and used for internal processing only.
    
    example for ChannelControllerAD:
    \code
    MAIChannelControllerADPtr myCTRL = myPort->ChannelControllerAD; 

    // configure as you wish, also set AD, TTL, CT settings

    myCTRL->DataSink->Enable(DateTime::Now);	// activates the DataSink object and the callback between C# MAI dll and C++ protocol dll

    myCTRL->DataSink->Preview->Enabled = true;  // enables the preview also in the MAIDataSink object 
    myCTRL->DataSink->Preview->TickFrequency = 10;      // new data in the Preview object every 0.1 secs
    myCTRL->DataSink->Preview->MaxTickCount = 10;      // store the last 10 data in the Preview object

    myCTRL->Start (0);	//starts the measurement

    // do what you want, the data are >now< available in MAIDataSink
    // e.g.
    // number = myCTRL->DataSink->Preview->Count;
    // value = myCTRL->DataSink->BurstCount;
   
    myCTRL->Stop (true);

    myCTRL->DataSink->Disable();    // deactivates the DataSink object and the callback between C# MAI dll and C++ protocol dll

    \endcode
    */
    public partial class MAIDataSink : IDisposable
    {
        // === The DataSink ===

        // Diagnostic data
        private ulong m_ExceptionCount;
        private Exception m_FirstException;

        // Parameters
        private double m_dSampleRate;
        private uint m_uiNumberOfTTLChannelsToMerge;
        private int m_iADCScalingType;
        private Boolean m_bIsDSPCard;
        private Boolean m_bOutputEnabled;

        // preview dataset
        private MAIDataSinkPreview m_dspPreview;

        // persistent object references to prevent GC of delegates

        private System.ValueType pgchAppendData;
        private System.ValueType pgchAppendPreview;

        // Unmanaged fifoparser callback handling
        // This callbacks are called from C++/CLI 

        private UnmanagedBufferProcessorThread m_AppendDataThread;
        internal AppendStreamDataDelegate mptrAppendStreamData;
        internal AppendStreamDataDelegate mptrAppendDatasinkPreviewBurst;

        // back reference
        internal MAIChannelControllerBase m_Parent;

        // this is where the data are going to
        internal IDataSinkTarget m_Target;

        // state info
        internal Boolean m_IsRunning;

        internal int m_uiBurstSize;

        // timestamps
        internal System.DateTime m_dtStarttime;
        internal System.DateTime m_dtLastPreviewTime;
        internal System.TimeSpan m_tsPreviewGapDuration;
        internal uint m_uiPreviewGap;
        internal DataSinkChannelInfo[] m_Channels;

        // Fill DataSink channel infos based on enabled channels
        // That includes order and size, hardware and software channel no. of channels, name, unit
        private void AddEP6TTL(ref List<DataSinkChannelInfo> ARTempList)
        {
            if (m_Parent.m_Device.TTLChannels.m_MeasurementChannels.Count < 1)
            {
                // do nothing
                return;
            }

            DataSinkChannelInfo TempDataSinkChannelInfo = new DataSinkChannelInfo();
            TempDataSinkChannelInfo.Type = MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL;
            TempDataSinkChannelInfo.WordSizeInBytes = 0; // 4; - not really 4 bytes, because TTL combination is supported

            uint TempNumber = 0, TempWordSize = 0, TempType = 0, TempSoftwareChannel = 0;

            uint TempCount = m_Parent.m_Device.GetEP6FifoParserChannelCount();
            for (int i = 0; i < TempCount; ++i)
            {
                m_Parent.m_Device.GetEP6FifoParserChannelInfo((uint)i,
                    ref TempSoftwareChannel,
                    ref TempWordSize,
                    ref TempType,
                    ref TempNumber);

                // Not interested in analog data, so:
                if ((TempType == MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL)
                    && (TempNumber == 0))
                {
                    TempDataSinkChannelInfo.WordSizeInBytes = TempWordSize;
                }
            }

            ARTempList.Add(TempDataSinkChannelInfo);
        }

        private void AddEP6AD(ref List<DataSinkChannelInfo> ARTempList)
        {
            MAIMeasurementChannelAD AIMeasurementChannel = null;
            int TempIndex;

            uint TempCounter = 0;

            uint TempCount = m_Parent.m_Device.GetEP6FifoParserChannelCount();
            AD_UserScalingMode TempUserScalingMode;

            for (TempIndex = 0; TempIndex < TempCount; ++TempIndex)
            {
                DataSinkChannelInfo TempDataSinkChannelInfo = new DataSinkChannelInfo();

                m_Parent.m_Device.GetEP6FifoParserChannelInfo((uint)TempIndex,
                    ref TempDataSinkChannelInfo.FParserOffset,
                    ref TempDataSinkChannelInfo.WordSizeInBytes,
                    ref TempDataSinkChannelInfo.Type,
                    ref TempDataSinkChannelInfo.VirtualChannel
                );

                TempDataSinkChannelInfo.MeasurementChannelListNumber = -1;


                if (TempDataSinkChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_AD)
                {
                    // Skip AD virtual channels
                    if (TempDataSinkChannelInfo.VirtualChannel == 0)
                    {
                        AIMeasurementChannel = m_Parent.m_Device.ADChannels.GetMeasurementChannel(TempCounter);
                        TempCounter++;

                        TempDataSinkChannelInfo.m_Channel = AIMeasurementChannel;
                        if (TempDataSinkChannelInfo.m_Channel != null)
                        {
                            TempDataSinkChannelInfo.Name = AIMeasurementChannel.Name;
                            TempDataSinkChannelInfo.Unit = AIMeasurementChannel.Unit;
                            TempDataSinkChannelInfo.HardwareChannelNumber = AIMeasurementChannel.HardwareChannelNumber;
                            TempDataSinkChannelInfo.MeasurementChannelListNumber = AIMeasurementChannel.m_ChannelListNumber;

                            AIMeasurementChannel.GetUserScaling(
                                out TempUserScalingMode,
                                out TempDataSinkChannelInfo.UserScalingFactorA,
                                out TempDataSinkChannelInfo.UserScalingFactorB);
                            TempDataSinkChannelInfo.UserScalingMode = (uint)TempUserScalingMode;

                            TempDataSinkChannelInfo.Oversampling = (uint)AIMeasurementChannel.Oversampling;
                            TempDataSinkChannelInfo.Gain = (uint)AIMeasurementChannel.Gain;
                            TempDataSinkChannelInfo.Polarity = (uint)AD_Polarity.UNIPOLAR;

                            if (AIMeasurementChannel.BipolarConnected)
                            {
                                TempDataSinkChannelInfo.Polarity = (uint)AD_Polarity.BIPOLAR;
                            }
                            TempDataSinkChannelInfo.RealtimeGain = AIMeasurementChannel.GetRealtime_Gain();
                            TempDataSinkChannelInfo.ICPGain = AIMeasurementChannel.GetICP_Gain();
                        }
                    }
                    ARTempList.Add(TempDataSinkChannelInfo);
                }
            }
        }
        private void AddEP6CT(ref List<DataSinkChannelInfo> ARTempList)
        {
            MAIMeasurementChannelCT AIMeasurementChannel = null;
            AD_UserScalingMode TempUserScalingMode;

            foreach (MAIMeasurementChannelCT TempCTChannel in m_Parent.m_Device.CTChannels.GetMeasurementChannels())
            {
                AIMeasurementChannel = TempCTChannel;

                // only a CT coupled into the AD stream is transferred on EP6
                if (AIMeasurementChannel.IsADSync == true)
                {
                    DataSinkChannelInfo TempDataSinkChannelInfo = new DataSinkChannelInfo();
                    TempDataSinkChannelInfo.m_Channel = AIMeasurementChannel;

                    TempDataSinkChannelInfo.Type = MAIGlobalConstants.STREAM_SEGMENT_TYPE_CT;
                    TempDataSinkChannelInfo.WordSizeInBytes = MAIGlobalConstants.MEASUREMENT_SEGMENT_SIZE_CT;
                    TempDataSinkChannelInfo.CounterMode = (uint)MAIChannelCT.GetNativeCounterMode(AIMeasurementChannel.m_Device.CTChannels.get_Item((int)AIMeasurementChannel.HardwareChannelNumber).m_CounterMode);
                    TempDataSinkChannelInfo.CounterResolution = AIMeasurementChannel.m_Device.CTChannels.get_Item((int)AIMeasurementChannel.HardwareChannelNumber).m_CounterResoultion;
                    TempDataSinkChannelInfo.Name = TempDataSinkChannelInfo.m_Channel.Name;
                    TempDataSinkChannelInfo.Unit = TempDataSinkChannelInfo.m_Channel.Unit;
                    TempDataSinkChannelInfo.HardwareChannelNumber = AIMeasurementChannel.HardwareChannelNumber;
                    TempDataSinkChannelInfo.MeasurementChannelListNumber = AIMeasurementChannel.m_ChannelListNumber;

                    AIMeasurementChannel.GetUserScaling(
                        out TempUserScalingMode,
                        out TempDataSinkChannelInfo.UserScalingFactorA,
                        out TempDataSinkChannelInfo.UserScalingFactorB);
                    TempDataSinkChannelInfo.UserScalingMode = (uint)TempUserScalingMode;

                    if (m_Parent.m_Device.m_bCT_is32Bit == true)
                    {
                        TempDataSinkChannelInfo.Type = MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER;
                    }

                    ARTempList.Add(TempDataSinkChannelInfo);
                }
            }
        }
        private void GetMeasurementChannelsOnEP6()
        {
            List<DataSinkChannelInfo> TempList = null;
            TempList = new List<DataSinkChannelInfo>();

            if ((m_Parent.m_Device.m_DeviceType == MeasurementDeviceType.MULTICHOICE_USB)
                || (m_Parent.m_Device.m_DeviceType == MeasurementDeviceType.MULTICHOICE_ETH))
            {
                if (!m_Parent.m_Device.IsAudioDevice)
                {
                    AddEP6TTL(ref TempList);
                    AddEP6CT(ref TempList);
                    AddEP6AD(ref TempList);
                }
                else // audio device
                {
                    AddEP6AD(ref TempList);
                    AddEP6CT(ref TempList);
                }
            }
            else // for all other hardware types
            {
                AddEP6AD(ref TempList);
                AddEP6TTL(ref TempList);
                AddEP6CT(ref TempList);
            }

            m_Channels = TempList.ToArray();
        }

        private void GetMeasurementChannelsOnEP4()
        {
            MAIMeasurementChannelCT AIMeasurementChannel = null;
            AD_UserScalingMode TempUserScalingMode;

            List<DataSinkChannelInfo> TempList = null;
            TempList = new List<DataSinkChannelInfo>();


            foreach (MAIMeasurementChannelCT TempCTChannel in m_Parent.m_Device.CTChannels.GetMeasurementChannels())
            {
                AIMeasurementChannel = TempCTChannel;

                // if the CT is coupled into the AD stream then skip it on EP4
                if (AIMeasurementChannel.IsADSync == false)
                {
                    DataSinkChannelInfo TempDataSinkChannelInfo = new DataSinkChannelInfo();
                    TempDataSinkChannelInfo.m_Channel = AIMeasurementChannel;

                    TempDataSinkChannelInfo.Type = MAIGlobalConstants.STREAM_SEGMENT_TYPE_CT;
                    TempDataSinkChannelInfo.WordSizeInBytes = MAIGlobalConstants.MEASUREMENT_SEGMENT_SIZE_CT;
                    TempDataSinkChannelInfo.CounterMode = (uint)MAIChannelCT.GetNativeCounterMode(AIMeasurementChannel.m_Device.CTChannels.get_Item((int)AIMeasurementChannel.HardwareChannelNumber).m_CounterMode);
                    TempDataSinkChannelInfo.CounterResolution = AIMeasurementChannel.m_Device.CTChannels.get_Item((int)AIMeasurementChannel.HardwareChannelNumber).m_CounterResoultion;
                    TempDataSinkChannelInfo.Name = TempDataSinkChannelInfo.m_Channel.Name;
                    TempDataSinkChannelInfo.Unit = TempDataSinkChannelInfo.m_Channel.Unit;
                    TempDataSinkChannelInfo.HardwareChannelNumber = AIMeasurementChannel.HardwareChannelNumber;
                    TempDataSinkChannelInfo.MeasurementChannelListNumber = AIMeasurementChannel.m_ChannelListNumber;


                    AIMeasurementChannel.GetUserScaling(
                        out TempUserScalingMode,
                        out TempDataSinkChannelInfo.UserScalingFactorA,
                        out TempDataSinkChannelInfo.UserScalingFactorB);
                    TempDataSinkChannelInfo.UserScalingMode = (uint)TempUserScalingMode;

                    if (m_Parent.m_Device.m_bCT_is32Bit == true)
                    {
                        TempDataSinkChannelInfo.Type = MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER;
                    }

                    TempList.Add(TempDataSinkChannelInfo);
                }
            }
            m_Channels = TempList.ToArray();

        }

        // Hands the data over to the append thread
        internal unsafe void AppendData(byte* AIData, Int32 AILength)
        {
            m_AppendDataThread.CreateThreadpoolTask(AIData, AILength);

        }

        internal unsafe void AppendPreview(byte* AIData, Int32 AILength)
        {
            AppendPreviewInternal(AIData, AILength);
        }

        internal unsafe void AppendDataInternal(byte* AIData, Int32 AILength)
        {
            if (!m_IsRunning)
            {
                return; // Not started, so drop data
            }

            try
            {
                if (m_bOutputEnabled == true && m_Target != null)
                {
                    m_Target.AppendData(AIData, AILength);
                }
                else
                {
                    m_Parent.m_LastProcessedBurst += (ulong)(AILength / m_uiBurstSize);
                }
            }

            catch (ThreadAbortException)
            {
                // preserve, don't catch thread aborts
                throw;
            }
            catch (Exception)
            {
                if (m_ExceptionCount == 0)
                {
                    m_FirstException = new Exception("DatasinkTarget AppendData  failed.", new Exception("NativeCode Error."));
                }
                m_ExceptionCount += 1;
            }

        }

        internal unsafe void AppendPreviewInternal(byte* AIData, Int32 AILength)
        {
            try
            {
                m_dtLastPreviewTime = m_dtLastPreviewTime + m_tsPreviewGapDuration;

                if (m_dspPreview.Enabled)	// only mess with the preview if enabled. Don't waste CPU cycles on unused options
                {
                    uint TempOffset = 0;

                    // Set data pointer in channels to data, but NO value collection at this point
                    if (SetChannelPreviewPointers(AIData, (uint)AILength, ref TempOffset))
                    {
                        // Generate data row
                        object[] TempDataRow = new object[m_Channels.Length];

                        // Count virtual channels in stream
                        Int32 TempCount32 = 0;
                        int i;
                        for (i = 0; i < m_Channels.Length; ++i)
                        {
                            if (m_Channels[i].VirtualChannel == 0) // Skip additional virtual channels
                            {
                                TempDataRow[(UInt32)(i - TempCount32)] = GetChannelValue(m_Channels[i].LastValueInPreviewBuffer, m_Channels[i]);
                            }
                            else
                            {
                                // Count virtual channels, which should be 32 bit counter
                                TempCount32++;
                            }
                        }
                        m_dspPreview.AddRowAsBlob(m_dtLastPreviewTime, TempDataRow);
                    }
                }
                return;
            }

            catch (ThreadAbortException)
            {
                // preserve, don't catch thread aborts
                throw;
            }

            catch (Exception)
            {                
                if (m_ExceptionCount == 0)
                {
                    m_FirstException = new Exception("DatasinkTarget AppendData  failed.",
                                                     new Exception("NativeCode Error."));
                }
                m_ExceptionCount += 1;
            }
            return;
        }

        // Attach unmanaged callbacks
        internal unsafe void AttachUnmanagedCallbacks()
        {
            {
                mptrAppendStreamData = new AppendStreamDataDelegate(AppendData);
                mptrAppendDatasinkPreviewBurst = new AppendStreamDataDelegate(AppendPreview);

                IntPtr funcptr = Marshal.GetFunctionPointerForDelegate(mptrAppendStreamData);
                IntPtr funcptr2 = Marshal.GetFunctionPointerForDelegate(mptrAppendDatasinkPreviewBurst);

                GCHandle gchptr = GCHandle.Alloc(mptrAppendStreamData);
                pgchAppendData = gchptr;
                GCHandle gchptr2 = GCHandle.Alloc(mptrAppendDatasinkPreviewBurst);
                pgchAppendPreview = gchptr2;
                // just to be on the safe side ask the port, not the device
                if (m_Parent is MAIChannelControllerCT)
                {
                    m_Parent.m_Device.SetEP4Functionpointers(funcptr, funcptr2, m_uiPreviewGap);
                }
                else
                {
                    m_Parent.m_Device.SetEP6Functionpointers(funcptr, funcptr2, m_uiPreviewGap);
                }

            }
        }

        // Detach unmanaged callbacks
        internal unsafe void DetachUnmanagedCallbacks()
        {
            if (mptrAppendStreamData == null)
            {
                return;
            }
            if (m_Parent is MAIChannelControllerCT)
            {
                m_Parent.m_Device.SetEP4Functionpointers(IntPtr.Zero, IntPtr.Zero, m_uiPreviewGap);
            }
            else
            {
                m_Parent.m_Device.SetEP6Functionpointers(IntPtr.Zero, IntPtr.Zero, m_uiPreviewGap);
            }
            if (pgchAppendData is GCHandle DataHandle && DataHandle.IsAllocated)
            {
                DataHandle.Free();
            }
            if (pgchAppendPreview is GCHandle PreviewHandle && PreviewHandle.IsAllocated)
            {
                PreviewHandle.Free();
            }
            pgchAppendData = null;
            pgchAppendPreview = null;
            mptrAppendStreamData = null;
            mptrAppendDatasinkPreviewBurst = null;
        }

        // Create, configure and start the unmanaged buffer handlers (here threads)
        internal unsafe void StartUnmanagedBufferProcessors()
        {
            // just to be on the safe side ask the port, not the device
            if (m_Parent is MAIChannelControllerCT)
            {
                if (m_AppendDataThread != null)
                {
                    m_AppendDataThread.Dispose();
                    m_AppendDataThread = null;
                }

                // Create (reported) buffersize + 0 bytes overhead, start immediately
                m_AppendDataThread = new UnmanagedBufferProcessorThread
                (
                    (Int32)m_Parent.m_Device.GetEP4FifoParserBufferSizeInBytes(),
                    new UnmanagedBufferProcessorDelegate(AppendDataInternal)
                );
            }
            else
            {
                if (m_AppendDataThread != null)
                {
                    m_AppendDataThread.Dispose();
                    m_AppendDataThread = null;
                }

                // Create (reported) buffersize + 0 bytes overhead, start immediately
                m_AppendDataThread = new UnmanagedBufferProcessorThread
                (
                    (Int32)m_Parent.m_Device.GetEP6FifoParserBufferSizeInBytes(),
                    new UnmanagedBufferProcessorDelegate(AppendDataInternal)
                );
            }

        }

        // Stops/kills unmanaged buffer handlers
        internal void StopUnmanagedBufferProcessors()
        {
            if (m_AppendDataThread != null)
            {
                m_AppendDataThread.Dispose();
                m_AppendDataThread = null;
            }

        }

        internal void Prepare(MAIChannelControllerBase AIMyController)
        {
            m_Parent = AIMyController;
            m_bIsDSPCard = m_Parent.m_Device.IsDSPDevice;
            m_iADCScalingType = m_Parent.m_Device.GetADCScalingType();
            m_uiNumberOfTTLChannelsToMerge = m_Parent.m_Device.GetEP6NumberOfTTLWordsToMerge();

            MAIChannelControllerAD TempChannelAD = null;
            MAIChannelControllerCT TempChannelCT = null;
            TempChannelAD = m_Parent as MAIChannelControllerAD;

            TempChannelCT = m_Parent as MAIChannelControllerCT;

            m_Parent.m_LastProcessedBurst = 0;
            if (TempChannelAD != null)
            {
                m_dSampleRate = TempChannelAD.GetSampleRate();
                GetMeasurementChannelsOnEP6();
            }
            else
            {
                if (TempChannelCT != null)
                {
                    m_dSampleRate = TempChannelCT.GetSampleRate();
                    GetMeasurementChannelsOnEP4();
                }
            }

            m_uiBurstSize = (Int32)GetRAWBurstSizeInternal();

            CreatePreviewTable();

            if (m_Target == null)
            {
                return;	// Nothing to do
            }

            // inform about channels, etc..
            m_Target.ConfigMeasure(this);
        }

        // Create preview table. Take channels into account.
        internal void CreatePreviewTable()
        {
            m_dspPreview.Clear();

            int i;
            for (i = 0; i < m_Channels.Length; ++i)
            {

                // Skip additional virtual channels
                if (m_Channels[i].VirtualChannel == 0)
                {
                    m_dspPreview.AddDataColumn(GetChannelName(m_Channels[i]), GetChannelType(m_Channels[i]));
                }
            }
        }

        // Get the channel name
        internal string GetChannelName(DataSinkChannelInfo AIChannelInfo)
        {

            string TempName = null;

            UInt32 TempChannel = AIChannelInfo.HardwareChannelNumber;
            TempName = "AD_" + TempChannel;

            if (!string.IsNullOrEmpty(AIChannelInfo.Name))
            {
                TempName = AIChannelInfo.Name + " [" + AIChannelInfo.Unit + "]";
            }
            else
            {
                if ((AIChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_CT)
                    || (AIChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER))
                {
                    uint TempHWChannel = AIChannelInfo.HardwareChannelNumber;
                    TempName = "CT_" + TempHWChannel;
                }

                if (AIChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL)
                {
                    uint TempHWChannel = AIChannelInfo.HardwareChannelNumber;
                    TempName = "TTL_" + TempHWChannel;
                }
            }
            return TempName;
        }


        internal System.Type GetChannelType(DataSinkChannelInfo AIChannelInfo)
        {
            if (AIChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_AD)
            {
                return typeof(double);
            }
            else
            {
                return typeof(UInt32);
            }
        }


        internal unsafe Object GetChannelValue(byte* AISource, DataSinkChannelInfo AIChannelInfo)
        {
            Object TempValue;
            Boolean TempBool = false;

            if (AIChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_AD)
            {
                TempValue = (Object)ConvertToDouble(AISource, AIChannelInfo, (int)m_iADCScalingType, m_bIsDSPCard, out TempBool);
            }
            else
            {
                IntPtr TempSrc = new IntPtr(AISource);
                TempValue = (Object)ConvertToRAW(TempSrc, AIChannelInfo, m_uiNumberOfTTLChannelsToMerge);
            }

            return TempValue;
        }


        internal unsafe Object GetChannelValue(DataSinkChannelInfo AIChannelInfo)
        {
            Object TempValue = GetChannelValue(AIChannelInfo.LastValueInBuffer, AIChannelInfo);

            return TempValue;
        }


        internal MAIDataSink(DataSinkChannelInfo[] AIChannelInfos,
                             double AISampleRate,
                             UInt32 AINumberOfTTLChannelsToMerge,
                             int AIADCScalingType,
                             [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard)
        {
            // Parameters
            m_Channels = AIChannelInfos;
            m_dSampleRate = AISampleRate;

            // Init runtime variables
            m_IsRunning = false;
            m_Target = null;

            m_uiNumberOfTTLChannelsToMerge = AINumberOfTTLChannelsToMerge;
            m_iADCScalingType = AIADCScalingType;
            m_bIsDSPCard = AIIsDSPCard;
            m_bOutputEnabled = true;				// Default DataSink shall actually DO something

        }

        internal MAIDataSink()
        {
            // Parameters
            m_IsRunning = false;
            m_Target = null;

            // Init runtime variables
            m_dSampleRate = 0;
            m_uiNumberOfTTLChannelsToMerge = 0;
            m_iADCScalingType = -1; // Indicate "not initialized" // DataTarget must be called BEFORE prepare !
            m_dspPreview = new MAIDataSinkPreview(this);
            // DataSink defaults
            m_dspPreview.Enabled = false;
            m_dspPreview.TickFrequency = 50; // Hz
            m_dspPreview.MaxTickCount = 150;
            m_bOutputEnabled = true;					// Default DataSink shall actually DO something
            m_AppendDataThread = null;

        }

        // From IDisposable
        // Dispose (true) - managed and unmanaged resources, called from consumer 
        // Dispose (false) - unmanaged resources only, called from GC finalizer
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if (disposing == true)
            {
                // release managed resources
                ClearRuntimeResources();
            }
            else
            {
                // release unmanaged resources
                ReleaseUnmanagedResources();
            }
        }

        // Safety net when Dispose() is not called
        ~MAIDataSink()
        {
            Dispose(false);
        }

        // IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // clear the neccessary runtime var
        private void ClearRuntimeResources()
        {
            DetachUnmanagedCallbacks();


            StopUnmanagedBufferProcessors();
        }


        private void ReleaseUnmanagedResources()
        {
            // Nothing to release
        }

        // Returns the burstsize of the raw data in byte
        internal UInt32 GetRAWBurstSizeInternal()
        {
            if (m_Channels == null)
            {
                return 0;
            }

            UInt32 TempBytes = 0;
            int i;

            for (i = 0; i < m_Channels.Length; ++i)
            {
                DataSinkChannelInfo TempChannelInfo = m_Channels[i];

                // Add, but allow virtual sub-channels of word size zero
                TempBytes += TempChannelInfo.WordSizeInBytes;

                if (TempChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
                {
                    TempBytes += TempChannelInfo.WordSizeInBytes;
                }
            }

            return TempBytes;
        }



        // This points to the start of all sub channels at once and attaches to every channel
        // the pointer denoting the start of the segment in the preview buffer
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe Boolean SetChannelPreviewPointers(byte* AIData, UInt32 AILength, ref UInt32 AROffset)
        {
            Boolean TempStatus;
            Int32 i=0;
            DataSinkChannelInfo TempChannelInfo;
            MAIMeasurementChannelCT TempChannelCT = null;

            MAIMeasurementChannelAD TempChannelAD = null;

            for (i = 0; i < m_Channels.Length; ++i)
            {
                // Are we still inside the source buffer?
                if (AROffset >= AILength)
                {
                    TempStatus = false;
                    return TempStatus;
                }

                // Now fetch the channel
                TempChannelInfo = m_Channels[i];

                TempChannelAD = TempChannelInfo.m_Channel as MAIMeasurementChannelAD;
                TempChannelCT = TempChannelInfo.m_Channel as MAIMeasurementChannelCT;


                // Point DataSinkChannelInfo to source.
                TempChannelInfo.LastValueInPreviewBuffer = AIData + (Int32)AROffset;
                AROffset += TempChannelInfo.WordSizeInBytes;

                // real 32bit counter channels are counting 64bit (2 x 32bit)
                if (TempChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
                {
                    AROffset += TempChannelInfo.WordSizeInBytes;
                }

                if (TempChannelAD != null)
                {
                    IntPtr TempSrc = new IntPtr(TempChannelInfo.LastValueInPreviewBuffer);
                    TempChannelAD.SetLastValue((Int32)ConvertToRAW(TempSrc, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                }
                else if (TempChannelCT != null)
                {
                    IntPtr TempSrc = new IntPtr(TempChannelInfo.LastValueInPreviewBuffer);
                    TempChannelCT.SetLastValue(ConvertToRAW(TempSrc, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                }
                else
                {
                    if (TempChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL)
                    {
                        IntPtr TempSrc = new IntPtr(TempChannelInfo.LastValueInPreviewBuffer);
                        m_Parent.m_Device.TTLChannels.SetLastMeasurementValue(ConvertToRAW(TempSrc, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }

                }
                // Update the (local) struct in the array
                m_Channels[i] = TempChannelInfo;
            }

            TempStatus = true;
            return TempStatus;
        }

        // This points to the start of all sub channels at once and attaches to every channel
        // the pointer denoting the start of the segment
        internal unsafe void SetChannelPointers(byte* AIData, UInt32 AILength, ref UInt32 AROffset,
                                        [MarshalAs(UnmanagedType.U1)] Boolean AISetlastValue)
        {
            Int32 i = 0;
            DataSinkChannelInfo TempChannelInfo;
            MAIMeasurementChannelCT TempChannelCT = null;
            MAIMeasurementChannelAD TempChannelAD = null;

            for (i = 0; i < m_Channels.Length; ++i)
            {
                // Are we still inside the source buffer?
                if (AROffset >= AILength)
                {
                    break; // for
                }

                // Now fetch the channel
                TempChannelInfo = m_Channels[i];

                TempChannelAD = TempChannelInfo.m_Channel as MAIMeasurementChannelAD;
                TempChannelCT = TempChannelInfo.m_Channel as MAIMeasurementChannelCT;

                // Point DataSinkChannelInfo to source.
                TempChannelInfo.LastValueInBuffer = AIData + (Int32)AROffset;
                AROffset += TempChannelInfo.WordSizeInBytes;

                // real 32bit counter channels are counting 64bit (2 x 32bit)
                if (TempChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
                {
                    AROffset += TempChannelInfo.WordSizeInBytes;
                }

                if (AISetlastValue)
                {
                    if (TempChannelAD != null)
                    {
                        IntPtr temp = new IntPtr(TempChannelInfo.LastValueInBuffer);
                        // Set last value
                        TempChannelAD.SetLastValue((Int32)ConvertToRAW(temp, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }
                    else if (TempChannelCT != null)
                    {
                        IntPtr tempctptr = new IntPtr(TempChannelInfo.LastValueInBuffer);
                        // Set last value
                        TempChannelCT.SetLastValue(ConvertToRAW(tempctptr, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }
                    else
                    {
                        if (TempChannelInfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL && m_Parent != null)
                        {
                            // Set last value
                            IntPtr tempptr = new IntPtr(TempChannelInfo.LastValueInBuffer);
                            m_Parent.m_Device.TTLChannels.SetLastMeasurementValue(ConvertToRAW(tempptr, TempChannelInfo, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                        }
                    }
                }

                // Update the (local) struct in the array
                m_Channels[i] = TempChannelInfo;
            }
        }

        // Walks to the next channel which has a real RAW Value, takes virtual channels into account.
        // The caller is responsible to check whether all channel values should get set to ZERO.
        internal unsafe void GetNextRawValue(byte* AIData, UInt32 AILength, ref uint AROffset, ref int ARActChannel, UInt32* ARNextRawValue)
        {
            Int32 i = 0;
            DataSinkChannelInfo TempChannelInfo = m_Channels[ARActChannel];

            while (TempChannelInfo.VirtualChannel != 0)
            {
                // Skip Virtual Channel(s)
                ARActChannel++;
                AROffset += TempChannelInfo.WordSizeInBytes;

                if (ARActChannel >= m_Channels.Length)
                {
                    ARActChannel = 0;
                    // We restarted the segment, watch out NOT to enter this loop twice. This may happen
                    // in the unlikely case if the last channel is a virtual channel, shadowing ALL
                    // real channels. Yes it is possible, virtual channels are first in the stream.
                    ++i;
                    if (i > 1)
                    {
                        return;
                    }
                }
                TempChannelInfo = m_Channels[ARActChannel];
            }

            // Copy next RAW value
            *(Int32*)ARNextRawValue = *(Int32*)(AIData + (Int32)AROffset);

            ARActChannel++;
            AROffset += TempChannelInfo.WordSizeInBytes;

            if (ARActChannel >= m_Channels.Length)
            {
                ARActChannel = 0;
            }

        }


        // Custom calls to DataSink API

        // Returns the burstsize of the raw data in byte
        internal uint GetRAWBurstSize()
        {
            return ((uint)m_uiBurstSize);
        }

        // Increase the counter for number of processed Bursts
        internal void IncreaseNumberOfProcessedBursts(uint AIIncrement)
        {
            if (m_Parent != null)
                m_Parent.m_LastProcessedBurst += AIIncrement;
        }

        // Converts fifoparser buffer values to 32-bit unsigned integer.
        internal static uint ConvertToRAW(System.IntPtr AISource,
                               DataSinkChannelInfo AIChannelinfo,
                               uint AINumberOfTTLChannelsToMerge)
        {
            byte[] conversion_array = null;
            uint TempResult;

            conversion_array = new byte[24];

            byte[] TempResultArray2 = null;
            byte[] TempResultArray = null;

            // Merge 32 bit counter values to one value
            if (AIChannelinfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
            {
                Marshal.Copy(AISource, conversion_array, 0, (Int32)8);
                TempResultArray2 = Merge32BitCounterWord(conversion_array);

                TempResult = BitConverter.ToUInt32(TempResultArray2, 0);
            }
            else if (AIChannelinfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL)
            {
                // Merge TTL values to one value
                Marshal.Copy(AISource, conversion_array, 0, (Int32)(AIChannelinfo.WordSizeInBytes));
                TempResultArray = MergeTTLWord(conversion_array, AINumberOfTTLChannelsToMerge);

                TempResult = BitConverter.ToUInt32(TempResultArray, 0);
            }
            else
            {
                Marshal.Copy(AISource, conversion_array, 0, (Int32)(AIChannelinfo.WordSizeInBytes));
                TempResult = BitConverter.ToUInt32(conversion_array, 0);
            }

            return TempResult;
        }


        // Static method to return the value of the last burst in "raw" format
        internal static unsafe uint ConvertToRAW(DataSinkChannelInfo AIChannelinfo, UInt32 AINumberOfTTLChannelsToMerge)
        {
            // Create an IntPtr to pass the value from lastburst as a pointer in the next method

            IntPtr tempptr = new IntPtr(AIChannelinfo.LastValueInBuffer);

            uint TempResult = ConvertToRAW(tempptr, AIChannelinfo, AINumberOfTTLChannelsToMerge);
            return TempResult;
        }


        internal static unsafe double ConvertToDouble(byte* AISource,
                                               DataSinkChannelInfo AIChannelinfo,
                                               int AIADCScalingType,
                                               [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard,
                                               out bool AOValueExists)
        {
            double Tempvalue = 0;
            AOValueExists = false;

            // AD
            if (AIChannelinfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_AD)
            {
                Tempvalue = MAIMeasurementChannelAD.InternalRawToDouble(AIChannelinfo.Gain,
                    AIChannelinfo.Polarity,
                    AIChannelinfo.WordSizeInBytes,
                    AIChannelinfo.RealtimeGain,
                    AIChannelinfo.ICPGain,
                    (int)AIChannelinfo.UserScalingMode,
                    AIChannelinfo.UserScalingFactorA,
                    AIChannelinfo.UserScalingFactorB,
                    AISource,
                    (uint)AIADCScalingType);

                AOValueExists = true;
            }
            // CT 
            if (AIChannelinfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_CT)
            {

                Tempvalue = MAIMeasurementChannelCT.ScaleDataInternal((Int32)AIChannelinfo.CounterMode,
                    (Int32)AIChannelinfo.CounterResolution,
                    AIIsDSPCard,
                    AISource,
                    AIChannelinfo.UserScalingMode,
                    AIChannelinfo.UserScalingFactorA,
                    AIChannelinfo.UserScalingFactorB);

                AOValueExists = true;
            }
            if (AIChannelinfo.Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
            {
                Tempvalue = MAIMeasurementChannelCT.ScaleDataInternal32BitCounter((Int32)AIChannelinfo.CounterMode,
                    (Int32)AIChannelinfo.CounterResolution,
                    AIIsDSPCard,
                    AISource,
                    AIChannelinfo.UserScalingMode,
                    AIChannelinfo.UserScalingFactorA,
                    AIChannelinfo.UserScalingFactorB);

                AOValueExists = true;
            }
            return Tempvalue;
        }

        // Static method to return the scaled value of the last burst
        internal static unsafe double ConvertToDouble(DataSinkChannelInfo AIChannelinfo, int AIADCScalingType, [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard, out bool AOValueExists)
        {

            double TempResult = ConvertToDouble(AIChannelinfo.LastValueInBuffer, AIChannelinfo, AIADCScalingType, AIIsDSPCard, out AOValueExists);
            return TempResult;
        }


        // Static method to convert UserScaling types to readable string.
        internal static String ConvertUserScaligToString(DataSinkChannelInfo AIChannelinfo, IFormatProvider AICultureInfo)
        {
            String TempResult = null;

            TempResult = "f(x) =  x ";

            if (AIChannelinfo.UserScalingMode == (uint)AD_UserScalingMode.APPLY_LINEAR_DATA_SCALING)
            {
                TempResult = "f(x) = {0} + {1} * x ";
            }
            if (AIChannelinfo.UserScalingMode == (uint)AD_UserScalingMode.APPLY_PEAKFLOW_SCALING)
            {
                TempResult = "f(x) = {1} /  ln(x/{0}) ";
            }
            String TempResultVal = String.Format(AICultureInfo, TempResult, (Object)AIChannelinfo.UserScalingFactorA, (Object)AIChannelinfo.UserScalingFactorB);
            return TempResultVal;
        }


        ///////////////////////////////////////////////////////////////////////////////
        // Merge32BitCounterWord:
        // This function merges 8 bytes with two low bytes (represents two 32 bit counter words of
        // a FPGA with more than 32 CT counters) to four bytes, one 32 bit word counter value.
        //
        // AITwoWords : INPUT, 8 bytes accumulated by fifoparser, represents two 32 bit words.
        //
        // Return Value: array in which the 8 bytes are merged to four, because in
        //               the EP6 fifoparser, we split the counter two 32bit counter words to two
        //               measurement channel.
        internal static Byte[] Merge32BitCounterWord(Byte[] AITwoWords)
        {
            Byte[] TempResult = null;
            TempResult = new byte[4];

            if ((AITwoWords[0] & 0x80) == 0x80)
            {
                TempResult[0] = AITwoWords[0];
                TempResult[1] = AITwoWords[1];

                TempResult[2] = AITwoWords[5];
                TempResult[3] = AITwoWords[6];
            }
            else
            {
                TempResult[0] = AITwoWords[5];
                TempResult[1] = AITwoWords[6];

                TempResult[2] = AITwoWords[0];
                TempResult[3] = AITwoWords[1];
            }

            return TempResult;
        }
        ///////////////////////////////////////////////////////////////////////////////
        // MergeTTLWord:
        // This function takes the first byte of each TTL word in AITwoWords and puts them
        // together into one word, one byte per merged TTL channel.
        //
        // AITwoWords                   : INPUT, raw TTL words from the fifoparser
        // AINumberOfTTLChannelsToMerge : INPUT, number of TTL words to merge
        internal static Byte[] MergeTTLWord(Byte[] AITwoWords, uint AINumberOfTTLChannelsToMerge)
        {
            // Only 1 TTL channel, no merging necessary
            if (AINumberOfTTLChannelsToMerge == 1)
            {
                return AITwoWords; // we have to return right here, so the code below does not interfer
            }

            // Merge all Words
            Byte[] TempTwoWords = null;
            TempTwoWords = new byte[MAIGlobalConstants.MEASUREMENT_SEGMENT_SIZE_TTL];

            int i;
            for (i = 0; i < AINumberOfTTLChannelsToMerge; ++i)
            {
                TempTwoWords[i] = AITwoWords[i * MAIGlobalConstants.MEASUREMENT_SEGMENT_SIZE_TTL];
            }

            return TempTwoWords;
        }


        //
        // CT/EP4 FUNCTIONS - Start
        //

        // This function sets the CT/EP4 preview update rate in hz. 
        internal void SetPreviewTickFrequency(double AINewFrequency)
        {
            // Update the new frequency to EP4. At the moment the user
            // should not be able to enter a frequency greater than the
            // sample rate, so no additional bounds check is necessary.
            // Transfer in clock cycles.
            this.m_uiPreviewGap = (UInt32)(this.m_dSampleRate / AINewFrequency);

            // This is only for safety if the m_dSampleRate variable is wrong.
            if (this.m_uiPreviewGap <= 1)
            {
                this.m_uiPreviewGap = 1;
            }

            // Duration of one preview gap in 100 ns ticks
            Double TempNanoTicks = 0;
            if (this.m_dSampleRate > 0)
            {
                TempNanoTicks = (this.m_uiPreviewGap / this.m_dSampleRate) * 10000000.0;
            }
            // Update the C++ code
            if (m_Parent != null)
            {
                if (m_Parent is MAIChannelControllerCT)
                { m_Parent.m_Device.SetEP4DatasinkPreviewGap(this.m_uiPreviewGap); }
                else
                { m_Parent.m_Device.SetEP6DatasinkPreviewGap(this.m_uiPreviewGap); }
            }
            // Update timespan
            System.TimeSpan TempTimeSpan = new System.TimeSpan((long)TempNanoTicks);
            this.m_tsPreviewGapDuration = TempTimeSpan;
        }

        // This function returns the CT/EP4 Preview update rate in hz.
        internal double GetPreviewTickFrequency()
        {
            Double TempTicks = (double)(this.m_dSampleRate / this.m_uiPreviewGap);

            return TempTicks;
        }


        //
        // CT/EP4 FUNCTION - End
        //

        internal DataSinkChannelInfo[] ChannelInfos
        {
            get
            {
                return m_Channels; // Make sure the user copies the strings!
            }
        }

        internal MAIChannelControllerBase ChannelController
        {
            get
            {
                return m_Parent;
            }
        }

        internal UInt64 ErrorCountAppendData
        {
            get
            {
                return m_ExceptionCount;
            }
        }

        public void Enable(System.DateTime AIStarttime)
        {
            m_IsRunning = true;

            // Wrap our pointers and hand them to the unmanaged side
            AttachUnmanagedCallbacks();

            // Creates buffers, start threads
            StartUnmanagedBufferProcessors();

            // Remember start
            m_dtStarttime = AIStarttime;
            m_dtLastPreviewTime = AIStarttime;

            // Only if target in place
            if (m_Target != null)
            {
                m_Target.Init(AIStarttime, m_dSampleRate,
                    m_uiNumberOfTTLChannelsToMerge,
                    m_bIsDSPCard,
                    m_iADCScalingType);
            }

            // No errors now
            m_ExceptionCount = 0;
            m_FirstException = null;
        }

        public void Disable()
        {
            // Cleanup Unmanaged callbacks
            DetachUnmanagedCallbacks();

            // No longer running
            m_IsRunning = false;

            // Stop unmanaged handler threads
            StopUnmanagedBufferProcessors();

            // Only if target in place
            if (m_Target != null)
            {
                m_Target.Deinit(m_Parent.m_LastProcessedBurst);
            }

            // Throw first error if any
            if (m_FirstException != null)
            {
                throw m_FirstException;
            }
        }

        public IDataSinkTarget Target
        {
            get
            {
                return m_Target;
            }
            set
            {
                if (m_IsRunning == false)
                {
                    m_Target = value;
                }
            }
        }

        public Boolean OutputEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bOutputEnabled;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bOutputEnabled = value;
            }

        }

        public MAIDataSinkPreview Preview
        {
            get
            {
                return m_dspPreview;
            }
        }

        public UInt64 BurstCount
        {
            get
            {
                if (this.m_Parent == null)
                {
                    return (0);
                }

                return (UInt64)(this.m_Parent.m_LastProcessedBurst);
            }
        }
    }
}
