/*
 * Writes acquired channel data as delimited text. ConfigMeasure must run first, because it
 * supplies the MAIDataSink whose ChannelInfos and conversion helpers every later step uses. Init
 * can write a metadata file, which holds the sample rate, the start time and one row of settings
 * per non-virtual channel, and then closes it. Init then opens the measurement file, which stays
 * open in m_File. AppendData splits each buffer into bursts through the data sink and writes one
 * text row per burst. If no measurement file name is set, m_File stays null and AppendData writes
 * nothing.
 */
using System;



using System.IO;
using MemMappedFileIO;

namespace Calnoren.MAIExtensions.DAQ
{
    partial class MAIDataSinkTargetCSV : IDataSinkTarget
    {


        

        #region local attributes

        /// <summary>
        /// Writer shared by Init and AppendData. Init uses it first for the metadata file, closes
        /// it and sets it to null, then reopens it for the measurement file. While it is null,
        /// AppendData skips its input.
        /// </summary>
        private StreamWriter m_File;
        private String m_MeasureDataFileName;
        private String m_MetaDataFileName;
        /// <summary>
        /// Held boxed as ValueType, so StreamWriter.Write(object) prints it through ToString, which
        /// for the boxed Char gives the character itself.
        /// </summary>
        private ValueType m_Separator;
        /// <summary>
        /// Applied to doubles, the sample rate and the raw values in data rows. The integer
        /// settings in WriteChannelInfo use the current culture instead.
        /// </summary>
        private IFormatProvider m_NumberFormat;
        /// <summary>
        /// True opens files with File.AppendText. False deletes and recreates them.
        /// </summary>
        private Boolean m_bAppend;

        /// <summary>
        /// When true, each non-virtual channel in a data row is preceded by a column holding its
        /// raw value.
        /// </summary>
        private Boolean m_bRecordRaw;

        private MAIDataSink m_DataSink;

        // Attributes for Meta data
        internal UInt32 m_uiNumberOfTTLChannelsTOMerge;
        /// <summary>
        /// Card flags set by Init and passed to MAIDataSink.ConvertToDouble for every sample in
        /// AppendData. The merge count above them goes to ConvertToRAW.
        /// </summary>
        internal Boolean m_bIsDSPCard;
        internal Boolean m_bIsAudioCard;



        #endregion

        #region local methods

        /*****************************************************
          *  fills the CSV header file                         *
        ******************************************************/
        internal void WriteCSVHeaderFile(DateTime AIStarttime, Double AISamplerate)
        {

            // Only the sample rate uses m_NumberFormat. The start time is written with the current
            // culture's long time and long date patterns.
            m_File.WriteLine("Samplerate: " + Convert.ToString(AISamplerate, m_NumberFormat));
            m_File.WriteLine("StartTime : " + AIStarttime.ToLongTimeString() + " / " + AIStarttime.ToLongDateString());
            m_File.WriteLine();
            m_File.WriteLine("Channels:");

            // The column titles follow the order in which WriteChannelInfo writes its values.
            // Every title, including the last one, is followed by a separator.
            m_File.Write("Number in CSV");
            m_File.Write(m_Separator);
            m_File.Write("Hardware channel number ");
            m_File.Write(m_Separator);
            m_File.Write("Type ");
            m_File.Write(m_Separator);
            m_File.Write("WordSizeInBytes ");
            m_File.Write(m_Separator);
            m_File.Write("Gain ");
            m_File.Write(m_Separator);
            m_File.Write(" RealtimeGain ");
            m_File.Write(m_Separator);
            m_File.Write("ICPGain ");
            m_File.Write(m_Separator);
            m_File.Write("Oversampling ");
            m_File.Write(m_Separator);
            m_File.Write("Name ");
            m_File.Write(m_Separator);
            m_File.Write("Unit ");
            m_File.Write(m_Separator);
            m_File.Write("User defined scale funtion ");
            m_File.Write(m_Separator);
            m_File.WriteLine();

        }

