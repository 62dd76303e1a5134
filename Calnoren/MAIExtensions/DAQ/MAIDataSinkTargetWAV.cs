/*
 * Records every non-virtual A/D channel to its own mono 32-bit PCM WAV file, converting each
 * scaled voltage to a signed 32-bit sample. Init stores the conversion settings and sample rate
 * and opens the first set of files. AppendData converts a whole block into a per-channel buffer,
 * then writes each channel's run of samples to its file. Generated names come from a prefix, an
 * A/D index and a sequence number, and a set is rolled over when any file nears the size limit.
 * With a file-name map, files keep their mapped names and never split. A file's header sizes are
 * patched when it is closed.
 */
using System;

using System.IO;

using System.Collections.Generic;


namespace Calnoren.MAIExtensions.DAQ
{
    internal partial class MAIDataSinkTargetWAV : IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// One writer per non-virtual A/D channel, in ChannelInfos order. AppendData picks a
        /// channel's file by counting A/D channels in that same order.
        /// </summary>
        private BinaryWriter[] m_Files;
        private string m_FileNamePrefix;

        /// <summary>
        /// Maps a channel list number to a full file path. While it is null, names come from the
        /// prefix and files are split by size.
        /// </summary>
        private Dictionary<UInt32, string> m_fileNameMap;

        /// <summary>
        /// A zero limit at construction becomes UInt32.MaxValue, which keeps each file within the
        /// 32-bit size fields of the header.
        /// </summary>
        private UInt64 m_MaxFilesize;

        /// <summary>
        /// Sequence number in generated names. It starts at 0 and is raised before each new set,
        /// and Init does not reset it, so a later measurement continues the numbering.
        /// </summary>
        private UInt32 m_NumberOfFilesPerChannel;
        
        /// <summary>
        /// Truncated from the double rate in Init; for example, 44100.7 becomes 44100.
        /// </summary>
        private UInt32 m_Samplerate;

        private MAIDataSink m_DataSink = null;

        internal UInt32 m_uiNumberOfTTLChannelsTOMerge = 0;
        internal bool m_bIsDSPCard = false;
        internal int m_iADCScalingType = 0;
        
        /// <summary>
        /// Maps a voltage to 32-bit PCM full scale over ±10, e.g. 5.0 gives 2^31 / 2 = 1073741824;
        /// 10.0 and above are held at Int32.MaxValue. Negative values become two's complement bits.
        /// </summary>
        internal UInt32 DoubleToPCM32(Double AIValue)
        {
            return (UInt32)(Int32)Math.Min(AIValue * (Math.Pow(2, 31) / 10), Int32.MaxValue);
        }

        internal BinaryWriter CreateNewWaveFile(String AICompletePath)
        {
            // The header is 44 bytes, so sample data starts at offset 44. The RIFF size at offset
            // 4 and the data size at offset 40 stay zero until CloseWaveFile fills them.
            BinaryWriter LIWriter = new BinaryWriter(File.Create(AICompletePath));

            //the header ids are hardcoded, because they are need to be at the appropriate file offset
            LIWriter.Write((Byte)'R');
            LIWriter.Write((Byte)'I');
            LIWriter.Write((Byte)'F');
            LIWriter.Write((Byte)'F');
            LIWriter.Write((UInt32)0);//size, will be set after writing
            LIWriter.Write((Byte)'W');
            LIWriter.Write((Byte)'A');
            LIWriter.Write((Byte)'V');
            LIWriter.Write((Byte)'E');
            LIWriter.Write((Byte)'f');
            LIWriter.Write((Byte)'m');
            LIWriter.Write((Byte)'t');
            LIWriter.Write((Byte)' ');
            LIWriter.Write((UInt32)16);
            LIWriter.Write((UInt16)0x0001);//standard PCM
            LIWriter.Write((UInt16)1);//single audio
            LIWriter.Write(m_Samplerate);//Samplerate
            // Byte rate is the sample rate times the 4-byte block; for example, 48000 Hz gives
            // 192000 bytes per second.
            LIWriter.Write(m_Samplerate * sizeof(UInt32) * 1);//Samplerate * blocksize
            LIWriter.Write((UInt16)sizeof(UInt32));//blocksize
            LIWriter.Write((UInt16)32);//bits per sample
            LIWriter.Write((Byte)'d');
            LIWriter.Write((Byte)'a');
            LIWriter.Write((Byte)'t');
            LIWriter.Write((Byte)'a');
            LIWriter.Write((UInt32)0);//size, will be set after writing
            LIWriter.Flush();

            return LIWriter;
        }

