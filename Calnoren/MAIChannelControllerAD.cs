/*
 * Groups the device's analog-input channels. It builds one hardware channel object for each AD
 * channel the device info reports, and keeps the measurement channels that make up the device's
 * channel list. It passes sample-rate, trigger, clock, start/stop, IEPE, audio and data-read
 * requests to the unmanaged device, and most of these calls turn a failing return code into an
 * exception through CheckErrorCode. Each new measurement channel gets as its number the device
 * list size read just before it is added, and DeleteMeasurementChannels empties the device list
 * and the managed list together. ApplySetting replays a settings object through these same calls,
 * and the hardware-channel enumerators fetch channels by index through get_Item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// Base class of all channel controllers representing groups of analog 
    /// input channels
    /// </summary>
    public partial class MAIChannelControllerAD : MAIChannelControllerBase, System.Collections.Generic.IEnumerable<MAIChannelAD>, IDisposable
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and returned unchanged by the DataSink property.
        /// </summary>
        internal MAIDataSink m_DataSink;
        /// <summary>
        /// Set to false by the constructor and set back to false each time
        /// DeleteMeasurementChannels clears the channel list.
        /// </summary>
        internal Boolean m_StartTriggerDefined;

        #endregion

        #region Methods

        /// <summary>
        /// Create AD channel list
        /// </summary>

        protected override void CreateChannelList()
        {
            // Adds one hardware channel object per AD channel, numbered from 0, so the list index
            // equals the channel number. With m_ADChannels of 8 the list holds channels 0 to 7,
            // which get_Item and GetChannel index directly.
            for (int i = 0; i < m_Device.Info.m_ADChannels; i++)
            {
                this.m_ExistingChannels.Add(new MAIChannelAD(m_Device, i));
            }
        }

        /// <summary>
        /// Asks the device how many entries its AD channel list holds right now.
        /// CreateMeasurementChannel uses this count as the list number of the next channel it adds.
        /// </summary>
        public override uint GetActiveChannelListSize()
        {
            uint _size = 0;
            unsafe
            {
                // The unmanaged call fills the local through its address. If the return code means
                // failure, CheckErrorCode throws before the size is returned.
                m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.AD_GetChannelListSize(&_size));
            }
            return _size;
        }

        /// <summary>
        /// Notification function, called periodically to check if AINotification Level is reached
        /// </summary>
        /// <param name="AINotificationLevel"></param>
        /// <param name="ARThisObjectNeedsAttention"></param>
        /// <returns></returns>

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention)
        {
            bool Result = false;
            Int32 iNoOfStoredValues = 0;
            uint NoOfRawValues;

            // A notification level of 0 turns the check off: the result is false and no object is
            // reported.
            if (AINotificationLevel == 0)
            {
                ARThisObjectNeedsAttention = null;
                Result = false;
            }
            else
            {
                // Set before the read, so for any non-zero level the out parameter names this
                // controller, whether or not the level is reached.
                ARThisObjectNeedsAttention = this;

                try
                {
                    // Uses the count read that does not throw, so a device error counts as 0
                    // values. With a level of 1024, 1500 buffered values give true, while a device
                    // error gives false.
                    NoOfRawValues = GetNumberOfValuesWithoutException(ref iNoOfStoredValues);
                    Result = (NoOfRawValues >= AINotificationLevel) ? true : false;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Thread aborts are rethrown. Any other exception is swallowed below, and the
                    // method then returns the false that Result started with.
                    throw;
                }
                catch (System.Exception)
                {
                    ;
                }
            }
            return Result;
        }

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AIDevice"></param>
        internal MAIChannelControllerAD(MAIDevice AIDevice)
            : base(AIDevice)
        {
            this.m_StartTriggerDefined = false;
            this.m_DataSink = new MAIDataSink();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <param name="AIDisposing"></param>

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool AIDisposing)
        {
        }

        /// <summary>
        /// <see cref="IDisposable.Dispose"/>
        /// Releases all resources associated with this object.
        /// </summary>
        public void Dispose()
        {
            // Calls the overload with true, whose body is empty in this class, and then takes the
            // object off the finalization queue.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Works like the overload below, but the device entry is added with a user scaling mode
        /// and factors A and B.
        /// </summary>
        internal MAIMeasurementChannelAD CreateMeasurementChannel(uint AIChannelNumber, OversamplingMode AIOversampling, GainFactor AIGain,[MarshalAs(UnmanagedType.U1)]bool AIBipolarConnected, AD_UserScalingMode AIUSerScalingMode,double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            MAIMeasurementChannelAD Result = null;
            uint uiBipolar;

            // The list number is the device list size read before the add. With 2 entries already
            // present, the new channel becomes entry 2, the slot the device call below fills.
            Result = new MAIMeasurementChannelAD((int)GetActiveChannelListSize(), AIChannelNumber, this.m_Device, AIOversampling, AIGain, AIBipolarConnected);
            uiBipolar = (uint)((AIBipolarConnected == true) ? 1 : 0);
            // If the device rejects the add, CheckErrorCode throws and the object built above is
            // never stored in m_MeasurementChannels.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_AddChannelToListWithUserScaling(AIChannelNumber, ((uint)(AIOversampling)), (uint)(AIGain), uiBipolar,(uint)AIUSerScalingMode, AIUserScalingFactorA, AIUserScalingFactorB));

            // The channel is appended only after the device add succeeds, so this list grows in
            // the same order as the device channel list.
            this.m_MeasurementChannels.Add(Result);
            return Result;
        }

        internal MAIMeasurementChannelAD CreateMeasurementChannel(uint AIChannelNumber, OversamplingMode AIOversampling, GainFactor AIGain, [MarshalAs(UnmanagedType.U1)]bool AIBipolarConnected)
        {
            MAIMeasurementChannelAD Result = null;
            uint uiBipolar;

            Result = new MAIMeasurementChannelAD((int)GetActiveChannelListSize(), AIChannelNumber, this.m_Device, AIOversampling, AIGain, AIBipolarConnected);
            uiBipolar = (uint)((AIBipolarConnected == true) ? 1 : 0);
            // Adds the entry without user scaling, sending the bipolar flag as 1 or 0.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_AddChannelToList(AIChannelNumber, ((uint)(AIOversampling)), (uint)(AIGain), uiBipolar));

            this.m_MeasurementChannels.Add(Result);
            return Result;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears complete channel list
        /// </summary>

        public override void DeleteMeasurementChannels()
        {
            // The device list is cleared first. If that call fails, CheckErrorCode throws, and the
            // managed list and the trigger flag keep their current state.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_ClearChannelList());
            InvalidateAndClearMeasurementChannels();
            m_StartTriggerDefined = false;
        }

        /// <summary>
        /// Set sample rate for Analog Input channels
        /// </summary>
        /// <param name="AIFrequency"></param>

        public void SetSampleRate(Double AIFrequency)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_SetSampleRate(AIFrequency));
        }

        public void StartMeasurement()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_StartMeasure());
        }

        public void StopMeasurement()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_StopMeasure());
        }

        /// <summary>
        /// Reset all IEPE settings in given Measure Channel List
        /// </summary>
        public void ResetIEPE()
        {
            // Resets IEPE settings on the device in a single call that takes no channel argument.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.ICP_ResetAll());
        }

        public void SetDFFilterResponse(UInt32 AIADCNumber, Calnoren.DFFilterResponse AIFilterResponse)
        {
            // LowGroupDelay reaches the device call as true and any other response as false. The
            // byte only carries the choice into that comparison.
            Byte ucFilterResponseType = (AIFilterResponse == Calnoren.DFFilterResponse.LowGroupDelay) ? (Byte)0x01 : (Byte)0x00;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.Audio_SetFilterResponseForADC(AIADCNumber, ucFilterResponseType == 0x01));
        }

        public void SetDiffAmpBit(UInt32 AIADCNumber, [MarshalAs(UnmanagedType.U1)] Boolean AIDiffAmpBitOn)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.Audio_SetDiffAmpForADC(AIADCNumber, AIDiffAmpBitOn));
        }

        /// <summary>
        /// The audio status words are read from the registers: ADC n (channels 2n and 2n+1) at
        /// AudioStatusRegister + n, the DAC after the ADCs. The address 0x40 and this layout are an
        /// assumption shared only with the device stand-in (stubs/device); no source gives them.
        /// </summary>
        internal const Int32 AudioStatusRegister = 0x40;

        public unsafe AudioADCStatus GetAudioADCStatus(UInt32 AIADCNumber)
        {
            UInt32 RegisterState = 0;
            // The register address is the status base plus the ADC number: ADC 0 reads 0x40 and
            // ADC 2 reads 0x42. AudioADCStatus then decodes the raw word.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.RegisterRead(AudioStatusRegister + (Int32)AIADCNumber, &RegisterState));
            return new AudioADCStatus(RegisterState);
        }

        public void SetPrePostTriggerValues(UInt32 AIPreTriggerValues, UInt32 AIPostTriggerValues, [MarshalAs(UnmanagedType.U1)]Boolean AIWaitForStartTrigger)
        {
            // The pre- and post-trigger counts are passed unchanged, and the
            // wait-for-start-trigger flag is sent as 1 or 0.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.SetGlobalTriggerValues(AIPreTriggerValues, AIPostTriggerValues, (uint)((AIWaitForStartTrigger == true) ? 1 : 0)));
        }

        public void EnableSoftwareClock([MarshalAs(UnmanagedType.U1)]Boolean AIFetchADDataInUserMode, UInt32 AISoftwareADBufferSizeInBursts)
        {
            // The user-mode fetch flag is sent as 1 or 0, together with the software buffer size
            // in bursts.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.EnableSoftwareClock(((uint)((AIFetchADDataInUserMode == true) ? 1 : 0)), AISoftwareADBufferSizeInBursts));
        }

        public void EnableSoftwareClock([MarshalAs(UnmanagedType.U1)]Boolean AIFetchADDataInUserMode)
        {
            // Uses a software buffer size of one burst.
            this.EnableSoftwareClock(AIFetchADDataInUserMode, 1);
        }

        public unsafe void ReadLastBurst(ref Int32[] ARRawData, ref Double[] ARValue, ref UInt32 ARNumberOfValues)
        {
            // The two arrays and the count are pinned, so their addresses stay fixed during the
            // unmanaged call. The count is passed by address, and its value after the call is what
            // the wrapper overload returns.
            fixed (Int32* RawData = ARRawData)
            fixed (Double* Value = ARValue)
            fixed (UInt32* NumberOfValues = &ARNumberOfValues)
            {
                this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_GetLastBurst(RawData, Value, NumberOfValues));
            }
        }

        public unsafe void ReadBinaryData(ref Byte[] ARBinaryData, ref UInt32 ARBytesInData)
        {
            fixed (Byte* BinaryData = ARBinaryData)
            fixed (UInt32* BytesInData = &ARBytesInData)
            {
                // Reads raw bytes into the pinned buffer, with 0 as the final argument. The byte
                // count is passed by address, and the wrapper overload sets it to the buffer
                // length beforehand and returns it afterwards.
                this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_GetData8(BinaryData, BytesInData, 0));
            }
        }

        public unsafe Double GetSampleRate()
        {
            Double Frequency = 0;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_GetSampleRate(&Frequency));
            return Frequency;
        }

        /// <summary>
        /// Unlike GetNumberOfValuesWithoutException, a device error here throws instead of
        /// reporting 0.
        /// </summary>
        public unsafe UInt32 GetNumberOfValues()
        {
            UInt32 NumberOfValues = 0;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_GetNumberOfValues(&NumberOfValues));
            return NumberOfValues;
        }

        public unsafe Double GetStreamPipeLevel()
        {
            Double StreamPipeLevel = 0;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_GetStreamPipeLevel(&StreamPipeLevel));
            return StreamPipeLevel;
        }

        internal unsafe UInt32 GetNumberOfValuesWithoutException(ref Int32 ARNumberOfStoredValues)
        {
            UInt32 NumberOfValues = 0;
            // Any non-zero return code counts as failure and the count is forced to 0, so callers
            // such as the notification check see no data instead of an exception.
            if (this.m_Device.m_UnmanagedDevice.AD_GetNumberOfValues(&NumberOfValues) != 0)
            {
                NumberOfValues = 0;
            }
            // The same count is also handed back as a signed value through the ref parameter.
            ARNumberOfStoredValues = (Int32)NumberOfValues;
            return NumberOfValues;
        }

        public UInt32 ReadLastBurst(ref Int32[] ARRawData, ref Double[] ARValue)
        {
            UInt32 Result;
            UInt32 uiReturnedSamples;

            // Both arrays are checked here because pinning a null array yields a null pointer for
            // the device call.
            if (ARRawData == null)
            {
                throw new System.ArgumentNullException("ARRawData");
            }
            if (ARValue == null)
            {
                throw new System.ArgumentNullException("ARValue");
            }
            // The value array's length is passed in as the count. With a 256-element ARValue, 256
            // goes in, and the count left after the read is returned.
            uiReturnedSamples = (uint)ARValue.Length;

            ReadLastBurst(ref ARRawData, ref ARValue, ref uiReturnedSamples);
            Result = uiReturnedSamples;
            return Result;
        }

        public UInt32 ReadBinaryData(ref Byte[] ARBinaryData)
        {
            UInt32 Result;
            UInt32 BytesInData;

            if (ARBinaryData == null)
            {
                throw new System.ArgumentNullException("ARBinaryData");
            }
            // The buffer length in bytes is passed in as the count, and the count left after the
            // read becomes the result.
            BytesInData = (uint)ARBinaryData.Length;

            ReadBinaryData(ref ARBinaryData, ref BytesInData);
            Result = BytesInData;
            return Result;
        }

        public MAIChannelAD GetChannel(Int32 AIIndex)
        {
            MAIChannelAD Result;
            // A negative index gives null instead of an exception; any other index goes to the
            // unsigned overload.
            if (AIIndex < 0)
            {
                Result = null;
            }
            else
            {
                Result = this.GetChannel((UInt32)AIIndex);
            }

            return Result;
        }

        public MAIChannelAD GetChannel(UInt32 AIIndex)
        {
            MAIChannelAD Result;
            // An index at or past the hardware channel count gives null. With 8 channels, index 7
            // returns the last channel and index 8 returns null.
            if (AIIndex >= this.HardwareChannelCount)
            {
                Result = null;
            }
            else
            {
                Result = (MAIChannelAD)this.m_ExistingChannels[(int)AIIndex];
            }

            return Result;
        }

        public MAIMeasurementChannelAD GetMeasurementChannel(Int32 AIIndex)
        {
            MAIMeasurementChannelAD Result;
            if (AIIndex < 0)
            {
                Result = null;
            }
            else
            {
                Result = this.GetMeasurementChannel((UInt32)AIIndex);
            }

            return Result;
        }

        public MAIMeasurementChannelAD GetMeasurementChannel(UInt32 AIIndex)
        {
            MAIMeasurementChannelAD Result;
            // Gives null when the list does not exist or the index is past its end, so this lookup
            // never throws for a bad index, unlike the indexer further down.
            if (this.m_MeasurementChannels == null)
            {
                Result = null;
            }
            else
            {
                if (AIIndex >= this.m_MeasurementChannels.Count)
                {
                    Result = null;
                }
                else
                {
                    Result = (MAIMeasurementChannelAD)this.m_MeasurementChannels[(int)AIIndex];
                }
            }
            return Result;

        }

        /// <summary>
        /// Override existing measument channel list by new list given in "AISettings"
        /// </summary>
        /// <param name="AISettings"></param>
        public void ApplySetting(Calnoren.MAITransportClasses.MAISettingsDevice AISettings)
        {
            Calnoren.MAITransportClasses.MAISettingsChannelADRealtimeFunction RTChannelFunction;
            Calnoren.MAITransportClasses.MAISettingsChannelAD Channel;
            MAIMeasurementChannelAD MyChannel;
            Calnoren.MAITransportClasses.MAISettingsChannelADRealtimeFunction Function;
          
            // A null settings object is ignored and leaves the device unchanged.
            if (AISettings == null)
            {
                return;
            }

            try
            {
                // set global parameters
                EnableSoftwareClock(AISettings.AD_SoftAD);

                // Sample rate and trigger values are written only when their flags are set, while
                // the software clock call above runs for every non-null settings object.
                if (AISettings.AD_SetSampleRate)
                {
                    SetSampleRate(AISettings.AD_SampleRate);
                }

                if (AISettings.AD_SetTriggerValues)
                {
                    SetPrePostTriggerValues(AISettings.AD_PreTriggerValues, AISettings.AD_PostTriggerValues, AISettings.AD_WaitForStartTrigger);
                }

                if (AISettings.AD_ChannelList != null)
                {
                    // A null channel list keeps the current measurement channels. Any non-null
                    // list, even an empty one, first clears the device and managed lists and then
                    // rebuilds them in list order.
                    DeleteMeasurementChannels();
                    foreach (Calnoren.MAITransportClasses.MAISettingsChannelAD C in AISettings.AD_ChannelList)
                    {
                        Channel = C;
                        if (Channel.Active)
                        {
                            // The channel is created through its hardware channel object, found by
                            // HardwareChannelNumber through get_Item. get_Item indexes the
                            // existing-channel list directly, with no range check.
                            MyChannel = this.get_Item((int)Channel.HardwareChannelNumber).CreateMeasurementChannel((OversamplingMode)Channel.OversamplingMode, (GainFactor)Channel.GainFactor, Channel.Bipolar);
                            MyChannel.Name = Channel.Name;
                            MyChannel.Unit = Channel.Unit;
                            MyChannel.SetUserScaling((AD_UserScalingMode)Channel.UserScalingMode, Channel.UserScalingFactorA, Channel.UserScalingFactorB);

                            // Realtime functions are added to the new channel in the order they
                            // appear in the settings.
                            if (Channel.RealtimeFunctions != null)
                            {
                                foreach (Calnoren.MAITransportClasses.MAISettingsChannelADRealtimeFunction RTF in Channel.RealtimeFunctions)
                                {
                                    RTChannelFunction = RTF;
                                    Function = RTChannelFunction;
                                    MyChannel.Realtime.AddFunctionBySetting(Function);
                                }
                            }
                        }

                        // set ICP mode
                        if (this.get_Item((int)Channel.HardwareChannelNumber).GetIEPEMode() == (int)MAIChannelMode.IEPEMode.DspIEPE && Channel.DSP_IEPEMode >= 0)
                        {
                            // Runs for every listed channel, active or not, but only when the
                            // hardware channel reports DSP IEPE mode and the setting is not
                            // negative. A DSP_IEPEMode of -1 leaves the channel unchanged.
                            this.get_Item((int)Channel.HardwareChannelNumber).SetIEPEMode((IEPEMode)Channel.DSP_IEPEMode, Channel.IEPE_Gain);
                        }

                        // set DelSys(NewHS) mode
                        if (this.get_Item((int)Channel.HardwareChannelNumber).GetIEPEMode() == (int)MAIChannelMode.IEPEMode.Audio)
                        {
                            // Audio-type channels instead take the IEPE, DC and single-ended
                            // on/off flags with the IEPE gain. This check reads the mode again,
                            // after any DSP change above.
                            this.get_Item((int)Channel.HardwareChannelNumber).SetIEPEMode(Channel.Audio_IEPEOn, Channel.Audio_DCOn, Channel.Audio_SingleEnded, Channel.IEPE_Gain);
                        }
                    }
                }
                return;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// returns measurement channel list as list
        /// </summary>
        /// <returns></returns>

        public List<MAIMeasurementChannelAD> GetMeasurementChannels()
        {
            List<MAIMeasurementChannelAD> Result = null;
            MAIMeasurementChannelAD Channel = null;

            Result = new List<MAIMeasurementChannelAD>();

            // A new list is filled on each call, so adding to or removing from it does not change
            // the controller's list, though the channel objects in it are shared.
            foreach (MAIMeasurementChannelAD Element in this.m_MeasurementChannels)
            {
                Channel = Element;
                Result.Add(Channel);
            }
            return Result;
        }
        #endregion

        #region enumerator

        /// <summary>
        /// return a new iterator object implementing the IEnumerator interface to iterate
        /// over all hadware channels belonging to this channel group
        /// </summary>
        /// <returns></returns>

        public virtual System.Collections.Generic.IEnumerator<MAIChannelAD> GetEnumerator_Generic()
        {
            // Each call returns a new iterator positioned before the first hardware channel, so
            // separate enumerations keep separate positions.
            IEnumerator<MAIChannelAD> Result = new MAIChannelADIterator(this);
            return Result;
        }

        IEnumerator<MAIChannelAD> IEnumerable<MAIChannelAD>.GetEnumerator()
        {
            return this.GetEnumerator_Generic();
        }


        /// <summary>
        /// return a new iterator object implementing the IEnumerator interface to iterate
        /// over all hadware channels belonging to this channel group
        /// </summary>
        /// <returns></returns>

        public System.Collections.IEnumerator GetEnumerator()
        {
            // The non-generic form returns the same iterator type as the generic one.
            System.Collections.IEnumerator Result = this.GetEnumerator_Generic();
            return Result;
        }

        /// <summary>
        /// Access to the MAIChannelAD objects by index
        /// </summary>

        public MAIChannelAD get_Item(Int32 AIIndex)
        {
            MAIChannelAD Result;

            // No range check here: unlike GetChannel, an out-of-range index goes straight to the
            // existing-channel list.
            Result = (MAIChannelAD)this.m_ExistingChannels[AIIndex];
            return Result;
        }

        /// <summary>
        /// Iterator property for enumeration over MAIMeasurementChannelAD objects
        /// </summary>
        /// <returns></returns>
        [IndexerName("MeasurementChannel")]
        public MAIMeasurementChannelAD this[Int32 index]
        {
            get
            {
                MAIMeasurementChannelAD Result;

                if (this.m_MeasurementChannels == null)
                {
                    Result = null;
                }
                else
                {

                    // Indexes the list directly, so an out-of-range index does not become null
                    // here as it does in GetMeasurementChannel.
                    Result = (MAIMeasurementChannelAD)this.m_MeasurementChannels[index];
                }
                return Result;
            }
        }

        public MAIDataSink DataSink
        {
            get
            {
                MAIDataSink Result;

                Result = this.m_DataSink;
                return Result;
            }
        }
        #endregion
    }
}
