using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using Calnoren.MAITransportClasses;

namespace Calnoren
{
    public partial class MAIChannelControllerAD : Calnoren.MAIChannelControllerBase, System.Collections.Generic.IEnumerable<Calnoren.MAIChannelAD>, IDisposable
    {
        internal MAIDataSink m_DataSink;
        internal bool m_StartTriggerDefined;

        protected override void CreateChannelList()
        {
            int channelnumber = 0;
            while (channelnumber < this.m_Device.Info.m_ADChannels)
            {
                this.m_ExistingChannels.Add(new MAIChannelAD(this.m_Device, channelnumber));
                channelnumber += 1;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention)
        {
            bool reachedLevel = false;
            if (AINotificationLevel == 0u)
            {
                ARThisObjectNeedsAttention = null;
                reachedLevel = false;
            }
            else
            {
                ARThisObjectNeedsAttention = this;

                uint samplesPerBurst;
                int hardwareChannels = 0;
                try
                {
                    samplesPerBurst = this.GetNumberOfValuesWithoutException(ref hardwareChannels);

                    reachedLevel = samplesPerBurst >= AINotificationLevel ? true : false;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex0)
                {
                    // can happen if controller is not initialized yet
                    // or device is dead or not attached or something
                }
            }
            return reachedLevel;
        }

        // constructors
        internal MAIChannelControllerAD(MAIDevice AIDevice) : base(AIDevice)
        {
            this.m_StartTriggerDefined = false;
            this.m_DataSink = new MAIDataSink();
        }


        // helper

        /// <summary>Creates an analog input measurement channel object of class MAIChannelAD.
        /// With this method you can add the channel with its desired settings to the
        /// driver channel list.
        ///
        /// </summary>
        /// <param name="AIOversampling">    IN: The hardware oversampling factor to use. If you want to reach higher
        /// usable data rates per channel, you can use the oversampling
        /// function of the ADC. Note: For DigFilterResponse=Low Group Delay
        /// then multiply by factor 4.
        /// Possible values: OS_None, OS_2, OS_4, OS_8, OS_16
        /// </param>
        /// <param name="AIGain">            IN: The gain factor of the channel. gf_None, gf_4, gf_8, gf_16
        /// </param>
        /// <param name="AIBipolarConnected">IN: true, if the Bipolar Connected version of the PVC-driver panel is connected,
        /// otherwise false
        /// </param>
        internal MAIMeasurementChannelAD CreateMeasurementChannel(uint AIChannelNumber, Calnoren.OversamplingMode AIOversampling, Calnoren.GainFactor AIGain, [MarshalAs(UnmanagedType.U1)] bool AIBipolarConnected, Calnoren.AD_UserScalingMode AIUSerScalingMode, double AIUserScalingFactorA, double AIUserScalingFactorB)
        {
            bool dummy1 = true;
            uint dummy2;
            MAIMeasurementChannelAD mChannel = new MAIMeasurementChannelAD((int)this.GetActiveChannelListSize(), AIChannelNumber, this.m_Device, AIOversampling, AIGain, AIBipolarConnected);
            dummy2 = AIBipolarConnected == dummy1 ? 1u : 0u;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_AddChannelToListWithUserScaling((uint)AIChannelNumber, (uint)AIOversampling, (uint)AIGain, dummy2, (uint)AIUSerScalingMode, AIUserScalingFactorA, AIUserScalingFactorB));
            this.m_MeasurementChannels.Add(mChannel);
            return mChannel;
        }
        internal MAIMeasurementChannelAD CreateMeasurementChannel(uint AIChannelNumber, Calnoren.OversamplingMode AIOversampling, Calnoren.GainFactor AIGain, [MarshalAs(UnmanagedType.U1)] bool AIBipolarConnected)
        {
            bool dummy1 = true;
            uint dummy2;
            MAIMeasurementChannelAD mChannel = new MAIMeasurementChannelAD((int)this.GetActiveChannelListSize(), AIChannelNumber, this.m_Device, AIOversampling, AIGain, AIBipolarConnected);
            dummy2 = AIBipolarConnected == dummy1 ? 1u : 0u;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_AddChannelToList((uint)AIChannelNumber, (uint)AIOversampling, (uint)AIGain, dummy2));
            this.m_MeasurementChannels.Add(mChannel);
            return mChannel;
        }

