using System;
using System.Linq;

using System.Threading;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Thread Object to generate a .MAIRAW file from a saved run
    /// </summary>
    public class MAIDataSinkTargetRAWConverterThread
    {
        /// <summary>
        /// Starts the conversion
        /// </summary>
        public void Start()
        {
            if (m_MyThread != null)
            m_MyThread.Start();

        }

        /// <summary>
        /// Stops the conversion. During conversion beware of aborted IO. Halts the Thread but leaves the file in its state at termination time. Basically an emergency stop function.
        /// </summary>
        public void Stop()
        {
           // Abort can end the thread in the middle of an I/O operation, leaving a partly written
           // output file.
           if (m_MyThread != null)
            {
                m_MyThread.Abort();
                m_MyThread = null;
            }
        }

        /// <summary>
        /// Returns the number of Bursts that are to be converted
        /// </summary>
        public UInt64 NumberOfBursts
        {
            get
            {
                return m_EndBurst - m_StartBurst;
            }
        }
        /// <summary>
        /// Returns the number of Bursts that are already converted
        /// </summary>
        public UInt64 BurstCount
        {
            get
            {
                return iBurstNumber;
            }
        }

        /// <summary>
        /// Returns true if the Conversion is running
        /// </summary>
        public bool Running
        {
            get
            {
                if (m_MyThread == null) return false;
                return m_MyThread.IsAlive;
            }
        }



        /// <summary>
        /// Runs the conversion on m_MyThread, counting the converted bursts in iBurstNumber.
        /// </summary>
        internal void ThreadMethod()
        {
            MAIDataSinkTargetRAW.Convert(m_TargetSink, m_Filename, m_StartBurst, m_EndBurst, this);
        }

        internal Thread m_MyThread;


        internal UInt64 m_EndBurst;
        internal UInt64 m_StartBurst;
        internal string m_Filename;
        internal UInt64 iBurstNumber;

        internal IDataSinkTarget m_TargetSink;

    }
}