        /*****************************************************
          *  writes a line with the channel infos              *
        ******************************************************/
        internal void WriteChannelInfo(DataSinkChannelInfo AIChannelInfo)
        {

            // Starts with a separator because Init writes the channel's array index just before
            // calling this method, so that index becomes the first column.
            m_File.Write(m_Separator);

            // One UInt32 temporary is reused for all integer settings. Convert.ToString without a
            // provider uses the current culture here, unlike the RealtimeGain double below.
            UInt32 l_uiTemp;
            l_uiTemp = AIChannelInfo.HardwareChannelNumber;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            l_uiTemp = AIChannelInfo.Type;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            l_uiTemp = AIChannelInfo.WordSizeInBytes;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            l_uiTemp = AIChannelInfo.Gain;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            Double l_dTemp;

            l_dTemp = AIChannelInfo.RealtimeGain;
            m_File.Write(Convert.ToString(l_dTemp, m_NumberFormat));
            m_File.Write(m_Separator);

            l_uiTemp = AIChannelInfo.ICPGain;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            l_uiTemp = AIChannelInfo.Oversampling;
            m_File.Write(Convert.ToString(l_uiTemp));
            m_File.Write(m_Separator);

            m_File.Write(AIChannelInfo.Name);
            m_File.Write(m_Separator);

            m_File.Write(AIChannelInfo.Unit);
            m_File.Write(m_Separator);

            // The data sink formats the user scaling with the same number format, so its decimal
            // separator matches the RealtimeGain column.
            m_File.Write(MAIDataSink.ConvertUserScaligToString(AIChannelInfo, m_NumberFormat));
            m_File.Write(m_Separator);

            m_File.WriteLine();

        }


        #endregion

        #region constructor

        /// <summary>
        /// Measurement file only. No metadata file is written, Init writes a column title line into
        /// the data file, and raw recording is off.
        /// </summary>
        public MAIDataSinkTargetCSV(String AIOutputFilename, Boolean AIAppend, Char AISeparator, IFormatProvider AINumberFormat)
        {
            m_MeasureDataFileName = AIOutputFilename;
            m_MetaDataFileName = null;
            m_bAppend = AIAppend;
            m_bAppend = AIAppend;
            m_Separator = AISeparator;
            m_NumberFormat = AINumberFormat;
            m_File = null;
            m_bRecordRaw = false;
        }
        /// <summary>
        /// Adds a separate metadata file. A null or empty metadata name gives the same layout as
        /// the simpler constructor, but with raw recording selectable.
        /// </summary>
        public MAIDataSinkTargetCSV(String AIMeasureDataFilename, String AIMetaDataFilename, Boolean AIAppend, Char AISeparator, IFormatProvider AINumberFormat, Boolean AIRecordRaw)
        {
            m_MeasureDataFileName = AIMeasureDataFilename;
            m_MetaDataFileName = AIMetaDataFilename;
            m_bAppend = AIAppend;
            m_bAppend = AIAppend;
            m_Separator = AISeparator;
            m_NumberFormat = AINumberFormat;
            m_File = null;
            m_bRecordRaw = AIRecordRaw;
        }

        #endregion

        #region IdataSinkTarget interface methods

        /// <summary>
        /// Must be called before Init, which reads the channel list from this data sink.
        /// </summary>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        /// <summary>
        /// Writes nothing while m_File is null, which is the case before Init or when no
        /// measurement file name was given.
        /// </summary>
        public override unsafe void AppendData(Byte* AIData, Int32 AILength)
        {
            Boolean bTimeChannelFound;
            DataSinkChannelInfo lDataSinkChannelInfo;
            String l_tempScaleFunction;
            String leftchars;

            l_tempScaleFunction = null;
            leftchars = null;

            if (m_File == null)
            {
            }
            else
            {
                UInt32 l_uiRAW;
                Double l_dTemp;
                Boolean l_bConvert;

                bTimeChannelFound = true;
                // The loop relies on SetChannelPointers raising this ref value toward AILength.
                // Each pass handles one burst and writes one row.
                UInt32 l_BytesLeft = 0;

                while (l_BytesLeft < (UInt32)AILength)
                {
                    m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_BytesLeft, bTimeChannelFound);
                    m_DataSink.IncreaseNumberOfProcessedBursts(1);
                    // Only the first burst of each buffer passes true to SetChannelPointers.
                    bTimeChannelFound = false;

                    for (int i_Chan = 0; i_Chan < m_DataSink.ChannelInfos.Length; i_Chan++)
                    {
                        lDataSinkChannelInfo = m_DataSink.ChannelInfos[i_Chan];
                        // Virtual channels get no column, matching the title line and metadata
                        // rows written by Init.
                        if (lDataSinkChannelInfo.VirtualChannel > 0)
                        {
                            continue;
                        }
                            if (m_bRecordRaw)
                            {
                                l_uiRAW = MAIDataSink.ConvertToRAW(lDataSinkChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                m_File.Write(Convert.ToString(l_uiRAW, m_NumberFormat));
                                m_File.Write(m_Separator);
                            }
                            l_bConvert = false;
                            // ConvertToDouble reports through l_bConvert whether a converted value
                            // exists. If it does not, the raw value is written instead, unless raw
                            // recording has already written it.
                            l_dTemp = MAIDataSink.ConvertToDouble(lDataSinkChannelInfo, m_bIsDSPCard, m_bIsAudioCard, ref l_bConvert);
                            if (l_bConvert)
                            {
                                m_File.Write(Convert.ToString(l_dTemp, m_NumberFormat));
                                m_File.Write(m_Separator);
                            }
                            else if (!m_bRecordRaw)
                            {
                                l_uiRAW = MAIDataSink.ConvertToRAW(lDataSinkChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                // Type 1 values are written as 32 binary digits, left-padded with
                                // zeros taken from leftchars. For example, raw 5 becomes "101"
                                // with 29 leading zeros.
                                if (lDataSinkChannelInfo.Type == 1)
                                {
                                    leftchars = "00000000000000000000000000000000000";
                                    l_tempScaleFunction = Convert.ToString(l_uiRAW, 2);
                                    m_File.Write(leftchars.Substring(0, 32 - l_tempScaleFunction.Length));
                                    m_File.Write(l_tempScaleFunction);
                                }
                                else
                                    m_File.Write(Convert.ToString(l_uiRAW, m_NumberFormat));

                                m_File.Write(m_Separator);
                            }
                    }

                    m_File.WriteLine();
                }
                // Flushed once per buffer rather than once per row, so each call's rows reach the
                // file before AppendData returns.
                m_File.Flush();

            }



        }

        /// <summary>
        /// Stores the conversion settings, writes the optional metadata file, then opens the
        /// measurement file. The two steps must run in this order because both use m_File.
        /// </summary>
        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, Boolean AIIsAudioCard)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_bIsAudioCard = AIIsAudioCard;