        /// <summary>Deletes all current measurement channels from the AD drivers channel
        /// list.
        ///
        /// </summary>
        public override void DeleteMeasurementChannels()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_ClearChannelList());
            this.InvalidateAndClearMeasurementChannels();
            this.m_StartTriggerDefined = false;
        }

        /// <summary>Sets the AD channel list sample rate.
        ///
        /// </summary>
        /// <param name="AIFrequency">IN: The desired sample rate. This parameter must not
        /// exceed the maximum sample rate from GetAD_IniData.
        /// </param>
        public void SetSampleRate(double AIFrequency)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_SetSampleRate(AIFrequency));
        }

        /// <summary>Starts the current AD channel list measurement.
        /// Once the measurement is started, all channels in the list are measured at
        /// the same time with the given settings. During the measurement you can read
        /// the data with the methods ReadBurstData and ReadBinaryData in the order, in
        /// which the channels have been added to the list. Note that GET_AD_CHN_GOOD has
        /// to be 1, otherwise the A/D-system ist defect.
        ///
        /// </summary>
        public void StartMeasurement()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_StartMeasure());
        }

        /// <summary>Stops the current measurement.
        ///
        /// </summary>
        public void StopMeasurement()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.AD_StopMeasure());
        }

        public void ResetIEPE()
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.ICP_ResetAll());
        }
        public void SetDFFilterResponse(uint AIADCNumber, Calnoren.DFFilterResponse AIFilterResponse)
        {
            byte dummy;
            dummy = System.Convert.ToByte(AIFilterResponse == Calnoren.DFFilterResponse.LowGroupDelay);
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.Audio_SetFilterResponseForADC(AIADCNumber, dummy != 0));
        }
        public void SetDiffAmpBit(uint AIADCNumber, [MarshalAs(UnmanagedType.U1)] bool AIDiffAmpBitOn)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.Audio_SetDiffAmpForADC(AIADCNumber, AIDiffAmpBitOn));
        }
        public void SetPrePostTriggerValues(uint AIPreTriggerValues, uint AIPostTriggerValues, [MarshalAs(UnmanagedType.U1)] bool AIWaitForStartTrigger)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.SetGlobalTriggerValues(AIPreTriggerValues, AIPostTriggerValues, Convert.ToUInt32(AIWaitForStartTrigger)));
        }
        public void EnableSoftwareClock([MarshalAs(UnmanagedType.U1)] bool AIFetchADDataInUserMode, uint AISoftwareADBufferSizeInBursts)
        {
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.EnableSoftwareClock(Convert.ToUInt32(AIFetchADDataInUserMode), AISoftwareADBufferSizeInBursts));
        }
        public void EnableSoftwareClock([MarshalAs(UnmanagedType.U1)] bool AIFetchADDataInUserMode)
        {
            this.EnableSoftwareClock(AIFetchADDataInUserMode, 1u);
        }

        // chapter maintenance
        /// <summary> Gets the burst data and voltage values of the last burst.
        ///
        /// </summary>
        ///
        /// <param name="ARRawData">OUT raw data array. User has to create array of adequate size!
        ///
        /// </param>
        /// <param name="ARValue">OUT voltage data array Quantifizierung
        ///
        /// </param>
        /// <returns>written count of samples from AI burst. Exactly equal size of driver buffer at Timed Operation Mode.
        ///         </returns>
        public uint ReadLastBurst(ref int[] ARRawData, ref double[] ARValue)
        {
            if (ARRawData == null)
            {
                throw new ArgumentNullException("ARRawData");
            }
            if (ARValue == null)
            {
                throw new ArgumentNullException("ARValue");
            }
            uint size = (uint)ARValue.Length;
            ReadLastBurst(ref ARRawData, ref ARValue, ref size);
            return size;
        }

        /// <summary>Reads the raw data from the AD in binary format.
        /// This function can only be called if READ_AD_DATA_TYPE was set to RT_TIMED_OP resp.
        /// RT_SOFTWARE_MESSAGE and starts a conversion using
        /// CONV_BIN_TO_FLOAT.
        ///
        /// </summary>
        ///
        /// <param name="ARBinaryData">OUT The data array. User has to create array of adequate size!
        ///
        /// </param>
        /// <returns>written count of samples from AI burst. Exactly equal to twice size of driver buffer at Timed Operation Mode.
        ///         </returns>
        public uint ReadBinaryData(ref byte[] ARBinaryData)
        {
            if (ARBinaryData == null)
            {
                throw new ArgumentNullException("ARBinaryData");
            }
            uint size = (uint)ARBinaryData.Length;
            ReadBinaryData(ref ARBinaryData, ref size);
            return size;
        }

        /// <summary>Returns the specified AI channel.
        ///
        /// </summary>
        ///
        /// <param name="AIIndex">IN: The index of the channel to return.
        ///
        /// </param>
        /// <returns>The channel at the specified index or null if not a valid index.
        /// </returns>
        public MAIChannelAD GetChannel(int AIIndex)
        {
            if (AIIndex < 0)
            {
                return null;
            }
            else
            {
                return GetChannel((uint)AIIndex);
            }
        }

        /// <summary>Returns the specified AI channel.
        ///
        /// </summary>
        ///
        /// <param name="AIIndex">IN: The index of the channel to return.
        ///
        /// </param>
        /// <returns>The channel at the specified index or null if not a valid index.
        /// </returns>
        public MAIChannelAD GetChannel(uint AIIndex)
        {
            if (AIIndex >= HardwareChannelCount)
            {
                return null;
            }
            else
            {
                return (MAIChannelAD)this.m_ExistingChannels[(int)AIIndex];
            }
        }

        /// <summary>Returns the specified AI measurement channel.
        ///
        /// </summary>
        ///
        /// <param name="AIIndex">IN: The index of the channel to return.
        ///
        /// </param>
        /// <returns>The channel at the specified index or null if not a valid index.
        /// </returns>
        public MAIMeasurementChannelAD GetMeasurementChannel(int AIIndex)
        {
            if (AIIndex < 0)
            {
                return null;
            }
            else
            {
                return GetMeasurementChannel((uint)AIIndex);
            }
        }

        /// <summary>Returns the specified AI measurement channel.
        ///
        /// </summary>
        ///
        /// <param name="AIIndex">IN: The index of the measurement channel to return.
        ///
        /// </param>
        /// <returns>The measurement channel at the specified index or null if not a valid index.
        /// </returns>
        public MAIMeasurementChannelAD GetMeasurementChannel(uint AIIndex)
        {
            if (this.m_MeasurementChannels == null)
            {
                return null;
            }
            else
            {
                if (AIIndex >= (uint)this.m_MeasurementChannels.Count)
                {
                    return null;
                }
                else
                {
                    return (MAIMeasurementChannelAD)this.m_MeasurementChannels[(int)AIIndex];
                }
            }
        }

        public void ApplySetting(MAISettingsDevice AISettings)
        {
            if (AISettings == null)
            {
                return;
            }

            try
            {
                this.EnableSoftwareClock(AISettings.AD_SoftAD, 1u);

                if (AISettings.AD_SetSampleRate)
                {
                    this.SetSampleRate(AISettings.AD_SampleRate);
                }

                if (AISettings.AD_SetTriggerValues)
                {
                    this.SetPrePostTriggerValues(AISettings.AD_PreTriggerValues, AISettings.AD_PostTriggerValues, AISettings.AD_WaitForStartTrigger);
                }

                if (AISettings.AD_ChannelList != null)
                {
                    foreach (MAISettingsChannelAD hardwareSetting in AISettings.AD_ChannelList)
                    {
                        if (hardwareSetting.Active == true)
                        {
                            //create Measurement channel
                            MAIMeasurementChannelAD mChannel = this.get_Item(hardwareSetting.HardwareChannelNumber).
                                CreateMeasurementChannel((Calnoren.OversamplingMode)hardwareSetting.OversamplingMode,
                                                        (Calnoren.GainFactor)hardwareSetting.GainFactor,
                                                        hardwareSetting.Bipolar);
                            //apply Scaling
                            mChannel.Name = hardwareSetting.Name;
                            mChannel.Unit = hardwareSetting.Unit;
                            mChannel.SetUserScaling((Calnoren.AD_UserScalingMode)hardwareSetting.UserScalingMode,
                                                    hardwareSetting.UserScalingFactorA,
                                                    hardwareSetting.UserScalingFactorB);

                            //add RTFunctions
                            if (hardwareSetting.RealtimeFunctions != null)
                            {
                                foreach (MAISettingsChannelADRealtimeFunction rtFunctionSetting in hardwareSetting.RealtimeFunctions)
                                {
                                    mChannel.Realtime.AddFunctionBySetting(rtFunctionSetting);
                                }
                            }
                        }

                        if (this.get_Item(hardwareSetting.HardwareChannelNumber).GetIEPEMode() == (uint)Calnoren.IEPEMode.DSP)
                        {
                            this.get_Item(hardwareSetting.HardwareChannelNumber).SetIEPEMode((Calnoren.IEPEMode)hardwareSetting.DSP_IEPEMode, hardwareSetting.IEPE_Gain);
                        }

                        if (this.get_Item(hardwareSetting.HardwareChannelNumber).GetIEPEMode() == (uint)Calnoren.IEPEMode.Audio)
                        {
                            this.get_Item(hardwareSetting.HardwareChannelNumber).SetIEPEMode(hardwareSetting.Audio_IEPEOn, hardwareSetting.Audio_DCOn, hardwareSetting.Audio_SingleEnded, hardwareSetting.IEPE_Gain);
                        }
                    }
                }
            }
            catch (Exception ex0)
            {
                throw;
            }
        }

        public System.Collections.Generic.List<MAIMeasurementChannelAD> GetMeasurementChannels()
        {
            System.Collections.Generic.List<MAIMeasurementChannelAD> result = new System.Collections.Generic.List<MAIMeasurementChannelAD>();
            foreach (MAIMeasurementChannelAD mChannel in this.m_MeasurementChannels)
            {
                result.Add(mChannel);
            }

            return result;
        }

        #region IEnumerable<MAIChannelAD> Members

        public virtual System.Collections.Generic.IEnumerator<Calnoren.MAIChannelAD> GetEnumerator_Generic()
        {
            System.Collections.Generic.IEnumerator<MAIChannelAD> iterator = new MAIChannelADIterator(this);
            return iterator;
        }
        System.Collections.Generic.IEnumerator<Calnoren.MAIChannelAD> System.Collections.Generic.IEnumerable<Calnoren.MAIChannelAD>.GetEnumerator()
        {
            return this.GetEnumerator_Generic();
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            System.Collections.IEnumerator iterator = this.GetEnumerator_Generic();
            return iterator;
        }

        public MAIChannelAD get_Item(int n)
        {
            MAIChannelAD value = (MAIChannelAD)this.m_ExistingChannels[n];
            return value;
        }
        #endregion

        /// <summary>[Late binding indexer] Returns the specified measurement channel.
        ///
        /// </summary>
        ///
        /// <param name="n">IN: The index of the measurement channel to return.
        ///
        /// </param>
        /// <returns>The measurement channel at the specified index or null if not a valid index
        /// </returns>
        [System.Runtime.CompilerServices.IndexerName("MeasurementChannel")]
        public Calnoren.MAIMeasurementChannelAD this[int n]
        {
            get
            {
                if (this.m_MeasurementChannels == null)
                {
                    return null;
                }
                else
                {
                    return (MAIMeasurementChannelAD)this.m_MeasurementChannels[n];
                }
            }
        }
        public MAIDataSink DataSink
        {
            get
            {
                MAIDataSink value = this.m_DataSink;
                return value;
            }
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool AIDisposing)
        {
            if (AIDisposing == true)
            {
                this.Dispose_ManagedObjects();
            }
            else
            {
                // finalizer code
                this.Dispose_UnmanagedObjects();
            }
        }
        private void Dispose_ManagedObjects()
        {
            this.Dispose_UnmanagedObjects();
        }
        private void Dispose_UnmanagedObjects()
        {
        }
        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
