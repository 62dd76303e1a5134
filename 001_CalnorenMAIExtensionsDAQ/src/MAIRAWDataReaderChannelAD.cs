/*
 * Reads analog-input samples from a RAW recording: ReadDouble positions the channel on a burst and
 * converts its data to a double using the parent's DSP and audio flags.
 */
using System;
using System.Data.SqlServerCe;
using Calnoren.MAIExtensions.DAQ;
using Xi.Common.Support.Extensions;

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIRAWDataReaderChannelAD : MAIRAWDataReaderChannelBase
    {

        internal MAIRAWDataReaderChannelAD(uint AIInfoNumber, MAIRAWDataReader AIMyParent) : base(AIInfoNumber, AIMyParent)
        {
        }

        public double ReadDouble(UInt64 AIBurstNumber)
        {
            SetChannelPointers(AIBurstNumber);
            bool b = false;
            // The flag returned through the ref argument is discarded.
            double t = MAIDataSink.ConvertToDouble(myParent.m_Channels[myInfoNumber], myParent.m_IsDSP, myParent.m_IsAudio, ref b);
            return t;
        }

        public bool Bipolar
        {
            get
            {
                // A Polarity value of 1 in the channel table reports bipolar; any other value
                // reports false.
                if (myParent.m_Channels[myInfoNumber].Polarity == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }
    }
}
