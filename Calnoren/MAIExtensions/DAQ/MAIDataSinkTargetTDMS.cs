/*
 * Writes acquired bursts into TDMS files through a channel map that buffers values per target
 * channel. It works either with a map given by the caller, or, when built from a file name,
 * creates a file with AD, CT and TTL groups in Init and closes it again in Deinit. The calls must
 * come in the order ConfigMeasure, Init, any number of AppendData, then Deinit. Init needs the
 * data sink for the generated layout and resets the first-burst flag. AppendData converts each
 * burst, buffers the values, flushes once the buffer level passes 50000, and writes the files once
 * after the first burst.
 */
using System;

using NI_DDC_NET20_DLL;

namespace Calnoren.MAIExtensions.DAQ
{
    internal class MAIDataSinkTargetTDMS : IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// Reset by Init so each measurement writes its files once, right after its first burst.
        /// </summary>
        internal bool m_bFirstBurstWritten = false;
        internal UInt32 m_uiNumberOfTTLChannelsTOMerge = 0;
        internal bool m_bIsDSPCard = false;
        internal int m_iADCScalingType = 0;

        internal MAIDataSink m_DataSink = null;
        internal MAIDataSinkChannelMapTDMS m_ChannelMap = null;

        /// <summary>
        /// Set only by AutoGenerateTDMSFile. m_bCloseFile marks that Deinit owns this file and must
        /// close it.
        /// </summary>
        internal NI_DDCFile m_FileForAutoGenerate = null;

        internal string m_FileName = null;
        internal string m_MeasurementName = null;
        internal string m_Decsription = null;
        internal string m_Title = null;
        internal string m_Author = null;
        internal bool m_bCloseFile = false;

        /// <summary>
        /// Leaves the map null, which makes Init build the file and map from the stored name and
        /// metadata. A null or empty name throws ArgumentNullException at once.
        /// </summary>
        public MAIDataSinkTargetTDMS(string AIFilename, string AIMeasurementName, string AIDecsription, string AITitle, string AIAuthor)
        {
            if (string.IsNullOrEmpty(AIFilename))
            {
                throw new ArgumentNullException("AIFilename");
            }

            m_ChannelMap = null;

            m_FileName = AIFilename;
            m_MeasurementName = AIMeasurementName;
            m_Decsription = AIDecsription;
            m_Title = AITitle;
            m_Author = AIAuthor;
        }

        /// <summary>
        /// Uses the caller's map as is. m_bCloseFile stays false, so Deinit never closes the map's
        /// files and the same map serves every measurement.
        /// </summary>
        public MAIDataSinkTargetTDMS(MAIDataSinkChannelMapTDMS AIChannelMap) 
        {
            m_ChannelMap = AIChannelMap;

            m_FileForAutoGenerate = null;

            m_FileName = null;
            m_MeasurementName = null;
            m_Decsription = null;
            m_Title = null;
            m_Author = null;
            m_bCloseFile = false;
        }