        internal void CloseWaveFile(BinaryWriter AIFileToFinalize)
        {
            // All writes append, so the position at close is the total length. For example, 1000
            // samples give 44 + 4000 = 4044 bytes, so the RIFF size becomes 4036 and the data size
            // 4000.
            UInt32 LICurrentFilesize = (UInt32)AIFileToFinalize.BaseStream.Position;

            AIFileToFinalize.BaseStream.Position = 4;
            AIFileToFinalize.Write(LICurrentFilesize - 8);

            AIFileToFinalize.BaseStream.Position = 40;
            AIFileToFinalize.Write(LICurrentFilesize - 44);

            AIFileToFinalize.Flush();
            AIFileToFinalize.Close();
        }

        internal void NewFilesForAll()
        {
            int i;
            // Any open set is finalized first, so its headers are correct before the writers are
            // replaced.
            if (m_Files != null)
            {
                for (i = 0; i < m_Files.Length; i++)
                {
                    if (m_Files[i] != null)
                    {
                        CloseWaveFile(m_Files[i]);
                    }
                }
            }

            UInt32 LICounter;
            int LIChannelListNumber;
            List<BinaryWriter> LINewFiles = new List<BinaryWriter>();

            //fixed naming if no map is given
            if (m_fileNameMap == null)
            {
                //a new number is needed because we try to append the samples
                m_NumberOfFilesPerChannel += 1;

                LICounter = 0;
                for (i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    DataSinkChannelInfo LIChannelInfo = m_DataSink.ChannelInfos[i];
                    if (LIChannelInfo.VirtualChannel > 0)
                    {
                        //virtual channel do not have any values
                        continue;
                    }
                    switch (LIChannelInfo.Type)
                    {
                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD:
                            // With prefix "rec", the first set is rec0_1.WAV, rec1_1.WAV and so
                            // on, and the next split gives rec0_2.WAV. The index counts only A/D
                            // channels, not positions in ChannelInfos.
                            BinaryWriter LIWavFile = CreateNewWaveFile(m_FileNamePrefix + LICounter.ToString() + "_" + m_NumberOfFilesPerChannel.ToString() + ".WAV");
                            LINewFiles.Add(LIWavFile);
                            LICounter++;
                            break;
                    }
                }
            }
            else
            {
                for (i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    DataSinkChannelInfo LIChannelInfo = m_DataSink.ChannelInfos[i];
                    if (LIChannelInfo.VirtualChannel > 0)
                    {
                        //virtual channel do not have any values
                        continue;
                    }
                    switch (LIChannelInfo.Type)
                    {
                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD:
                            string LIFilename = "";
                            LIChannelListNumber = LIChannelInfo.MeasurementChannelListNumber;

                            // If the list number has no entry, the name stays empty and
                            // File.Create throws ArgumentException, so every A/D channel needs a
                            // mapped name.
                            if (m_fileNameMap.ContainsKey((UInt32)LIChannelListNumber))
                            {
                                LIFilename = m_fileNameMap[(UInt32)LIChannelListNumber];
                            }

                            BinaryWriter LIWavFile = CreateNewWaveFile(LIFilename);
                            LINewFiles.Add(LIWavFile);
                            break;
                    }
                }
            }

            // Assigned even when there are no A/D channels, leaving an empty, non-null array so
            // AppendData still runs.
            m_Files = LINewFiles.ToArray();
        }

