/*
 * Represents one hardware TTL line of a device. It writes and reads the line's bit and direction,
 * and registers the line as a measurement channel, adding it to both the device's unmanaged
 * channel list and the controller's m_MeasurementChannels.
 */
using System;

using Calnoren.MAITransportClasses;

namespace Calnoren
{
	/// <summary>
	/// Class for TTL-channels.
	/// </summary>
	public class MAIChannelTTL : MAIChannelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="AIDevice">MAIDevice object.</param>
		/// <param name="AIChannelnumber">Hardware channelnumber.</param>
		internal MAIChannelTTL(MAIDevice AIDevice, int AIChannelnumber) : base(AIDevice, AIChannelnumber)
		{
		}

		internal MAIMeasurementChannelTTL CreateMeasurementChannelInternal(MeasurementChannelSyncMode AISyncMode, TTLDigitalType AITTLWortbreite)
		{
			MAIMeasurementChannelTTL ResultCreateMeasurementChannelInternal=null;

			// A line can be in the active list only once, so a second request throws before
			// anything is created or added.
			if (m_Device.TTLChannels.ActiveListContainsChannel((UInt32)m_ChannelNumber))
				throw new MAIDeviceOperationFailedException("Managed_MeasurechannelAlreadyDefined");
            
            // The new object's list number is the active list size read before
            // TTL_AddChannelToList. With two channels already listed, it gets number 2.
            ResultCreateMeasurementChannelInternal=new MAIMeasurementChannelTTL((int)m_Device.TTLChannels.GetActiveChannelListSize(), (uint)m_ChannelNumber, m_Device, AITTLWortbreite);
			bool MultipleModes;
			MultipleModes=true;
			// Only PerChannelType clears the multiple-modes flag; every other sync mode leaves it
			// set.
			if (AISyncMode == MeasurementChannelSyncMode.PerChannelType)
				MultipleModes=false;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_AddChannelToList((UInt32)m_ChannelNumber, MultipleModes, (UInt32)AITTLWortbreite));
			// The channel is added to the managed list only after the device call's result has
			// gone through CheckErrorCode, so the two lists grow together.
			m_Device.TTLChannels.m_MeasurementChannels.Add(ResultCreateMeasurementChannelInternal);
			return ResultCreateMeasurementChannelInternal;
		}


		#region Device Setup Transport Properties

		internal MAIPropertiesChannelTTL Properties
		{
			get
			{
				MAIPropertiesChannelTTL ResultProperties=null;
				ResultProperties=new MAIPropertiesChannelTTL();
				ResultProperties.ChannelNumber=m_ChannelNumber;
				return ResultProperties;
			}
		}

		#endregion

		#region Get configuration

		public void WriteBit(IOBitState AIBit)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_SetBit((UInt32)m_ChannelNumber, (UInt32)AIBit));
		}

		public void SetChannelDirection(IODirection AIDirection)
		{
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_SetChannelDirection((UInt32)m_ChannelNumber, (UInt32)AIDirection));
		}

		public unsafe IOBitState ReadBit()
		{
			UInt32 Bit = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetBit((UInt32)m_ChannelNumber, &Bit));
			return (IOBitState)Bit;
		}

		public unsafe IODirection GetChannelDirection()
		{
			UInt32 Direction = 0;
			m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.TTL_GetChannelDirection((UInt32)m_ChannelNumber, &Direction));
			return (IODirection)Direction;
		}

		public MAIMeasurementChannelTTL CreateMeasurementChannel(MeasurementChannelSyncMode AISyncMode, TTLDigitalType AITTLWortbreite)
		{
			MAIMeasurementChannelTTL ResultCreateMeasurementChannel=CreateMeasurementChannelInternal(AISyncMode, AITTLWortbreite);
			return ResultCreateMeasurementChannel;
		}

		#endregion
	}
}
