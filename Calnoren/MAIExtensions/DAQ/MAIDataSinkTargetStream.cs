/*
 * Copies raw acquisition bursts unchanged to a data stream and, when a control stream is given,
 * frames each measurement with two UTF-16 XML documents on that control stream. At Init one
 * document records burst size, sample rate, start ticks, TTL word count, card type, ADC scaling
 * type and the settings of every channel; at Deinit a second document records the number of
 * bursts. ReadMetaData and ReadStopMeasure read these back by pulling bytes one at a time until
 * the closing root tag of the expected document appears, then parsing it. ConfigMeasure has to run
 * before Init and AppendData, which use the data sink it stores, and Init sets the burst size that
 * AppendData divides by.
 */
#region Using directives

using System;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Xml;


#endregion

namespace Calnoren.MAIExtensions.DAQ
{
    internal class MAIDataSinkTargetStream : IDataSinkTarget, IDisposable
    {
        #region private member variables
        /// <summary>
        /// Receives the raw burst bytes; when null, AppendData returns without doing anything.
        /// </summary>
        Stream          m_DataStream;
        /// <summary>
        /// When null, no XML is written at Init or Deinit.
        /// </summary>
        Stream          m_ControlStream;
        
        MAIDataSink     m_myDataSink;
        /// <summary>
        /// Bytes per raw burst, from GetRAWBurstSize at Init; stays 0 until Init runs.
        /// </summary>
        UInt32          m_BurstSize;
        double          m_dSampleRate;
        DateTime        m_StartTime;
        UInt32          m_uiNumberOfTTLWordsToMerge;
        bool            m_bIsDspCard;
        int             m_iADCScalingType;
        #endregion private member variables


        #region private member functions