        public void AutoGenerateTDMSFile(double AISamplerate)
        {
            UInt32 LIType;
            DateTime LITime;
            String LIIndex = "";
            UInt32 LIFileCnt = 1;
            bool LIAD;
            bool LICT;
            bool LITTL;

            //create partial filename for names
            if (System.IO.File.Exists(m_FileName + LIIndex + ".tdms"))
            {
                // The base name is tried first; while it is taken, a five-digit counter is
                // appended. With run.tdms and run00001.tdms already present, the new file is
                // run00002.tdms.
                do
                {
                    LIIndex = String.Format("{0:00000}", LIFileCnt++);
                } while (System.IO.File.Exists(m_FileName + LIIndex + ".tdms"));
            }

            //create file
            m_FileForAutoGenerate = NI_DDC.CreateNIDDCFile(m_FileName + LIIndex + ".tdms", true, m_MeasurementName, m_Decsription, m_Title, m_Author);
            // From here this target owns the file; Deinit closes it and drops the generated map.
            m_bCloseFile = true;

            // One timestamp is shared by every channel property and the Starttime property. It is
            // the time the file was created, not the AIStarttime given to Init.
            LITime = DateTime.Now;

            m_ChannelMap = new MAIDataSinkChannelMapTDMS();

            LIAD = false;
            LICT = false;
            LITTL = false;

			String LIUnit;
            String LIName;
            UInt32 LICntCT;
            UInt32 LICntAD;
            DataSinkChannelInfo LIInfo;
            int i;

            // A first pass only records which channel types occur, so a group is created only when
            // at least one channel will go into it.
            for (i = 0; i < m_DataSink.ChannelInfos.Length; i++)
            {
                LIInfo = m_DataSink.ChannelInfos[i];
                LIType = LIInfo.Type;
                switch (LIType)
                {
                    case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD: LIAD = true; break;
                    case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT: 
                    case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT64: 
                        LICT = true; 
                        break;

                    case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_TTL: LITTL = true; break;
                }
            }

            //Create Group/channels
            if (LIAD)
            {
                NI_DDCChannelGroup LIGroupAD;

                LIGroupAD = m_FileForAutoGenerate.AddChannelGroup("AD Channels", "Scaled");

                LICntAD = 0;
                for (i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    LIInfo = m_DataSink.ChannelInfos[i];
                    LIType = LIInfo.Type;
                    if (LIType == (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD)
                    {
                        LIUnit = LIInfo.Unit;
                        LIName = LIInfo.Name;

                        // AD channels are numbered AD0, AD1 and so on in ChannelInfos order and
                        // stored as doubles. The counter skips other types, so [AD, CT, AD] yields
                        // AD0 and AD1.
                        NI_DDCChannel LIChannelAD = LIGroupAD.AddChannel(NI_DDCDatatype.DoubleFloat, "AD" + LICntAD.ToString(), LIName, LIUnit);

                        LIChannelAD.SetNIProperties("ADChannel" + LICntAD.ToString(), 1, LITime, LITime, "t");
                        // The waveform increment is the sample period; for example, 1000 Hz gives
                        // 0.001 s.
                        LIChannelAD.SetNIWaveFormProperties(1.0 / AISamplerate, 0, 0.0, LITime, "relative", LIName, LIUnit);

                        // The cast throws InvalidCastException if the info's m_Channel is not a
                        // MAIMeasurementChannelAD.
                        m_ChannelMap.AddTargetForChannel((MAIMeasurementChannelAD)LIInfo.m_Channel, m_FileForAutoGenerate, LIChannelAD, null);
                        LICntAD++;
                    }
                }
                LIGroupAD.SetNIWaveFormProperty("None");
            }

            if (LICT)
            {
                NI_DDCChannelGroup LIGroupCT = m_FileForAutoGenerate.AddChannelGroup("CT Channels", "Raw");

                LICntCT = 0;
                for (i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    LIInfo = m_DataSink.ChannelInfos[i];
                    LIType = LIInfo.Type;
                    if ((LIType == (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT) ||
                        (LIType == (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT64))
                    {
                        LIUnit = LIInfo.Unit;
                        LIName = LIInfo.Name;

                        // Counter channels, CT and CT64 alike, are stored as 32-bit integers under
                        // names CT0, CT1 and so on.
                        NI_DDCChannel LIChannelCT = LIGroupCT.AddChannel(NI_DDCDatatype.INT_32, "CT" + LICntCT.ToString(), LIName, LIUnit);

                        LIChannelCT.SetNIProperties("CTChannel" + LICntCT.ToString(), 1, LITime, LITime, "t");
                        LIChannelCT.SetNIWaveFormProperties(1.0 / AISamplerate, 0, 0.0, LITime, "relative", LIName, LIUnit);

                        m_ChannelMap.AddTargetForChannel((MAIMeasurementChannelCT)LIInfo.m_Channel, m_FileForAutoGenerate, null, LIChannelCT);
                        LICntCT++;
                    }
                }
                LIGroupCT.SetNIWaveFormProperty("None");
            }

            if (LITTL)
            {
                NI_DDCChannelGroup LIGroupTTL = m_FileForAutoGenerate.AddChannelGroup("TTL", "Raw");

                // All TTL lines share one channel, matching the single merged TTL value per burst
                // that AppendData buffers.
                NI_DDCChannel LIChannelTTL = LIGroupTTL.AddChannel(NI_DDCDatatype.INT_32, "TTL", "", "");

                LIChannelTTL.SetNIProperties("TTL Burst", 1, LITime, LITime, "t");
                LIChannelTTL.SetNIWaveFormProperties(1.0 / AISamplerate, 0, 0.0, LITime, "relative", "TTL", "");

                m_ChannelMap.SetTTLTarget(m_FileForAutoGenerate, LIChannelTTL);
            }

            m_FileForAutoGenerate.AddProperty("Starttime", NI_DDCDatatype.TimeStamp, LITime);
            m_ChannelMap.SetTargetParameterForStartTime(m_FileForAutoGenerate, "Starttime");

            // The layout and Starttime property are written to disk before any data arrives.
            m_FileForAutoGenerate.Write();
            m_FileForAutoGenerate.GetPropertyValue("Starttime");
        }

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        /// <summary>
        /// Creates the file when no map was given and writes sample rate and start time to the
        /// properties the map names.
        /// </summary>
        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, bool AIIsDSPCard, int AIADCScalingType)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;
            m_bFirstBurstWritten = false;

            // A null map means either the file-name constructor was used or a previous Deinit
            // dropped the generated map. Each measurement then gets a fresh file under a new free
            // name.
            if (m_ChannelMap == null)
            {
                AutoGenerateTDMSFile(AISamplerate);
            }

            foreach (NI_DDCFile LIFile in m_ChannelMap.m_BeforeMeasureTargetsContainerList)
            {
                // Each property is added only if the map names a target for it, and one file can
                // receive both.
                if (m_ChannelMap.m_SampleRateChannelTarget != null)
                {
                    LIFile.AddProperty(m_ChannelMap.m_SampleRateChannelTarget, NI_DDCDatatype.DoubleFloat, AISamplerate);
                }
                if (m_ChannelMap.m_StartTimeChannelTarget != null)
                {
                    LIFile.AddProperty(m_ChannelMap.m_StartTimeChannelTarget, NI_DDCDatatype.TimeStamp, AIStarttime);
                }
            }
        }

        /// <summary>
        /// Writes the number of bursts to the property the map names, writes the buffered values
        /// to the files and closes a file this target created.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            foreach (NI_DDCFile LIFile in m_ChannelMap.m_AfterMeasureTargetsContainerList)
            {
                // The burst count is stored as a double, so counts above 2^53 lose precision.
                LIFile.AddProperty(m_ChannelMap.m_NumberOfBurstsChannelTarget, NI_DDCDatatype.DoubleFloat, (Double)AIBurstsRecorded);
            }
            // Values still below the 50000 threshold reach the files only here, so skipping Deinit
            // leaves them unwritten.
            m_ChannelMap.AppendAllBufferedValues();

            if (m_bCloseFile)
            {
                m_FileForAutoGenerate.Close();
                m_FileForAutoGenerate = null;
                // Clearing the map makes the next Init generate a new file instead of reusing the
                // closed one.
                m_ChannelMap = null;
                m_bCloseFile = false;
            }
        }

