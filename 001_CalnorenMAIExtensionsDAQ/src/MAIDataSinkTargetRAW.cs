/*
 * Records acquisition buffers unchanged through MMFWriter, with an XML sidecar at the base path
 * plus ".MAIRAW" that describes the stream. ConfigMeasure supplies the MAIDataSink. Init then
 * deletes earlier ".MAIRAW" and numbered ".MAI" files, writes the sidecar and opens the writer.
 * AppendData appends each buffer and counts its bursts, and Deinit closes the writer and adds a
 * BurstCount element to the sidecar. Static helpers read a recording back: ReadMetaData parses the
 * sidecar, FindDataFiles lists the numbered data files and ReadBurstFromFile fetches one burst,
 * while the Convert and CreateConverterThread overloads pass a recording to another
 * IDataSinkTarget.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;
using MemMappedFileIO;

namespace Calnoren.MAIExtensions.DAQ
{
    partial class MAIDataSinkTargetRAW : IDataSinkTarget
    {

        #region local attributes

        /// <summary>
        /// Base path. The sidecar is m_Path + ".MAIRAW", the writer is opened on this path with
        /// "MAI", and ClearPrevious searches for its ".MAI*" files.
        /// </summary>
        private string m_Path;
        /// <summary>
        /// Null before Init and after Deinit or disposal. AppendData ignores buffers while it is
        /// null.
        /// </summary>
        private MMFWriter m_mmfWriter;
        /// <summary>
        /// These two sizes are used only as arguments to the MMFWriter constructor in Init.
        /// </summary>
        private Int64 m_MaxRawFileSize;
        private Int64 m_RawFileSizeInc;

        // Attributes for Meta data
        private MAIDataSink m_myDataSink;
        /// <summary>
        /// Bytes per burst, taken from the data sink in Init. It divides each buffer length in
        /// AppendData and is stored in the sidecar.
        /// </summary>
        private UInt32 m_BurstSize;
        private Double m_dSampleRate;
        private DateTime m_StartTime;
        /// <summary>
        /// Stored in the sidecar under the TTLMagic element and read back by ReadMetaData into
        /// AONumOTTL.
        /// </summary>
        private UInt32 m_uiNumberOfTTLWordsToMerge;
        /// <summary>
        /// Combined into one CardType value. DSP wins if both flags are set, and neither flag gives
        /// FPGA.
        /// </summary>
        private Boolean m_bIsDspCard;
        private Boolean m_bIsAudioCard;
        



        // Write MetaDataXML
        private void WriteMetaData()
        {
            // Builds the sidecar in memory and saves it at the end, replacing any existing file.
            // BurstCount is not known yet, so Deinit adds it later.
            XmlDocument xmlDoc = null;
            XmlNode xmlMAINode = null;
            XmlNode xmlRootNode = null;
            XmlNode xmlChannelNode = null;

            System.Globalization.CultureInfo ciUS = null;
            // en-US formatting fixes the decimal point for doubles. ReadMetaData parses with the
            // same culture, so the values read back whatever the machine's culture is.
            ciUS = new System.Globalization.CultureInfo("en-US");

            xmlRootNode = null;
            xmlMAINode = null;
            xmlChannelNode = null;
            xmlDoc = new XmlDocument();
            xmlRootNode = xmlDoc.CreateElement("MAIDataSinkTargetRAW_Headerfile");
            xmlDoc.AppendChild(xmlRootNode);

            xmlMAINode = xmlDoc.CreateElement("NumOfChannels");
            xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos.Length);
            xmlRootNode.AppendChild(xmlMAINode);

            xmlMAINode = xmlDoc.CreateElement("BurstSize");
            xmlMAINode.InnerText = System.Convert.ToString(m_BurstSize);
            xmlRootNode.AppendChild(xmlMAINode);

            xmlMAINode = xmlDoc.CreateElement("SampleRate");
            xmlMAINode.InnerText = System.Convert.ToString(m_dSampleRate, ciUS);
            xmlRootNode.AppendChild(xmlMAINode);

            xmlMAINode = xmlDoc.CreateElement("StartTime");
            // Stored as ticks so ReadMetaData can rebuild the same DateTime value. The
            // DateTimeKind is not stored.
            xmlMAINode.InnerText = System.Convert.ToString(m_StartTime.Ticks);
            xmlRootNode.AppendChild(xmlMAINode);

            xmlMAINode = xmlDoc.CreateElement("TTLMagic");
            xmlMAINode.InnerText = System.Convert.ToString(m_uiNumberOfTTLWordsToMerge);
            xmlRootNode.AppendChild(xmlMAINode);

            xmlMAINode = xmlDoc.CreateElement("CardType");
            if (m_bIsDspCard)
            {
                xmlMAINode.InnerText = "DSP";
            }
            else if (m_bIsAudioCard)
            {
                xmlMAINode.InnerText = "Audio";
            }
            else 
            {
                xmlMAINode.InnerText = "FPGA";
            }
                
            xmlRootNode.AppendChild(xmlMAINode);

            // Every channel is written, virtual ones included, as elements named Channel0,
            // Channel1 and so on. ReadMetaData looks each one up by that name.
            for (Int32 i_ChannelNum = 0; i_ChannelNum < m_myDataSink.ChannelInfos.Length; i_ChannelNum++)
            {

                xmlChannelNode = xmlDoc.CreateElement("Channel" + i_ChannelNum);

                xmlMAINode = xmlDoc.CreateElement("Type");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Type);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("WordSizeInBytes");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].WordSizeInBytes);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("HardwareChannelNumber");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].HardwareChannelNumber);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("MeasurementChannelListNumber");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].MeasurementChannelListNumber);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("VirtualChannel");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].VirtualChannel);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("FParserOffset");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].FParserOffset);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("CounterMode");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].CounterMode);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("CounterResolution");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].CounterResolution);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("Gain");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Gain);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("Oversampling");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Oversampling);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("RealtimeGain");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].RealtimeGain, ciUS);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("ICPGain");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].ICPGain, ciUS);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("Polarity");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Polarity);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("UserScalingMode");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].UserScalingMode);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("UserScalingFactorA");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].UserScalingFactorA, ciUS);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("UserScalingFactorB");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].UserScalingFactorB, ciUS);
                xmlChannelNode.AppendChild(xmlMAINode);
  
                xmlMAINode = xmlDoc.CreateElement("Name");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Name);
                xmlChannelNode.AppendChild(xmlMAINode);

                xmlMAINode = xmlDoc.CreateElement("Unit");
                xmlMAINode.InnerText = System.Convert.ToString(m_myDataSink.ChannelInfos[i_ChannelNum].Unit);
                xmlChannelNode.AppendChild(xmlMAINode);

                
           


                xmlRootNode.AppendChild(xmlChannelNode);

            }

            xmlDoc.Save(m_Path + ".MAIRAW");
        }

        /// <summary>
        /// Returns one DataSinkChannelInfo per Channel&lt;n&gt; element and passes the header
        /// values out through the ref arguments.
        /// </summary>
        internal static DataSinkChannelInfo[] ReadMetaData(string AIFilename, ref UInt32 AOBurstSize, ref Double AOSampleRate, ref DateTime AOStartTime, ref UInt32 AONumOTTL, ref UInt64 AONumOBursts, ref Boolean AOIsDSP, ref Boolean AOIsAudio)
        {
            XmlDocument xmlDoc = null;
            XmlNodeList xmlMainNodeList = null;
            XmlNode xmlMAINode = null;
            DataSinkChannelInfo[] returnvalue = null;

            System.Globalization.CultureInfo ciUS = null;
            ciUS = new System.Globalization.CultureInfo("en-US");

            xmlMAINode = null;
            xmlMainNodeList = null;
            returnvalue = null;

            xmlDoc = new XmlDocument();

            // Each header element is read as the first match by tag name. A missing element gives
            // a null node and so a NullReferenceException, and BurstCount exists only after Deinit
            // has run.
            xmlDoc.Load(AIFilename + ".MAIRAW");

            UInt32 l_NumOfChannels = 0;

            xmlMainNodeList = xmlDoc.GetElementsByTagName("NumOfChannels");
            // A failed TryParse sets its out value to zero, so malformed integers become zero
            // rather than throwing.
            UInt32.TryParse(xmlMainNodeList[0].InnerText, out l_NumOfChannels);

            xmlMainNodeList = xmlDoc.GetElementsByTagName("BurstSize");
            UInt32.TryParse(xmlMainNodeList[0].InnerText, out AOBurstSize);

            xmlMainNodeList = xmlDoc.GetElementsByTagName("SampleRate");
            AOSampleRate = System.Convert.ToDouble(xmlMainNodeList[0].InnerText, ciUS);

            xmlMainNodeList = xmlDoc.GetElementsByTagName("StartTime");
            Int64 l_StartTicks = 0;
            // If the ticks cannot be parsed, the caller's AOStartTime is left unchanged.
            if (Int64.TryParse(xmlMainNodeList[0].InnerText, out l_StartTicks))
            {
                DateTime TempDate = new DateTime(l_StartTicks);
                AOStartTime = TempDate;
            }
            
            xmlMainNodeList = xmlDoc.GetElementsByTagName("TTLMagic");
            UInt32.TryParse(xmlMainNodeList[0].InnerText, out AONumOTTL);

            xmlMainNodeList = xmlDoc.GetElementsByTagName("CardType");
            // Any CardType other than DSP or Audio gives false for both flags, which is how
            // WriteMetaData encodes FPGA.
            AOIsDSP = xmlMainNodeList[0].InnerText.Equals("DSP");
            AOIsAudio = xmlMainNodeList[0].InnerText.Equals("Audio");

            xmlMainNodeList = xmlDoc.GetElementsByTagName("BurstCount");
            UInt64.TryParse(xmlMainNodeList[0].InnerText, out AONumOBursts);

            // Elements are filled field by field in place without being constructed. A field whose
            // child element is missing is not assigned here.
            returnvalue = new DataSinkChannelInfo[l_NumOfChannels];

            Int32 i;

            XmlNode xmlChannelNode = null;

            Int32 j;

            for (i = 0; i < returnvalue.Length; i++)
            {
                xmlMainNodeList = xmlDoc.GetElementsByTagName("Channel" + i);
                // Child elements are matched by name, so their order does not matter and unknown
                // names are ignored.
                for (j = 0; j < xmlMainNodeList[0].ChildNodes.Count; j++)
                {
                    xmlChannelNode = xmlMainNodeList[0].ChildNodes[j];
                    if (xmlChannelNode.Name == "Type") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].Type);
                    if (xmlChannelNode.Name == "WordSizeInBytes") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].WordSizeInBytes);
                    if (xmlChannelNode.Name == "HardwareChannelNumber") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].HardwareChannelNumber);
                    if (xmlChannelNode.Name == "MeasurementChannelListNumber") Int32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].MeasurementChannelListNumber);
                    if (xmlChannelNode.Name == "VirtualChannel") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].VirtualChannel);
                    if (xmlChannelNode.Name == "FParserOffset") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].FParserOffset);
                    if (xmlChannelNode.Name == "CounterMode") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].CounterMode);
                    if (xmlChannelNode.Name == "CounterResolution") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].CounterResolution);
                    if (xmlChannelNode.Name == "Gain") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].Gain);
                    if (xmlChannelNode.Name == "Oversampling") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].Oversampling);
                    if (xmlChannelNode.Name == "Gain") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].Gain);
                    if (xmlChannelNode.Name == "Polarity") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].Polarity);
                    if (xmlChannelNode.Name == "UserScalingMode") UInt32.TryParse(xmlChannelNode.InnerText, out returnvalue[i].UserScalingMode);

                    if (xmlChannelNode.Name == "Name") returnvalue[i].Name = xmlChannelNode.InnerText;
                    if (xmlChannelNode.Name == "Unit") returnvalue[i].Unit = xmlChannelNode.InnerText;

                    if (xmlChannelNode.Name == "UserScalingFactorA") returnvalue[i].UserScalingFactorA = System.Convert.ToDouble(xmlChannelNode.InnerText, ciUS);
                    if (xmlChannelNode.Name == "UserScalingFactorB") returnvalue[i].UserScalingFactorB = System.Convert.ToDouble(xmlChannelNode.InnerText, ciUS);

                    if (xmlChannelNode.Name == "RealtimeGain") returnvalue[i].RealtimeGain = System.Convert.ToDouble(xmlChannelNode.InnerText, ciUS);
                    // ICPGain is parsed as a double and cast to UInt32, which truncates, so "2.7"
                    // reads as 2.
                    if (xmlChannelNode.Name == "ICPGain") returnvalue[i].ICPGain = (UInt32)System.Convert.ToDouble(xmlChannelNode.InnerText, ciUS);

                }

            }

            return returnvalue;
        }



        // Read Burst from file

        internal static Byte[] ReadBurstFromFile(string AIFilename, UInt32 AIBurstSize, UInt64 AIBurstNumber)
        {

            Byte[] returnvalue;

            // File.Open with FileMode.Open throws if the file does not exist. Disposing the reader
            // in the finally block also closes the stream.
            System.IO.BinaryReader reader = new BinaryReader(File.Open(AIFilename, FileMode.Open));
            try 
            {
                // The offset treats bursts as fixed-size and consecutive, so burst n starts at n
                // times the burst size; burst 3 of 4096 bytes starts at 12288. Both factors are
                // widened to Int64 before multiplying.
                reader.BaseStream.Position = (Int64)AIBurstNumber * (Int64)AIBurstSize;

                returnvalue = GetNextBytes(reader, AIBurstSize);
            } 
            finally 
            {
                ((IDisposable)reader).Dispose();
            }

            return returnvalue;
        }

        internal static Byte[] GetNextBytes(System.IO.BinaryReader AIFile, UInt32 AISize) 
        {
            // BinaryReader.ReadBytes returns fewer bytes, possibly none, when the stream ends
            // early, so the array can be shorter than AISize near the end of the file.
            Byte[] returnvalue = AIFile.ReadBytes((Int32)AISize);
            
            return returnvalue;
        }

        /// <summary>
        /// Maps each numbered data file path to its length in bytes. Returns null when nothing
        /// matches name.MAI*.
        /// </summary>
        internal static Dictionary<String, UInt64> FindDataFiles(String AIFilename)
        {
            String[] l_FoundFiles = null;
            String l_FileInfos = null;
            String l_Wildcard = null;
            Dictionary<String, UInt64> returnvalue = null;
            FileInfo l_FileInfo = null;

            l_FoundFiles = null;
            l_Wildcard = ".";
            // When the name has no directory part, the search runs in the current directory ".".
            if (String.IsNullOrEmpty(Path.GetDirectoryName(AIFilename)) == false)
            {
                l_Wildcard = Path.GetDirectoryName(AIFilename);
            }

            // The pattern also matches the ".MAIRAW" sidecar. That is why the loop below expects
            // one numbered file fewer than the number of matches.
            l_FoundFiles = Directory.GetFiles(l_Wildcard, Path.GetFileName(AIFilename) + ".MAI*");
            if (l_FoundFiles == null)
            {
                returnvalue = null;
            }
            else if (l_FoundFiles.Length == 0)
            {
                returnvalue = null;
            }
            else 
            {
                returnvalue = new Dictionary<string, UInt64>();

                // Example: with rec.MAIRAW, rec.MAI0 and rec.MAI1 present, Length is 3, so i takes
                // 0 and 1 and both data files are added. A gap in the numbering throws.
                for (int i = 0; i < l_FoundFiles.Length - 1; i++)
                {
                    // The expected path uses a backslash separator and is compared by exact string
                    // with the GetFiles results, which begin with the searched directory.
                    l_FileInfos = l_Wildcard + "\\" + Path.GetFileName(AIFilename) + ".MAI" + i;
                    Boolean l_BFileFound = false;
                    for (int j = 0; j < l_FoundFiles.Length; j++)
                    {
                        if (l_FoundFiles[j].Equals(l_FileInfos))
                        {
                            // we have found a specific file
                            l_FileInfo = new FileInfo(l_FileInfos);
                            returnvalue.Add(l_FileInfos, (UInt64)l_FileInfo.Length);
                            l_BFileFound = true;
                        }
                    }
                    if (l_BFileFound == false)
                    {
                        throw new Exception("RAW file missing");
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Deletes the sidecar and the numbered data files found for m_Path. Other files that match
        /// name.MAI* are kept.
        /// </summary>
        internal void ClearPrevious()
        {
            String[] l_FoundFiles = null;

            String l_FileIndex = null;
            String l_Wildcard = null;

            l_FoundFiles = null;
            l_Wildcard = ".";
            if (String.IsNullOrEmpty(Path.GetDirectoryName(m_Path)) == false)
            {
                l_Wildcard = Path.GetDirectoryName(m_Path);
            }

            l_FoundFiles = Directory.GetFiles(l_Wildcard, Path.GetFileName(m_Path) + ".MAI*");
            if (l_FoundFiles == null)
            { }
            else
            {
                if (l_FoundFiles.Length == 0)
                {
                    return;
                }

                for (int i = 0; i < l_FoundFiles.Length; i++)
                {
                    // Substring(4) drops ".MAI" from the extension. ".MAIRAW" leaves "RAW" and
                    // ".MAI7" leaves "7", and both are deleted; ".MAIX" leaves "X" and the file is
                    // kept.
                    l_FileIndex = Path.GetExtension(l_FoundFiles[i]).Substring(4);
                    UInt32 l_uiTemp = 0;
                    if ((l_FileIndex.Equals("RAW")) || (UInt32.TryParse(l_FileIndex, out l_uiTemp)))
                    {
                        File.Delete(l_FoundFiles[i]);
                    }
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Both limits are passed to MMFWriter in Init.
        /// </summary>
        public MAIDataSinkTargetRAW(String AIFIlename, Int64 AIMaximumFilesize, Int64 AIFilesizeIncrease)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = AIFilesizeIncrease;
        }
        /// <summary>
        /// The growth step defaults to the system allocation granularity reported by MMFWriter.
        /// </summary>
        public MAIDataSinkTargetRAW(String AIFIlename, Int64 AIMaximumFilesize)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }
        public MAIDataSinkTargetRAW(String AIFIlename)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            // Default maximum file size passed to MMFWriter when the caller gives none.
            m_MaxRawFileSize = 4000000000;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }
        #endregion



        #region Private methods

        /// <summary>
        /// Closes the writer, disposes it if it implements IDisposable and clears the field, so a
        /// second call does nothing. ReleaseUnmanagedResources performs the same steps.
        /// </summary>
        private void ReleaseManagedResources()
        {
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();

                if (m_mmfWriter as System.IDisposable != null)
                {
                    (m_mmfWriter as System.IDisposable).Dispose();
                }
                m_mmfWriter = null;
            }

         }
        private void ReleaseUnmanagedResources()
        {
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();

                if (m_mmfWriter as System.IDisposable != null)
                {
                    (m_mmfWriter as System.IDisposable).Dispose();
                }
                m_mmfWriter = null;
            }

         }

        #endregion

        #region Interface IDataSinkTarget methods

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_myDataSink = AIDataSink;
        }

        /// <summary>
        /// Does nothing until Init has opened the writer, and nothing after Deinit or disposal.
        /// </summary>
        public override unsafe void AppendData(Byte* AIData, Int32 AILength)
        {
            if (m_mmfWriter == null)
            {
                return;
            }
            else
            {
                IntPtr ip_ptr;
                UInt32 l_BytesLeft = 0;
                // The data sink receives the whole buffer once, with true as the last argument,
                // before the bytes are appended unchanged.
                m_myDataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_BytesLeft, true);
                ip_ptr = new IntPtr(AIData);
                m_mmfWriter.Append(ip_ptr, AILength);
                // Integer division counts only whole bursts; for example, a 10000-byte buffer with
                // 4096-byte bursts adds 2.
                m_myDataSink.IncreaseNumberOfProcessedBursts((UInt32)AILength / m_BurstSize);
            }
        }

        /// <summary>
        /// ConfigMeasure must run first, because the burst size and channel list come from the data
        /// sink.
        /// </summary>
        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, Boolean AIIsAudioCard)
        {
            m_dSampleRate = AISamplerate;
            m_StartTime = AIStarttime;
            m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDspCard = AIIsDSPCard;
            m_bIsAudioCard = AIIsAudioCard;

            m_BurstSize = m_myDataSink.GetRAWBurstSize();

            // Old files are removed before the new sidecar is written and the writer opened, so
            // the new files are not deleted along with them.
            ClearPrevious();

            WriteMetaData();


            
            // The writer exists from here until Deinit or disposal.
            m_mmfWriter = new MMFWriter(m_MaxRawFileSize, m_RawFileSizeInc);
            m_mmfWriter.Open(m_Path, "MAI", true);
        }

        /// <summary>
        /// Closes the writer. The finally block then runs even if closing throws: it reloads the
        /// sidecar and appends BurstCount to its first child node, and ReadMetaData needs that
        /// element.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            XmlDocument l_xmlDoc = null;
            XmlNode l_TemFass = null;

            try 
            {
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();

                    if (m_mmfWriter as System.IDisposable != null)
                    {
                        (m_mmfWriter as System.IDisposable).Dispose();
                    }
                    m_mmfWriter = null;
                }
            }
            finally 
            {
                // Write Header with number of bursts

                l_xmlDoc = new XmlDocument();
                l_xmlDoc.Load(m_Path + ".MAIRAW");

                l_TemFass = l_xmlDoc.CreateElement("BurstCount");
                l_TemFass.InnerText = System.Convert.ToString(AIBurstsRecorded);
                l_xmlDoc.ChildNodes[0].AppendChild(l_TemFass);

                l_xmlDoc.Save(m_Path + ".MAIRAW");
            }
        }

        #endregion

        #region Public methods Converter

        /// <summary>
        /// Converts from the given start burst by passing 0 as the end burst to the four-argument
        /// overload.
        /// </summary>
        public static void Convert(IDataSinkTarget AITargetSink, String AIFilename, UInt64 AIStartBurst)
        {
            Convert(AITargetSink, AIFilename, AIStartBurst, 0);
        }

        public static void Convert(IDataSinkTarget AITargetSink, String AIFilename)
        {
            Convert(AITargetSink, AIFilename, 0, 0);
        }

        /// <summary>
        /// Fills a MAIDataSinkTargetRAWConverterThread with the conversion arguments and creates
        /// its thread on ThreadMethod. The thread is not started here.
        /// </summary>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, String AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            MAIDataSinkTargetRAWConverterThread retVal = null;
            retVal = new MAIDataSinkTargetRAWConverterThread();
            retVal.m_EndBurst = AIEndBurst;
            retVal.m_StartBurst = AIStartBurst;
            retVal.m_TargetSink = AITargetSink;
            retVal.m_Filename = AIFilename;

            retVal.m_MyThread = new System.Threading.Thread(retVal.ThreadMethod);
            return retVal;
        }

        /// <summary>
        /// Omitted start and end bursts are passed as 0.
        /// </summary>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, String AIFilename, UInt64 AIStartBurst)
        {
            return CreateConverterThread(AITargetSink, AIFilename, AIStartBurst, 0);
        }

        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, String AIFilename)
        {
            return CreateConverterThread(AITargetSink, AIFilename, 0, 0);
        }


        #endregion

        #region Dispose

            /// <summary>
            /// With disposing true, ReleaseManagedResources runs; otherwise
            /// ReleaseUnmanagedResources runs. Both perform the same writer shutdown.
            /// </summary>
            new protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.

                // Dispose managed resources.
                ReleaseManagedResources();
            }
            // Release unmanaged resources. If disposing is false, 
            // only the following code is executed.
            else
            {
                ReleaseUnmanagedResources();
            }
        }

        public sealed override void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            Dispose(true);

            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