        /// <summary>
        /// Builds the InitMeasure document: the global values first, then one ChannelN element per
        /// channel info. Doubles are written with the en-US culture, so the decimal separator is
        /// always a dot, matching the culture ReadMetaData parses with.
        /// </summary>
        void     WriteMetaData()
        {
            
            XmlDocument m_xmlDoc = new XmlDocument();
            XmlNode m_xmlRootElement = m_xmlDoc.CreateElement("MAIDataSinkTargetStream_InitMeasure");
            System.Globalization.CultureInfo l_ci = new System.Globalization.CultureInfo("en-US");

            m_xmlDoc.AppendChild(m_xmlRootElement);
            XmlNode l_xmlNode = m_xmlDoc.CreateElement("NumOfChannels");
            l_xmlNode.InnerText = Convert.ToString(m_myDataSink.ChannelInfos.Length);
            m_xmlRootElement.AppendChild(l_xmlNode);
            
            l_xmlNode = m_xmlDoc.CreateElement("BurstSize");
            l_xmlNode.InnerText = Convert.ToString(m_BurstSize);
            m_xmlRootElement.AppendChild(l_xmlNode);

            l_xmlNode = m_xmlDoc.CreateElement("SampleRate");
            l_xmlNode.InnerText = Convert.ToString(m_dSampleRate, l_ci);
            m_xmlRootElement.AppendChild(l_xmlNode);

            l_xmlNode = m_xmlDoc.CreateElement("StartTime");
            // Stored as raw ticks so the time round-trips exactly. The reader rebuilds it with new
            // DateTime(ticks), which drops the DateTimeKind.
            l_xmlNode.InnerText = Convert.ToString(m_StartTime.Ticks);
            m_xmlRootElement.AppendChild(l_xmlNode);

            // The element name is TTLMagic, but it holds the number of TTL words to merge;
            // ReadMetaData returns it as AONumOTTL.
            l_xmlNode = m_xmlDoc.CreateElement("TTLMagic");
            l_xmlNode.InnerText = Convert.ToString(m_uiNumberOfTTLWordsToMerge);
            m_xmlRootElement.AppendChild(l_xmlNode);

            l_xmlNode = m_xmlDoc.CreateElement("CardType");
            // Only DSP or FPGA is written here. The reader sets AOIsDSP only for DSP and AOIsAudio
            // only for Audio, so FPGA output reads back with both false.
            if (m_bIsDspCard == true)
            {
                l_xmlNode.InnerText = "DSP";
            }
            else
            {
                l_xmlNode.InnerText = "FPGA";
            }
            m_xmlRootElement.AppendChild(l_xmlNode);

            l_xmlNode = m_xmlDoc.CreateElement("ADCScalingType");
            l_xmlNode.InnerText = Convert.ToString(m_iADCScalingType);
            m_xmlRootElement.AppendChild(l_xmlNode);

            // Elements are named Channel0 to Channel(n-1). The reader looks them up by those names
            // for n taken from NumOfChannels, so the count and the numbering must agree.
            for (int i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
            {
                XmlNode l_xmlChileNode, l_xmlDataTypeNode, l_xmlWordSizeNode, l_xmlHardwareChannelNumberNode, l_xmlMeasurementChannelListNumberNode;
                XmlNode l_xmlFParserOffset, l_xmlCounterMode, l_xmlCounterResolution, l_xmlGain, l_xmlOversampling, l_xmlRealtimeGain, l_xmlIEPEGain, l_xmlVirtualChannel;
                XmlNode l_xmlPolarity, l_xmlUserScalingMode, l_xmlUserScalingFactorA, l_xmlUserScalingFactorB,l_xmlName,l_xmlUnit;

                DataSinkChannelInfo l_DSTChannelInfo = m_myDataSink.ChannelInfos[i];
                l_xmlChileNode = m_xmlDoc.CreateElement("Channel" + Convert.ToString(i));

                l_xmlDataTypeNode = m_xmlDoc.CreateElement("Type");
                l_xmlDataTypeNode.InnerText = Convert.ToString(l_DSTChannelInfo.Type);
                l_xmlChileNode.AppendChild(l_xmlDataTypeNode);

                l_xmlWordSizeNode = m_xmlDoc.CreateElement("WordSizeInBytes");
                l_xmlWordSizeNode.InnerText = Convert.ToString(l_DSTChannelInfo.WordSizeInBytes);
                l_xmlChileNode.AppendChild(l_xmlWordSizeNode);

                l_xmlHardwareChannelNumberNode = m_xmlDoc.CreateElement("HardwareChannelNumber");
                l_xmlHardwareChannelNumberNode.InnerText = Convert.ToString(l_DSTChannelInfo.HardwareChannelNumber);
                l_xmlChileNode.AppendChild(l_xmlHardwareChannelNumberNode);

                l_xmlMeasurementChannelListNumberNode = m_xmlDoc.CreateElement("MeasurementChannelListNumber");
                l_xmlMeasurementChannelListNumberNode.InnerText = Convert.ToString(l_DSTChannelInfo.MeasurementChannelListNumber);
                l_xmlChileNode.AppendChild(l_xmlMeasurementChannelListNumberNode);

                l_xmlVirtualChannel = m_xmlDoc.CreateElement("VirtualChannel");
                l_xmlVirtualChannel.InnerText = Convert.ToString(l_DSTChannelInfo.VirtualChannel);
                l_xmlChileNode.AppendChild(l_xmlVirtualChannel);

                l_xmlFParserOffset = m_xmlDoc.CreateElement("FParserOffset");
                l_xmlFParserOffset.InnerText = Convert.ToString(l_DSTChannelInfo.FParserOffset);
                l_xmlChileNode.AppendChild(l_xmlFParserOffset);

                l_xmlCounterMode = m_xmlDoc.CreateElement("CounterMode");
                l_xmlCounterMode.InnerText = Convert.ToString(l_DSTChannelInfo.CounterMode);
                l_xmlChileNode.AppendChild(l_xmlCounterMode);

                l_xmlCounterResolution = m_xmlDoc.CreateElement("CounterResolution");
                l_xmlCounterResolution.InnerText = Convert.ToString(l_DSTChannelInfo.CounterResolution);
                l_xmlChileNode.AppendChild(l_xmlCounterResolution);

                l_xmlGain = m_xmlDoc.CreateElement("Gain");
                l_xmlGain.InnerText = Convert.ToString(l_DSTChannelInfo.Gain);
                l_xmlChileNode.AppendChild(l_xmlGain);

                l_xmlOversampling = m_xmlDoc.CreateElement("Oversampling");
                l_xmlOversampling.InnerText = Convert.ToString(l_DSTChannelInfo.Oversampling);
                l_xmlChileNode.AppendChild(l_xmlOversampling);

                l_xmlRealtimeGain = m_xmlDoc.CreateElement("RealtimeGain");
                // RealtimeGain, ICPGain and the two user scaling factors are the doubles, so they
                // get the en-US culture; the integer fields use the default conversion.
                l_xmlRealtimeGain.InnerText = Convert.ToString(l_DSTChannelInfo.RealtimeGain, l_ci);
                l_xmlChileNode.AppendChild(l_xmlRealtimeGain);

                // The element is named ICPGain, the name ReadMetaData matches.
                l_xmlIEPEGain = m_xmlDoc.CreateElement("ICPGain");
                l_xmlIEPEGain.InnerText = Convert.ToString(l_DSTChannelInfo.ICPGain, l_ci);
                l_xmlChileNode.AppendChild(l_xmlIEPEGain);
                
                l_xmlPolarity = m_xmlDoc.CreateElement("Polarity");
                l_xmlPolarity.InnerText = Convert.ToString(l_DSTChannelInfo.Polarity);
                l_xmlChileNode.AppendChild(l_xmlPolarity);

                l_xmlUserScalingMode = m_xmlDoc.CreateElement("UserScalingMode");
                l_xmlUserScalingMode.InnerText = Convert.ToString(l_DSTChannelInfo.UserScalingMode);
                l_xmlChileNode.AppendChild(l_xmlUserScalingMode);

                l_xmlUserScalingFactorA = m_xmlDoc.CreateElement("UserScalingFactorA");
                l_xmlUserScalingFactorA.InnerText = Convert.ToString(l_DSTChannelInfo.UserScalingFactorA, l_ci);
                l_xmlChileNode.AppendChild(l_xmlUserScalingFactorA);

                l_xmlUserScalingFactorB = m_xmlDoc.CreateElement("UserScalingFactorB");
                l_xmlUserScalingFactorB.InnerText = Convert.ToString(l_DSTChannelInfo.UserScalingFactorB, l_ci);
                l_xmlChileNode.AppendChild(l_xmlUserScalingFactorB);

                // Name and Unit are free text. Setting InnerText escapes '<' and '>', so a name
                // can never put a closing root tag into the stream.
                l_xmlName = m_xmlDoc.CreateElement("Name");
                l_xmlName.InnerText = Convert.ToString(l_DSTChannelInfo.Name);
                l_xmlChileNode.AppendChild(l_xmlName);

                l_xmlUnit = m_xmlDoc.CreateElement("Unit");
                l_xmlUnit.InnerText = Convert.ToString(l_DSTChannelInfo.Unit);
                l_xmlChileNode.AppendChild(l_xmlUnit);

                
                m_xmlRootElement.AppendChild(l_xmlChileNode);
            }
            // Written as UTF-16 without byte order mark, the encoding the readers decode
            // (UnicodeEncoding).
            m_xmlDoc.Save(new XmlTextWriter(m_ControlStream, new UnicodeEncoding(false, false)));
        }

        /// <summary>
        /// Writes a second, separate document onto the same control stream right after the
        /// InitMeasure one. No separator is written, and readers tell the two apart only by their
        /// closing tags.
        /// </summary>
        void     WriteStopMeasure(UInt64 AIBurstCount)
        {
            XmlDocument m_xmlDoc = new XmlDocument();
            XmlNode m_xmlRootElement = m_xmlDoc.CreateElement("MAIDataSinkTargetStream_DeinitMeasure");
            System.Globalization.CultureInfo l_ci = new System.Globalization.CultureInfo("en-US");

            m_xmlDoc.AppendChild(m_xmlRootElement);
            XmlNode l_xmlNode = m_xmlDoc.CreateElement("NumberOfBursts");
            // The 64-bit count is written in full, and ReadStopMeasure parses it as UInt64.
            l_xmlNode.InnerText = Convert.ToString(AIBurstCount);
            m_xmlRootElement.AppendChild(l_xmlNode);
            

            m_xmlDoc.Save(new XmlTextWriter(m_ControlStream, new UnicodeEncoding(false, false)));
        }

        /// <summary>
        /// Both release methods are empty, so disposing leaves m_DataStream and m_ControlStream
        /// open.
        /// </summary>
        void     ReleaseManagedResources()
        {
        }

        void     ReleaseUnmanagedResources()
        {
        }
        #endregion priavte member functions

        #region internal member functions

        /// <summary>
        /// Reads from the stream's current position, one byte per step, and after each byte decodes
        /// the whole buffer as little-endian UTF-16 and tests its end, so cost grows with the
        /// square of the document length. Bytes after the closing tag stay unread, leaving the
        /// stream positioned for ReadStopMeasure. The ref outputs are filled from the parsed
        /// document, and one DataSinkChannelInfo is returned per ChannelN element.
        /// </summary>
        static  internal DataSinkChannelInfo[] ReadMetaData(Stream AIStream, ref UInt32 AOBurstSize, ref double AOSampleRate, ref DateTime AOStartTime, ref UInt32 AONumOTTL, ref bool AOIsDSP, ref bool AOIsAudio)
        {
            using (MemoryStream l_dataStream = new MemoryStream())
            {

                System.Globalization.CultureInfo l_ci = new System.Globalization.CultureInfo("en-US");

                // The loop ends at the closing tag; if the stream ends without it, an
                // EndOfStreamException is thrown.
                while(true)
                {
                    // Position and Length need a seekable stream. Reaching Length before the tag
                    // ends the read with EndOfStreamException, even if more data would come later.
                    if (AIStream.Position < AIStream.Length)
                    {
                        l_dataStream.WriteByte((byte)(AIStream.ReadByte()));
                    }
                    else
                    {
                        throw new EndOfStreamException();
                    }

                    byte[] l_Token = l_dataStream.ToArray();
                    // While the byte count is odd, the last character is incomplete, so the end
                    // tag can only match once a whole character has been read.
                    Char[] l_Chars = new Char[new UnicodeEncoding().GetCharCount(l_Token, 0, l_Token.Length)];

                    new UnicodeEncoding().GetDecoder().GetChars(l_Token, 0, l_Token.Length, l_Chars, 0);
                    string l_String = new string(l_Chars);

                    string l_EndTag = "MAIDataSinkTargetStream_InitMeasure";

                    // An ordinal suffix test. Because text content is escaped when written, this
                    // tag can only be the real end of the root element.
                    if (l_String.EndsWith("</" + l_EndTag + ">", StringComparison.Ordinal))
                    {
                        XmlDocument m_xmlDoc = new XmlDocument();
                        // With no resolver, Load fetches no external entities or DTDs.
                        m_xmlDoc.XmlResolver = null;
                        m_xmlDoc.Load(new StringReader(l_String));

                        UInt32 l_uiNumberOfChannels = 0;
                        // TryParse writes 0 on failure. A missing element makes [0] null, and
                        // reading InnerText then throws NullReferenceException.
                        UInt32.TryParse(m_xmlDoc.GetElementsByTagName("NumOfChannels")[0].InnerText, out l_uiNumberOfChannels);
                        // Being an out argument, AOBurstSize is overwritten even when parsing
                        // fails, to 0; the same holds for AONumOTTL below.
                        UInt32.TryParse(m_xmlDoc.GetElementsByTagName("BurstSize")[0].InnerText, out AOBurstSize);
                        
                        XmlNodeList l_SampleRateXmlList = m_xmlDoc.GetElementsByTagName("SampleRate");
                        // Unlike the TryParse fields, a malformed sample rate throws
                        // FormatException and the whole read fails.
                        AOSampleRate = Convert.ToDouble(l_SampleRateXmlList[0].InnerText, l_ci);
                        

                        XmlNodeList l_StartTimeList = m_xmlDoc.GetElementsByTagName("StartTime");
                        DateTime l_StartTimeAsDateTime;
                        Int64 l_iStartTimeInTicks = 0;
                        // The caller's AOStartTime stays unchanged when the ticks fail to parse.
                        if (Int64.TryParse(l_StartTimeList[0].InnerText, out l_iStartTimeInTicks))
                        {
                            l_StartTimeAsDateTime = new DateTime(l_iStartTimeInTicks);
                            AOStartTime = l_StartTimeAsDateTime;

                        }

                        UInt32.TryParse(m_xmlDoc.GetElementsByTagName("TTLMagic")[0].InnerText, out AONumOTTL);


                        XmlNodeList l_CardTypeList = m_xmlDoc.GetElementsByTagName("CardType");
                        // Both are exact, case-sensitive comparisons, so at most one of the two
                        // can be true.
                        AOIsDSP = l_CardTypeList[0].InnerText.Equals("DSP");
                        AOIsAudio = l_CardTypeList[0].InnerText.Equals("Audio");

                        // Fields are filled in place on the array elements. m_Channel is not part
                        // of the XML, so it stays at its default in the returned infos.
                        DataSinkChannelInfo[] l_ChannelInfosArray = new DataSinkChannelInfo[l_uiNumberOfChannels];

                        for (int i = 0; i < l_ChannelInfosArray.Length; i++)
                        {
                            XmlNodeList l_ChannelListItem;
                            l_ChannelListItem = m_xmlDoc.GetElementsByTagName("Channel" + Convert.ToString(i));

                            
                            // Children are matched by name in any order. Unknown names are
                            // ignored, and a field whose element is missing keeps its default.
                            for (int j = 0; j < l_ChannelListItem[0].ChildNodes.Count; j++)
                            {
                                XmlNode l_ChildNode = l_ChannelListItem[0].ChildNodes[j];
                                if (l_ChildNode.Name == "Type")
                                {
                                    // A non-numeric value leaves the field at 0, because TryParse
                                    // writes its out target on failure.
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].Type);
                                }
                                if (l_ChildNode.Name == "WordSizeInBytes")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].WordSizeInBytes);
                                }
                                if (l_ChildNode.Name == "HardwareChannelNumber")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].HardwareChannelNumber);
                                }
                                if (l_ChildNode.Name == "MeasurementChannelListNumber")
                                {
                                    // The one signed field, so negative list numbers round-trip.
                                    Int32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].MeasurementChannelListNumber);
                                }
                                if (l_ChildNode.Name == "VirtualChannel")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].VirtualChannel);
                                }

                                if (l_ChildNode.Name == "FParserOffset")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].FParserOffset);
                                }
                                
                                if (l_ChildNode.Name == "CounterMode")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].CounterMode);
                                }
                                if (l_ChildNode.Name == "CounterResolution")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].CounterResolution);
                                }
                                 
                                
                                if (l_ChildNode.Name == "Gain")
                                {
                                     UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].Gain);
                                }
                                 
                                if (l_ChildNode.Name == "Oversampling")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].Oversampling);
                                }
                                if (l_ChildNode.Name == "Gain")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].Gain);
                                }
                                if (l_ChildNode.Name == "Polarity")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].Polarity);
                                }                                 
                                
                                if (l_ChildNode.Name == "UserScalingMode")
                                {
                                    UInt32.TryParse(l_ChildNode.InnerText, out l_ChannelInfosArray[i].UserScalingMode);
                                }


                                // Taken as text without parsing; an empty element gives an empty
                                // string.
                                if (l_ChildNode.Name == "Name")
                                {
                                    l_ChannelInfosArray[i].Name = (l_ChildNode.InnerText);
                                }

                                if (l_ChildNode.Name == "Unit")
                                {
                                    l_ChannelInfosArray[i].Unit = (l_ChildNode.InnerText);
                                }


                                
                                if (l_ChildNode.Name == "UserScalingFactorA")
                                {
                                    // Parsed with the en-US culture the writer used; malformed
                                    // text throws FormatException.
                                    l_ChannelInfosArray[i].UserScalingFactorA = Convert.ToDouble(l_ChildNode.InnerText, l_ci);
                                }
                                if (l_ChildNode.Name == "UserScalingFactorB")
                                {
                                    l_ChannelInfosArray[i].UserScalingFactorB = Convert.ToDouble(l_ChildNode.InnerText, l_ci);
                                }

                                if (l_ChildNode.Name == "RealtimeGain")
                                {
                                    l_ChannelInfosArray[i].RealtimeGain = Convert.ToDouble(l_ChildNode.InnerText, l_ci);
                                }
                                if (l_ChildNode.Name == "ICPGain")
                                {
                                    l_ChannelInfosArray[i].ICPGain = Convert.ToDouble(l_ChildNode.InnerText, l_ci);
                                }
                                
                            }
                        }

                        return l_ChannelInfosArray;
                    }
                }
            }
        

        }

        
        /// <summary>
        /// Uses the same byte-by-byte scan as ReadMetaData, waiting for the DeinitMeasure end tag.
        /// It has to start after the InitMeasure document: if both were in the buffer, Load would
        /// see two root elements and throw.
        /// </summary>
        internal UInt64 ReadStopMeasure(Stream AIStream)
        {
            using (MemoryStream l_dataStream = new MemoryStream())
            {

                System.Globalization.CultureInfo l_ci = new System.Globalization.CultureInfo("en-US");

                while (true)
                {

                    if (AIStream.Position < AIStream.Length)
                    {
                        l_dataStream.WriteByte((byte)(AIStream.ReadByte()));
                    }
                    else
                    {
                        throw new EndOfStreamException();
                    }


                    byte[] l_Token = l_dataStream.ToArray();
                    Char[] l_Chars = new Char[new UnicodeEncoding().GetCharCount(l_Token, 0, l_Token.Length)];

                    new UnicodeEncoding().GetDecoder().GetChars(l_Token, 0, l_Token.Length, l_Chars, 0);
                    string l_String = new string(l_Chars);

                    string l_EndTag = "MAIDataSinkTargetStream_DeinitMeasure";
                    if (l_String.EndsWith("</" + l_EndTag + ">", StringComparison.Ordinal))
                    {
                        XmlDocument m_xmlDoc = new XmlDocument();
                        m_xmlDoc.XmlResolver = null;
                        m_xmlDoc.Load(new StringReader(l_String));

                        UInt64 l_ulNumberOfBursts = 0;
                        // A missing element throws, and an unparsable count returns 0.
                        UInt64.TryParse(m_xmlDoc.GetElementsByTagName("NumberOfBursts")[0].InnerText, out l_ulNumberOfBursts);
                        return l_ulNumberOfBursts;
                    }
                }
            }


        }


        #endregion internal member functions


        #region construction / destruction

        /// <summary>
        /// With a control stream, Init and Deinit also write the XML metadata.
        /// </summary>
        public MAIDataSinkTargetStream(Stream AIDataStream, Stream AIControlStream)
        {
            m_DataStream = AIDataStream;
            m_ControlStream = AIControlStream;

        }

        /// <summary>
        /// Data only; Init and Deinit write no metadata.
        /// </summary>
        public MAIDataSinkTargetStream(Stream AIDataStream)
        {
            m_DataStream = AIDataStream;
            m_ControlStream = null;

        }

         /// <summary>
         /// The finalizer takes the Dispose(false) path, which here releases nothing.
         /// </summary>
         ~MAIDataSinkTargetStream()
        {
            Dispose(false);
        }

        #endregion construction / destruction

        #region IDataSinkTarget members

        /// <summary>
        /// Must run before Init and AppendData, because both dereference m_myDataSink.
        /// </summary>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_myDataSink = AIDataSink;
        }

        /// <summary>
        /// Writes the bursts to the data stream exactly as received.
        /// </summary>
        public unsafe override void AppendData(byte* AIData, int AILength)
        {
            // Returning here also skips the burst count below, so no bursts are counted.
            if (m_DataStream == null)
            { return; }

            uint _uiNumberOfBytesScanned = 0;
            // The data sink is pointed at the new chunk, marked as new by the last argument; the
            // scanned byte count it returns is not used here.
            m_myDataSink.SetChannelPointers(AIData, (uint)AILength, ref _uiNumberOfBytesScanned, true);

            for (int i = 0; i < AILength; i++)
            {
                m_DataStream.WriteByte(*(AIData + i));
            }

            // Bursts are counted by integer division. For example, 1000 bytes at a burst size of
            // 64 count 15, and the remaining 40 bytes are not counted. With m_BurstSize still 0
            // because Init never ran, the division throws DivideByZeroException.
            m_myDataSink.IncreaseNumberOfProcessedBursts((uint)AILength / m_BurstSize);
        }

        /// <summary>
        /// Stores the settings, reads the raw burst size from the sink, then writes the InitMeasure
        /// document. ChannelInfos must already be filled at this point, because the metadata lists
        /// them.
        /// </summary>
        public override void Init(DateTime AIStarttime, double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)] bool AIIsDSPCard, Int32 AIADCScalingType)
        {
            m_dSampleRate = AISamplerate;
            m_StartTime = AIStarttime;
            m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDspCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;

            m_BurstSize = m_myDataSink.GetRAWBurstSize();

            if (m_ControlStream != null)
            {
                WriteMetaData();
            }
        }


        /// <summary>
        /// Only writes the stop document; the data stream is neither flushed nor closed here.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            if (m_ControlStream != null)
            {
                WriteStopMeasure(AIBurstsRecorded);
            }
        }
        #region IDisposable Member

        [HandleProcessCorruptedStateExceptions] 
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        } // Dispose()
        
        /// <summary>
        /// Sealed so that subclasses customise only Dispose(bool); it suppresses the finalizer, so
        /// cleanup runs once.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion IDataSinkTarget members

    }
}
