/*
 * Binds the generic channel map to TDMS types, with NI_DDC_NET20_DLL files and channels as targets
 * and strings as parameter names. Each public method only forwards its arguments unchanged to the
 * matching base method.
 */
namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIDataSinkChannelMapTDMS : MAIDataSinkChannelMap<NI_DDC_NET20_DLL.NI_DDCFile, NI_DDC_NET20_DLL.NI_DDCChannel, NI_DDC_NET20_DLL.NI_DDCFile, string>
    {
        /// <summary>
        /// There are two overloads, for CT and AD measurement channels, and both reach the same
        /// base call. Each one registers a scaled and a raw target channel inside one output file.
        /// </summary>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel ScaledDataChannelInFile, NI_DDC_NET20_DLL.NI_DDCChannel RawDataChannelInFile)
        {
            base.AddMeasurementChannelTarget(MeasurementChannel, OutputFile, ScaledDataChannelInFile, RawDataChannelInFile);
        }

        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel ScaledDataChannelInFile, NI_DDC_NET20_DLL.NI_DDCChannel RawDataChannelInFile)
        {
            base.AddMeasurementChannelTarget(MeasurementChannel, OutputFile, ScaledDataChannelInFile, RawDataChannelInFile);
        }

        /// <summary>
        /// TTL data gets a single target channel, with no scaled and raw pair.
        /// </summary>
        public void SetTargetChannelForTTLData(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel DataChannelInFile)
        {
            base.SetTTLTarget(OutputFile, DataChannelInFile);
        }

        /// <summary>
        /// Sample rate, start time and burst count go to named parameters of a file rather than to
        /// channels.
        /// </summary>
        public void SetTargetParameterForSampleRate(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, string ParameterNameInFile)
        {
            base.SetSampleRateTarget(OutputFile, ParameterNameInFile);
        }

        public void SetTargetParameterForStartTime(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, string ParameterNameInFile)
        {
            base.SetStartTimeTarget(OutputFile, ParameterNameInFile);
        }

        public void SetTargetParameterForNumberOfBurstsRecorded(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, string ParameterNameInFile)
        {
            base.SetNumberOfBurstsRecordedTarget(OutputFile, ParameterNameInFile);
        }
    }
}
