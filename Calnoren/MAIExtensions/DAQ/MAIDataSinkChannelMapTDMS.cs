/*
 * Routes measurement data into TDMS files by registering, for each AD or CT measurement channel, a
 * scaled and a raw file channel, plus one TTL channel and the file parameters that receive sample
 * rate, start time and burst count. Every public setter only forwards to a base-class registration
 * method. The internal pair GetBufferlevel and AppendAllBufferedValues works over the same set of
 * registered channels, collected by GetTargetChannels from the four AD/CT dictionaries and the TTL
 * target.
 */
#region Using Directives

using System;
using NI_DDC_NET20_DLL;


#endregion

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIDataSinkChannelMapTDMS : MAIDataSinkChannelMap<NI_DDC_NET20_DLL.NI_DDCFile, NI_DDC_NET20_DLL.NI_DDCChannel, NI_DDC_NET20_DLL.NI_DDCFile, String> 
    {
        #region construction / destruction

        public MAIDataSinkChannelMapTDMS() 
        {
        }
        #endregion construction / destruction


        #region Methods
        #region AddTargetForChannel

            /// <summary>
            /// Overloads are picked at compile time by the channel's static type; CT and AD
            /// channels both pass the file plus the scaled and the raw target channel to the same
            /// base method.
            /// </summary>
            public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel ScaledDataChannelInFile, NI_DDC_NET20_DLL.NI_DDCChannel RawDataChannelInFile)
            {
                AddMeasurementChannelTarget(MeasurementChannel, OutputFile, ScaledDataChannelInFile, RawDataChannelInFile);
            }

            public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel ScaledDataChannelInFile, NI_DDC_NET20_DLL.NI_DDCChannel RawDataChannelInFile)
            {
                AddMeasurementChannelTarget(MeasurementChannel, OutputFile, ScaledDataChannelInFile, RawDataChannelInFile);
            }
        #endregion AddTargetForChannel

        #region SetTargetChannelForTTLData

            /// <summary>
            /// TTL data gets one file channel only, with no scaled/raw split as the measurement
            /// channels have.
            /// </summary>
            public void SetTargetChannelForTTLData(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, NI_DDC_NET20_DLL.NI_DDCChannel DataChannelInFile)
            {
                SetTTLTarget(OutputFile, DataChannelInFile);
            }
        #endregion SetTargetChannelForTTLData

        #region SetTargetParameterForSampleRate
            /// <summary>
            /// The sample rate is stored as a named parameter in the file, not as a channel.
            /// </summary>
            public void SetTargetParameterForSampleRate(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, String ParameterNameInFile)
            {
                SetSampleRateTarget(OutputFile, ParameterNameInFile);
            }
        #endregion SetTargetParameterForSampleRate

        #region SetTargetParameterForStartTime
            public void SetTargetParameterForStartTime(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, String ParameterNameInFile)
            {
                SetStartTimeTarget(OutputFile, ParameterNameInFile);
            }
        #endregion SetTargetParameterForStartTime

        #region SetTargetParameterForNumberOfBurstsRecorded
            public void SetTargetParameterForNumberOfBurstsRecorded(NI_DDC_NET20_DLL.NI_DDCFile OutputFile, String ParameterNameInFile)
            {
                SetNumberOfBurstsRecordedTarget(OutputFile, ParameterNameInFile);
            }
        #endregion SetTargetParameterForNumberOfBurstsRecorded

        /// <summary>
        /// Number of values buffered in all target channels.
        /// </summary>
        internal int GetBufferlevel()
        {
            // Sums the per-channel counts. For example, channels holding 100 and 50 buffered
            // values give 150, and with no targets registered the result is 0.
            int LILevel = 0;
            foreach (NI_DDCChannel LIChannel in GetTargetChannels())
            {
                LILevel += LIChannel.GetBufferlevel();
            }
            return LILevel;
        }

        /// <summary>
        /// Appends the buffered values of all target channels and writes them to their files.
        /// </summary>
        internal void AppendAllBufferedValues()
        {
            // Each channel's buffered values are appended before any file is written, so the
            // writes below include what this call appended.
            foreach (NI_DDCChannel LIChannel in GetTargetChannels())
            {
                LIChannel.AppendBufferedValues();
            }
            // Files are written from the base-class list m_InsertDataTargetsContainerList, not
            // from the channels, so each registered file is written once per call.
            foreach (NI_DDCFile LIFile in m_InsertDataTargetsContainerList)
            {
                LIFile.Write();
            }
        }

        private System.Collections.Generic.IEnumerable<NI_DDCChannel> GetTargetChannels()
        {
            // Lazy iterator run again on each enumeration: AD raw, AD scaled, CT raw, CT scaled,
            // then TTL. A channel object stored under several keys is yielded once per entry.
            foreach (System.Collections.Generic.Dictionary<int, NI_DDCChannel> LITargets in new[] { m_AD_Raw, m_AD_Scaled, m_CT_Raw, m_CT_Scaled })
            {
                foreach (NI_DDCChannel LIChannel in LITargets.Values)
                {
                    yield return LIChannel;
                }
            }
            // The TTL channel is yielded only when one is set.
            if (m_TTLChannelTarget != null)
            {
                yield return m_TTLChannelTarget;
            }
        }
        #endregion
    }
}
