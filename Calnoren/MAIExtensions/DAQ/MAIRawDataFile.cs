using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Represents a channel in a RAW file.
    /// </summary>
    public partial class MAIRAWDataReaderChannelBase
    {
        /// <summary>
        /// Create a new channel reader base class
        /// </summary>
        /// <param name="AIInfoNumber">Channel Index</param>
        /// <param name="AIMyParent">Parent</param>
        /// <remarks>This constructor is considered internal</remarks>
        internal MAIRAWDataReaderChannelBase(UInt32 AIInfoNumber, MAIRAWDataReader AIMyParent)
        {
            // The index refers to the parent's m_Channels array, so it is only valid for the
            // reader that created this object.
            myInfoNumber = AIInfoNumber;
            myParent = AIMyParent;
        }
        /// <summary>
        /// Reads data for the current channel of the desired burst as integer.
        /// </summary>
        /// <param name="AIBurstNumber">Burst index</param>
        /// <returns>Integer value</returns>
        public UInt32 ReadUInt32(UInt64 AIBurstNumber)
        {
            // SetChannelPointers must run first, because the conversion below reads the channel
            // entry that this call positions for the requested burst.
            SetChannelPointers(AIBurstNumber);
            MAIRAWDataReader parent = myParent;
            // The TTL count is passed because the raw value layout depends on how many TTL lines
            // were recorded.
            return MAIDataSink.ConvertToRAW(parent.m_Channels[(int)myInfoNumber], parent.m_NumOTTL);
        }
        /// <summary>
        /// Current channel information index
        /// </summary>
        protected UInt32 myInfoNumber;
        /// <summary>
        /// Parent reader instance
        /// </summary>
        protected MAIRAWDataReader myParent;
        /// <summary>
        /// Current burst pointer
        /// </summary>
        protected Byte[] m_RawDataBurst;

    }
    /// <summary>
    /// Represents a channel in a RAW file.
    /// </summary>
    public partial class MAIRAWDataReaderChannelAD : MAIRAWDataReaderChannelBase
    {
        /// <summary>
        /// Read current channel of the desired burst as AD Value
        /// </summary>
        /// <param name="AIBurstNumber">Burst index</param>
        /// <returns>Double AD value</returns>
        public Double ReadDouble(UInt64 AIBurstNumber)
        {
            // The burst must be positioned before reading, or the value would come from whatever
            // burst was loaded last.
            SetChannelPointers(AIBurstNumber);
            MAIRAWDataReader parent = myParent;
            bool isDSPVal;
            // The DSP flag result is not used; only the converted double is returned.
            return MAIDataSink.ConvertToDouble(parent.m_Channels[(int)myInfoNumber], parent.m_ADType, parent.m_IsDSP, out isDSPVal);
        }
        /// <summary>
        /// Get weather the channel is setting measurement to bipolar mode or not.
        /// </summary>
        public bool Bipolar
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Polarity 1 is read as bipolar; every other stored value counts as unipolar.
                return myParent.m_Channels[(int)myInfoNumber].Polarity == 1;
            }
        }
        /// <summary>
        /// Get the oversampling being used in measurement for the current channel.
        /// </summary>
        public OversamplingMode Oversampling
        {
            get
            {
                // The stored integer is cast straight to the enum, so a value with no matching
                // member still comes through unchecked.
                return (OversamplingMode)myParent.m_Channels[(int)myInfoNumber].Oversampling;
            }
        }
        /// <summary>
        /// Gets the gain facor used in measurement for the current channel.
        /// </summary>
        public GainFactor Gain
        {
            get
            {
                return (GainFactor)myParent.m_Channels[(int)myInfoNumber].Gain;
            }
        }
        /// <summary>
        /// Gets the Userscaling mode used during measurement.
        /// </summary>
        public AD_UserScalingMode UserScaling
        {
            get
            {
                return (AD_UserScalingMode)myParent.m_Channels[(int)myInfoNumber].UserScalingMode;
            }
        }
    }
    /// <summary>
    /// A class to read RAW-Files created with CreateTargetRAW.
    /// </summary>
    public class MAIRAWDataReader
    {
        internal DataSinkChannelInfo[] m_Channels;
        internal List<MAIRAWDataReaderChannelAD> m_ADChannels;
        internal List<MAIRAWDataReaderChannelCT> m_CTChannels;
        internal MAIRAWDataReaderChannelBase m_TTLChannel;
        internal String m_Filename;
        internal UInt32 m_BurstSize;
        internal Double m_SampleRate;
        internal DateTime m_StartTime;
        internal UInt32 m_NumOTTL;
        internal UInt64 m_BurstsAvaliable;
        internal Boolean m_IsDSP;
        internal Int32 m_ADType;
        internal Dictionary<String, UInt64> m_files;
        /// <summary>
        /// Create a Raw-Reader for the desired RAW filename.
        /// </summary>
        /// <param name="AIFilename">Filename of file to be read.</param>
        /// <remarks>Any trigger event, ev. occuring in the middle of a burst will be skipped, untill next burst has passed.</remarks>
        public MAIRAWDataReader(string AIFilename)
        {
            // ReadMetaData fills the burst size, sample rate, start time, TTL count, burst count,
            // DSP flag and AD type through ref parameters, and returns the channel table.
            m_Channels = MAIDataSinkTargetRAW.ReadMetaData(AIFilename, ref m_BurstSize, ref m_SampleRate, ref m_StartTime, ref m_NumOTTL, ref m_BurstsAvaliable, ref m_IsDSP, ref m_ADType);
            m_Filename = AIFilename;
            m_ADChannels = new List<MAIRAWDataReaderChannelAD>();
            m_CTChannels = new List<MAIRAWDataReaderChannelCT>();
            m_files = MAIDataSinkTargetRAW.FindDataFiles(AIFilename);
            int idx = 0;
            // With an empty channel table the do-while loop is skipped entirely, which keeps it
            // from reading index 0 of an empty array.
            if (0 < m_Channels.Length)
            {
                do
                {
                    // Type 3 marks an AD channel, types 2 and 5 a counter channel, and type 1 the
                    // TTL channel; any other type is ignored.
                    if (m_Channels[idx].Type == 3)
                    {
                        m_ADChannels.Add(new MAIRAWDataReaderChannelAD((uint)idx, this));
                    }
                    uint type = m_Channels[idx].Type;
                    if (type == 5 || type == 2)
                    {
                        m_CTChannels.Add(new MAIRAWDataReaderChannelCT((uint)idx, this));
                    }
                    if (m_Channels[idx].Type == 1)
                    {
                        // If more than one channel has type 1, the last one wins and earlier TTL
                        // channels are dropped.
                        m_TTLChannel = new MAIRAWDataReaderChannelBase((uint)idx, this);
                    }
                    idx++;

                } while (idx < m_Channels.Length);
            }
        }
        /// <summary>
        /// Number of burst avaliable.
        /// </summary>
        public UInt64 BurstCount
        {
            get
            {
                return m_BurstsAvaliable;
            }
        }
        /// <summary>
        /// Number of AD channels in each burst.
        /// </summary>
        public UInt32 ADChannelCount
        {
            get
            {
                return (UInt32)m_ADChannels.Count;
            }
        }
        /// <summary>
        /// Number of counter channels in each burst.
        /// </summary>
        public UInt32 CTChannelCount
        {
            get
            {
                return (UInt32)m_CTChannels.Count;
            }
        }
        /// <summary>
        /// Trigger status of each burst
        /// </summary>
        public bool ContainsTTLData
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool flag;
                if (m_TTLChannel == null)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                return flag;
            }
        }


        /// <summary>
        /// AD Channels
        /// </summary>
        public MAIRAWDataReaderChannelAD[] AD
        {
            get
            {
                // A new array is returned on every call, so changing it does not affect the
                // reader's own list.
                return m_ADChannels.ToArray();
            }
        }
        /// <summary>
        /// Counter Channels
        /// </summary>
        public MAIRAWDataReaderChannelCT[] CT
        {
            get
            {
                return m_CTChannels.ToArray();
            }
        }


    }
}
