/*
 * Records raw measurement bytes to a data stream and describes the run as XML on an optional
 * control stream. The order of calls is ConfigMeasure, then Init, then AppendData for each buffer,
 * then Deinit. ConfigMeasure stores the sink. Init keeps the run settings, gets the raw burst size
 * from the sink and writes an InitMeasure document. AppendData passes each buffer to the sink,
 * copies it and counts the whole bursts. Deinit appends a DeinitMeasure document after the first
 * one. ReadMetaData and ReadStopMeasure parse those two documents back, in the same order, from a
 * stream positioned at them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// This class helps to write recorded data or control data to a Stream.
    /// </summary>
    internal class MAIDataSinkTargetStream : IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// Receives the raw burst bytes. When it is null, AppendData does nothing. This class never
        /// closes or disposes either stream, so their owner stays responsible for them.
        /// </summary>
        private System.IO.Stream m_DataStream;
        /// <summary>
        /// Receives the InitMeasure document at Init and then the DeinitMeasure document at Deinit.
        /// When it is null, both writes are skipped.
        /// </summary>
        private System.IO.Stream m_ControlStream;
        /// <summary>
        /// Set by ConfigMeasure. Init and AppendData dereference it, so ConfigMeasure has to run
        /// before them.
        /// </summary>
        private MAIDataSink m_myDataSink;
        /// <summary>
        /// Raw burst length in bytes, taken from the sink at Init. WriteMetaData stores it, and
        /// AppendData divides by it to count bursts.
        /// </summary>
        private uint m_BurstSize;
        /// <summary>
        /// These settings only hold the Init arguments until WriteMetaData serializes them.
        /// </summary>
        private double m_dSampleRate;
        private DateTime m_StartTime;
        private uint m_uiNumberOfTTLWordsToMerge;
        private bool m_bIsDspCard;
        private bool m_bIsAudioCard;

        /// <summary>
        /// This method writes meta data to the control stream.
        /// </summary>
        private void WriteMetaData()
        {
            XmlNode _xnChild = null;
            XmlDocument _xDoc = null;
            int i = 0;
            XmlNode _xnRoot = null;
            XmlNode _xnChannel = null;
            CultureInfo _ciCulture = null;

            // Doubles are formatted with en-US, so the decimal separator is always a point
            // whatever the thread culture. This matches the en-US parsing in ReadMetaData.
            // Integers use plain Convert.ToString.
            _ciCulture = new CultureInfo("en-US");

            _xDoc = new XmlDocument();

            // The root element name is also the end marker that ReadMetaData scans for, so a
            // change here needs the same change there.
            _xnRoot = _xDoc.CreateElement("MAIDataSinkTargetStream_InitMeasure");
            _xDoc.AppendChild(_xnRoot);

            _xnChild = _xDoc.CreateElement("NumOfChannels");
            _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos.Length);
            _xnRoot.AppendChild(_xnChild);

            _xnChild = _xDoc.CreateElement("BurstSize");
            _xnChild.InnerText = Convert.ToString(m_BurstSize);
            _xnRoot.AppendChild(_xnChild);

            _xnChild = _xDoc.CreateElement("SampleRate");
            _xnChild.InnerText = Convert.ToString(m_dSampleRate, _ciCulture);
            _xnRoot.AppendChild(_xnChild);

            _xnChild = _xDoc.CreateElement("StartTime");
            // The start time is stored as ticks, so full precision survives the round trip.
            // DateTime.Kind is not stored, and the reader gets a value of kind Unspecified.
            _xnChild.InnerText = Convert.ToString(m_StartTime.Ticks);
            _xnRoot.AppendChild(_xnChild);

            _xnChild = _xDoc.CreateElement("TTLMagic");
            _xnChild.InnerText = Convert.ToString(m_uiNumberOfTTLWordsToMerge);
            _xnRoot.AppendChild(_xnChild);

            _xnChild = _xDoc.CreateElement("CardType");
            // DSP wins when both flags are set, and FPGA is written when neither is set. The
            // reader derives both flags from this one text, so a run with both flags set reads
            // back as DSP only.
            if (m_bIsDspCard)
            {
                _xnChild.InnerText = "DSP";
            }
            else if (m_bIsAudioCard)
            {
                _xnChild.InnerText = "Audio";
            }
            else
            {
                _xnChild.InnerText = "FPGA";
            }
            _xnRoot.AppendChild(_xnChild);

            for (i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
            {
                // Channel elements are named by array index (Channel0, Channel1, and so on).
                // ReadMetaData looks them up by these exact names for indexes 0 to
                // NumOfChannels-1.
                _xnChannel = _xDoc.CreateElement("Channel" + i);

                _xnChild = _xDoc.CreateElement("Type");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Type);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("WordSizeInBytes");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].WordSizeInBytes);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("HardwareChannelNumber");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].HardwareChannelNumber);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("MeasurementChannelListNumber");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].MeasurementChannelListNumber);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("VirtualChannel");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].VirtualChannel);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("FParserOffset");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].FParserOffset);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("CounterMode");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].CounterMode);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("CounterResolution");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].CounterResolution);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("Gain");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Gain);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("Oversampling");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Oversampling);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("RealtimeGain");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].RealtimeGain, _ciCulture);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("ICPGain");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].ICPGain, _ciCulture);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("Polarity");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Polarity);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("UserScalingMode");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].UserScalingMode);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("UserScalingFactorA");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].UserScalingFactorA, _ciCulture);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("UserScalingFactorB");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].UserScalingFactorB, _ciCulture);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("Name");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Name);
                _xnChannel.AppendChild(_xnChild);

                _xnChild = _xDoc.CreateElement("Unit");
                _xnChild.InnerText = Convert.ToString(m_myDataSink.ChannelInfos[i].Unit);
                _xnChannel.AppendChild(_xnChild);

                _xnRoot.AppendChild(_xnChannel);
            }

            // The document is written at the control stream's current position. Deinit later
            // appends the DeinitMeasure document to the same stream.
            _xDoc.Save(m_ControlStream);
        }

        /// <summary>
        /// This method writes stop measurement information to the control stream.
        /// </summary>
        /// <param name="AIBurstCount">Number of bursts recorded.</param>
        private void WriteStopMeasure(ulong AIBurstCount)
        {
            XmlDocument _xmlDoc = null;
            XmlNode _xnChild = null;
            XmlNode _xnRoot = null;
            CultureInfo _ciCulture = null;

            _ciCulture = new CultureInfo("en-US");

            _xmlDoc = new XmlDocument();

            // This root name is the end marker that ReadStopMeasure scans for.
            _xnRoot = _xmlDoc.CreateElement("MAIDataSinkTargetStream_DeinitMeasure");
            _xmlDoc.AppendChild(_xnRoot);

            _xnChild = _xmlDoc.CreateElement("NumberOfBursts");
            // The ulong is written as plain digits, for example 12345.
            _xnChild.InnerText = Convert.ToString(AIBurstCount);
            _xnRoot.AppendChild(_xnChild);

            _xmlDoc.Save(m_ControlStream);
        }

#pragma warning disable API001
        /// <summary>
        /// Parses the InitMeasure document written by WriteMetaData into channel infos and the ref
        /// settings. Reading stops right after the closing root tag, so the stream is left at the
        /// next document and ReadStopMeasure can follow on the same stream. The stream's Position
        /// and Length are used, so it must be seekable.
        /// </summary>
        internal static DataSinkChannelInfo[] ReadMetaData(Stream AIStream, ref uint AOBurstSize, ref double AOSampleRate, ref DateTime AOStartTime, ref uint AONumOTTL, ref bool AOIsDSP, ref bool AOIsAudio)
#pragma warning restore API001
        {
            DataSinkChannelInfo[] _DataSinkChannelInfo = null;
            XmlNodeList _xnlNodeList = null;
            XmlDocument _xnlDoc = null;
            XmlNode _xnItem = null;
            uint _uiValueInt = 0;
            int _iValueInt = 0;
            int j = 0;
            int i = 0;
            char[] _chars = null;
            Encoding uniEncoding = null;
            MemoryStream _stringCalced = new MemoryStream();
            string _sReadout = "";
            string _sSubString = "";
            byte[] _bData = null;
            int iCount = 0;
            long lStartTime;
            uint _uiNumOfChannels = 0;
            CultureInfo _ciCulture = null;

            _ciCulture = new CultureInfo("en-US");

            try
            {
                uniEncoding = new UTF8Encoding();

                _sSubString = "MAIDataSinkTargetStream_InitMeasure";
                // The text is rebuilt byte by byte until the closing root tag appears, so the
                // control stream is decoded as UTF-8, the encoding the document saver writes. If
                // the stream ends before that tag, an EndOfStreamException is thrown.
                while (!_sReadout.EndsWith("</" + _sSubString + ">", StringComparison.Ordinal))
                {
                    // ReadByte is only called while a byte remains, so its -1 end value never
                    // reaches the byte cast.
                    if (AIStream.Position < AIStream.Length)
                    {
                        _stringCalced.WriteByte((byte)AIStream.ReadByte());
                    }
                    else
                    {
                        throw new EndOfStreamException();
                    }

                    _bData = _stringCalced.ToArray();

                    // With an incomplete multi-byte sequence at the end the last character is only
                    // partly read; the decoder holds it back until the next byte completes it.
                    iCount = uniEncoding.GetCharCount(_bData, 0, _bData.Length);
                    _chars = new char[iCount];
                    uniEncoding.GetDecoder().GetChars(_bData, 0, _bData.Length, _chars, 0);
                    _sReadout = new string(_chars);
                }

                _xnlDoc = new XmlDocument();
                // A null XmlResolver keeps Load from fetching external DTDs or entities.
                _xnlDoc.XmlResolver = null;
                _xnlDoc.Load(new StringReader(_sReadout));

                _uiNumOfChannels = 0;
                _xnlNodeList = _xnlDoc.GetElementsByTagName("NumOfChannels");
                // A failed TryParse sets its out value to 0, so an unreadable NumOfChannels yields
                // an empty channel array. A missing element makes _xnlNodeList[0] null, and the
                // InnerText access then throws NullReferenceException.
                if (UInt32.TryParse(_xnlNodeList[0].InnerText, out _uiNumOfChannels))
                { }

                _xnlNodeList = _xnlDoc.GetElementsByTagName("BurstSize");
                // AOBurstSize is passed straight as the out argument, so a parse failure
                // overwrites the caller's value with 0. TTLMagic below behaves the same way.
                if (UInt32.TryParse(_xnlNodeList[0].InnerText, out AOBurstSize))
                { }

                _xnlNodeList = _xnlDoc.GetElementsByTagName("SampleRate");
                AOSampleRate = Convert.ToDouble(_xnlNodeList[0].InnerText, _ciCulture);

                _xnlNodeList = _xnlDoc.GetElementsByTagName("StartTime");
                lStartTime = 0;
                // Unlike the other settings, AOStartTime keeps the caller's value if the ticks
                // fail to parse.
                if (Int64.TryParse(_xnlNodeList[0].InnerText, out lStartTime))
                {
                    DateTime _dtStartTime = new DateTime(lStartTime);
                    AOStartTime = _dtStartTime;
                }

                _xnlNodeList = _xnlDoc.GetElementsByTagName("TTLMagic");
                if (UInt32.TryParse(_xnlNodeList[0].InnerText, out AONumOTTL))
                { }

                _xnlNodeList = _xnlDoc.GetElementsByTagName("CardType");
                // Equals is ordinal and case-sensitive, so any other text, including FPGA, clears
                // both flags.
                AOIsDSP = _xnlNodeList[0].InnerText.Equals("DSP");

                AOIsAudio = _xnlNodeList[0].InnerText.Equals("Audio");

                _DataSinkChannelInfo = new DataSinkChannelInfo[_uiNumOfChannels];

                // The children of each Channel element are matched by name, in any order, and
                // unknown names are ignored. A field whose element is absent, or whose integer
                // text fails to parse, keeps the value it had when the array was created.
                for (i = 0; i < _DataSinkChannelInfo.Length; i++)
                {
                    _xnlNodeList = _xnlDoc.GetElementsByTagName("Channel" + i);
                    for (j = 0; j < _xnlNodeList[0].ChildNodes.Count; j++)
                    {
                        _xnItem = _xnlNodeList[0].ChildNodes[j];
                        if (_xnItem.Name == "Type")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].Type = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "WordSizeInBytes")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].WordSizeInBytes = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "HardwareChannelNumber")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].HardwareChannelNumber = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "MeasurementChannelListNumber")
                        {
                            if (Int32.TryParse(_xnItem.InnerText, out _iValueInt))
                            {
                                _DataSinkChannelInfo[i].MeasurementChannelListNumber = _iValueInt;
                            }
                        }

                        if (_xnItem.Name == "VirtualChannel")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].VirtualChannel = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "FParserOffset")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].FParserOffset = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "CounterMode")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].CounterMode = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "CounterResolution")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].CounterResolution = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "Gain")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].Gain = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "Oversampling")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].Oversampling = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "Gain")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].Gain = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "Polarity")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].Polarity = _uiValueInt;
                            }
                        }

                        if (_xnItem.Name == "UserScalingMode")
                        {
                            if (UInt32.TryParse(_xnItem.InnerText, out _uiValueInt))
                            {
                                _DataSinkChannelInfo[i].UserScalingMode = _uiValueInt;
                            }
                        }

                        // Name and Unit are copied verbatim without parsing.
                        if (_xnItem.Name == "Name")
                        {
                            _DataSinkChannelInfo[i].Name = _xnItem.InnerText;
                        }

                        if (_xnItem.Name == "Unit")
                        {
                            _DataSinkChannelInfo[i].Unit = _xnItem.InnerText;
                        }

                        if (_xnItem.Name == "UserScalingFactorA")
                        {
                            _DataSinkChannelInfo[i].UserScalingFactorA = Convert.ToDouble(_xnItem.InnerText, _ciCulture);
                        }

                        if (_xnItem.Name == "UserScalingFactorB")
                        {
                            _DataSinkChannelInfo[i].UserScalingFactorB = Convert.ToDouble(_xnItem.InnerText, _ciCulture);
                        }

                        if (_xnItem.Name == "RealtimeGain")
                        {
                            _DataSinkChannelInfo[i].RealtimeGain = Convert.ToDouble(_xnItem.InnerText, _ciCulture);
                        }

                        if (_xnItem.Name == "ICPGain")
                        {
                            // ICPGain is parsed as a double and then truncated toward zero into
                            // uint, so 2.9 becomes 2.
                            _DataSinkChannelInfo[i].ICPGain = (uint)Convert.ToDouble(_xnItem.InnerText, _ciCulture);
                        }
                    }
                }

                return _DataSinkChannelInfo;
            }
            finally
            {
                // The scratch MemoryStream is disposed on success and on exception alike, and
                // AIStream is left open.
                if (_stringCalced != null)
                {
                    _stringCalced.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the DeinitMeasure document and returns its burst count. The scan starts at the
        /// current position, so the stream must already be past the InitMeasure document, as it is
        /// after ReadMetaData. Otherwise the collected text holds both documents and Load fails.
        /// </summary>
        internal UInt64 ReadStopMeasure(Stream AIStream)
        {
            byte[] _bData = null;
            MemoryStream _stringCalced = null;
            string _sReadout = "";
            XmlDocument _xmlDoc = null;
            char[] _chars = null;
            Encoding _uniEncoding = null;
            string _sSubString = "";
            XmlNodeList _xnlNodeList = null;
            UInt64 _ulBurstCount = 0;
            UInt32 _uiBurstCount = 0;
            int iCount = 0;
            CultureInfo _ciCulture = null;

            _ciCulture = new CultureInfo("en-US");

            _stringCalced = new MemoryStream();

            try
            {
                _sReadout = "";

                _sSubString = "MAIDataSinkTargetStream_DeinitMeasure";

                _uniEncoding = new UTF8Encoding();

                // Same byte-by-byte UTF-8 scan as ReadMetaData; it throws an EndOfStreamException
                // if the stream ends before the closing tag.
                while (!_sReadout.EndsWith("</" + _sSubString + ">", StringComparison.Ordinal))
                {
                    if (AIStream.Position < AIStream.Length)
                    {
                        _stringCalced.WriteByte((byte)AIStream.ReadByte());
                    }
                    else
                    {
                        throw new EndOfStreamException();
                    }

                    _bData = _stringCalced.ToArray();

                    iCount = _uniEncoding.GetCharCount(_bData, 0, _bData.Length);
                    _chars = new char[iCount];
                    _uniEncoding.GetDecoder().GetChars(_bData, 0, _bData.Length, _chars, 0);
                    _sReadout = new string(_chars);
                }

                _xmlDoc = new XmlDocument();
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(new StringReader(_sReadout));

                _uiBurstCount = 0;

                _xnlNodeList = _xmlDoc.GetElementsByTagName("NumberOfBursts");
                // Parsed as UInt64 to match the 64-bit value the writer stores.
                if (UInt64.TryParse(_xnlNodeList[0].InnerText, out _ulBurstCount))
                { }

                // Returns 0 when NumberOfBursts does not parse, because TryParse sets its out
                // value to 0 on failure.
                return _ulBurstCount;
            }
            finally
            {
                if (_stringCalced != null)
                {
                    _stringCalced.Dispose();
                }
            }
        }

        /// <summary>
        /// The streams are stored as given and are never opened, seeked or closed here.
        /// </summary>
        public MAIDataSinkTargetStream(Stream AIDataStream, Stream AIControlStream)
        {
            m_DataStream = AIDataStream;
            m_ControlStream = AIControlStream;
        }

        /// <summary>
        /// Without a control stream, Init and Deinit write no XML and only raw data is recorded.
        /// </summary>
        public MAIDataSinkTargetStream(Stream AIDataStream) : this(AIDataStream, null) { }

        /// <summary>
        /// Implementation of Dispose according to dispose pattern.
        /// This way derived classes have the possibility to override Dispose and call the base class Dispose
        /// </summary>
        /// <param name="t">True if Disposing was requested from the proper Dispose otherwise false</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool t)
        {
            // Both branches call empty helpers, so disposing releases nothing, and the streams
            // stay open for their owner.
            if (t)
            {
                // get rid of managed resources
                this.Dispose_Internal();
            }
            else
            {
                // get rid of unmanaged resources
                this.Finalize_Internal();
            }
        }

        /// <summary>
        /// Finalizer of the stream target
        /// </summary>
        ~MAIDataSinkTargetStream()
        {
            Dispose(false);
        }


        /// <summary>
        /// megagood tuning: supressing CA1063 code analysis error
        /// Reason: Implementation of Dispose complies with the dispose pattern!
        /// </summary>
#pragma warning disable CA1063 // Die Implementation von "IDisposable" muss den Richtlinien des Wegwerfprinzips entsprechen.
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public sealed override void Dispose()
        {
            // SuppressFinalize keeps the finalizer from running Dispose(false) after an explicit
            // Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#pragma warning restore CA1063 // Die Implementation von "IDisposable" muss den Richtlinien des Wegwerfprinzips entsprechen.

        private void Dispose_Internal() { }
        private void Finalize_Internal() { }


        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            // This must run before Init and AppendData, which both use the sink.
            m_myDataSink = AIDataSink;
        }

        public unsafe override void AppendData(byte* AIData, int AILength)
        {
            // With no data stream the method returns before the sink sees the buffer, so no bursts
            // are counted either.
            if (m_DataStream == null)
            { return; }

            uint _uiNumberOfBytesScanned = 0;
            // The sink is given the buffer before its bytes are copied to the stream.
            m_myDataSink.SetChannelPointers(AIData, (uint)AILength, ref _uiNumberOfBytesScanned, true);

            // Bytes are copied one at a time in buffer order, so the stream holds the raw bursts
            // exactly as received.
            for (int i = 0; i < AILength; i++)
            {
                m_DataStream.WriteByte(*(AIData + i));
            }

            // Integer division counts only whole bursts: 4096 bytes with a 1024-byte burst size
            // adds 4, and 1500 bytes adds 1. m_BurstSize is set by Init, and if it is 0 the uint
            // division throws DivideByZeroException.
            m_myDataSink.IncreaseNumberOfProcessedBursts((uint)AILength / m_BurstSize);
        }

        public override void Init(DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)]bool AIIsDSPCard, [MarshalAs(UnmanagedType.U1)]bool AIIsAudioCard)
        {
            m_dSampleRate = AISamplerate;
            m_StartTime = AIStarttime;
            m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDspCard = AIIsDSPCard;
            m_bIsAudioCard = AIIsAudioCard;

            // The burst size is fetched before WriteMetaData runs, because that method writes it
            // as BurstSize.
            m_BurstSize = m_myDataSink.GetRAWBurstSize();
            if (m_ControlStream != null)
            {
                WriteMetaData();
            }

        }

        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            // Appends the DeinitMeasure document after the InitMeasure one on the same control
            // stream, the order in which ReadMetaData and ReadStopMeasure read them.
            if (m_ControlStream != null)
            {
                WriteStopMeasure(AIBurstsRecorded);
            }
        }
    }
}
