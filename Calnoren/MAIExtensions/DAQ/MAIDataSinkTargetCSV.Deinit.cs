using System;

namespace Calnoren.MAIExtensions.DAQ
{
    partial class MAIDataSinkTargetCSV
    {
        /// <summary>
        /// Closes the data file opened by Init; later bursts are dropped until the next Init.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            if (m_File != null)
            {
                m_File.Close();
                m_File = null;
            }
        }

        private void Cleanup_Managed()
        {
        }

        private void Cleanup_Unmanaged()
        {
        }
    }
}
