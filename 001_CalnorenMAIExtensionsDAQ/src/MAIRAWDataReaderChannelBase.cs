/*
 * Base reader for one channel of a RAW recording, holding its position in the parent's channel
 * table; ReadUInt32 positions the channel on a burst and returns its raw value converted with the
 * parent's TTL count.
 */
using System;
using Calnoren.MAIExtensions.DAQ;

namespace Calnoren.MAIExtensions.DAQ
{
    public partial class MAIRAWDataReaderChannelBase
    {
        protected uint myInfoNumber;
        protected MAIRAWDataReader myParent;
        protected byte[] m_RawDataBurst;

        internal MAIRAWDataReaderChannelBase(uint AIInfoNumber, MAIRAWDataReader AIMyParent)
        {
            myInfoNumber = AIInfoNumber;
            myParent = AIMyParent;
        }

        public uint ReadUInt32(UInt64 AIBurstNumber)
        {
            SetChannelPointers(AIBurstNumber);
            uint t = MAIDataSink.ConvertToRAW(myParent.m_Channels[myInfoNumber], myParent.m_NumOTTL);
            return t;
        }
    }
}