            if (String.IsNullOrEmpty(m_MetaDataFileName) == false)
            {
                // Open Meta data file
                if (!m_bAppend)
                {
                    // Without append, the old file is removed first. File.Delete does not throw
                    // when the file is absent.
                    File.Delete(m_MetaDataFileName);
                    m_File = File.CreateText(m_MetaDataFileName);
                }
                else
                {
                    m_File = File.AppendText(m_MetaDataFileName);
                }

                // write header file
                WriteCSVHeaderFile(AIStarttime, AISamplerate);

                for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                {
                    DataSinkChannelInfo l_DataSinkChannelInfo;
                    l_DataSinkChannelInfo = m_DataSink.ChannelInfos[i];
                    if (l_DataSinkChannelInfo.VirtualChannel > 0)
                    {
                        continue;
                    }
                    // Writes the position within ChannelInfos, so the numbering skips the
                    // positions of virtual channels. WriteChannelInfo supplies the following
                    // separator.
                    m_File.Write(i);
                    WriteChannelInfo(l_DataSinkChannelInfo);
                }

                m_File.WriteLine();
                m_File.Flush();
                // The metadata file is closed and m_File cleared so the measurement file can be
                // opened into the same field next.
                m_File.Close();
                m_File = null;



            }
            if (String.IsNullOrEmpty(m_MeasureDataFileName) == false)
            {
                // Open Measure data file
                if (!m_bAppend)
                {
                    File.Delete(m_MeasureDataFileName);
                    m_File = File.CreateText(m_MeasureDataFileName);
                }
                else
                {
                    m_File = File.AppendText(m_MeasureDataFileName);
                }

                // write header line of measure data file which equals with names in channel info if MetaData was not recorded
                if (String.IsNullOrEmpty(m_MetaDataFileName))
                {
                    for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                    {
                        DataSinkChannelInfo l_DataSinkChannelInfo;
                        l_DataSinkChannelInfo = m_DataSink.ChannelInfos[i];
                        if (l_DataSinkChannelInfo.VirtualChannel > 0)
                        {
                            continue;
                        }
                        // With raw recording on, AppendData writes a raw column before the
                        // converted one; a type 1 channel has only the one column.
                        if (m_bRecordRaw && l_DataSinkChannelInfo.Type != 1)
                        {
                            m_File.Write("ch" + i + " [RAW]");
                            m_File.Write(m_Separator);
                        }
                        // A channel without a name is labelled "ch" plus its array index, for
                        // example ch3. A unit, if present, is appended in brackets.
                        if (String.IsNullOrEmpty(l_DataSinkChannelInfo.Name) == false)
                        {
                            m_File.Write(l_DataSinkChannelInfo.Name);
                        }
                        else
                        {
                            m_File.Write("ch" + i);
                        }
                        if (String.IsNullOrEmpty(l_DataSinkChannelInfo.Unit) == false)
                        {
                            m_File.Write(" [" + l_DataSinkChannelInfo.Unit + "]");
                        }
                        m_File.Write(m_Separator);
                    }
                    m_File.WriteLine();
                    m_File.Flush();
                }
            }

        }


        #endregion

        #region Dispose

        /// <summary>
        /// With disposing true, ReleaseManagedResources runs; otherwise only
        /// ReleaseUnmanagedResources runs. The new modifier hides the inherited Dispose(Boolean).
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
