/*
 * Adds periodic output to a D/A measurement channel. SetAutoOutput keeps a copy of one cycle, and
 * each DoAutomaticOutput call refills the FIFO from that copy, continuing where the last call
 * stopped.
 */
using System.Runtime.InteropServices;

namespace Calnoren
{
    public partial class MAIMeasurementChannelDA : Calnoren.MAIMeasurementChannelBase
    {
        /// <summary>
        /// Index in m_AutoOutputBuffer of the next value to write; it wraps to 0 at the end of the
        /// buffer.
        /// </summary>
        internal uint m_uiAutoOutPointer;
        internal double[] m_AutoOutputBuffer;

        // constructors
        internal MAIMeasurementChannelDA(int AIChannelListNumber, uint AIHWChannelNumber, MAIDevice AIDevice)
            : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            m_AutoOutputBuffer = null;
            m_uiAutoOutPointer = 0;
        }

        internal void SetAutoOutput(double[] AIScaledValues)
        {
            m_AutoOutputBuffer = (double[])AIScaledValues.Clone();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool DoAutomaticOutput()
        {
            if (this.m_AutoOutputBuffer == null)
            {
                return false;
            }

            int freeDASpace = (int)this.GetFifoSpace();

            while (freeDASpace > 0)
            {
                int as_countToMapEnd = this.m_AutoOutputBuffer.Length - (int)this.m_uiAutoOutPointer;
                uint written = this.WriteScaledData(this.m_AutoOutputBuffer, this.m_uiAutoOutPointer, (uint)as_countToMapEnd);
                freeDASpace -= (int)written;
                this.m_uiAutoOutPointer += written;
                // Example: with a length of 100, the pointer at 80 and 50 free, suppose all 20
                // requested values are written. The pointer becomes 100 and wraps to 0, and 30
                // remain free, so the next pass starts at the beginning of the cycle.
                this.m_uiAutoOutPointer = this.m_uiAutoOutPointer % (uint)this.m_AutoOutputBuffer.Length;
            }
            return true;
        }
    }
}
