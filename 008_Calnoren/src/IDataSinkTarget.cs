/*
 * Declares what a data sink target implements: Init with acquisition settings, AppendData with raw
 * byte blocks, Deinit with the burst count, and ConfigMeasure.
 */
using System;

namespace Calnoren
{
    public abstract class IDataSinkTarget
    {
        abstract internal void Init(DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, Int32 AIADCScalingType);
        unsafe abstract internal void AppendData(byte* AIData, Int32 AILength);
        abstract internal void Deinit(ulong AIBurstsRecorded);
        abstract internal void ConfigMeasure(MAIDataSink AIDataSink);
    }
}
