/*
 * Picks this channel's bit out of a TTL data word, using a single-bit mask shifted to the hardware
 * channel number. A 64-bit mask is used when the device's ports together span more than 32 bits,
 * and a 32-bit mask otherwise.
 */
using System;

namespace Calnoren
{
	/// <summary>
	/// Measurement channel of a TTL channel.
	/// </summary>
	public class MAIMeasurementChannelTTL : MAIMeasurementChannelBase
	{
		internal UInt32 m_BitMask32;
		internal UInt64 m_BitMask64;
		internal TTLDigitalType m_TTLWortbreite;
		internal Boolean m_Needs64Mask;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="AIHWChannelNumber"></param>
		/// <param name="AIDevice"></param>
		internal MAIMeasurementChannelTTL(int AIChannelListNumber, UInt32 AIHWChannelNumber, MAIDevice AIDevice, TTLDigitalType AITTLWortbreite) : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
		{
			m_TTLWortbreite=AITTLWortbreite;
			int Ypsilon;
			TTLPortInfo YTTLPortInfo=AIDevice.TTLChannels.PortInfo;
			TTLPortInfo XTTLPortInfo=AIDevice.TTLChannels.PortInfo;
			// Four ports of 8 bits give 32, which keeps the 32-bit mask. Five such ports give 40,
			// which selects the 64-bit mask.
			if (YTTLPortInfo.PortWidth * XTTLPortInfo.NumberOfPorts > 32)
				Ypsilon = 1;
			else
				Ypsilon = 0;
			m_Needs64Mask=Ypsilon!= 0;
			if (m_Needs64Mask)
			{
				if(m_HWChannelNumber > 31)
				{
					m_BitMask32=0;
				}
				m_BitMask64=0x1;
				m_BitMask64=m_BitMask64 << (int)m_HWChannelNumber;
			}
			else
			{
				m_BitMask32=0x1;
				m_BitMask32=m_BitMask32 << (int)m_HWChannelNumber;
			}
		}

		public IOBitState SelectBit(UInt64 AIMasuredata)
		{
			IOBitState ResultSelectBit;
			if ((AIMasuredata & m_BitMask64)==0)
				ResultSelectBit = IOBitState.Low;
			else
				ResultSelectBit = IOBitState.High;
			return ResultSelectBit;
		}

		public IOBitState SelectBit(UInt32 AIMasuredata)
		{
			IOBitState ResultSelectBit;
			// With hardware channel 3 the 32-bit mask is 0x8, so a word of 0x0C reads High and
			// 0x04 reads Low.
			if ((AIMasuredata & m_BitMask32)==0)
				ResultSelectBit = IOBitState.Low;
			else
				ResultSelectBit = IOBitState.High;
			return ResultSelectBit;
		}
	}
}
