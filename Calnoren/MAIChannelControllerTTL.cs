/*
 * Manages a device's TTL channels. On construction it asks the device for its port layout and data
 * word size, and the word size later sizes the binary reads and chooses the element type. All
 * reads funnel into one unmanaged TTL_GetData call that fills a byte buffer of bursts. The typed,
 * stream and array overloads allocate or pin a buffer, call that path, then trim or copy the
 * result to the burst count the call leaves behind. Saved settings become measurement channels.
 * The last raw value and its burst number are kept as a pair under a lock, so
 * GetLastMeasurementValue can turn them into a time stamp.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using Calnoren.MAITransportClasses;

namespace Calnoren
{
	/// <summary>
	/// Class ChannelController with TTL specific properties.
	/// </summary>
	public partial class MAIChannelControllerTTL : MAIChannelControllerBase, IEnumerable<MAIChannelTTL>
	{
		//TTL specific.
		protected TTLPortInfo m_PortInfo;
		//TTL specific.
		internal UInt64 m_LastValueBurstNumber;
		/// <summary>
		/// Guards m_LastValueBurstNumber and m_LastRawValue so that the pair is always written and
		/// read together.
		/// </summary>
		internal object m_LastValueLock;
		internal Int32 m_LastRawValue;
		
		//TTL specific.
		internal UInt32 m_TTLBurstsize;

		//TTL specific.
		[SecuritySafeCritical]
		unsafe void ReadBinaryDataInternal(byte * ARBuffer, UInt32 * ARNumberOfBursts, UInt32 AIBurstSizeInBytes, Int64 * AOTimeStampT0, Double * AOTimeStampDeltaT)
		{
			// This is the only place TTL_GetData is called. The burst count is passed by address
			// so the device can change it.
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetData(ARBuffer, ARNumberOfBursts, AIBurstSizeInBytes, AOTimeStampT0, AOTimeStampDeltaT));
		}

		protected override void CreateChannelList()
		{
			// Channels are plain indices from 0 to m_TTLChannels minus one. Unlike the counter
			// controller, no per-channel type is queried.
			for(int i = 0; i<m_Device.Info.m_TTLChannels;i++)
				m_ExistingChannels.Add(new MAIChannelTTL(m_Device, i));
		}

		public override uint GetActiveChannelListSize()
		{
			uint _size = 0;
			unsafe
			{
				m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetChannelListSize(&_size));
			}
			return _size;
		}

		[SecuritySafeCritical]
		protected override bool IsNotficationLevelReached(uint AINotificationLevel, out object ARThisObjectNeedsAttention)
		{
			bool ResultIsNotficationLevelReached;
			// Uses the same rule as the counter controller. Zero turns the check off; otherwise
			// the result is true once the device holds at least that many bursts, so a level of 50
			// with exactly 50 bursts gives true.
			if(AINotificationLevel==0)
			{
				ARThisObjectNeedsAttention=null;
				ResultIsNotficationLevelReached=false;
			}
			else
			{
				// Set for every non-zero level, whether or not the level is reached.
				ARThisObjectNeedsAttention=this;
				uint NumBurstRaw = GetNumberOfBursts();
				int Ypsilon;
				if(NumBurstRaw >= AINotificationLevel)
					Ypsilon = 1;
				else
					Ypsilon = 0;
				ResultIsNotficationLevelReached=Ypsilon!= 0;
			}
			return ResultIsNotficationLevelReached;
		}

		/// <summary>
		/// Port layout and burst size are read here in the constructor, so they are set before
		/// reads or measurement channel constructors use PortInfo.
		/// </summary>
		internal MAIChannelControllerTTL(MAIDevice AIDevice):base(AIDevice)
		{
			//TTL specific.
			InternalGetPortInfos();
			//TTL specific.
			m_LastValueLock=new object();
		}

		[SecuritySafeCritical]
		unsafe void InternalGetPortInfos()
		{
			// A local struct whose fields are filled through their addresses. It is copied into
			// m_PortInfo only after both device queries have passed CheckErrorCode.
			TTLPortInfo PortInfo = new TTLPortInfo();
			UInt32 WordSize = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetPortInfos(&PortInfo.NumberOfPorts, &PortInfo.PortWidth, &PortInfo.NumberOfDigitalInputs, &PortInfo.NumberOfDigitalOutputs));
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetDataWordSize(&WordSize));
			m_PortInfo = PortInfo;
			// The device's data word size becomes the burst size in bytes. ReadBinaryData(uint)
			// and GetBurstSize use it, and ReadData(uint) uses it to choose between 32-bit and
			// 64-bit elements.
			m_TTLBurstsize = WordSize;
		}

		[SecuritySafeCritical]
		public unsafe uint GetNumberOfBursts()
		{
			UInt32 NumberOfBursts = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetNumberOfValues(&NumberOfBursts));
			return NumberOfBursts;
		}

		public unsafe Double GetSampleRate()
		{
			Double Frequency = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetSampleRate(&Frequency));
			return Frequency;
		}

		public unsafe Double GetStreamPipeLevel()
		{
			Double StreamPipeLevel = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetStreamPipeLevel(&StreamPipeLevel));
			return StreamPipeLevel;
		}

		[SecuritySafeCritical]
		public unsafe void ReadBinaryData(ref byte[] ARBuffer, ref UInt32 ARNumberOfBursts, UInt32 AIBurstSizeInBytes, out long AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			Int64 TimeStampT0 = 0;
			Double TimeStampDeltaT = 0;
			// Pins the caller's byte array and burst count, so the unmanaged call writes into them
			// directly and the caller sees the updated count.
			fixed (byte* Buffer = ARBuffer)
			fixed (UInt32* NumberOfBursts = &ARNumberOfBursts)
			{
				ReadBinaryDataInternal(Buffer, NumberOfBursts, AIBurstSizeInBytes, &TimeStampT0, &TimeStampDeltaT);
			}
			AOTimeStampT0 = TimeStampT0;
			AOTimeStampDeltaT = TimeStampDeltaT;
		}

		public byte[] ReadBinaryData(UInt32 AINumberOfBursts)
		{
			long TimeStampT0;
			Double TimeStampDeltaT;
			// The buffer holds the requested bursts times the burst size: 100 bursts of 4 bytes
			// give 400 bytes. If the call returns 60 bursts, the buffer is shrunk to 240 bytes.
			byte[] Buffer = new byte[AINumberOfBursts * m_TTLBurstsize];
			ReadBinaryData(ref Buffer, ref AINumberOfBursts, m_TTLBurstsize, out TimeStampT0, out TimeStampDeltaT);
			if (Buffer.Length != (int)(AINumberOfBursts * m_TTLBurstsize))
				Array.Resize(ref Buffer, (int)(AINumberOfBursts * m_TTLBurstsize));
			return Buffer;
		}

		public void ReadData(ref UInt32[] ARBuffer, ref UInt32 ARNumberOfBursts, bool AIReadPartiallyFilledBlocks, out long AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			// Reads through the generic path with UInt32 elements, so each burst is read as 4
			// bytes whatever the device's burst size is.
			ReadData<UInt32>(ref ARBuffer, ref ARNumberOfBursts, out AOTimeStampT0, out AOTimeStampDeltaT);
		}

		[SecuritySafeCritical]
		public void ReadData<ValueType>(ref ValueType[] ARBuffer, ref UInt32 ARNumberOfBursts, out long AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			// The word size comes from the element type, not from m_TTLBurstsize. With UInt64 it
			// is 8, so a request for 20 bursts reads 160 bytes.
			UInt32 WordSize = (UInt32)System.Runtime.InteropServices.Marshal.SizeOf(typeof(ValueType));
			byte[] Buffer = new byte[ARNumberOfBursts * WordSize];
			ReadBinaryData(ref Buffer, ref ARNumberOfBursts, WordSize, out AOTimeStampT0, out AOTimeStampDeltaT);
			// The caller's typed array is pinned so the raw bytes can be copied into it. The
			// element type must be blittable for the pin to succeed. The copy length uses the
			// updated burst count, so ARBuffer must hold at least that many elements.
			System.Runtime.InteropServices.GCHandle Pinned = System.Runtime.InteropServices.GCHandle.Alloc(ARBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
			try
			{
				System.Runtime.InteropServices.Marshal.Copy(Buffer, 0, Pinned.AddrOfPinnedObject(), (int)(ARNumberOfBursts * WordSize));
			} finally
			{
				// Freed in finally, so the array does not stay pinned if the copy throws.
				Pinned.Free();
			}
		}

		public void ReadData<ValueType>(ref ValueType[] ARBuffer, ref UInt32 ARNumberOfBursts)
		{
			long AOTimeStampT0_ThrowAway;
			Double AOTimeStampDeltaT_ThrowAway;
			ReadData<ValueType>(ref ARBuffer, ref ARNumberOfBursts, out AOTimeStampT0_ThrowAway, out AOTimeStampDeltaT_ThrowAway);
		}

		internal void InitializeTargetSettings()
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_InitializeTargetSettings());
		}

		internal void SetLastMeasurementValue(UInt32 AIRaw, UInt64 AITimeStamp)
		{
			// Enter and Exit in a try/finally act like a lock block, so the lock is released even
			// if an assignment throws.
			Monitor.Enter(m_LastValueLock);
			try
			{
				//TTL specific.
				m_LastValueBurstNumber=AITimeStamp;
				//TTL specific.
				m_LastRawValue=(Int32)AIRaw;
			} finally
			{
				Monitor.Exit(m_LastValueLock);
			}
		}

		public override void DeleteMeasurementChannels()
		{
			// Clears device measurement channel list.
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_ClearChannelList());
			// Reset MeasurementChannels in memory.
			InvalidateAndClearMeasurementChannels();
		}

		public void SetSampleRate(Double AIFrequency)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_SetSampleRate(AIFrequency));
		}

		public void ApplySetting(MAISettingsDevice AISettings)
		{
			MAISettingsChannelTTL ChannelSettings = null;
			MAIMeasurementChannelTTL NewMeasurementChannel = null;

			try
			{
				// Set SampleRate
				// --------------
				if (AISettings.TTL_SetSampleRate == true)
				{
					// Unlike the counter controller, the sample rate is applied even when the
					// channel list is null.
					SetSampleRate(AISettings.TTL_SampleRate);
				}
				// Define Measurement channels from setting list
				// ---------------------------------------------
				if(AISettings.TTL_ChannelList!=null)
				{
					foreach (MAISettingsChannelTTL ChannelSettings_loopVariable in AISettings.TTL_ChannelList)
					{
						ChannelSettings = ChannelSettings_loopVariable;
						// The direction is set whether or not the entry is active, so an inactive
						// entry can still change a line's direction.
						if (ChannelSettings.SetDirection)
							get_Item(ChannelSettings.HardwareChannelNumber).SetChannelDirection((IODirection)ChannelSettings.Direction);
						if (ChannelSettings.Active)
						{
							// Every active entry uses OnADChannels sync mode, with Width cast to
							// TTLDigitalType. A line already in the device's active list makes
							// creation throw, and the catch below rethrows that exception
							// unchanged.
							NewMeasurementChannel=get_Item(ChannelSettings.HardwareChannelNumber).CreateMeasurementChannel(MeasurementChannelSyncMode.OnADChannels, (TTLDigitalType)ChannelSettings.Width);
							NewMeasurementChannel.Name = ChannelSettings.Name;
							NewMeasurementChannel.Unit = ChannelSettings.Unit;
						}	
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public uint GetBurstSize()
		{
			uint ResultGetBurstSize = m_TTLBurstsize;
			return ResultGetBurstSize;
		}

		public void ReadBinaryData(ref byte[] ARBuffer, ref UInt32 ARNumberOfBursts, UInt32 AIBurstSizeInBytes, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			long AOTimeStampT0_Raw=0;

			ReadBinaryData(ref ARBuffer, ref ARNumberOfBursts, AIBurstSizeInBytes, out AOTimeStampT0_Raw, out AOTimeStampDeltaT);

			DateTime ReturnAOTimeStampT0;
			// The raw T0 is added as ticks to this controller's own m_dtMeasureStart.
			ReturnAOTimeStampT0=m_dtMeasureStart.AddTicks(AOTimeStampT0_Raw);
			AOTimeStampT0=ReturnAOTimeStampT0;
		}

		public void ReadData(ref System.IO.Stream ARDataStream, UInt32 AINumberOfBursts)
		{
			byte[] Buffer;
			Buffer=null;
			
			// For a null stream nothing is read, so no bursts are taken from the device.
			if(ARDataStream!=null)
			{
				// Read burst buffer.
				Buffer = ReadBinaryData(AINumberOfBursts);
				// Write to passed stream.
				ARDataStream.Write(Buffer, 0, Buffer.Length);
			}
		}

		public void ReadData(ref UInt32[] ARBuffer, ref UInt32 ARNumberOfBursts, bool AIReadPartiallyFilledBlocks)
		{
			long AOTimeStampT0_ThrowAway;
			Double AOTimeStampDeltaT_ThrowAway;
			AOTimeStampT0_ThrowAway=0;
			AOTimeStampDeltaT_ThrowAway=0;

			ReadData(ref ARBuffer, ref ARNumberOfBursts, AIReadPartiallyFilledBlocks, out AOTimeStampT0_ThrowAway, out AOTimeStampDeltaT_ThrowAway);
		}

		public void ReadData(ref UInt32[] ARBuffer, ref UInt32 ARNumberOfBursts, bool AIReadPartiallyFilledBlocks, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			long AOTimeStampT0_Raw=0;

			ReadData(ref ARBuffer, ref ARNumberOfBursts, AIReadPartiallyFilledBlocks, out AOTimeStampT0_Raw, out AOTimeStampDeltaT);

			DateTime ReturnAOTimeStampT0;
			ReturnAOTimeStampT0=m_dtMeasureStart.AddTicks(AOTimeStampT0_Raw);
			AOTimeStampT0=ReturnAOTimeStampT0;
		}

		[SecuritySafeCritical]
		public void ReadData<ValueType>(ref ValueType[] ARBuffer, ref UInt32 ARNumberOfBursts, out DateTime AOTimeStampT0, out Double AOTimeStampDeltaT)
		{
			long AOTimeStampT0_Raw=0;

			ReadData<ValueType>(ref ARBuffer, ref ARNumberOfBursts, out AOTimeStampT0_Raw, out AOTimeStampDeltaT);

			DateTime ReturnAOTimeStampT0;
			ReturnAOTimeStampT0=m_dtMeasureStart.AddTicks(AOTimeStampT0_Raw);
			AOTimeStampT0=ReturnAOTimeStampT0;
		}

		[SecuritySafeCritical]
        public ValueType[] ReadData<ValueType>(uint AINumberOfBursts)
        {
            ValueType[] ReadBuffer = null;
            // Allocates one element per requested burst, then trims the array to the burst count
            // the read leaves behind.
            ReadBuffer = new ValueType[(int)AINumberOfBursts];
			this.ReadData<ValueType>(ref ReadBuffer, ref AINumberOfBursts);
            if (ReadBuffer.Length != (int)AINumberOfBursts)
                Array.Resize(ref ReadBuffer, (int)AINumberOfBursts);
            return ReadBuffer;
        }

        public Array ReadData(UInt32 AINumberOfBursts)
        {
            Array ResultReadData = default(Array);
            UInt32[] ReadBuffer = null;
            UInt64[] OnlyValuesX = null;
            OnlyValuesX = null;
            // Burst sizes of up to 4 bytes return a UInt32 array and larger ones a UInt64 array.
            // The device is read with 4-byte or 8-byte words respectively, not with
            // m_TTLBurstsize, so a 2-byte burst size still yields 4-byte elements.
            if (m_TTLBurstsize < 5)
            {
                ReadBuffer = new UInt32[(int)AINumberOfBursts];
                ReadData(ref ReadBuffer, ref AINumberOfBursts, false);
                if (ReadBuffer.Length != (int)AINumberOfBursts)
                    Array.Resize(ref ReadBuffer, (int)AINumberOfBursts);
                ResultReadData = ReadBuffer;
            }
            else
            {
                OnlyValuesX = new UInt64[(int)AINumberOfBursts];
				this.ReadData<UInt64>(ref OnlyValuesX, ref AINumberOfBursts);
                if (OnlyValuesX.Length != (int)AINumberOfBursts)
                    Array.Resize(ref OnlyValuesX, (int)AINumberOfBursts);
                ResultReadData = OnlyValuesX;
            }
            return ResultReadData;
        }

		#region Port Properties

		public void WritePort(UInt32 AIPort, UInt32 AIPortValue)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_SetPort(AIPort, AIPortValue));
		}

		public unsafe UInt32 ReadPort(UInt32 AIPort)
		{
			UInt32 PortValue = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetPort(AIPort, &PortValue));
			return PortValue;
		}
		#endregion

		public void GetLastMeasurementValue(out uint AORaw, out DateTime AOTimestamp)
		{
			AORaw = 0;
			AOTimestamp = default(DateTime);
			try
			{
				// Waits at most 200 ms for the lock. If the lock is not obtained, the method
				// returns with AORaw 0 and a default DateTime.
				if(Monitor.TryEnter(m_LastValueLock, 200))
				{
					UInt64 BurstNumber;
					double SecondsFromBurstNumber;
					try
					{
						BurstNumber=m_LastValueBurstNumber;
						AORaw = (uint)m_LastRawValue;
					} finally
					{
						Monitor.Exit(m_LastValueLock);
					}
					// Seconds are the burst number divided by the A/D sample rate, added to the
					// counter controller's start time: burst 5000 at 1000 Hz gives 5 s after the
					// start. This runs after the lock is released.
					SecondsFromBurstNumber = BurstNumber / m_Device.ADChannels.GetSampleRate();
					AOTimestamp=m_Device.CTChannels.m_dtMeasureStart.AddSeconds(SecondsFromBurstNumber);
				}
			} catch (Exception)
			{
				throw;
			}
		}

		public void StartMeasure()
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_StartMeasure());
		}

		public void StopMeasure()
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_StopMeasure());
		}

		#region Item Access

		/// <summary>
		/// Return specific hardware channel by index as MAIChannelTTL.
		/// </summary>
		/// <param name="AIIndex">Zero based index type of unsigned integer.</param>
		public MAIChannelTTL GetChannel(UInt32 AIIndex)
		{
			MAIChannelTTL ResultGetChannel;
			// An index past the hardware channels returns null rather than throwing.
			if(AIIndex>= (UInt32)HardwareChannelCount)
				ResultGetChannel=null;
			else
				ResultGetChannel=(MAIChannelTTL)m_ExistingChannels[(int)AIIndex];
			return ResultGetChannel;
		}

		/// <summary>
		/// Return specific measurement channel from the 'official' channel list by index as TTLMeasurementChannel.
		/// </summary>
		/// <param name="AIIndex">Zero based index type of unsigned integer.</param>
		public MAIMeasurementChannelTTL GetMeasurementChannel(UInt32 AIIndex)
		{
			MAIMeasurementChannelTTL ResultGetMeasurementChannel;
			// Returns null both when no measurement list exists and when the index is at or past
			// its count.
			if(m_MeasurementChannels==null)
				ResultGetMeasurementChannel=null;
			else if (AIIndex>=(UInt32)m_MeasurementChannels.Count)
				ResultGetMeasurementChannel=null;
			else
				ResultGetMeasurementChannel=(MAIMeasurementChannelTTL)m_MeasurementChannels[(int)AIIndex];
			return ResultGetMeasurementChannel;
		}

		/// <summary>
		/// Gets the measurement channels.
		/// </summary>
		/// <returns></returns>
		public List<MAIMeasurementChannelTTL> GetMeasurementChannels()
		{
			List<MAIMeasurementChannelTTL> ResultGetMeasurementChannels=null;
			MAIMeasurementChannelTTL MC = default(MAIMeasurementChannelTTL);

			ResultGetMeasurementChannels=new List<MAIMeasurementChannelTTL>();

			// Copies the channels into a new list, so changes to the result leave
			// m_MeasurementChannels unchanged.
			foreach (MAIMeasurementChannelTTL MC_loopVariable in m_MeasurementChannels)
			{
				MC=MC_loopVariable;
				ResultGetMeasurementChannels.Add(MC);
			}
			return ResultGetMeasurementChannels;
		}
		#endregion
		#region IEnumerable Implementation
		public virtual IEnumerator<MAIChannelTTL> GetEnumerator_Generic()
		{
			// Each call creates a new iterator positioned before the first channel.
			IEnumerator<MAIChannelTTL> ResultGetEnumerator_Generic = new MAIChannelTTLIterator(this);
			return ResultGetEnumerator_Generic;
		}

		IEnumerator<MAIChannelTTL> IEnumerable<MAIChannelTTL>.GetEnumerator()
		{
			return this.GetEnumerator_Generic();
		}

		public IEnumerator GetEnumerator()
		{
			IEnumerator ResultGetEnumerator = this.GetEnumerator_Generic();
			return ResultGetEnumerator;
		}
		#endregion
		#region Properties
		public TTLPortInfo PortInfo
		{
			get { return m_PortInfo; }
		}
		#endregion

		#region Indexer

		[SecuritySafeCritical]
		public MAIChannelTTL get_Item(int n)
		{
			// There is no bounds check here, so an out-of-range n fails in the list's own range
			// check, while GetChannel returns null in the same case.
			return (MAIChannelTTL)m_ExistingChannels[n];
		}

		/// <summary>
		/// Visible to other .NET languages as MeasurementChannel. It indexes measurement channels,
		/// not hardware channels.
		/// </summary>
		[IndexerName("MeasurementChannel")]
		public MAIMeasurementChannelTTL this[int n]
		{
			[SecuritySafeCritical]
			get
			{
				if(m_MeasurementChannels==null)
					return null;
				else
					return (MAIMeasurementChannelTTL)m_MeasurementChannels[n];
			}
		}

		#endregion
	}
}
