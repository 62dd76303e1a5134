using System;
using System.Collections.Generic;

namespace Calnoren.MAIExtensions.DAQ
{
    internal partial class MAIDataSinkTargetRAW
    {
        /// <summary>
        /// Feeds the bursts AIStartBurst up to (not including) AIEndBurst of a RAW recording to the given target
        /// sink, as a measurement would: ConfigMeasure, Init, AppendData, Deinit.
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input filename (without .MAIRAW)</param>
        /// <param name="AIStartBurst">First burst to be converted.</param>
        /// <param name="AIEndBurst">End burst (0 equals simply the last burst)</param>
        public static void Convert(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            Convert(AITargetSink, AIFilename, AIStartBurst, AIEndBurst, null);
        }

        internal static unsafe void Convert(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst, MAIDataSinkTargetRAWConverterThread AIProgress)
        {
            MAIRAWDataReader LIReader = new MAIRAWDataReader(AIFilename);
            UInt64 LIEndBurst = (AIEndBurst == 0) ? LIReader.BurstCount : AIEndBurst;

            MAIDataSink LIDataSink = new MAIDataSink(LIReader.m_Channels, LIReader.m_SampleRate, LIReader.m_NumOTTL, LIReader.m_ADType, LIReader.m_IsDSP);
            LIDataSink.m_uiBurstSize = (int)LIReader.m_BurstSize;

            AITargetSink.ConfigMeasure(LIDataSink);
            AITargetSink.Init(LIReader.m_StartTime, LIReader.m_SampleRate, LIReader.m_NumOTTL, LIReader.m_IsDSP, LIReader.m_ADType);

            UInt64 LIBurst = AIStartBurst;
            try
            {
                while (LIBurst < LIEndBurst)
                {
                    UInt32 LICount = (UInt32)Math.Min(1024, LIEndBurst - LIBurst);
                    Byte[] LIData = ReadBytes(LIReader.m_files, LIBurst * LIReader.m_BurstSize, LICount * LIReader.m_BurstSize);
                    fixed (byte* LIPtr = LIData)
                    {
                        AITargetSink.AppendData(LIPtr, LIData.Length);
                    }
                    LIBurst += LICount;
                    if (AIProgress != null)
                    {
                        AIProgress.iBurstNumber = LIBurst - AIStartBurst;
                    }
                }
            }
            finally
            {
                AITargetSink.Deinit(LIBurst - AIStartBurst);
            }
        }

        /// <summary>
        /// Reads AICount bytes from AIOffset on of the chunk files taken one after the other (bytes past
        /// the end of the recording stay 0).
        /// </summary>
        internal static Byte[] ReadBytes(Dictionary<String, UInt64> AIFiles, UInt64 AIOffset, UInt32 AICount)
        {
            Byte[] LIResult = new Byte[AICount];
            int LIDone = 0;
            foreach (KeyValuePair<String, UInt64> LIFile in AIFiles)
            {
                if (LIDone == AICount)
                {
                    break;
                }
                if (AIOffset >= LIFile.Value)
                {
                    AIOffset -= LIFile.Value;
                    continue;
                }
                Byte[] LIPart = ReadBurstFromFile(LIFile.Key, (UInt32)(AICount - LIDone), AIOffset);
                Array.Copy(LIPart, 0, LIResult, LIDone, LIPart.Length);
                LIDone += LIPart.Length;
                AIOffset = 0;
            }
            return LIResult;
        }
    }
}
