using System;
using System.Collections.Generic;

namespace Calnoren.MAIExtensions.DAQ
{
    internal partial class MAIDataSinkTargetWAV
    {
        /// <summary>
        /// One file per AD channel under the given name; the files are never split.
        /// </summary>
        public MAIDataSinkTargetWAV(Dictionary<MAIMeasurementChannelAD, String> AIFileNames)
        {
            m_Files = null;
            m_fileNameMap = new Dictionary<UInt32, String>();
            foreach (KeyValuePair<MAIMeasurementChannelAD, String> LIEntry in AIFileNames)
            {
                m_fileNameMap[(UInt32)LIEntry.Key.m_ChannelListNumber] = LIEntry.Value;
            }
        }

        /// <summary>
        /// Fills in the sizes of the open files and closes them.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            ReleaseManaged();
        }

        private void ReleaseManaged()
        {
            if (m_Files != null)
            {
                for (int i = 0; i < m_Files.Length; i++)
                {
                    if (m_Files[i] != null)
                    {
                        CloseWaveFile(m_Files[i]);
                    }
                }
                m_Files = null;
            }
        }

        private void ReleaseUnmanaged()
        {
        }
    }
}
