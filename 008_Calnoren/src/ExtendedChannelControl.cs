/*
 * Declares unsafe callbacks that take a raw byte pointer and an Int32 length, a struct that
 * describes one channel as it is written to a data sink, and an internal controller class that has
 * no members.
 */
using System;



internal unsafe delegate void UnmanagedBufferProcessorDelegate(byte* AIData, Int32 AILength);

namespace Calnoren
{
	internal unsafe delegate void AppendStreamDataDelegate(byte* AIData, Int32 AILength);

    /// <summary>
    /// Description of a channel written to a data sink.
    /// </summary>
    internal unsafe struct DataSinkChannelInfo
    {
        public string Name;
        public string Unit;
        public uint Type;
        public uint CounterMode;
        public uint FParserOffset;
        public uint CounterResolution;
        public uint VirtualChannel;
        public uint WordSizeInBytes;
        public uint Gain;
        public uint Oversampling;
        public double RealtimeGain;
        public double ICPGain;
        public uint Polarity;
        public uint UserScalingMode;
        public double UserScalingFactorA;
        public double UserScalingFactorB;
        /// <summary>
        /// Keeps a reference to the live channel object alongside the settings copied from it into
        /// this struct.
        /// </summary>
        public MAIMeasurementChannelBase m_Channel;
        public uint HardwareChannelNumber;
        public int MeasurementChannelListNumber;
        /// <summary>
        /// These raw byte pointers into the data and preview buffers are why the struct must be
        /// declared unsafe.
        /// </summary>
        public byte* LastValueInBuffer;
        public byte* LastValueInPreviewBuffer;
        public int LastCounterValueRaw;
    }


    // ************************************************************************************************

    internal class MAIChannelControllerMixed
    {
        internal MAIChannelControllerMixed()
        {
        }
    }

}
