/*
 * Manages a device's counter channels. It builds one channel object per counter the device
 * reports, turns saved settings into measurement channels on the unmanaged device, and starts,
 * stops and reads the counter data stream. Every unmanaged call in this class passes its return
 * code through the device's CheckErrorCode. Hardware channels live in m_ExistingChannels and are
 * indexed directly by channel number. Measurement channels live in m_MeasurementChannels, which
 * DeleteMeasurementChannels empties after clearing the device's list. ReadData returns a raw start
 * value that the DateTime overload adds as ticks to the measurement start time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;
using System.Collections.Generic;
using System.Collections;

using Calnoren.MAITransportClasses;

namespace Calnoren
{
	/// <summary>
	/// Class ChannelController with counter specific properties.
	/// </summary>
	public partial class MAIChannelControllerCT : MAIChannelControllerBase, IEnumerable<MAIChannelCT>
	{
		/// <summary>
		/// Created in the constructor and handed out read-only through DataSink.
		/// </summary>
		internal MAIDataSink m_DataSink;

		[SecuritySafeCritical]
		protected override bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention)
		{
			// A level of zero turns the check off and reports no object. Otherwise the result is
			// true once the device holds at least that many bursts: with a level of 100, 120
			// bursts gives true and 99 gives false.
			bool ResultIsNotficationLevelReached;
			if (AINotificationLevel == 0)
			{
				ARThisObjectNeedsAttention=null;
				ResultIsNotficationLevelReached=false;
			}
			else
			{
				// This is set for every non-zero level, even when the level is not reached, so
				// callers must test the returned bool rather than whether the out value is null.
				ARThisObjectNeedsAttention=this;
				uint NumBurstRaw=GetNumberOfBursts();
				int Ypsilon;
				if (NumBurstRaw >= AINotificationLevel)
					Ypsilon = 1;
				else
					Ypsilon = 0;
				ResultIsNotficationLevelReached=Ypsilon!= 0;
			}
			return ResultIsNotficationLevelReached;
		}

		/// <summary>
		/// Does nothing special, just defines one ChannelController per Device.
		/// </summary>
		/// <param name="AIDevice"></param>
		internal MAIChannelControllerCT(MAIDevice AIDevice):base(AIDevice)
		{
			//Create data sink.
			m_DataSink = new MAIDataSink();
		}

		protected override void CreateChannelList()
		{
			// Creates one channel per counter in the device info. The counter's type is queried
			// first and passed into the channel, and its error code goes through CheckErrorCode
			// before that channel is added to the list.
			for (int i = 0; i < m_Device.Info.m_CTChannels; i++)
			{
				uint _type = 0;
				unsafe
				{
					m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetType((uint)i, &_type));
				}
				m_ExistingChannels.Add(new MAIChannelCT(m_Device, i, _type));
			}
		}

		public override uint GetActiveChannelListSize()
		{
			uint _size = 0;
			unsafe
			{
				// The size comes from the unmanaged channel list on the device, not from the count
				// of m_MeasurementChannels.
				m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetChannelListSize(&_size));
			}
			return _size;
		}

		public override void DeleteMeasurementChannels()
		{
			// Clears device measurement channel list.
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_ClearChannelList());
			// The device-side list is cleared first, then the in-memory measurement channels are
			// invalidated and removed, so both sides start empty.
			InvalidateAndClearMeasurementChannels();
		}

		public void SetSampleRate(Double AIFrequency)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetSampleRate(AIFrequency));
		}

		public void ApplySetting(MAISettingsDevice AISettings)
		{
			MAISettingsChannelCT ChannelSettings = null;
			MAIMeasurementChannelCT NewMeasurementChannel = null;
			MAISettingsChannelCTParameter ParmManager = null;

			try
			{
				// When CT_ChannelList is null nothing is applied at all, not even the sample rate.
				if (AISettings.CT_ChannelList != null)
				{
					// Set SampleRate
					// --------------
					if (AISettings.CT_SetSampleRate == true)
					{
						SetSampleRate(AISettings.CT_SampleRate);
					}
					// Define Measurement channels from setting list
					// ---------------------------------------------
					foreach (MAISettingsChannelCT ChannelSettings_loopVariable in AISettings.CT_ChannelList)
					{
						ChannelSettings = ChannelSettings_loopVariable;
						// Inactive entries are skipped without any error, and so are entries whose
						// counter mode the hardware channel does not offer.
						if (!(ChannelSettings.Active))
							continue;
						// get_Item indexes m_ExistingChannels directly, so HardwareChannelNumber
						// must be one of the channels created by CreateChannelList.
						if (!(get_Item(ChannelSettings.HardwareChannelNumber).IsCounterModeAvailable((CounterMode)ChannelSettings.Countermode)))
							continue;
						NewMeasurementChannel = get_Item(ChannelSettings.HardwareChannelNumber).CreateMeasurementChannel((CounterMode)ChannelSettings.Countermode, ChannelSettings.SyncToADChannels);
						if (NewMeasurementChannel != null)
						{
							// Counter parameters and user scaling are applied only when a
							// Parameters list is present. Without it the new channel keeps its
							// default scaling but still receives its name and unit.
							if (ChannelSettings.Parameters != null)
							{
								foreach (MAISettingsChannelCTParameter ParmManager_loopVariable in ChannelSettings.Parameters)
								{
									ParmManager = ParmManager_loopVariable;
									var _with1 = NewMeasurementChannel;
									// Each parameter is applied by casting its type id to
									// CounterParameter, in list order.
									_with1.TrySetCounterProperty((CounterParameter)ParmManager.TypeID, ParmManager.Value);
								}
								var _with2 = NewMeasurementChannel;
								_with2.SetUserScaling((AD_UserScalingMode)ChannelSettings.UserScalingMode, ChannelSettings.UserScalingFactorA, ChannelSettings.UserScalingFactorB);
							}

							NewMeasurementChannel.Name = ChannelSettings.Name;
							NewMeasurementChannel.Unit = ChannelSettings.Unit;
						}
					}
				}
			}
			catch (Exception)
			{
				// The exception is rethrown unchanged. Measurement channels created before the
				// failure stay in place.
				throw;
			}
		}

		public void StartMeasurement()
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_StartMeasure());
		}

		public void StopMeasurement()
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_StopMeasure());
		}

		[SecuritySafeCritical]
		public unsafe void ReadData(ref UInt32[] AIPreallocatedArray, ref UInt32 AILength, bool AIReadPartiallyFilledBlocks, out long AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			Int64 TimeStampT0 = 0;
			Double TimeStampDeltaT = 0;
			// The caller's array and its length are pinned and passed by address, so the unmanaged
			// call fills the array and can update the caller's AILength in place.
			fixed (UInt32* Buffer = AIPreallocatedArray)
			fixed (UInt32* Length = &AILength)
			{
				m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetData(Buffer, Length, AIReadPartiallyFilledBlocks ? 1u : 0u, &TimeStampT0, &TimeStampDeltaT));
			}
			// The time stamps are copied to the out parameters only after the fixed block ends. T0
			// is a raw value that the DateTime overload treats as ticks.
			AOTimeStampT0 = TimeStampT0;
			AOTimeStampDeltaT = TimeStampDeltaT;
		}

		[SecuritySafeCritical]
		public unsafe uint GetNumberOfBursts()
		{
			UInt32 NumberOfBursts = 0;
			// IsNotficationLevelReached compares this burst count against the notification level.
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetNumberOfValues(&NumberOfBursts));
			return NumberOfBursts;
		}

		[SecuritySafeCritical]
		public unsafe Double GetSampleRate()
		{
			Double Frequency = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetSampleRate(&Frequency));
			return Frequency;
		}

		[SecuritySafeCritical]
		public unsafe Double GetStreamPipeLevel()
		{
			Double StreamPipeLevel = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetStreamPipeLevel(&StreamPipeLevel));
			return StreamPipeLevel;
		}

		public void ReadData(ref UInt32[] AIPreallocatedArray, ref UInt32 AILength, bool AIReadPartiallyFilledBlocks)
		{
			long AOTimeStampT0_Raw = 0;
			Double AOTimeStampDeltaT_Raw = 0;

			// Reads the same data as the full overload, then discards both time stamps.
			ReadData(ref AIPreallocatedArray, ref AILength, AIReadPartiallyFilledBlocks, out AOTimeStampT0_Raw, out AOTimeStampDeltaT_Raw);
		}

		public void ReadData(ref UInt32[] AIPreallocatedArray, ref UInt32 AILength, bool AIReadPartiallyFilledBlocks, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			long AOTimeStampT0_Raw = 0;

			ReadData(ref AIPreallocatedArray, ref AILength, AIReadPartiallyFilledBlocks, out AOTimeStampT0_Raw, out AOTimeStampDeltaT);

			DateTime ReturnTimeStampT0;

			// The raw T0 is added as ticks of 100 ns to the measurement start time: a raw value of
			// 10,000,000 gives a time one second after the start.
			ReturnTimeStampT0 = m_Device.CTChannels.m_dtMeasureStart.AddTicks(AOTimeStampT0_Raw);
			AOTimeStampT0=ReturnTimeStampT0;
		}

		public void SetBounceSuppression(CounterBounceSuppression AICounterBounceSuppression)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_SetCounterBounceSuppression((UInt32)AICounterBounceSuppression));
		}

		public unsafe CounterBounceSuppression GetBounceSuppression()
		{
			UInt32 BounceSuppression = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.CT_GetCounterBounceSuppression(&BounceSuppression));
			return (CounterBounceSuppression)BounceSuppression;
		}

		/// <summary>
		/// Return specific hardware channel by index as MAIChannelCT.
		/// </summary>
		/// <param name="AIIndex">Zero based index type of integer.</param>
		public MAIChannelCT GetChannel(int AIIndex)
		{
			MAIChannelCT ResultGetChannel;
			// A negative index returns null instead of being cast to a large uint. A non-negative
			// index goes on to the uint overload for the upper-bound check.
			if (AIIndex<0)
				ResultGetChannel=null;
			else
				ResultGetChannel=GetChannel((uint)AIIndex);
			return ResultGetChannel;
		}

        /// <summary>
        /// Return specific hardware channel by index as MAIChannelCT.
        /// </summary>
        /// <param name="AIIndex">Zero based index type of unsigned integer.</param>
        public MAIChannelCT GetChannel(uint AIIndex)
		{
			MAIChannelCT ResultGetChannel;
			// An index past the hardware channels returns null rather than throwing, unlike
			// get_Item and the indexer.
			if (AIIndex>= (UInt32)HardwareChannelCount)
				ResultGetChannel=null;
			else
				ResultGetChannel=(MAIChannelCT)m_ExistingChannels[(int)AIIndex];
			return ResultGetChannel;
		}

		/// <summary>
		/// Return specific measurement channel from the 'official' channel list by index as CTMeasurementChannel.
		/// </summary>
		/// <param name="AIIndex">Zero based index type of integer.</param>
		public MAIMeasurementChannelCT GetMeasurementChannel(int AIIndex)
		{
			MAIMeasurementChannelCT ResultGetMeasurementChannel;
			if (AIIndex<0)
				ResultGetMeasurementChannel=null;
			else
				ResultGetMeasurementChannel=GetMeasurementChannel((uint)AIIndex);
			return ResultGetMeasurementChannel;
		}

        /// <summary>
		/// Return specific measurement channel from the 'official' channel list by index as CTMeasurementChannel.
		/// </summary>
		/// <param name="AIIndex">Zero based index type of unsigned integer.</param>
        public MAIMeasurementChannelCT GetMeasurementChannel(uint AIIndex)
		{
			MAIMeasurementChannelCT ResultGetMeasurementChannel;
			// Returns null both when no measurement list exists and when the index is at or past
			// its count.
			if(m_MeasurementChannels==null)
				ResultGetMeasurementChannel=null;
			else if (AIIndex>=(UInt32)m_MeasurementChannels.Count)
				ResultGetMeasurementChannel=null;
			else
				ResultGetMeasurementChannel=(MAIMeasurementChannelCT)m_MeasurementChannels[(int)AIIndex];
			return ResultGetMeasurementChannel;
		}

		/// <summary>
		/// Gets the measurement channels.
		/// </summary>
		/// <returns></returns>
		public List<MAIMeasurementChannelCT> GetMeasurementChannels()
		{
			List<MAIMeasurementChannelCT> ResultGetMeasurementChannels=null;
			MAIMeasurementChannelCT MC = default(MAIMeasurementChannelCT);

			ResultGetMeasurementChannels=new List<MAIMeasurementChannelCT>();

			// Copies the channels into a new list, so adding or removing entries in the result
			// leaves m_MeasurementChannels unchanged.
			foreach (MAIMeasurementChannelCT MC_loopVariable in m_MeasurementChannels)
			{
				MC=MC_loopVariable;
				ResultGetMeasurementChannels.Add(MC);
			}
			return ResultGetMeasurementChannels;
		}

		#region IEnumerable Implementation

		public virtual IEnumerator<MAIChannelCT> GetEnumerator_Generic()
		{
			// Each call creates a new iterator positioned before the first channel, so separate
			// enumerations never share a position.
			IEnumerator<MAIChannelCT> ResultGetEnumerator_Generic = new MAIChannelCTIterator(this);
			return ResultGetEnumerator_Generic;
		}

		IEnumerator<MAIChannelCT> IEnumerable<MAIChannelCT>.GetEnumerator()
		{
			return this.GetEnumerator_Generic();
		}

		public IEnumerator GetEnumerator()
		{
			IEnumerator ResultGetEnumerator = this.GetEnumerator_Generic();
			return ResultGetEnumerator;
		}

		#endregion

		#region Indexer

		[SecuritySafeCritical]
		public MAIChannelCT get_Item(int n)
		{
			// There is no bounds check here, so an out-of-range n fails in the list's own range
			// check. GetChannel returns null in the same case.
			return (MAIChannelCT)m_ExistingChannels[n];
		}

		/// <summary>
		/// IndexerName makes this indexer visible to other .NET languages as MeasurementChannel. It
		/// returns measurement channels by list position, whereas get_Item returns hardware
		/// channels.
		/// </summary>
		[IndexerName("MeasurementChannel")]
		public MAIMeasurementChannelCT this[int n]
		{
			[SecuritySafeCritical]
			get
			{
				if(m_MeasurementChannels==null)
					return null;
				else
					return (MAIMeasurementChannelCT)m_MeasurementChannels[n];
			}
		}

		#endregion

		/// <summary>
		/// Gets the data sink.
		/// </summary>
		/// <value>
		/// The data sink.
		/// </value>
		public MAIDataSink DataSink
		{
			get { return m_DataSink; }
		}
	}
}
