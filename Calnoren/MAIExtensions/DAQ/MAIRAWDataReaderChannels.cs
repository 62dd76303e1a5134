using System;
using System.Runtime.InteropServices;

namespace Calnoren.MAIExtensions.DAQ
{
    public partial class MAIRAWDataReaderChannelBase
    {
        /// <summary>
        /// Keeps m_RawDataBurst in place while the channel infos point into it.
        /// </summary>
        private GCHandle m_RawDataBurstHandle;

        /// <summary>
        /// Loads the desired burst into m_RawDataBurst and points every channel info of the parent at
        /// its value there, the way the data sink does for a measured burst.
        /// </summary>
        /// <param name="AIBurstNumber">Burst index</param>
        protected unsafe void SetChannelPointers(UInt64 AIBurstNumber)
        {
            MAIRAWDataReader parent = myParent;
            if (m_RawDataBurstHandle.IsAllocated)
            {
                m_RawDataBurstHandle.Free();
            }
            m_RawDataBurst = MAIDataSinkTargetRAW.ReadBytes(parent.m_files, AIBurstNumber * parent.m_BurstSize, parent.m_BurstSize);
            m_RawDataBurstHandle = GCHandle.Alloc(m_RawDataBurst, GCHandleType.Pinned);
            byte* burst = (byte*)m_RawDataBurstHandle.AddrOfPinnedObject();
            UInt32 offset = 0;
            for (int i = 0; i < parent.m_Channels.Length; i++)
            {
                parent.m_Channels[i].LastValueInBuffer = burst + offset;
                offset += parent.m_Channels[i].WordSizeInBytes;
                // real 32bit counter channels are counting 64bit (2 x 32bit)
                if (parent.m_Channels[i].Type == MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER)
                {
                    offset += parent.m_Channels[i].WordSizeInBytes;
                }
            }
        }
    }

    public partial class MAIRAWDataReaderChannelAD
    {
        internal MAIRAWDataReaderChannelAD(UInt32 AIInfoNumber, MAIRAWDataReader AIMyParent) : base(AIInfoNumber, AIMyParent)
        {
        }
    }

    /// <summary>
    /// Represents a counter channel in a RAW file.
    /// </summary>
    public class MAIRAWDataReaderChannelCT : MAIRAWDataReaderChannelBase
    {
        internal MAIRAWDataReaderChannelCT(UInt32 AIInfoNumber, MAIRAWDataReader AIMyParent) : base(AIInfoNumber, AIMyParent)
        {
        }
    }
}