        public unsafe override void AppendData(byte* AIData, int AILength)
        {
            UInt32 LICounter = 0;

            bool LICalibrated;
            Double LIScaled;

            NI_DDCFile LIFiletoFlush;
            DataSinkChannelInfo LIChannelInfo;

            bool LIFirstBurst = true;

            // Each pass handles one burst. SetChannelPointers advances LICounter by reference, and
            // the loop ends only when it reaches AILength.
            while (LICounter < (UInt32)AILength)
            {
                m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref LICounter, LIFirstBurst);
                m_DataSink.IncreaseNumberOfProcessedBursts(1);

                LIFirstBurst = false;

                for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    LIChannelInfo = m_DataSink.ChannelInfos[i];
                    if (LIChannelInfo.VirtualChannel > 0)
                    {
                        //virtual channel do not have any values
                        continue;
                    }
                    switch (LIChannelInfo.Type)
                    {
                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_TTL:
                            // BufferValue takes its argument by reference, so the converted value
                            // is first held in a local.
                            int LIttlValue = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                            m_ChannelMap.m_TTLChannelTarget.BufferValue(ref LIttlValue);
                            break;

                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_AD:

                            //ignoring the channel list number, adressing the channels directly
                            //changes will be needed when doing basemap of the channels
                            int LIListNumber = LIChannelInfo.MeasurementChannelListNumber;
                            if (m_ChannelMap.m_AD_Raw.ContainsKey(LIListNumber))
                            {
                                int LIADValue = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                m_ChannelMap.m_AD_Raw[LIListNumber].BufferValue(ref LIADValue);
                            }

                            if (m_ChannelMap.m_AD_Scaled.ContainsKey(LIListNumber))
                            {
                                LICalibrated = false;
                                LIScaled = MAIDataSink.ConvertToDouble(LIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out LICalibrated);

                                m_ChannelMap.m_AD_Scaled[LIListNumber].BufferValue(ref LIScaled);
                            }
                            break;
                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT:
                        case (int)MAIeMultiFunctionIOChannelType.dMAI_MFIO_TYPE_CT64:

                            //ignoring the channel list number, adressing the channels directly
                            //changes will be needed when doing basemap of the channels
                            LIListNumber = LIChannelInfo.MeasurementChannelListNumber;
                            if (m_ChannelMap.m_CT_Raw.ContainsKey(LIListNumber))
                            {
                                int LICTValue = (int)MAIDataSink.ConvertToRAW(LIChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                m_ChannelMap.m_CT_Raw[LIListNumber].BufferValue(ref LICTValue);
                            }

                            if (m_ChannelMap.m_CT_Scaled.ContainsKey(LIListNumber))
                            {
                                LICalibrated = false;
                                LIScaled = MAIDataSink.ConvertToDouble(LIChannelInfo, m_iADCScalingType, m_bIsDSPCard, out LICalibrated);

                                m_ChannelMap.m_CT_Scaled[LIListNumber].BufferValue(ref LIScaled);
                            }
                            break;
                    }
                }

                // Checked after every burst, so a flush happens as soon as the level passes 50000
                // rather than only at the end of a block.
                if (m_ChannelMap.GetBufferlevel() > 50000)
                {
                    m_ChannelMap.AppendAllBufferedValues();
                }

                // The files in the insert list are written once per measurement, after the first
                // burst is buffered and any flush is done. Only Init resets the flag.
                if (!m_bFirstBurstWritten)
                {
                    foreach (NI_DDCFile j in m_ChannelMap.m_InsertDataTargetsContainerList)
                    {
                        LIFiletoFlush = j;
                        LIFiletoFlush.Write();
                        LIFiletoFlush.GetPropertyValue("Starttime");
                    }
                    m_bFirstBurstWritten = true;
                }
            }
        }

        /// <summary>
        /// Holds nothing to release here; an auto-created file is closed in Deinit.
        /// </summary>
        protected virtual void Dispose(bool AIDisposing)
        {
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
