/*
 * Exposes a device's DA (analog output) side. The constructor wraps each hardware DA channel in an
 * MAIChannelDA. Output measurement channels are kept in two places at once: the device's native
 * channel list and the managed m_MeasurementChannels list. Range, rate, loopback, audio and
 * start/stop calls are forwarded to the unmanaged device, with each result passed through
 * CheckErrorCode. ApplySetting configures the side from a settings object, WriteScaledData spreads
 * a 2D array over the output channels, and IsNotficationLevelReached polls their FIFOs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Calnoren
{
	#region Documentation for DA channel controller class
    /// <summary>
    /// MAIChannelControllerDA provides access to all DA channels and to all measurment DA channels of a device
	/// </summary>
	#endregion
	
	public class MAIChannelControllerDA : MAIChannelControllerBase, IEnumerable<MAIChannelDA>, IDisposable
    {
        /// <summary>
        /// Creates one wrapper per hardware DA channel, numbered 0 to count-1. As a result, the
        /// list index used by GetChannel and get_Item equals the hardware channel number.
        /// </summary>
        protected override void CreateChannelList()
        {
            for (int n = 0; n < m_Device.Info.m_DAChannels; n++)
            {
                m_ExistingChannels.Add(new MAIChannelDA(m_Device, n));
            }
        }

        /// <summary>
        /// The native call writes the count into the local variable. The method returns the number
        /// of channels currently in the device's DA channel list.
        /// </summary>
        public override uint GetActiveChannelListSize()
        {
            uint _size = 0;
            unsafe
            {
                m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_GetChannelListSize(&_size));
            }
            return _size;
        }

        /// <summary>
        /// A level of 0 disables the check and clears the out object. For any other level, the
        /// controller itself is reported as the object needing attention.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention)
        {
            if (AINotificationLevel == 0)
            {
                ARThisObjectNeedsAttention = null;
                return false;                
            }
            ARThisObjectNeedsAttention = this;
            try
            {
                // Channels for which DoAutomaticOutput returns true are skipped. The first
                // remaining channel at or below the level ends the search with true.
                for (int n = 0; n < m_MeasurementChannels.Count; n++)
                {
                    if (((MAIMeasurementChannelDA)m_MeasurementChannels[n]).DoAutomaticOutput()==false)
                    {
                        UInt32 RealFillingCondition;
                        UInt32 RealFreeSpace;

                        RealFreeSpace = ((MAIMeasurementChannelDA)m_MeasurementChannels[n]).GetFifoSpace();
                        RealFillingCondition = ((MAIMeasurementChannelDA)m_MeasurementChannels[n]).GetFifoSize();
                        // The filled amount is FIFO size minus free space. For example, with size
                        // 4096, free 4000 and level 100, the filled amount is 96, so the method
                        // returns true.
                        if (RealFillingCondition - RealFreeSpace <= AINotificationLevel)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Thread aborts are re-thrown. Any other exception falls through to the final
                // false, so a failing FIFO query reads as "level not reached".
                throw;
            }
            catch (Exception)
            {
                
            }
            return false;
        }

        #region Base constructor and destructors
        /// <summary>
        /// Cyclic DA on the DSP starts disabled, with a zero buffer size.
        /// </summary>
        internal MAIChannelControllerDA(MAIDevice AIDevice)
            : base(AIDevice)
        {
            m_IsCyclicDA_onDSP = false;
            m_CyclicDA_onDSP_BufferSize = 0;
        }

        private void DisposeManagedResources()
        {
            DisposeNonManagedResources();
        }

        private void DisposeNonManagedResources()
        {
        }
        #endregion

        /// <summary>
        /// The active list size is read before the native add, so the new channel's index is the
        /// slot it is appended to. For example, with 2 channels already listed, the new one gets
        /// index 2.
        /// </summary>
        internal MAIMeasurementChannelDA CreateMeasurementChannel(uint AIChannel)
        {
            MAIMeasurementChannelDA NewChannel = null;
            NewChannel = new MAIMeasurementChannelDA(
                (int)this.GetActiveChannelListSize(),
                AIChannel,
                m_Device);
            //Add the channel to the device
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_AddChannelToList(AIChannel));
            // The managed list is appended only after the native add, keeping the two lists in the
            // same order.
            m_MeasurementChannels.Add(NewChannel);
            return NewChannel;
        }

        internal void CheckMaxBufferBoundaryForDSPCyclicMode(UInt32 AILength)
        {
            // The check applies only while cyclic DSP mode is set. For example, with a 1000-value
            // buffer, a length of 1200 throws, but a length of exactly 1000 passes.
            if (m_IsCyclicDA_onDSP && (m_CyclicDA_onDSP_BufferSize < AILength) )
            {
                MAIDeviceOperationFailedException.Throw("Too much data for Cyclic DA buffer");
            }
        }

        public void SetADLoopBackMode([MarshalAs(UnmanagedType.U1)] bool AILoopbackEnabled)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_SetADLoopBackMode(AILoopbackEnabled));
        }

        public override void DeleteMeasurementChannels()
        {
            // The native list is cleared first, and then the managed measurement channels are
            // invalidated and cleared, so both sides end up empty.
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_ClearChannelList());
            InvalidateAndClearMeasurementChannels();
        }

        public void SetRange(DARange AIRange)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_SetRange((UInt32)AIRange));
        }

        public void SetSampleRate(double AIFrequency)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_SetSampleRate(AIFrequency));
        }

        public unsafe double GetSampleRate()
        {
            double Frequency = 0;
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_GetSampleRate(&Frequency));
            return Frequency;
        }

        public void SetMonauralAudio([MarshalAs(UnmanagedType.U1)] bool AiMonauralModeOn)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.Audio_SetDACMonauralMode(AiMonauralModeOn));
        }

        public unsafe AudioDACStatus GetAudioDACStatus()
        {
            // The register address adds half the AD channel count, using integer division. For
            // example, both 4 and 5 AD channels add 2.
            UInt32 RegisterState = 0;
            // The DAC's status word after the ADCs' (an address assumed with the device stand-in only, see AudioStatusRegister).
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.RegisterRead(MAIChannelControllerAD.AudioStatusRegister + (Int32)m_Device.Info.m_ADChannels / 2, &RegisterState));
            return new AudioDACStatus(RegisterState);
        }

        public void StartOutput()
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_StartOutput());
        }

        #region Output routines
        public void StopOutput()
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.DA_StopOutput());
        }

        /// <summary>
        /// Writes AILength values from column AIOffset of each row of AIScaledValues to the output
        /// channel of the same index; returns the fewest values any channel took.
        /// </summary>
        public UInt32 WriteScaledData(Double[,] AIScaledValues, UInt32 AIOffset, UInt32 AILength)
        {
            List<MAIMeasurementChannelDA> OutputChannels = GetOutputChannels();
            // The length is clamped to the columns left after AIOffset. For example, a 2×10 array
            // with offset 4 and length 10 gives Length 6. An offset past the end gives 0.
            Int64 Available = AIScaledValues.GetLength(1) - (Int64)AIOffset;
            UInt32 Length = (UInt32)Math.Max(0, Math.Min((Int64)AILength, Available));
            UInt32 Written = Length;
            // Array rows beyond the number of output channels, and channels beyond the number of
            // rows, are ignored. Each row is copied into its own array before being handed over.
            for (Int32 i = 0; i < OutputChannels.Count && i < AIScaledValues.GetLength(0); i++)
            {
                Double[] Row = new Double[Length];
                for (UInt32 j = 0; j < Length; j++)
                {
                    Row[j] = AIScaledValues[i, AIOffset + j];
                }
                Written = Math.Min(Written, OutputChannels[i].WriteScaledData(Row, 0, Length));
            }
            // The result is the smallest count any channel accepted. If there are no channels or
            // no rows, it is the clamped Length.
            return Written;
        }
        #endregion

        #region Query measurement channel
        /// <summary>
        /// A negative index returns null here instead of being cast to a large unsigned value.
        /// </summary>
        public MAIChannelDA GetChannel(int AIIndex)
        {
            if (AIIndex < 0)
            {
                return null;
            }
            return GetChannel((UInt32)AIIndex);
        }

        public MAIChannelDA GetChannel(UInt32 AIIndex)
        {
            // This is bounded by HardwareChannelCount, so an index past the last hardware channel
            // gives null instead of an exception.
            if (AIIndex >= HardwareChannelCount)
            {
                return null;
            }
            return (MAIChannelDA)m_ExistingChannels[(int)AIIndex];
        }

        public MAIMeasurementChannelDA GetOutputChannel(int AIIndex)
        {
            if (AIIndex < 0)
            {
                return null;
            }
            return GetOutputChannel((UInt32)AIIndex);
        }

        /// <summary>
        /// This returns null both when no list exists and when the index is past the last output
        /// channel.
        /// </summary>
        public MAIMeasurementChannelDA GetOutputChannel(UInt32 AIIndex)
        {
            if (m_MeasurementChannels == null)
            {
                return null;
            }
            else if (AIIndex >= m_MeasurementChannels.Count)
            {
                return null;
            }
            return (MAIMeasurementChannelDA)m_MeasurementChannels[(int)AIIndex];
        }

        public List<MAIMeasurementChannelDA> GetOutputChannels()
        {
            List<MAIMeasurementChannelDA> RetList = null;
            MAIMeasurementChannelDA MC = null;

            // A new list is built on each call, so callers can change it without touching the
            // controller's own list.
            RetList = new List<MAIMeasurementChannelDA>();
            foreach (MAIMeasurementChannelDA mc in m_MeasurementChannels)
            {
                MC = (MAIMeasurementChannelDA)mc;
                RetList.Add(MC);
            }
            return RetList;
        }
        #endregion


        public void ApplySetting(Calnoren.MAITransportClasses.MAISettingsDevice AISettings)
        {
            Calnoren.MAITransportClasses.MAISettingsChannelDA Channelsetting = null;
            MAIMeasurementChannelDA MChannel = null;
            if (AISettings == null)
            {
                return;
            }
            try
            {
                if (AISettings.DA_SetSampleRate)
                {
                    this.SetSampleRate(AISettings.DA_SampleRate);
                }
                this.SetRange((DARange)AISettings.DA_ValueRange);
                if (AISettings.DA_ChannelList != null)
                {
                    foreach (Calnoren.MAITransportClasses.MAISettingsChannelDA cs in AISettings.DA_ChannelList)
                    {
                        Channelsetting = cs;
                        // Inactive channel settings create no output channel.
                        if (Channelsetting.Active == false)
                        {
                            continue;
                        }
                        // Output channels are appended to those that already exist, because
                        // nothing is cleared first. The hardware number goes through get_Item,
                        // which has no bounds check, unlike GetChannel.
                        MChannel = this.get_Item(Channelsetting.HardwareChannelNumber).CreateOutputChannel();
                        MChannel.Name = Channelsetting.Name;
                        MChannel.Unit = Channelsetting.Unit;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #region IEnumerator

        /// <summary>
        /// Both GetEnumerator implementations route here, so overriding this method changes both
        /// non-generic and generic enumeration over the hardware channels.
        /// </summary>
        public virtual IEnumerator<MAIChannelDA> GetEnumerator_Generic()
        {
            IEnumerator<MAIChannelDA> Ret = new MAIChannelDAIterator(this);
            return Ret;
        }

        IEnumerator<MAIChannelDA> IEnumerable<MAIChannelDA>.GetEnumerator()
        {
            return this.GetEnumerator_Generic();
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            IEnumerator Ret = this.GetEnumerator_Generic();
            return Ret;
        }

        #endregion IEnumerator

        #region Indexer
        /// <summary>
        /// This indexes the hardware channels directly, without the range check of GetChannel.
        /// </summary>
        public MAIChannelDA get_Item(int n)
        {
            MAIChannelDA CHan = (MAIChannelDA)m_ExistingChannels[n];
            return CHan;
        }

        /// <summary>
        /// The default indexer returns output measurement channels, not hardware channels. It
        /// returns null only when the list is missing; a bad index is not checked.
        /// </summary>
        [IndexerName("OutputChannel")]
        public MAIMeasurementChannelDA this[int n]
        {
            get
            {
                if (m_MeasurementChannels == null)
                {
                    return null;
                }
                MAIMeasurementChannelDA CHan = (MAIMeasurementChannelDA)m_MeasurementChannels[n];
                return CHan;
            }
        }
        #endregion Indexer


        #region Dispose Interface for MCControllerDA
        /// <summary>
        /// These are set only in the constructor and are read by
        /// CheckMaxBufferBoundaryForDSPCyclicMode.
        /// </summary>
        bool m_IsCyclicDA_onDSP;
        UInt32 m_CyclicDA_onDSP_BufferSize;

        /// <summary>
        /// Both branches end in DisposeNonManagedResources. The disposing path simply reaches it
        /// through DisposeManagedResources.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
            else
            {
                DisposeNonManagedResources();
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // the System.GC.SuppressFinalize method tells the garbage collector that the current class has been disposed, 
            // so the Finalize method doesn't need to be called when garbage collection cleans up. 
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
