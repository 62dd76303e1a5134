using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;

using System.IO;
using System.Threading;
using System.Xml;
using System.Globalization;
using MemMappedFileIO;

namespace Calnoren.MAIExtensions.DAQ
{
    internal partial class MAIDataSinkTargetRAW : IDataSinkTarget, IDisposable
    {
        #region Class_internals
        private String            m_Path;
        private MMFWriter         m_mmfWriter;
        private Int64             m_MaxRawFileSize;
        private Int64             m_RawFileSizeInc;

        private MAIDataSink       m_myDataSink = null;

        private uint              m_BurstSize;
        private double            m_dSampleRate;
        private System.DateTime   m_StartTime;
        private uint              m_uiNumberOfTTLWordsToMerge;
        private bool              m_bIsDSPCard;
        private int               m_iADCScalingType;

        /// <summary>
        /// writes the file header file with all channel informations etc. *.MAIRAW
        /// </summary>
        private void WriteMetaData()
        {
            XmlDocument myXml = new XmlDocument();
            CultureInfo culture = new CultureInfo("en-US");
            
            XmlNode MainNode = myXml.CreateElement("MAIDataSinkTargetRAW_Headerfile");
            myXml.AppendChild(MainNode);
            
            XmlNode NumOfChannelsNode = myXml.CreateElement("NumOfChannels");
            NumOfChannelsNode.InnerText = System.Convert.ToString(this.m_myDataSink.ChannelInfos.Length);
            MainNode.AppendChild(NumOfChannelsNode);

            XmlNode BurstSizeNode = myXml.CreateElement("BurstSize");
            BurstSizeNode.InnerText = System.Convert.ToString(this.m_BurstSize);
            MainNode.AppendChild(BurstSizeNode);

            XmlNode SampleRateNode = myXml.CreateElement("SampleRate");
            SampleRateNode.InnerText = System.Convert.ToString(this.m_dSampleRate, culture);
            MainNode.AppendChild(SampleRateNode);

            XmlNode StarTimeNode = myXml.CreateElement("StartTime");
            // The start time is stored as raw DateTime ticks, and ReadMetaData rebuilds it with
            // new DateTime(ticks).
            StarTimeNode.InnerText = System.Convert.ToString(this.m_StartTime.Ticks);
            MainNode.AppendChild(StarTimeNode);

            XmlNode TTLtoMergeNode = myXml.CreateElement("TTLMagic");
            TTLtoMergeNode.InnerText = System.Convert.ToString(this.m_uiNumberOfTTLWordsToMerge);
            MainNode.AppendChild(TTLtoMergeNode);

            XmlNode BoardTypeNode = myXml.CreateElement("CardType");
            if (this.m_bIsDSPCard)
            {
                BoardTypeNode.InnerText = "DSP";
            }
            else
            {
                int at = this.m_iADCScalingType;
                // The ADC scaling type is stored as a suffix, for example "FPGA_2", which
                // ReadMetaData turns back into 2.
                BoardTypeNode.InnerText = "FPGA_" + at.ToString();
            }
            MainNode.AppendChild(BoardTypeNode);

            for (int i = 0; i < this.m_myDataSink.ChannelInfos.Length; i++)
            {
                DataSinkChannelInfo channel = this.m_myDataSink.ChannelInfos[i];
                int at = i;
                // Channel elements are numbered from 0, and ReadMetaData looks them up by this
                // exact name.
                XmlNode ChannelNode = myXml.CreateElement("Channel" + at.ToString());

                XmlNode TypeNode = myXml.CreateElement("Type");
                TypeNode.InnerText = System.Convert.ToString(channel.Type);
                ChannelNode.AppendChild(TypeNode);

                XmlNode WordSizeInBytesNode = myXml.CreateElement("WordSizeInBytes");
                WordSizeInBytesNode.InnerText = System.Convert.ToString(channel.WordSizeInBytes);
                ChannelNode.AppendChild(WordSizeInBytesNode);

                XmlNode HardwareChannelNumberNode = myXml.CreateElement("HardwareChannelNumber");
                HardwareChannelNumberNode.InnerText = System.Convert.ToString(channel.HardwareChannelNumber);
                ChannelNode.AppendChild(HardwareChannelNumberNode);

                XmlNode MeasurementChannelListNumberNode = myXml.CreateElement("MeasurementChannelListNumber");
                MeasurementChannelListNumberNode.InnerText = System.Convert.ToString(channel.MeasurementChannelListNumber);
                ChannelNode.AppendChild(MeasurementChannelListNumberNode);

                XmlNode VirtualChannelNode = myXml.CreateElement("VirtualChannel");
                VirtualChannelNode.InnerText = System.Convert.ToString(channel.VirtualChannel);
                ChannelNode.AppendChild(VirtualChannelNode);

                XmlNode FParserOffsetNode = myXml.CreateElement("FParserOffset");
                FParserOffsetNode.InnerText = System.Convert.ToString(channel.FParserOffset);
                ChannelNode.AppendChild(FParserOffsetNode);

                XmlNode CounterModeNode = myXml.CreateElement("CounterMode");
                CounterModeNode.InnerText = System.Convert.ToString(channel.CounterMode);
                ChannelNode.AppendChild(CounterModeNode);

                XmlNode CounterResolutionNode = myXml.CreateElement("CounterResolution");
                CounterResolutionNode.InnerText = System.Convert.ToString(channel.CounterResolution);
                ChannelNode.AppendChild(CounterResolutionNode);

                XmlNode GainNode = myXml.CreateElement("Gain");
                GainNode.InnerText = System.Convert.ToString(channel.Gain);
                ChannelNode.AppendChild(GainNode);

                XmlNode OversamplingNode = myXml.CreateElement("Oversampling");
                OversamplingNode.InnerText = System.Convert.ToString(channel.Oversampling);
                ChannelNode.AppendChild(OversamplingNode);

                XmlNode RealtimeGainNode = myXml.CreateElement("RealtimeGain");
                RealtimeGainNode.InnerText = System.Convert.ToString(channel.RealtimeGain, culture);
                ChannelNode.AppendChild(RealtimeGainNode);

                XmlNode ICPGainNode = myXml.CreateElement("ICPGain");
                ICPGainNode.InnerText = System.Convert.ToString(channel.ICPGain, culture);
                ChannelNode.AppendChild(ICPGainNode);

                XmlNode PolarityNode = myXml.CreateElement("Polarity");
                PolarityNode.InnerText = System.Convert.ToString(channel.Polarity);
                ChannelNode.AppendChild(PolarityNode);

                XmlNode userScalingModeNode = myXml.CreateElement("UserScalingMode");
                userScalingModeNode.InnerText = System.Convert.ToString(channel.UserScalingMode);
                ChannelNode.AppendChild(userScalingModeNode);

                XmlNode userScalingFactoyANode = myXml.CreateElement("UserScalingFactorA");
                userScalingFactoyANode.InnerText = System.Convert.ToString(channel.UserScalingFactorA, culture);
                ChannelNode.AppendChild(userScalingFactoyANode);

                XmlNode userScalingFactoyBNode = myXml.CreateElement("UserScalingFactorB");
                userScalingFactoyBNode.InnerText = System.Convert.ToString(channel.UserScalingFactorB, culture);
                ChannelNode.AppendChild(userScalingFactoyBNode);



                XmlNode NameNode = myXml.CreateElement("Name");
                NameNode.InnerText = System.Convert.ToString(channel.Name);
                ChannelNode.AppendChild(NameNode);

                XmlNode UnitNode = myXml.CreateElement("Unit");
                UnitNode.InnerText = System.Convert.ToString(channel.Unit);
                ChannelNode.AppendChild(UnitNode);

                MainNode.AppendChild(ChannelNode);
            }

            myXml.Save(this.m_Path + ".MAIRAW");
        }