        internal bool NeedNewFiles()
        {
            //never split the files if names are given
            if (m_fileNameMap != null)
            {
                return false;
            }

            if (m_Files != null)
            {
                for (int i = 0; i < m_Files.Length; i++)
                {
                    // A split is triggered when any file is within 32 bytes of the limit; a limit
                    // of 1,000,000 triggers at 999,968 bytes. AppendData writes only after its
                    // burst loop, so this sees data from earlier calls only, and a file can pass
                    // the limit by one call's worth of data.
                    if ((m_Files[i] != null) && (m_Files[i].BaseStream.Position >= (Int64)(m_MaxFilesize - 32)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    
        public MAIDataSinkTargetWAV(String AIFilenamesPrefix, UInt64 AIMaxFilesize)
        {
            m_FileNamePrefix = AIFilenamesPrefix;

            m_Files = null;
            m_fileNameMap = null;
            m_MaxFilesize = (AIMaxFilesize != 0) ? AIMaxFilesize : UInt32.MaxValue;
        }

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        public unsafe override void AppendData(byte* AIData, int AILength)
        {
            // Does nothing until Init has opened files.
            if (m_Files != null)
            {
                int LICounter;
                UInt32 LIFileIndex;
                int LIBurstcounter;

                BinaryWriter[] LIFiles;

                DataSinkChannelInfo LIChannelInfo;

                UInt32[] LIRecordedValues;
                Byte[] LIBurstValues;

                UInt32 LICounter2 = 0;

                bool LICalibrated;
                bool LIFirstBurst = true;

                DataSinkChannelInfo LIInfo;
                int LIBurstsToRecord;


                // Only whole bursts are recorded. For example, 4096 bytes with a 48-byte burst
                // give 85 bursts, and the 16 trailing bytes are not converted.
                LIBurstsToRecord = (Int32)((UInt32)AILength / m_DataSink.GetRAWBurstSize());
                // The buffer holds channel-major runs: channel c at burst b sits at byte (c * N +
                // b) * 4 for N bursts. c is the position in ChannelInfos, so slots of non-A/D and
                // virtual channels are never written.
                LIBurstValues = new Byte[AILength * 2];

                LIRecordedValues = new UInt32[1];

                LIBurstcounter = 0;
                try
                {
                    while (LIBurstcounter < LIBurstsToRecord)
                    {
                        // SetChannelPointers moves LICounter2 by reference, but this loop counts
                        // bursts, so a trailing partial burst is never handed to it.
                        m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref LICounter2, LIFirstBurst);
                        m_DataSink.IncreaseNumberOfProcessedBursts(1);

                        LIFirstBurst = false;

                        // A split closes the current files before this call's samples are written,
                        // so the whole block goes to the new files.
                        if (NeedNewFiles())
                        {
                            NewFilesForAll();
                        }

                        for (LICounter = 0; LICounter < m_DataSink.ChannelInfos.Length; LICounter++)
                        {
                            LIChannelInfo = m_DataSink.ChannelInfos[LICounter];
                            LIInfo = LIChannelInfo;
                            if (LIInfo.VirtualChannel > 0)
                            {
                                //virtual channel do not have any values
                                continue;
                            }

                            switch (LIInfo.Type)
                            {
                                case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD:
                                    LICalibrated = false;

                                    //write the value in a buffer array for each channel
                                    LIRecordedValues[0] = DoubleToPCM32(MAIDataSink.ConvertToDouble(LIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out LICalibrated));

                                    try
                                    {
                                        //copy the value from the ai buffer to the ao array at exactly the right index
                                        //this is slightly slower than a pointer, but is still fast enough, because it is
                                        //only 1 value -> 1 value
                                        System.Buffer.BlockCopy(LIRecordedValues, 0, LIBurstValues, (LICounter * LIBurstsToRecord + LIBurstcounter) * sizeof(UInt32), sizeof(UInt32));
                                    }
                                    catch(Exception e)
                                    {
                                        throw e;
                                    }
                                    break;
                            }
                        }
                        LIBurstcounter++;
                    }

                    //all A/D
                    LIFileIndex = 0;
                    // This pass walks ChannelInfos with the same skip rules as NewFilesForAll, so
                    // LIFileIndex counts A/D channels exactly as the files were created. With [AD,
                    // CT, AD], the third channel's run at offset 2 * N * 4 goes to file 1.
                    for (LICounter = 0; LICounter < m_DataSink.ChannelInfos.Length; LICounter++)
                    {
                        LIInfo = m_DataSink.ChannelInfos[LICounter];
                        LIChannelInfo = LIInfo;
                        if (LIInfo.VirtualChannel > 0)
                        {
                            //virtual channel do not have any values
                            continue;
                        }
                        if (LIInfo.Type != (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD)
                        {
                            //files are only made for A/D channels
                            continue;
                        }

                        LIFiles = m_Files;
                        if (LIFiles[LIFileIndex] != null)
                        {
                            //flush a whole file at a time instead of shared fils
                            //since there is no need to have meta information
                            //that is the very benefit of separated files
                            LIFiles[LIFileIndex].Write(LIBurstValues, LICounter * LIBurstsToRecord * (Int32)sizeof(UInt32), LIBurstsToRecord * (Int32)sizeof(UInt32));
                        }
                        LIFileIndex++;
                    }
                }
                finally
                {
                }
            }
        }

        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, bool AIIsDSPCard, int AIADCScalingType)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;

            //header needs value
            m_Samplerate = (UInt32)AISamplerate;
                        
            // Closes any files left from an earlier measurement and opens a fresh set; AppendData
            // writes nothing until this has run.
            NewFilesForAll();
        }

        /// <summary>
        /// A call with true goes to ReleaseManaged; a call with false goes to ReleaseUnmanaged.
        /// </summary>
        protected virtual void Dispose(bool AIDisposing)
        {
            if (AIDisposing)
            {
                ReleaseManaged();
            }
            else
            {
                ReleaseUnmanaged();
            }
        }

        /// <summary>
        /// Sealed, so subclasses can change cleanup only through Dispose(bool).
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
