using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// Represents an interface for handling the recorded data
    /// </summary>
    public abstract class IDataSinkTarget : IDisposable
    {
        /// <summary>
        /// Configures the measurement on the device
        /// </summary>
        /// <param name="AIDataSink">The DataSink object</param>
        public abstract void ConfigMeasure(MAIDataSink AIDataSink);
        /// <summary>
        /// initializes the receiver for data objects, eg write headers in a file.
        /// </summary>
        /// <param name="AIStarttime">initial timestamp</param>
        /// <param name="AISamplerate">base samplerate</param>
        /// <param name="AINumberOfTTLChannelsTOMerge">The number of ttl / intergratet counter channels (unused)</param>
        /// <param name="AIIsDSPCard">is the device a DSP device or MAIx0 device</param>
        /// <param name="AIADCScalingType">unused</param>
        public abstract void Init(DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.I1)] bool AIIsDSPCard,int AIADCScalingType);

        /// <summary>
        /// Appends the next data object to the receiver.
        /// </summary>
        /// <param name="AIData">Pointer to the data</param>
        /// <param name="AILength">length of the data in bytes.</param>
        public abstract unsafe void AppendData(byte* AIData,int AILength);
        /// <summary>
        /// Deinitializes the Recevier , eg. close a file.
        /// </summary>
        /// <param name="AIBurstsRecorded">Number of data objects recorded</param>
        public abstract void Deinit(ulong AIBurstsRecorded);
        public abstract void Dispose();
    }
}
