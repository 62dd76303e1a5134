/*
 * Opens a RAW recording for reading: the constructor loads its metadata and channel table, locates
 * its data files and sorts the channels into analog-input, counter and TTL reader objects. Each
 * reader keeps its position in the full channel table and a reference back to this instance, whose
 * fields it reads whenever a burst is requested.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Calnoren.MAIExtensions.DAQ;

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIRAWDataReader
    {
        /// <summary>
        /// Full channel table from the metadata; readers index into it by their original position,
        /// not by their position in the lists below.
        /// </summary>
        internal DataSinkChannelInfo[] m_Channels;
        internal List<MAIRAWDataReaderChannelAD> m_ADChannels;
        internal List<MAIRAWDataReaderChannelCT> m_CTChannels;
        internal MAIRAWDataReaderChannelBase m_TTLChannel;

        internal string m_Filename;
        internal uint m_BurstSize;
        internal double m_SampleRate;
        internal DateTime m_StartTime;
        internal uint m_NumOTTL;
        internal ulong m_BurstsAvaliable;

        internal bool m_IsDSP;
        internal bool m_IsAudio;

        /// <summary>
        /// Filled once from MAIDataSinkTargetRAW.FindDataFiles at construction.
        /// </summary>
        internal Dictionary<string, ulong> m_files;

        public MAIRAWDataReader(string AIFilename)
        {
            // ReadMetaData fills burst size, sample rate, start time, TTL count, available bursts
            // and the DSP and audio flags through ref arguments.
            m_Channels = MAIDataSinkTargetRAW.ReadMetaData(AIFilename, ref m_BurstSize, ref m_SampleRate, ref m_StartTime, ref m_NumOTTL, ref m_BurstsAvaliable, ref m_IsDSP, ref m_IsAudio);
            m_Filename = AIFilename;
            m_ADChannels = new List<MAIRAWDataReaderChannelAD>();
            m_CTChannels = new List<MAIRAWDataReaderChannelCT>();
            m_files = MAIDataSinkTargetRAW.FindDataFiles(AIFilename);
            for (int i = 0; i < m_Channels.Length; i++)
            {
                // Type 3 goes to the analog list, types 5 and 2 to the counter list and type 1 to
                // the TTL slot; other types get no reader, and if several channels have type 1 the
                // last one wins.
                if (m_Channels[i].Type == 3)
                {
                    m_ADChannels.Add(new MAIRAWDataReaderChannelAD((uint)i, this));
                }
                if (m_Channels[i].Type == 5 || m_Channels[i].Type == 2)
                {
                    m_CTChannels.Add(new MAIRAWDataReaderChannelCT((uint)i, this));
                }
                if (m_Channels[i].Type == 1)
                {
                    m_TTLChannel = new MAIRAWDataReaderChannelBase((uint)i, this);
                }
            }

        }


        public UInt64 BurstCount
        {
            get
            {
                // Read from the metadata at construction and not refreshed later.
                return this.m_BurstsAvaliable;
            }
        }

        /// <summary>
        /// Returns the number of Analog-Input-Channels.
        /// </summary>
        public uint ADChannelCount
        {
            get { return (uint)this.m_ADChannels.Count; }
        }

        public uint CTChannelCount
        {
            get
            {
                return (uint)this.m_CTChannels.Count;
            }
        }

        public bool ContainsTTLData
        {
            get
            {
                // True when the channel table held a type 1 entry.
                if (m_TTLChannel != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Access the analog-input channels.
        /// </summary>
        public MAIRAWDataReaderChannelAD[] AD
        {
            get
            {
                // ToArray returns a new array on each call, so changes to it do not affect the
                // reader's lists.
                return m_ADChannels.ToArray();
            }
        }

        public MAIRAWDataReaderChannelCT[] CT
        {
            get
            {
                return m_CTChannels.ToArray();
            }
        }
    }
}
