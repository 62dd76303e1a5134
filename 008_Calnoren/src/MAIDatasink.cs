/*
 * Receives raw measurement bursts from the device's native code and passes them to an
 * IDataSinkTarget. It also decodes selected bursts into rows of a preview table. Prepare sets the
 * parent controller and reads device settings. It then builds m_Channels, the ordered list of
 * channels in one burst, and from it the burst size and the preview columns. Enable registers two
 * function pointers with the device, one for stream data and one for preview bursts. Stream data
 * is queued to an UnmanagedBufferProcessorThread that calls AppendDataInternal, while preview
 * bursts are decoded on the calling thread. Disable unregisters, stops the processor,
 * deinitialises the target and rethrows the first append failure; the burst counter is kept on the
 * parent controller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calnoren
{
    /// <summary>
    /// Main class of the MAI Datasink implementation
    /// </summary>
    #region Public Members
    public partial class MAIDataSink : IDisposable
    #endregion
    {
        #region Constructor / Destructor / Dispose 

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="AIChannelInfos">Descriptor for the measured channels</param>
        /// <param name="AISampleRate">Measuring sample rate</param>
        /// <param name="AINumberOfTTLChannelsToMerge">Number of TTL channels to merge</param>
        /// <param name="AIADCScalingType">ADC scaling type</param>
        /// <param name="AIIsDSPCard">True if the device is a DSP card</param>
        #region Internal Members
        internal MAIDataSink(
            DataSinkChannelInfo[] AIChannelInfos,
            double AISampleRate,
            UInt32 AINumberOfTTLChannelsToMerge,
            int AIADCScalingType,
            [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard)
        #endregion
        {
            //other variables
            m_Channels = AIChannelInfos;
            m_dSampleRate = AISampleRate;
            // The sink starts stopped and without a target; the Target setter accepts a value only
            // while m_IsRunning is false.
            m_IsRunning = false;
            m_Target = null;
            m_uiNumberOfTTLChannelsToMerge = AINumberOfTTLChannelsToMerge;
            m_iADCScalingType = AIADCScalingType;
            m_bIsDSPCard = AIIsDSPCard;
            // Output starts enabled; when it is turned off, AppendDataInternal still advances the
            // burst counter.
            m_bOutputEnabled = true;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        #region Internal Members
        internal MAIDataSink()
        #endregion
        {
            // Sample rate, TTL merge count and ADC scaling type are placeholders here; Prepare
            // overwrites them from the device and controller.
            m_IsRunning = false;
            m_Target = null;
            m_dSampleRate = 0.0;
            m_uiNumberOfTTLChannelsToMerge = 0;
            m_iADCScalingType = -1; //Invalid_ADCScaling
            // The preview table is created disabled, so AppendPreviewInternal only advances the
            // preview time until it is enabled.
            m_dspPreview = new MAIDataSinkPreview(this);
            m_dspPreview.Enabled = false;
            m_dspPreview.TickFrequency = 50.0;
            m_dspPreview.MaxTickCount = 150;
            m_bOutputEnabled = true;
            m_AppendDataThread = null;
        }

        /// <summary>
        /// Detaches the unmanaged callbacks and stops the buffer processors
        /// </summary>
        #region Internal Members
        private void ReleaseResources()
        #endregion
        {
            // Callbacks are detached before the processor is disposed, because AppendData forwards
            // every burst to m_AppendDataThread and StopUnmanagedBufferProcessors sets that field
            // to null.
            DetachUnmanagedCallbacks();
            StopUnmanagedBufferProcessors();
        }
        
        /// <summary>
        /// Releases unmanaged resources - Empty
        /// </summary>
        #region Internal Members
        private void ReleaseUnmanagedResources()
        #endregion
        {
        }

        /// <summary>
        /// Disposes object
        /// </summary>
        #region For Public Use
        public void Dispose()
        #endregion
        {
            // After explicit disposal the finalizer is suppressed, so the empty unmanaged path is
            // not run again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by this instance.
        /// </summary>
        /// <param name="disposing">
        /// Flag allowing calls to properties and methods since the garbage collector himself does not
        /// attach importance to the order in which two objects are collected after their last access
        /// time. <c>true</c> is the object is being disposed explicitly or <c>false</c> if the
        /// object is being disposed implicitly (by the garbage collector).
        /// </param>
        #region For Public Use and Dispose Pattern ( http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx ) 
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  Boolean disposing)
        #endregion
        {
            // Only the explicit path detaches callbacks and stops the processor; the finalizer
            // path reaches ReleaseUnmanagedResources, which does nothing.
            if (disposing)
            {
                //Releasing of "lower levels of managed objects"
                ReleaseResources();
            }
            else 
            {
                //Releasing of unmanaged resources
                ReleaseUnmanagedResources();
            }
        }

        /// <summary>
        /// Class finalizer: "Safety net when Dispose() is not called" (cf. prog. guide)
        /// Can only free whatever unmanaged resources that this class has allocated !
        /// </summary>
        ~MAIDataSink()
        {
            // Finalization does not detach callbacks or stop the processor; that only happens
            // through Dispose().
            Dispose(false);
        }

        #endregion
        
        #region Local Members
        /// <summary>
        /// Adds at most one TTL entry, and only when the device has at least one TTL measurement
        /// channel; the entry carries no parser offset, name or measurement channel.
        /// </summary>
        private void AddEP6TTL(ref List<DataSinkChannelInfo> ARTempList)
        {
            
            if (m_Parent.m_Device.TTLChannels.m_MeasurementChannels.Count < 1)
            {
                return;
            }

            DataSinkChannelInfo AIChannelStruc = new DataSinkChannelInfo();

            AIChannelStruc.Type = (uint)DataType_Datatype.TTLData;
            // The word size stays 0 if no parser channel matches, so the entry then adds nothing
            // to the burst size or to the pointer offsets.
            AIChannelStruc.WordSizeInBytes = 0;

            uint parserchannelcount = m_Parent.m_Device.GetEP6FifoParserChannelCount();

            uint pOffset = 0, pWordsize = 0, pDatatype = 0;
            uint pVirtualChannel = 0;

            for (int t = 0; t < parserchannelcount; t++)
            {
                m_Parent.m_Device.GetEP6FifoParserChannelInfo((UInt32)t, ref pOffset, ref pWordsize, ref pDatatype, ref pVirtualChannel);

                // Only a non-virtual TTL parser channel sets the size; if several match, the last
                // one wins.
                if (pDatatype == (UInt32)DataType_Datatype.TTLData && pVirtualChannel == 0)
                {
                    AIChannelStruc.WordSizeInBytes = pWordsize;
                }
            }

            ARTempList.Add(AIChannelStruc);
        }
        
        /// <summary>
        /// Adds one entry for each parser channel of type ADData, virtual ones included, in parser
        /// order. Non-virtual entries take AD measurement channels in sequence through
        /// measurementADIDX. Example: parser entries [AD v0, AD v1, AD v0] get measurement channels
        /// 0, none and 1.
        /// </summary>
        private void AddEP6AD(ref List<DataSinkChannelInfo> ARTempList)
        {
            uint parserchannelcount = m_Parent.m_Device.GetEP6FifoParserChannelCount();

            uint measurementADIDX = 0;
            AD_UserScalingMode autmp;

            for (int i = 0; i < parserchannelcount; i++)
            {
                MAIMeasurementChannelAD adchannel;
                DataSinkChannelInfo AIChannelStruc = new DataSinkChannelInfo();
                // Offset, word size, type and virtual channel come straight from the device
                // parser; entries of other types are read but not added.
                m_Parent.m_Device.GetEP6FifoParserChannelInfo((UInt32)i, ref AIChannelStruc.FParserOffset, ref AIChannelStruc.WordSizeInBytes, ref AIChannelStruc.Type, ref AIChannelStruc.VirtualChannel);
                // -1 stays on virtual entries and on entries for which no measurement channel is
                // returned.
                AIChannelStruc.MeasurementChannelListNumber = -1; //invalid_measurementchannelnumber

                if (AIChannelStruc.Type == (uint)DataType_Datatype.ADData)
                {
                    if (AIChannelStruc.VirtualChannel == 0)
                    {
                        adchannel = m_Parent.m_Device.ADChannels.GetMeasurementChannel(measurementADIDX);
                        measurementADIDX++;
                        AIChannelStruc.m_Channel = adchannel;

                        // With no measurement channel the entry is still added, carrying only the
                        // parser fields.
                        if (AIChannelStruc.m_Channel != null)
                        {
                            AIChannelStruc.Name = adchannel.Name;
                            AIChannelStruc.Unit = adchannel.Unit;
                            AIChannelStruc.HardwareChannelNumber = adchannel.HardwareChannelNumber;
                            AIChannelStruc.MeasurementChannelListNumber = adchannel.m_ChannelListNumber;
                            adchannel.GetUserScaling(out autmp, out AIChannelStruc.UserScalingFactorA, out AIChannelStruc.UserScalingFactorB);
                            AIChannelStruc.UserScalingMode = (uint)autmp;
                            AIChannelStruc.Oversampling = (uint)adchannel.Oversampling;
                            AIChannelStruc.Gain = (uint)adchannel.Gain;                            
                            AIChannelStruc.Polarity = 0;
                            // Polarity 1 marks a bipolar connection and 0 a unipolar one;
                            // InternalRawToDouble receives it during conversion.
                            if (adchannel.BipolarConnected) { AIChannelStruc.Polarity = 1; }
                            AIChannelStruc.RealtimeGain = adchannel.GetRealtime_Gain();
                            AIChannelStruc.ICPGain = adchannel.GetICP_Gain();
                        }
                    }
                    ARTempList.Add(AIChannelStruc);
                }

            }
        }
        
        /// <summary>
        /// Adds only counters flagged IsADSync, because these travel in the EP6 stream;
        /// GetMeasurementChannelsOnEP4 takes the others.
        /// </summary>
        private void AddEP6CT(ref List<DataSinkChannelInfo> ARTempList)
        {
            AD_UserScalingMode AU;
            foreach (MAIMeasurementChannelCT item in m_Parent.m_Device.CTChannels.GetMeasurementChannels())
            {
                if (item.IsADSync == false)
                {
                    continue;
                }
                
                DataSinkChannelInfo AIChannelStruc = new DataSinkChannelInfo();

                AIChannelStruc.m_Channel = item;
                AIChannelStruc.Type = (uint)DataType_Datatype.HardwareCTData;
                // Each counter word is 4 bytes; a 32-bit counter is later counted twice, so it
                // occupies 8 bytes of the burst.
                AIChannelStruc.WordSizeInBytes = 4;
                // Counter mode and resolution come from the device's CT channel indexed by the
                // measurement channel's hardware number, not from the measurement channel itself.
                AIChannelStruc.CounterMode = (uint)MAIChannelCT.GetNativeCounterMode(item.m_Device.CTChannels[(int)item.HardwareChannelNumber].m_CounterMode);
                AIChannelStruc.CounterResolution = item.m_Device.CTChannels[(int)item.HardwareChannelNumber].m_CounterResoultion;
                AIChannelStruc.Name = AIChannelStruc.m_Channel.Name;
                AIChannelStruc.Unit = AIChannelStruc.m_Channel.Unit;
                AIChannelStruc.HardwareChannelNumber = item.HardwareChannelNumber;
                AIChannelStruc.MeasurementChannelListNumber = item.m_ChannelListNumber;
                item.GetUserScaling(out AU, out AIChannelStruc.UserScalingFactorA, out AIChannelStruc.UserScalingFactorB);
                AIChannelStruc.UserScalingMode = (uint)AU;
                // On 32-bit counter devices the type changes, which makes ConvertToRAW merge two
                // words and ConvertToDouble use the 32-bit scaling.
                if (m_Parent.m_Device.m_bCT_is32Bit == true)
                {
                    AIChannelStruc.Type = (UInt32)DataType_Datatype.Hardware32BitCTData;
                }
                ARTempList.Add(AIChannelStruc);
            }

        }

        /// <summary>
        /// The call order sets the order of m_Channels, and the pointer setters walk that order as
        /// consecutive offsets, so it has to match the burst layout the device delivers.
        /// </summary>
        private void GetMeasurementChannelsOnEP6()
        {

            List<DataSinkChannelInfo> AITemplist = new List<DataSinkChannelInfo>();

            // DIGIAMP and MULTICHOICE_ETH devices put TTL, then CT, then AD when not audio; audio
            // devices get AD then CT and no TTL entry.
            if (m_Parent.m_Device.m_DeviceType == MeasurementDeviceType.DIGIAMP || m_Parent.m_Device.m_DeviceType == MeasurementDeviceType.MULTICHOICE_ETH)
            {
                if (m_Parent.m_Device.IsAudioDevice == false)
                { 
                    AddEP6TTL(ref AITemplist);
                    AddEP6CT(ref AITemplist);
                    AddEP6AD(ref AITemplist);
                }
                else
                {
                    AddEP6AD(ref AITemplist);
                    AddEP6CT(ref AITemplist);
                }

            }
            else
            {
                // All other devices use AD, then TTL, then CT.
                AddEP6AD(ref AITemplist);
                AddEP6TTL(ref AITemplist);
                AddEP6CT(ref AITemplist);
            }

            // Replaces any channel list set earlier, including one passed to the internal
            // constructor.
            m_Channels = AITemplist.ToArray();

        }

        /// <summary>
        /// Builds the EP4 (counter controller) layout from counters that are not AD-synchronous,
        /// filled the same way as in AddEP6CT.
        /// </summary>
        private void GetMeasurementChannelsOnEP4()
        {

            List<DataSinkChannelInfo> AITemplist = new List<DataSinkChannelInfo>();
            AD_UserScalingMode AU;

            foreach (MAIMeasurementChannelCT item in m_Parent.m_Device.CTChannels.GetMeasurementChannels())
            {
                if (item.IsADSync == true)
                {
                    continue;
                }

                DataSinkChannelInfo AIChannelStruc = new DataSinkChannelInfo();

                AIChannelStruc.m_Channel = item;
                AIChannelStruc.Type = (uint)DataType_Datatype.HardwareCTData;
                AIChannelStruc.WordSizeInBytes = 4;
                AIChannelStruc.CounterMode = (uint)MAIChannelCT.GetNativeCounterMode(item.m_Device.CTChannels[(int)item.HardwareChannelNumber].m_CounterMode);
                AIChannelStruc.CounterResolution = item.m_Device.CTChannels[(int)item.HardwareChannelNumber].m_CounterResoultion;
                AIChannelStruc.Name = AIChannelStruc.m_Channel.Name;
                AIChannelStruc.Unit = AIChannelStruc.m_Channel.Unit;
                AIChannelStruc.HardwareChannelNumber = item.HardwareChannelNumber;
                AIChannelStruc.MeasurementChannelListNumber = item.m_ChannelListNumber;
                item.GetUserScaling(out AU, out AIChannelStruc.UserScalingFactorA, out AIChannelStruc.UserScalingFactorB);
                AIChannelStruc.UserScalingMode = (uint)AU;

                if (m_Parent.m_Device.m_bCT_is32Bit == true)
                {
                    AIChannelStruc.Type = (UInt32)DataType_Datatype.Hardware32BitCTData;
                }

                AITemplist.Add(AIChannelStruc);
            }

            // The EP4 layout holds only counters, so its burst size is 4 bytes per 16-bit counter
            // and 8 per 32-bit counter.
            m_Channels = AITemplist.ToArray();
        }

        /// <summary>
        /// Called by native code through the stream function pointer; the buffer is handed to the
        /// processor thread, which later calls AppendDataInternal with it.
        /// </summary>
        internal unsafe void AppendData(Byte* AIData, Int32 AILength)
        {
            m_AppendDataThread.CreateThreadpoolTask(AIData, AILength);
        }

        /// <summary>
        /// Unlike stream data, preview bursts are decoded synchronously on the calling thread.
        /// </summary>
        internal unsafe void AppendPreview(Byte* AIData, Int32 AILength)
        {
            AppendPreviewInternal(AIData, AILength);
        }
                
        /// <summary>
        /// Runs on the processor thread. It drops buffers that arrive while the sink is stopped,
        /// which includes tasks still queued when Disable clears m_IsRunning.
        /// </summary>
        internal unsafe void AppendDataInternal(Byte* AIData, Int32 AILength)
        {
            if (m_IsRunning == false)
            {
                return;
            }

            try
            {
                if (m_bOutputEnabled == true && m_Target != null)
                {
                    m_Target.AppendData(AIData, AILength);
                }
                else
                {
                    // Without a target, or with output off, the counter advances by the whole
                    // bursts in the buffer: 1000 bytes with a 12-byte burst add 83, and the
                    // remainder is ignored. A burst size of 0 makes the division throw, and the
                    // catch below counts that.
                    m_Parent.m_LastProcessedBurst += (UInt64)(AILength / m_uiBurstSize);
                }
            }
            catch (ThreadAbortException)
            {
                // A thread abort is passed on instead of being counted as an append failure.
                throw;
            }

            catch (Exception)
            {
                // Only the first failure is kept, as a generic wrapper without the caught
                // exception; later failures only raise the count, which Enable resets and Disable
                // turns into a throw.
                if (m_ExceptionCount == 0)
                {
                    m_FirstException = new Exception("DatasinkTarget AppendData  failed.", new Exception("NativeCode Error."));
                }
                m_ExceptionCount++;
            }

        }

        internal unsafe void AppendPreviewInternal(Byte* AIData, Int32 AILength)
        {
            try
            {
                // The preview time advances by one gap for each preview burst, even while the
                // preview is disabled, so row timestamps stay in step with the data instead of
                // following the wall clock.
                m_dtLastPreviewTime = m_dtLastPreviewTime +  m_tsPreviewGapDuration;

                if(m_dspPreview.Enabled == false)
                {
                    return;
                }

                UInt32 i = 0;
                object[] AItmpobj;
                int k = 0;
                

                // A buffer too short to reach every channel yields no row, although the channels
                // visited so far have already received their last values.
                if (SetChannelPreviewPointers(AIData, (UInt32)AILength, ref i) == true)
                {
                    // The array is sized for all channels, but only non-virtual ones are packed at
                    // the front through k. This matches the columns from CreatePreviewTable and
                    // leaves trailing slots null.
                    AItmpobj = new object[m_Channels.Length];


                    for (int t = 0; t < m_Channels.Length; t++)
                    {

                        if (m_Channels[t].VirtualChannel == 0)
                        {
                            // AD channels give a scaled double and all other types a raw UInt32,
                            // matching the column types from GetChannelType.
                            AItmpobj[k] = GetChannelValue(m_Channels[t].LastValueInPreviewBuffer, m_Channels[t]);
                            k++;
                        }

                    }

                    m_dspPreview.AddRowAsBlob(m_dtLastPreviewTime, AItmpobj);
                }
            }

            catch (ThreadAbortException)
            {
                throw;
            }

            catch (Exception)
            {
                if (m_ExceptionCount == 0)
                {
                    m_FirstException = new Exception("DatasinkTarget AppendData  failed.", new Exception("NativeCode Error."));
                }
                m_ExceptionCount++;
            }
        }

        /// <summary>
        /// The delegates are held in fields and pinned with GCHandles so the collector cannot
        /// reclaim them while native code still holds their function pointers.
        /// </summary>
        internal unsafe void AttachUnmanagedCallbacks()
        {
            mptrAppendStreamData = new AppendStreamDataDelegate(AppendData);
            mptrAppendDatasinkPreviewBurst = new AppendStreamDataDelegate(AppendPreview);

            IntPtr DatasinkPtr;
            IntPtr PreviewPtr;

            DatasinkPtr = Marshal.GetFunctionPointerForDelegate(mptrAppendStreamData);
            PreviewPtr = Marshal.GetFunctionPointerForDelegate(mptrAppendDatasinkPreviewBurst);

            GCHandle t = GCHandle.Alloc(mptrAppendStreamData);
            pgchAppendData = t;

            GCHandle AIGC_Previewpointer = GCHandle.Alloc(mptrAppendDatasinkPreviewBurst);
            pgchAppendPreview = AIGC_Previewpointer;


            // A counter controller registers on EP4, any other controller on EP6, together with
            // the current preview gap set by SetPreviewTickFrequency.
            if (m_Parent is MAIChannelControllerCT)
            {
                m_Parent.m_Device.SetEP4Functionpointers(DatasinkPtr, PreviewPtr, m_uiPreviewGap);
            }
            else
            {
                m_Parent.m_Device.SetEP6Functionpointers(DatasinkPtr, PreviewPtr, m_uiPreviewGap);
            }
        }

        /// <summary>
        /// Starts the threaded unmanaged bufferprocessors
        /// </summary>
        internal unsafe void StartUnmanagedBufferProcessors()
        {
            // Any existing processor is disposed before a new one replaces it, so repeated Enable
            // calls leave one processor.
            if (m_Parent is MAIChannelControllerCT)
            {
                if (m_AppendDataThread != null)
                {
                    IDisposable idd;
                    if ((idd = (m_AppendDataThread as IDisposable)) != null)
                    {
                        idd.Dispose();
                    }
                }

                // The processor buffer size comes from the parser of the same endpoint that
                // AttachUnmanagedCallbacks registers on.
                m_AppendDataThread = new UnmanagedBufferProcessorThread((int)m_Parent.m_Device.GetEP4FifoParserBufferSizeInBytes(), AppendDataInternal);
            }
            else
            {
                if (m_AppendDataThread != null)
                {
                    IDisposable idd;
                    if ((idd = (m_AppendDataThread as IDisposable)) != null)
                    {
                        idd.Dispose();
                    }
                }

                m_AppendDataThread = new UnmanagedBufferProcessorThread((int)m_Parent.m_Device.GetEP6FifoParserBufferSizeInBytes(), AppendDataInternal);
            }
            
        }

        /// <summary>
        /// Stops the threaded unmanaged bufferprocessors
        /// </summary>
        internal void StopUnmanagedBufferProcessors()
        {
            // The processor is disposed only when its type implements IDisposable; the field is
            // cleared either way.
            if (m_AppendDataThread != null)
            {
                IDisposable idd;
                if ((idd = (m_AppendDataThread as IDisposable)) != null)
                {
                    idd.Dispose();
                }
            }

            m_AppendDataThread = null;
        }

        /// <summary>
        /// Prepares the datasink instance for usage. 
        /// This method is called when the real measuring instance is created.
        ///
        /// Once the datasinkinstance is in the "Prepared" state, it can
        ///get no further parameters or tasks assigned.
        /// </summary>
        internal void Prepare(MAIChannelControllerBase AIMyController)
        {
            // The parent must be set first, because every following read goes through
            // m_Parent.m_Device.
            m_Parent = AIMyController;

            m_bIsDSPCard = m_Parent.m_Device.IsDSPDevice;
            m_iADCScalingType = (Int32)m_Parent.m_Device.GetADCScalingType();
            // The TTL merge count is read from the EP6 parser for both controller kinds.
            m_uiNumberOfTTLChannelsToMerge = m_Parent.m_Device.GetEP6NumberOfTTLWordsToMerge();

            // The burst counter lives on the controller and restarts at 0 on every Prepare.
            m_Parent.m_LastProcessedBurst = 0;

            MAIChannelControllerAD AICCAD = m_Parent as MAIChannelControllerAD;
            MAIChannelControllerCT AICCCT = m_Parent as MAIChannelControllerCT;
            //------------------
            
            if (AICCAD != null)
            {
                // If the controller is neither AD nor CT, the sample rate and m_Channels keep
                // their earlier values.
                m_dSampleRate = AICCAD.GetSampleRate();
                GetMeasurementChannelsOnEP6();
            }
            else if (AICCCT != null)
            {
                m_dSampleRate = AICCCT.GetSampleRate();
                GetMeasurementChannelsOnEP4();
            }

            // The burst size and preview table are derived only after m_Channels is final;
            // CreatePreviewTable needs it non-null.
            m_uiBurstSize = (Int32)GetRAWBurstSizeInternal();
            CreatePreviewTable();

            //Abort if there is no Target
            if (m_Target == null)
            {
                return;
            }
            // The target is configured last, so it receives the sink with its channel list and
            // burst size already set.
            m_Target.ConfigMeasure(this);
        }

        internal void CreatePreviewTable()
        {
            // Columns follow m_Channels order and skip virtual channels, the same filter
            // AppendPreviewInternal uses for row values.
            m_dspPreview.Clear();

            for (int i = 0; i < m_Channels.Length; i++)
            {
                if(m_Channels[i].VirtualChannel == 0)
                {
                    m_dspPreview.AddDataColumn(GetChannelName(m_Channels[i]), GetChannelType(m_Channels[i]));
                }
            }

        }

        /// <summary>
        /// A named channel shows as name plus unit, e.g. "Force [N]". An unnamed counter on
        /// hardware channel 2 becomes "CT_2", an unnamed TTL entry "TTL_" plus its number, and
        /// anything else "AD_" plus its number.
        /// </summary>
        internal String GetChannelName(DataSinkChannelInfo AIChannelInfo)
        {
            String AIRetVal = "AD_" + AIChannelInfo.HardwareChannelNumber;

            if (String.IsNullOrEmpty(AIChannelInfo.Name) == false)
            {
                AIRetVal = AIChannelInfo.Name + " [" + AIChannelInfo.Unit + "]";
            }
            else
            {
                if (AIChannelInfo.Type == (uint)DataType_Datatype.HardwareCTData || AIChannelInfo.Type == (uint)DataType_Datatype.Hardware32BitCTData)
                {
                    AIRetVal = "CT_" + AIChannelInfo.HardwareChannelNumber;
                }
                if (AIChannelInfo.Type == (uint)DataType_Datatype.TTLData)
                {
                    AIRetVal = "TTL_" + AIChannelInfo.HardwareChannelNumber;
                }
            }
            return AIRetVal;
        }

        /// <summary>
        /// Only AD data becomes double; TTL and counter columns hold raw UInt32 values.
        /// </summary>
        internal Type GetChannelType(DataSinkChannelInfo AIChannelInfo)
        {
            Type AIRetVal;

            if (AIChannelInfo.Type == (uint)DataType_Datatype.ADData)
            {
                AIRetVal = typeof(double);
            }
            else
            {
                AIRetVal = typeof(UInt32);
            }

            return AIRetVal;
        }

        internal unsafe Object GetChannelValue(Byte* AISource, DataSinkChannelInfo AIChannelInfo)
        {
            Object AIRetVal;
            if (AIChannelInfo.Type == (uint)DataType_Datatype.ADData)
            {
                bool AIValueExists = false;
                // For ADData ConvertToDouble always sets the flag, so it is not checked here.
                AIRetVal = MAIDataSink.ConvertToDouble(AISource, AIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out AIValueExists);
            }
            else
            {
                IntPtr AISourcePtr = new IntPtr(AISource);
                AIRetVal = MAIDataSink.ConvertToRAW(AISourcePtr, AIChannelInfo, m_uiNumberOfTTLChannelsToMerge);
            }

            return AIRetVal;
        }

        /// <summary>
        /// Reads through LastValueInBuffer, which only SetChannelPointers sets, not the preview
        /// pointer.
        /// </summary>
        internal unsafe Object GetChannelValue(DataSinkChannelInfo AIChannelInfo)
        {
            Object AIRetVal = GetChannelValue(AIChannelInfo.LastValueInBuffer, AIChannelInfo);
            return AIRetVal;
        }

        /// <summary>
        /// Calculates the size of one raw burst in bytes
        /// </summary>
        internal UInt32 GetRAWBurstSizeInternal()
        {
            // Before any channel list exists the burst size is 0.
            if (m_Channels == null)
            {
                return 0;
            }

            UInt32 AIRetVal = 0;

            for (int i = 0; i < m_Channels.Length; i++)
            {
                DataSinkChannelInfo AIChannel = m_Channels[i];
                // Example: two 3-byte AD words, a 4-byte TTL word and a 32-bit counter with 4-byte
                // words give 3+3+4+8 = 18 bytes.
                AIRetVal += AIChannel.WordSizeInBytes;

                //32 bit counters occupy two words
                if (AIChannel.Type == (uint)DataType_Datatype.Hardware32BitCTData)
                {
                    AIRetVal += AIChannel.WordSizeInBytes;
                }
            }

            return AIRetVal;
        }

        /// <summary>
        /// Lays the channels over the buffer at consecutive offsets starting at AROffset, which the
        /// caller receives advanced by the bytes used. It returns false when the offset reaches the
        /// end before a channel, and pushes each raw value with the current burst count to its
        /// measurement channel or to the TTL channels.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe Boolean SetChannelPreviewPointers(Byte* AIData, UInt32 AILength, ref UInt32 AROffset)
        {
            for (int i = 0; i < m_Channels.Length; i++)
            {
                if (AROffset >= AILength)
                {
                    return false;
                }

                DataSinkChannelInfo AIChannel = m_Channels[i];
                MAIMeasurementChannelAD AIADChannel = AIChannel.m_Channel as MAIMeasurementChannelAD;
                MAIMeasurementChannelCT AICTChannel = AIChannel.m_Channel as MAIMeasurementChannelCT;

                AIChannel.LastValueInPreviewBuffer = AIData + (int)AROffset;
                AROffset += AIChannel.WordSizeInBytes;

                //32 bit counters occupy two words
                if (AIChannel.Type == (uint)DataType_Datatype.Hardware32BitCTData)
                {
                    AROffset += AIChannel.WordSizeInBytes;
                }

                if (AIADChannel != null)
                {
                    IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInPreviewBuffer);
                    // AD last values are stored as Int32, converted from the raw UInt32.
                    AIADChannel.SetLastValue((Int32)ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                }
                else if (AICTChannel != null)
                {
                    IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInPreviewBuffer);
                    AICTChannel.SetLastValue(ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                }
                else if (AIChannel.Type == (uint)DataType_Datatype.TTLData)
                {
                    IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInPreviewBuffer);
                    m_Parent.m_Device.TTLChannels.SetLastMeasurementValue(ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                }

                // Stored back so m_Channels holds the pointer set above.
                m_Channels[i] = AIChannel;
            }

            return true;
        }

        /// <summary>
        /// Same offset walk as SetChannelPreviewPointers but sets LastValueInBuffer. Last values
        /// are pushed only when AISetlastValue is true, and a short buffer ends the walk with no
        /// result other than the advanced AROffset.
        /// </summary>
        internal unsafe void SetChannelPointers(Byte* AIData, UInt32 AILength, ref UInt32 AROffset, [MarshalAs(UnmanagedType.U1)] Boolean AISetlastValue)
        {
            for (int i = 0; i < m_Channels.Length; i++)
            {
                if (AROffset >= AILength)
                {
                    return;
                }

                DataSinkChannelInfo AIChannel = m_Channels[i];
                MAIMeasurementChannelAD AIADChannel = AIChannel.m_Channel as MAIMeasurementChannelAD;
                MAIMeasurementChannelCT AICTChannel = AIChannel.m_Channel as MAIMeasurementChannelCT;

                AIChannel.LastValueInBuffer = AIData + (int)AROffset;
                AROffset += AIChannel.WordSizeInBytes;

                //32 bit counters occupy two words
                if (AIChannel.Type == (uint)DataType_Datatype.Hardware32BitCTData)
                {
                    AROffset += AIChannel.WordSizeInBytes;
                }

                if (AISetlastValue == true)
                {
                    if (AIADChannel != null)
                    {
                        IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInBuffer);
                        AIADChannel.SetLastValue((Int32)ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }
                    else if (AICTChannel != null)
                    {
                        IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInBuffer);
                        AICTChannel.SetLastValue(ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }
                    else if (AIChannel.Type == (uint)DataType_Datatype.TTLData)
                    {
                        IntPtr AISourcePtr = new IntPtr(AIChannel.LastValueInBuffer);
                        m_Parent.m_Device.TTLChannels.SetLastMeasurementValue(ConvertToRAW(AISourcePtr, AIChannel, m_uiNumberOfTTLChannelsToMerge), m_Parent.m_LastProcessedBurst);
                    }
                }

                m_Channels[i] = AIChannel;
            }
        }

        /// <summary>
        /// Moves a cursor made of AROffset and ARActChannel one non-virtual channel forward. It
        /// reads four bytes at the offset as a UInt32 whatever the word size. The channel index
        /// wraps to 0 while the offset keeps growing, so successive calls walk on into the next
        /// burst.
        /// </summary>
        internal unsafe void GetNextRawValue(Byte* AIData, UInt32 AILength, ref UInt32 AROffset, ref Int32 ARActChannel, UInt32* ARNextRawValue)
        {
            DataSinkChannelInfo AIChannel = m_Channels[ARActChannel];
            int AIWrapCount = 0;

            //skip virtual channels
            while (AIChannel.VirtualChannel != 0)
            {
                ARActChannel++;
                AROffset += AIChannel.WordSizeInBytes;

                // Example: with [AD v0, AD v1] of 3 bytes, channel 1 at offset 3 wraps to channel
                // 0 at offset 6. That channel is read there and the cursor ends at channel 1,
                // offset 9.
                if (ARActChannel >= m_Channels.Length)
                {
                    ARActChannel = 0;
                    AIWrapCount++;
                }

                // If every channel is virtual, the second wrap returns without writing
                // ARNextRawValue.
                if (AIWrapCount > 1)
                {
                    return;
                }

                AIChannel = m_Channels[ARActChannel];
            }

            *ARNextRawValue = *(UInt32*)(AIData + (int)AROffset);

            ARActChannel++;
            AROffset += AIChannel.WordSizeInBytes;

            if (ARActChannel >= m_Channels.Length)
            {
                ARActChannel = 0;
            }
        }

        /// <summary>
        /// Returns the size cached by Prepare; it is not recomputed if m_Channels changes later.
        /// </summary>
        internal UInt32 GetRAWBurstSize()
        {
            return (UInt32)m_uiBurstSize;
        }

        /// <summary>
        /// Does nothing before Prepare has set a parent.
        /// </summary>
        internal void IncreaseNumberOfProcessedBursts(UInt32 AIIncrement)
        {
            if (m_Parent != null)
            {
                m_Parent.m_LastProcessedBurst += AIIncrement;
            }
        }

        /// <summary>
        /// Copies the word into a zeroed 24-byte scratch buffer, so shorter words are
        /// zero-extended: on a little-endian machine bytes 01 02 03 give 0x030201.
        /// </summary>
        internal static UInt32 ConvertToRAW(IntPtr AISource, DataSinkChannelInfo AIChannelinfo, UInt32 AINumberOfTTLChannelsToMerge)
        {
            Byte[] AIBuffer = new Byte[24];
            UInt32 AIRetVal;

            if (AIChannelinfo.Type == (uint)DataType_Datatype.Hardware32BitCTData)
            {
                Marshal.Copy(AISource, AIBuffer, 0, 8);
                // 8 bytes (two 4-byte words) are copied, and Merge32BitCounterWord builds the
                // 4-byte value from them.
                Byte[] AIMerged = Merge32BitCounterWord(AIBuffer);
                AIRetVal = BitConverter.ToUInt32(AIMerged, 0);
            }
            else if (AIChannelinfo.Type == (uint)DataType_Datatype.TTLData)
            {
                Marshal.Copy(AISource, AIBuffer, 0, (int)AIChannelinfo.WordSizeInBytes);
                Byte[] AIMerged = MergeTTLWord(AIBuffer, AINumberOfTTLChannelsToMerge);
                AIRetVal = BitConverter.ToUInt32(AIMerged, 0);
            }
            else
            {
                Marshal.Copy(AISource, AIBuffer, 0, (int)AIChannelinfo.WordSizeInBytes);
                // AD and 16-bit counter words use only their first four bytes.
                AIRetVal = BitConverter.ToUInt32(AIBuffer, 0);
            }

            return AIRetVal;
        }

        /// <summary>
        /// Uses LastValueInBuffer as set by SetChannelPointers.
        /// </summary>
        internal static unsafe UInt32 ConvertToRAW(DataSinkChannelInfo AIChannelinfo, UInt32 AINumberOfTTLChannelsToMerge)
        {
            IntPtr AISourcePtr = new IntPtr(AIChannelinfo.LastValueInBuffer);
            return ConvertToRAW(AISourcePtr, AIChannelinfo, AINumberOfTTLChannelsToMerge);
        }

        /// <summary>
        /// Chooses the scaling by type; TTL and unknown types return 0.0 with AOValueExists false.
        /// </summary>
        internal static unsafe Double ConvertToDouble(Byte* AISource, DataSinkChannelInfo AIChannelinfo, Int32 AIADCScalingType, [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard, out Boolean AOValueExists)
        {
            Double AIRetVal = 0.0;
            AOValueExists = false;

            if (AIChannelinfo.Type == (uint)DataType_Datatype.ADData)
            {
                AIRetVal = MAIMeasurementChannelAD.InternalRawToDouble(AIChannelinfo.Gain, AIChannelinfo.Polarity, AIChannelinfo.WordSizeInBytes, AIChannelinfo.RealtimeGain, AIChannelinfo.ICPGain, (int)AIChannelinfo.UserScalingMode, AIChannelinfo.UserScalingFactorA, AIChannelinfo.UserScalingFactorB, AISource, (UInt32)AIADCScalingType);
                AOValueExists = true;
            }

            if (AIChannelinfo.Type == (uint)DataType_Datatype.HardwareCTData)
            {
                AIRetVal = MAIMeasurementChannelCT.ScaleDataInternal((int)AIChannelinfo.CounterMode, (int)AIChannelinfo.CounterResolution, AIIsDSPCard, AISource, AIChannelinfo.UserScalingMode, AIChannelinfo.UserScalingFactorA, AIChannelinfo.UserScalingFactorB);
                AOValueExists = true;
            }

            if (AIChannelinfo.Type == (uint)DataType_Datatype.Hardware32BitCTData)
            {
                AIRetVal = MAIMeasurementChannelCT.ScaleDataInternal32BitCounter((int)AIChannelinfo.CounterMode, (int)AIChannelinfo.CounterResolution, AIIsDSPCard, AISource, AIChannelinfo.UserScalingMode, AIChannelinfo.UserScalingFactorA, AIChannelinfo.UserScalingFactorB);
                AOValueExists = true;
            }

            return AIRetVal;
        }

        /// <summary>
        /// Reads through LastValueInBuffer as set by SetChannelPointers.
        /// </summary>
        internal static unsafe Double ConvertToDouble(DataSinkChannelInfo AIChannelinfo, Int32 AIADCScalingType, [MarshalAs(UnmanagedType.U1)] Boolean AIIsDSPCard, out Boolean AOValueExists)
        {
            return ConvertToDouble(AIChannelinfo.LastValueInBuffer, AIChannelinfo, AIADCScalingType, AIIsDSPCard, out AOValueExists);
        }

        /// <summary>
        /// Mode 1 prints the linear form A + B*x and mode 2 the form B / ln(x/A); any other mode
        /// prints the identity and ignores both factors. Example: mode 1, A = 0.5, B = 2 under
        /// invariant culture gives "f(x) = 0.5 + 2 * x ".
        /// </summary>
        internal static String ConvertUserScaligToString(DataSinkChannelInfo AIChannelinfo, IFormatProvider AICultureInfo)
        {
            String AIFormat = "f(x) =  x ";

            if (AIChannelinfo.UserScalingMode == 1)
            {
                AIFormat = "f(x) = {0} + {1} * x ";
            }
            else if (AIChannelinfo.UserScalingMode == 2)
            {
                AIFormat = "f(x) = {1} /  ln(x/{0}) ";
            }

            return String.Format(AICultureInfo, AIFormat, new object[] { AIChannelinfo.UserScalingFactorA, AIChannelinfo.UserScalingFactorB });
        }

        /// <summary>
        /// Needs at least 7 input bytes and uses bytes 0, 1, 5 and 6. When the top bit of byte 0 is
        /// set, bytes 0 and 1 form the low half, otherwise the high half. Example: 81 00 .. .. ..
        /// 34 12 gives 81 00 34 12.
        /// </summary>
        internal static Byte[] Merge32BitCounterWord(Byte[] AITwoWords)
        {
            Byte[] AIRetVal = new Byte[4];

            if ((AITwoWords[0] & 0x80) == 0x80)
            {
                AIRetVal[0] = AITwoWords[0];
                AIRetVal[1] = AITwoWords[1];
                AIRetVal[2] = AITwoWords[5];
                AIRetVal[3] = AITwoWords[6];
            }
            else
            {
                AIRetVal[0] = AITwoWords[5];
                AIRetVal[1] = AITwoWords[6];
                AIRetVal[2] = AITwoWords[0];
                AIRetVal[3] = AITwoWords[1];
            }

            return AIRetVal;
        }

        /// <summary>
        /// With a count of 1 the input comes back unchanged, so its first four bytes form the
        /// value. Otherwise the first byte of each 4-byte word is packed: a count of 2 with byte 0
        /// = 0x0F and byte 4 = 0xA0 gives 0F A0 00 00. A count of 0 gives all zeros.
        /// </summary>
        internal static Byte[] MergeTTLWord(Byte[] AITwoWords, UInt32 AINumberOfTTLChannelsToMerge)
        {
            if (AINumberOfTTLChannelsToMerge == 1)
            {
                return AITwoWords;
            }

            Byte[] AIRetVal = new Byte[4];

            for (int i = 0; i < (int)AINumberOfTTLChannelsToMerge; i++)
            {
                AIRetVal[i] = AITwoWords[i * 4];
            }

            return AIRetVal;
        }

        /// <summary>
        /// The gap is the number of samples between preview bursts, truncated and at least 1.
        /// Example: 10000 Hz at 50 Hz gives 200 samples, which is 200 / 10000 * 1e7 = 200000 ticks
        /// (20 ms) per row.
        /// </summary>
        internal void SetPreviewTickFrequency(Double AINewFrequency)
        {
            m_uiPreviewGap = (UInt32)(m_dSampleRate / AINewFrequency);

            if (m_uiPreviewGap <= 1)
            {
                m_uiPreviewGap = 1;
            }

            //duration between two preview rows in ticks (100 ns)
            Double AIGapDurationTicks = 0.0;
            // Before Prepare the sample rate is 0, so the gap is clamped to 1 and the duration
            // stays zero.
            if (m_dSampleRate > 0.0)
            {
                AIGapDurationTicks = m_uiPreviewGap / m_dSampleRate * 1e7;
            }

            // Without a parent the gap is only stored; AttachUnmanagedCallbacks passes it to the
            // device when Enable runs.
            if (m_Parent != null)
            {
                if (m_Parent is MAIChannelControllerCT)
                {
                    m_Parent.m_Device.SetEP4DatasinkPreviewGap(m_uiPreviewGap);
                }
                else
                {
                    m_Parent.m_Device.SetEP6DatasinkPreviewGap(m_uiPreviewGap);
                }
            }

            m_tsPreviewGapDuration = new TimeSpan((Int64)AIGapDurationTicks);
        }

        /// <summary>
        /// Returns the rate actually in use after truncation: 10000 Hz requested at 30 Hz gives a
        /// gap of 333 and 30.03 Hz. With no gap set yet, the division gives infinity, or NaN at
        /// sample rate 0.
        /// </summary>
        internal Double GetPreviewTickFrequency()
        {
            return m_dSampleRate / m_uiPreviewGap;
        }

        /// <summary>
        /// Returns the live array, so callers see the pointers the setters update.
        /// </summary>
        internal DataSinkChannelInfo[] ChannelInfos
        {
            get { return m_Channels; }
        }

        internal MAIChannelControllerBase ChannelController
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Counts failures from both the stream and the preview path since the last Enable.
        /// </summary>
        internal UInt64 ErrorCountAppendData
        {
            get { return m_ExceptionCount; }
        }


        #endregion

        #region Public Members
        #region MEMBERS

        #region METHODS

        /// <summary>
        /// Attaches the datasink on the MveController instance
        /// and will receive data from the device
        /// </summary>
        public void Enable(DateTime AIStarttime)
        {
            // The running flag is set before the callbacks are attached, so AppendDataInternal
            // does not drop the first buffers. Enable expects Prepare to have set m_Parent, which
            // AttachUnmanagedCallbacks dereferences.
            m_IsRunning = true;

            AttachUnmanagedCallbacks();
            StartUnmanagedBufferProcessors();

            m_dtStarttime = AIStarttime;
            // Preview row times start here and grow by one gap duration per preview burst.
            m_dtLastPreviewTime = AIStarttime;

            if (m_Target != null)
            {
                // The target receives the values Prepare read from the device.
                m_Target.Init(AIStarttime, m_dSampleRate, m_uiNumberOfTTLChannelsToMerge, m_bIsDSPCard, m_iADCScalingType);
            }

            // The error state is cleared only at start, so a failure from the previous run is
            // reported by Disable and then forgotten here.
            m_ExceptionCount = 0;
            m_FirstException = null;
        }

        /// <summary>
        /// Detaches the datasink on the MveController instance
        /// and will receive no more Data
        /// </summary>
        public void Disable()
        {

            // Callbacks go first so no new buffers arrive. Clearing the flag then makes tasks
            // still queued return early, before the processor is disposed.
            DetachUnmanagedCallbacks();

            m_IsRunning = false;

            StopUnmanagedBufferProcessors();
            

            if (m_Target != null)
            {
                // The target gets the final burst count; this expects Prepare to have set
                // m_Parent.
                m_Target.Deinit(m_Parent.m_LastProcessedBurst);
            }

            if (m_FirstException != null)
            {
                // The stored wrapper is not cleared, so a second Disable without an Enable throws
                // it again.
                throw m_FirstException;
            }
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Datasinktarget to handle measuredata
        /// </summary>
        public IDataSinkTarget Target
        {
            get { return m_Target; }
            set 
            {
                //Accept new Target only if Datasink is not running
                if (m_IsRunning == false)
                { 
                    // While running, an assignment is ignored without any error.
                    m_Target = value;
                }
            }

        }

        /// <summary>
        /// Determines whether datasinkoutput is enabled
        /// </summary>
        public Boolean OutputEnabled
        {
            // Can change during a run; when false, bursts are counted but not forwarded to the
            // target.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bOutputEnabled; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bOutputEnabled = value; }
        }

        /// <summary>
        /// Previewtable of the datasink
        /// </summary>
        public MAIDataSinkPreview Preview
        {
            get { return m_dspPreview; }
        }

        /// <summary>
        /// Number of the burst which is processed in the datasink instance 
        /// </summary>
        public UInt64 BurstCount
        {
            get 
            {
                // Reports 0 before Prepare has set a controller.
                if (m_Parent == null)
                    return 0;
                else
                    return m_Parent.m_LastProcessedBurst; 
            }
        }
        #endregion
        #endregion
        #endregion

        #region Unmanaged / Native Structures, Delegates and Variables
        // Local unmanaged / Native delegates

        ulong m_ExceptionCount;
        /// <summary>
        /// Wrapper kept for the first append or preview failure; both the processor thread and the
        /// preview callback write it.
        /// </summary>
        Exception m_FirstException;

        /// <summary>
        /// Sampling rate in Hz
        /// </summary>
        double m_dSampleRate;

        /// <summary>
        /// Number of TTL words MergeTTLWord packs into one value, read from the EP6 parser in
        /// Prepare.
        /// </summary>
        UInt32 m_uiNumberOfTTLChannelsToMerge;

        /// <summary>
        /// ADC scaling type for channel conversion (-1 == not yet assigned)
        /// </summary>
        Int32 m_iADCScalingType;

        /// <summary>
        /// Passed to the counter scaling in ConvertToDouble and to the target's Init.
        /// </summary>
        bool m_bIsDSPCard;
        
        /// <summary>
        /// Flag determining if output is enabled. When this flag is false, the burstcounter is still increased
        /// </summary>
        Boolean m_bOutputEnabled;

        /// <summary>
        /// Table whose columns CreatePreviewTable defines and whose rows AppendPreviewInternal
        /// adds.
        /// </summary>
        MAIDataSinkPreview m_dspPreview;

        /// <summary>
        /// Boxed GCHandles that keep the two callback delegates reachable while native code holds
        /// their pointers.
        /// </summary>
        ValueType pgchAppendData;
        ValueType pgchAppendPreview;

        /// <summary>
        /// Created anew by each StartUnmanagedBufferProcessors and cleared by
        /// StopUnmanagedBufferProcessors.
        /// </summary>
        UnmanagedBufferProcessorThread m_AppendDataThread;

        internal AppendStreamDataDelegate mptrAppendStreamData;
        internal AppendStreamDataDelegate mptrAppendDatasinkPreviewBurst;

        /// <summary>
        /// Set by Prepare; most methods dereference it without a null check.
        /// </summary>
        internal MAIChannelControllerBase m_Parent;
        internal IDataSinkTarget m_Target;
        internal bool m_IsRunning;
        /// <summary>
        /// Bytes in one burst from GetRAWBurstSizeInternal; divisor for counting bursts when output
        /// is off.
        /// </summary>
        internal Int32 m_uiBurstSize;
        internal DateTime m_dtStarttime;
        /// <summary>
        /// Timestamp of the latest preview row, advanced by m_tsPreviewGapDuration per preview
        /// burst.
        /// </summary>
        internal DateTime m_dtLastPreviewTime;
        internal TimeSpan m_tsPreviewGapDuration;
        /// <summary>
        /// Samples between preview bursts, at least 1 once SetPreviewTickFrequency has run.
        /// </summary>
        internal UInt32 m_uiPreviewGap;
        /// <summary>
        /// Channel layout in burst order; the pointer setters write back into it during a run.
        /// </summary>
        internal DataSinkChannelInfo[] m_Channels;

        #endregion
    }
}