        /// <summary>
        /// Does exactly what the function name implies.
        /// </summary>
        /// <returns>DataSinkChannelInfo[]</returns>
        /// <param name="AIFilename">input .MAIRAW</param>
        /// <param name="AOBurstSize">Output BurstSIze</param>
        /// <param name="AOSampleRate">Outout SampleRate</param>
        /// <param name="AOStartTime">Output StartTime</param>
        /// <param name="AONumOTTL">Output Number of TTL Channels</param>
        /// <param name="AONumOBursts">Output Number of Bursts</param>
        /// <param name="AOIsDSP">Output was DSPCard?</param>
        /// <param name="AOADType">Output ADC Gainscheme</param>
        internal static DataSinkChannelInfo[] ReadMetaData(string AIFilename, ref uint AOBurstSize, ref double AOSampleRate, ref System.DateTime AOStartTime, ref uint AONumOTTL , ref ulong AONumOBursts , ref bool AOIsDSP , ref int AOADType)
        {



            XmlDocument myXml = new XmlDocument();
            myXml.Load(AIFilename + ".MAIRAW");
            CultureInfo culture = new CultureInfo("en-US");

            uint NumOfChannels = 0;
            UInt32.TryParse(myXml.GetElementsByTagName("NumOfChannels")[0].InnerText, out NumOfChannels);
            bool foo = UInt32.TryParse(myXml.GetElementsByTagName("BurstSize")[0].InnerText, out AOBurstSize);

            XmlNodeList SampleRateNode = myXml.GetElementsByTagName("SampleRate");
            AOSampleRate = System.Convert.ToDouble( SampleRateNode[0].InnerText, culture);
            XmlNodeList StartTimeNode = myXml.GetElementsByTagName("StartTime");
            Int64 StartTime = 0;
            if (Int64.TryParse(StartTimeNode[0].InnerText, out StartTime))
            {
                System.DateTime dtStartime = new System.DateTime(StartTime);
                AOStartTime = dtStartime;
            }
            UInt32.TryParse(myXml.GetElementsByTagName("TTLMagic")[0].InnerText, out AONumOTTL);

            XmlNodeList BoardTypeNode = myXml.GetElementsByTagName("CardType");
            AOIsDSP = BoardTypeNode[0].InnerText.Equals("DSP");
            AOADType = 0;
            if (BoardTypeNode[0].InnerText.StartsWith("FPGA"))
            {
                // Parses the text after "FPGA_"; a non-numeric suffix throws FormatException.
                AOADType = System.Convert.ToInt32(BoardTypeNode[0].InnerText.Replace("FPGA_",""));
            }

            XmlNodeList BurstCount = myXml.GetElementsByTagName("BurstCount");
            UInt64.TryParse(BurstCount[0].InnerText, out AONumOBursts);

            DataSinkChannelInfo[] foundChannels = new DataSinkChannelInfo[NumOfChannels];

            for(int i = 0; i < foundChannels.Length; i ++)
            {
                int j = i;
                XmlNodeList ChannelNodes = myXml.GetElementsByTagName("Channel" + j.ToString());
                // Only the first element with each channel's name is read. Unknown child names are
                // skipped, and fields that fail to parse are left at 0.
                for (int k = 0; k < ChannelNodes[0].ChildNodes.Count; k++)
                {
                    XmlNode PropertyNode = ChannelNodes[0].ChildNodes[k];
                    if (PropertyNode.Name == "Type")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].Type);
                    }
                    if (PropertyNode.Name == "WordSizeInBytes")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].WordSizeInBytes);
                    }
                    if (PropertyNode.Name == "HardwareChannelNumber")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].HardwareChannelNumber);
                    }
                    if (PropertyNode.Name == "MeasurementChannelListNumber")
                    {
                        int.TryParse(PropertyNode.InnerText, out foundChannels[i].MeasurementChannelListNumber);
                    }
                    if (PropertyNode.Name == "VirtualChannel")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].VirtualChannel);
                    }
                    if (PropertyNode.Name == "FParserOffset")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].FParserOffset);
                    }
                    if (PropertyNode.Name == "CounterMode")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].CounterMode);
                    }
                    if (PropertyNode.Name == "CounterResolution")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].CounterResolution);
                    }
                    if (PropertyNode.Name == "Gain")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].Gain);
                    }
                    if (PropertyNode.Name == "Oversampling")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].Oversampling);
                    }
                    if (PropertyNode.Name == "Gain")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].Gain);
                    }
                    if (PropertyNode.Name == "Polarity")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].Polarity);
                    }
                    if (PropertyNode.Name == "UserScalingMode")
                    {
                        uint.TryParse(PropertyNode.InnerText, out foundChannels[i].UserScalingMode);
                    }
                    
                    if (PropertyNode.Name == "Name")
                    {
                        foundChannels[i].Name = PropertyNode.InnerText;
                    }
                    if (PropertyNode.Name == "Unit")
                    {
                        foundChannels[i].Unit = PropertyNode.InnerText;
                    }
                    if (PropertyNode.Name == "UserScalingFactorA")
                    {
                        foundChannels[i].UserScalingFactorA = System.Convert.ToDouble(PropertyNode.InnerText, culture);
                    }
                    if (PropertyNode.Name == "UserScalingFactorB")
                    {
                        foundChannels[i].UserScalingFactorB = System.Convert.ToDouble(PropertyNode.InnerText, culture);
                    }
                    if (PropertyNode.Name == "RealtimeGain")
                    {
                        foundChannels[i].RealtimeGain = System.Convert.ToDouble(PropertyNode.InnerText, culture);
                    }
                    if (PropertyNode.Name == "ICPGain")
                    {
                        foundChannels[i].ICPGain = System.Convert.ToDouble(PropertyNode.InnerText, culture);
                    }
                }
            }

            return foundChannels;

        }
        /// <summary>
        /// reads a data burst from the data file
        /// </summary>
        /// <param name="AIFilename">Data file to read</param>
        /// <param name="AIBurstSize">Size of one burst</param>
        /// <param name="AIBurstNumber">byte position in the file to read from (see below)</param>
        internal static Byte[] ReadBurstFromFile( String AIFilename, UInt32 AIBurstSize,UInt64 AIBurstNumber)
        {
            BinaryReader MyStream = null;
            Byte[] BytesRead;
            

            using (BinaryReader bB = new BinaryReader(File.Open(AIFilename, FileMode.Open)))
            {
                MyStream = bB;
                // The burst number is used directly as the byte position in the file, so callers
                // must pass a byte offset, not a burst index.
                MyStream.BaseStream.Position = (Int64) AIBurstNumber;
                BytesRead = GetNextBytes(MyStream, AIBurstSize);
            }
            MyStream.Close();

            return BytesRead;
        }
        /// <summary>
        /// simple binary reader of one data burst
        /// </summary>
        internal static Byte[] GetNextBytes(BinaryReader AIFile, UInt32 AISize)
       {
           // ReadBytes returns fewer bytes than requested near the end of the file, and an empty
           // array at the end.
           return AIFile.ReadBytes((int)AISize);   
       }
        /// <summary>
        /// searches the data files and returns the dictionary of file names and sizes
        /// </summary>
        /// <param name="AIFilename">Filename of the rated file x. used f0r searching x.MAI0 - n</param>
        internal  static Dictionary<String,UInt64> FindDataFiles(String AIFilename)
        {
            String[] Filenames;
            String CurrentFile;
          
            String Path = ".";
            if (!string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(AIFilename)))
            {
                Path = System.IO.Path.GetDirectoryName(AIFilename);
            }
            // The pattern ".MAI*" also matches the ".MAIRAW" header, which is why the loop below
            // runs one time fewer than the number of matches.
            Filenames = Directory.GetFiles(Path, System.IO.Path.GetFileName(AIFilename) + ".MAI*");

            if (Filenames == null) return null;
            if (Filenames.Length == 0)
            {
                return null; 
            }

            Dictionary<String, UInt64> FoundFiles = new Dictionary<string, UInt64>();
            for (int n = 0; n < Filenames.Length-1; n++)
            {
                int i = n;

                // Chunk names must run .MAI0, .MAI1 and so on with no gaps, and the path is built
                // the way GetFiles returns it. A missing number throws.
                CurrentFile = System.IO.Path.Combine(Path, System.IO.Path.GetFileName(AIFilename) + ".MAI" + i.ToString());
                bool found = false;
                for (int j = 0; j < Filenames.Length; j++)
                {
                    if (Filenames[j].Equals(CurrentFile))
                    {
                        FileInfo MyFileInfo = new FileInfo(CurrentFile);
                        FoundFiles.Add(CurrentFile, (UInt64)MyFileInfo.Length);
                        found = true;
                    }
                }
                if (!found) throw new System.Exception("RAW file missing");
            }
          
            return FoundFiles;
        }

        internal void ClearPrevious()
        {
            String Path = ".";
            if (!string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(this.m_Path)))
            {
                Path = System.IO.Path.GetDirectoryName(this.m_Path);
            }
            String[] Filenames = Directory.GetFiles(Path, System.IO.Path.GetFileName(this.m_Path) + ".MAI*");

            if (Filenames != null)
            {
                
                int l = Filenames.Length;
                if (l != 0)
                {
                    for (int i = 0; i < Filenames.Length; i++)
                    {
                        string ext = System.IO.Path.GetExtension(Filenames[i]);
                        // GetExtension includes the dot, so Substring(4) drops ".MAI". Only the
                        // RAW header and numbered chunks are deleted; other extensions are left
                        // alone.
                        ext = ext.Length > 4 ? ext.Substring(4) : string.Empty;
                        uint n = 0;
                        if (ext.Equals("RAW") || System.UInt32.TryParse(ext, out n))
                        {
                            System.IO.File.Delete(Filenames[i]);
                        }
                    }
                }
            }

        }

        #endregion 
        #region Public_Functions

        /// <summary>
        /// creates a data sink target for raw discriminator data
        /// </summary>
        /// <param name="AIFIlename">Must be a valid path to o filepath (e.g.: d:\Measurements\x or r:\\verystrange\name\but\ok\x, where "x" is the firstpart of the filenames )</param>
        /// <param name="AIMaximumFilesize">Splits the data into chunks of the specified size (in bytes)</param>
        /// <param name="AIFilesizeIncrease">Specifies the autogrowth (in Bytes)</param>
        public MAIDataSinkTargetRAW(String AIFIlename, Int64 AIMaximumFilesize, Int64 AIFilesizeIncrease)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = AIFilesizeIncrease;
        }
        /// <summary>
        /// creates a data sink target for raw discriminator data
        /// </summary>
        /// <param name="AIFIlename">FIlename of new Raw files</param>
        /// <param name="AIMaximumFilesize">Splits the data into chunks of the specified size (in bytes)</param>
        public MAIDataSinkTargetRAW(String AIFIlename, Int64 AIMaximumFilesize)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }
        /// <summary>
        /// creates a data sink target for raw discriminator data
        /// </summary>
        public MAIDataSinkTargetRAW(String AIFIlename)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            // Default chunk limit is 4,000,000,000 bytes, which is decimal and therefore slightly
            // under 4 GiB.
            m_MaxRawFileSize = 4000000000;//4GB
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }

        #endregion

        #region MAIDataSinkTarget_Interface

        /// <summary>
        /// This method is automatically called by the data sink immediately before enabling it. The data sink argument provides the object for accessing the buffer.
        /// </summary>
        /// <param name="AIDataSink"></param>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            this.m_myDataSink = AIDataSink;
        }
        /// <summary>
        /// This method is called when processed data is available (this is: not online within MAI). The buffer pointer is shared among sinks.
        /// </summary>
        /// <param name="AIData"></param>
        /// <param name="AILength"></param>
        public override unsafe void AppendData(byte* AIData, int AILength)
        {
           
            if (m_mmfWriter != null)
            {
                uint numberOfWordsProcessed = 0;
                // Data arriving before Init has no writer and is dropped. The burst count adds
                // AILength / m_BurstSize with integer division, so a partial burst is not counted.
                m_myDataSink.SetChannelPointers(AIData, (uint)AILength, ref numberOfWordsProcessed, true);
                IntPtr ptr = new IntPtr(AIData);
                m_mmfWriter.Append(ptr, AILength);
                this.m_myDataSink.IncreaseNumberOfProcessedBursts((uint)AILength / this.m_BurstSize);
            }
        }
        /// <summary>
        /// This method is invoked by MAI at the start of a run, allowing the sink to perform any required post-construction initialization.
        /// </summary>
        /// <param name="AIStarttime">the actual startttime of the measurement (async measurements have nonempty time ranges between enabling and starting. this time is most accurate.)</param>
        /// <param name="AISamplerate">The measured samplerate derived from the fifo timing. This must restore the measured timing so users/tools are able to calculate exact (analogous) data.</param>
        /// <param name="AINumberOfTTLChannelsTOMerge">This information is needed to merge the TTL words. MAI uses a apecial coding scheme to prevent the user from merging the gigantic full range of 64Bit based bitsets. For calculation of the Value the user needs to know how many (this value) channels are merged.</param>
        /// <param name="AIIsDSPCard">information needed for the autodetection of the gain for raw data support</param>
        /// <param name="AIADCScalingType">information needed for the autodetection of the gain for raw data support</param>
        public override void Init(System.DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)] bool AIIsDSPCard, int AIADCScalingType)
        {

            // ConfigMeasure must run first, because the burst size and channel information come
            // from m_myDataSink.
            this.m_dSampleRate = AISamplerate;
            this.m_StartTime = AIStarttime;
            this.m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            this.m_bIsDSPCard = AIIsDSPCard;
            this.m_iADCScalingType = AIADCScalingType;
            this.m_BurstSize = this.m_myDataSink.GetRAWBurstSize();
            // Old header and chunk files are deleted before the new header is written and the
            // writer reopens the files, so a run never mixes with a previous one.
            ClearPrevious();
            WriteMetaData();
            
            m_mmfWriter = new MMFWriter((Int64)m_MaxRawFileSize, (Int64)m_RawFileSizeInc);
            m_mmfWriter.Open(m_Path,"MAI",true);
        }
        /// <summary>
        /// This method is invoked by MAI when finishing a run or when disabling the specific data sink, allowing the one to perform any required cleanup activities. Furthermore this method provides the actual inforemation about the number of bursts written.
        /// </summary>
        /// <param name="AIBurstsRecorded"></param>
        public override void Deinit(ulong AIBurstsRecorded)
        {

            try
            {
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();
                    m_mmfWriter.Dispose();
                    m_mmfWriter = null;
                }
            }
            finally
            {

                // The BurstCount element is appended in finally, so it is written even if closing
                // the writer throws. Reading the header back requires that Init already wrote it.
                XmlDocument myXml = new XmlDocument();
                myXml.Load(m_Path + ".MAIRAW");
                XmlNode BurstCountNode = myXml.CreateElement("BurstCount");
                BurstCountNode.InnerText = System.Convert.ToString(AIBurstsRecorded);
                myXml.ChildNodes[0].AppendChild(BurstCountNode);
                
                myXml.Save(m_Path + ".MAIRAW");
            }
        }

        #endregion
        #region Extension from DAQTools_NET40_DLL

        /// <summary>
        /// static function to create the *.MAIRAW file from a given target sink. MAIDataSinkTargetRAW is most likely.
        /// </summary>
        /// <param name="AITargetSink"></param>
        /// <param name="AIFilename"></param>
        /// <param name="AIStartBurst"></param>
        public static void Convert(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, AIStartBurst,0);
        }
        /// <summary>
        /// static function to create the *.MAIRAW file from a given target sink. MAIDataSinkTargetRAW is most likely.
        /// </summary>
        /// <param name="AITargetSink"></param>
        /// <param name="AIFilename"></param>
        public static void Convert(IDataSinkTarget AITargetSink, string AIFilename)
        {
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, 0, 0);
        }
        /// <summary>
        /// static function to create a converter thread to create the *.MAIRAW file from a given target sink.
        /// </summary>
        /// <param name="AITargetSink"></param>
        /// <param name="AIFilename"></param>
        /// <param name="AIStartBurst">Startburst (usually 0)</param>
        /// <param name="AIEndBurst">Endburst (0 equals simply the last burst)</param>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            MAIDataSinkTargetRAWConverterThread myConvThread = new MAIDataSinkTargetRAWConverterThread();
                myConvThread.m_EndBurst = (AIEndBurst != 0) ? AIEndBurst : new MAIRAWDataReader(AIFilename).BurstCount;
                myConvThread.m_StartBurst = AIStartBurst;
                myConvThread.m_TargetSink = AITargetSink;
                myConvThread.m_Filename = AIFilename;
                myConvThread.m_MyThread = new System.Threading.Thread(myConvThread.ThreadMethod);


            return myConvThread;
        }

        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            return MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, AIStartBurst, 0);
        }
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThread(IDataSinkTarget AITargetSink, string AIFilename)
        {
            return MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, 0, 0);
        }
        #endregion
        #region Interface Disposal

        /// <summary>
        /// this kinda dtor is the one the ~Class will call
        /// </summary>
        /// <param name="AIDisposing"></param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool AIDisposing)
        {

            #region class finalizer
            // Both branches release the writer in the same way; the flag does not change what is
            // cleaned up.
            if (AIDisposing)
            {
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();
                    m_mmfWriter.Dispose();
                    m_mmfWriter = null;
                }
            }
            else
            {
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();
                    m_mmfWriter.Dispose();
                    m_mmfWriter = null;
                }
            }
            #endregion class finalizer
        }


        public sealed override void Dispose()    // sealed since no one else should change something here
        {
            Dispose(true);
            // Cleanup has already been done, so finalization is suppressed.
            System.GC.SuppressFinalize(this); // to avoid the finalizer call.
        }
        #endregion
    }
}
