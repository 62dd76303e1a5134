/*
 * Represents one entry in the DA output channel list, and every device call addresses it by its
 * list number. It reports FIFO free space and size, writes scaled or raw blocks and returns how
 * many values the device reports as written. For automatic output, SetAutoOutput stores a copy of
 * one signal period. Each DoAutomaticOutput call then tops up the FIFO from that copy, starting
 * where the previous write stopped, so the period continues across calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// The MAIMeasurementChannelDA class represents an output channel in the DA channel list.
    /// </summary>
    public partial class MAIMeasurementChannelDA : MAIMeasurementChannelBase
    {
        #region Fields

        /// <summary>
        /// Index in m_AutoOutputBuffer of the next value to write. It is kept between
        /// DoAutomaticOutput calls and wrapped below the buffer length after each write.
        /// </summary>
        internal UInt32 m_uiAutoOutPointer;
        internal Double[] m_AutoOutputBuffer;

        #endregion

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        internal MAIMeasurementChannelDA(int AIChannelListNumber, UInt32 AIHWChannelNumber, MAIDevice AIDevice)
            : base(AIChannelListNumber, AIHWChannelNumber, AIDevice)
        {
            this.m_AutoOutputBuffer = null;
            this.m_uiAutoOutPointer = 0;
        }

        #endregion

        #region Internal Methods

        public unsafe UInt32 GetFifoSpace()
        {
            UInt32 uiNumberOfValues = 0;
            // FIFO queries use the channel list number, not the hardware channel number.
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_GetFifoState((UInt32)this.m_ChannelListNumber, &uiNumberOfValues));
            return uiNumberOfValues;
        }

        internal unsafe UInt32 GetFifoSize()
        {
            UInt32 uiNumberOfValues = 0;
            this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_GetFifoSize((UInt32)this.m_ChannelListNumber, &uiNumberOfValues));
            return uiNumberOfValues;
        }

        internal UInt32 WriteScaledData(Double[] AIScaledValues, UInt32 AIOffset, UInt32 AILength)
        {
            // Internal writes pass the part-block flag as true.
            return WriteScaledData(AIScaledValues, AIOffset, AILength, true);
        }

        private unsafe UInt32 WriteScaledData(Double[] AIScaledValues, UInt32 AIOffset, UInt32 AILength, Boolean AIPartBlock)
        {
            UInt32 uiLength = AILength;
            fixed (Double* pValues = AIScaledValues)
            {
                // The pointer is moved AIOffset values into the pinned array, and the length is
                // passed by address. The value left in uiLength after the call is returned as the
                // number written.
                this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_WriteData((UInt32)this.m_ChannelListNumber, pValues + AIOffset, &uiLength, AIPartBlock ? 1u : 0u));
            }
            return uiLength;
        }

        public UInt32 WriteScaledData(Double[] AIScaledValues, Boolean AIPartBlock)
        {
            return WriteScaledData(AIScaledValues, 0, (UInt32)AIScaledValues.Length, AIPartBlock);
        }

        public unsafe UInt32 WriteRawData(Int32[] AIRawValues, Boolean AIPartBlock)
        {
            UInt32 uiLength = (UInt32)AIRawValues.Length;
            fixed (Int32* pValues = AIRawValues)
            {
                this.m_Device.CheckErrorCode(this.m_Device.m_UnmanagedDevice.DA_WriteRawData((UInt32)this.m_ChannelListNumber, pValues, &uiLength, AIPartBlock ? 1u : 0u));
            }
            return uiLength;
        }

        /// <summary>
        /// Stores one cycle of periodic data for automatic output
        /// </summary>
        /// <param name="AIScaledValues"></param>
        internal void SetAutoOutput(Double[] AIScaledValues)
        {
            // The stored copy replaces any earlier period, but the write pointer is not reset
            // here.
            this.m_AutoOutputBuffer = (Double[])AIScaledValues.Clone();
        }

        /// <summary>
        /// Fills the free FIFO space with the stored periodic data
        /// </summary>
        /// <returns>false if no periodic data is set</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        internal Boolean DoAutomaticOutput()
        {
            Int32 iFreeSpace;
            UInt32 uiWritten;
            Boolean Result;

            if (this.m_AutoOutputBuffer == null)
            {
                // Returns false without calling the device when no period has been stored.
                Result = false;
            }
            else
            {
                // Free space is read once and then reduced by each write's count, instead of being
                // read again.
                iFreeSpace = (Int32)GetFifoSpace();
                while (iFreeSpace > 0)
                {
                    // Each pass requests the values from the pointer to the end of the period.
                    // Example: a 100-value period, pointer 60 and 70 free slots. The first pass
                    // requests 40; if all 40 are written, free space drops to 30 and the pointer
                    // wraps to 0, so the next pass starts again at value 0.
                    Int32 iRemaining = this.m_AutoOutputBuffer.Length - (Int32)this.m_uiAutoOutPointer;
                    uiWritten = WriteScaledData(this.m_AutoOutputBuffer, this.m_uiAutoOutPointer, (UInt32)iRemaining);
                    iFreeSpace -= (Int32)uiWritten;
                    this.m_uiAutoOutPointer += uiWritten;
                    // The modulo wraps the pointer to 0 when a write reaches the end of the
                    // period. After a partial write it keeps the position for the next pass or
                    // call.
                    this.m_uiAutoOutPointer = this.m_uiAutoOutPointer % (UInt32)this.m_AutoOutputBuffer.Length;
                }
                Result = true;
            }
            return Result;
        }

        #endregion
    }
}
