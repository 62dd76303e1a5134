/*
 * Writes a measurement to delimited text files. Init can first write a metadata file holding the
 * sample rate, the start time and one settings row per non-virtual channel, and closes it. It then
 * opens the data file and keeps it open in m_File for the rest of the run. AppendData turns each
 * burst of a raw buffer into one text line, with the columns chosen by channel type, and flushes
 * after each buffer. ConfigMeasure must come before Init, because both Init and AppendData read
 * the channel list of the stored data sink.
 */
using System;

using System.Data.SqlServerCe;

using System.Data.SqlClient;
using System.Data.Common;
using System.IO;

namespace Calnoren.MAIExtensions.DAQ
{
    partial class MAIDataSinkTargetCSV: IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// Holds the metadata writer during Init and the data writer from the end of Init on. While
        /// it is null, AppendData writes nothing.
        /// </summary>
        private StreamWriter m_File;
        private string m_MeasureDataFileName;
        /// <summary>
        /// Null or empty means no metadata file. In that case Init writes a row of column names at
        /// the top of the data file.
        /// </summary>
        private string m_MetaDataFileName;

        /// <summary>
        /// The separator char, held boxed. Writing it goes through the object overload of Write,
        /// which outputs the character's text.
        /// </summary>
        private ValueType m_Separator;
        /// <summary>
        /// Used for every double and for the raw values of type 2 and 3 channels, so their decimal
        /// mark comes from this provider and not from the thread culture.
        /// </summary>
        private IFormatProvider m_NumberFormat;
        /// <summary>
        /// When false, Init deletes and recreates both files. When true, it appends, so the header
        /// rows are written again after the existing content.
        /// </summary>
        private bool m_bAppend;
        /// <summary>
        /// When true, type 2 and 3 channels get a raw column before their scaled one. The
        /// four-argument constructor sets it to false.
        /// </summary>
        private bool m_bRecordRaw;

        private MAIDataSink m_DataSink;
        /// <summary>
        /// These three values are copied in Init and handed unchanged to the MAIDataSink conversion
        /// helpers for each channel of each burst.
        /// </summary>
        internal UInt32 m_uiNumberOfTTLChannelsTOMerge;
        internal bool m_bIsDSPCard;
        internal int m_iADCScalingType;

        /// <summary>
        /// Writes the metadata preamble and the eleven column titles. The first title belongs to
        /// the index that Init writes before each row, and the other ten follow the order of the
        /// values written by WriteChannelInfo.
        /// </summary>
        internal void WriteCSVHeaderFile(DateTime AIStarttime, Double AISamplerate)
        {
            m_File.WriteLine("Samplerate: " + Convert.ToString(AISamplerate, m_NumberFormat));
            // Time and date use the long formats of the current culture, not m_NumberFormat.
            m_File.WriteLine("StartTime : " + AIStarttime.ToLongTimeString() + " / " + AIStarttime.ToLongDateString());
            m_File.WriteLine();
            m_File.WriteLine("Channels:");

            m_File.Write("Number in CSV" );
            m_File.Write(m_Separator);

            m_File.Write("Hardware channel number " );
            m_File.Write(m_Separator);

            m_File.Write("Type " );
            m_File.Write(m_Separator);

            m_File.Write("WordSizeInBytes " );
            m_File.Write(m_Separator);

            m_File.Write("Gain " );
            m_File.Write(m_Separator);
            
            m_File.Write(" RealtimeGain " );
            m_File.Write(m_Separator);

            m_File.Write("ICPGain " );
            m_File.Write(m_Separator);

            m_File.Write("Oversampling " );
            m_File.Write(m_Separator);

            m_File.Write("Name " );
            m_File.Write(m_Separator);

            m_File.Write("Unit " );
            m_File.Write(m_Separator);

            m_File.Write("User defined scale funtion " );
            m_File.Write(m_Separator);

            // Every title is followed by a separator, so this row ends with a trailing separator,
            // and so does each channel row.
            m_File.WriteLine();


        }

        /// <summary>
        /// Writes the rest of one metadata row after Init has written the channel index, which is
        /// why it starts with a separator. For example, with ';' and index 2 the row begins "2;"
        /// and then the hardware channel number.
        /// </summary>
        internal void WriteChannelInfo(DataSinkChannelInfo AIChannelInfo)
        {
            UInt32 l_uiHardwareChannelNumber, l_uiType, l_uiWordSizeInBytes, l_uiGain, l_uiOversampling;
            Double l_dblRealtimeGain, l_dblICPGain;

            m_File.Write(m_Separator);

            l_uiHardwareChannelNumber = AIChannelInfo.HardwareChannelNumber;
            // Integer fields use plain ToString(). Only the doubles and the scaling text are
            // formatted with m_NumberFormat.
            m_File.Write(l_uiHardwareChannelNumber.ToString()); m_File.Write(m_Separator);

            l_uiType = AIChannelInfo.Type;
            m_File.Write(l_uiType.ToString()); m_File.Write(m_Separator);

            l_uiWordSizeInBytes = AIChannelInfo.WordSizeInBytes;
            m_File.Write(l_uiWordSizeInBytes.ToString()); m_File.Write(m_Separator);

            l_uiGain = AIChannelInfo.Gain;
            m_File.Write(l_uiGain.ToString()); m_File.Write(m_Separator);

            l_dblRealtimeGain = AIChannelInfo.RealtimeGain;
            // These doubles use m_NumberFormat, like the sample rate and the data values.
            m_File.Write(Convert.ToString(l_dblRealtimeGain, m_NumberFormat)); m_File.Write(m_Separator);

            l_dblICPGain = AIChannelInfo.ICPGain;
            m_File.Write(Convert.ToString(l_dblICPGain, m_NumberFormat)); m_File.Write(m_Separator);

            l_uiOversampling = AIChannelInfo.Oversampling;
            m_File.Write(l_uiOversampling.ToString()); m_File.Write(m_Separator);

            m_File.Write(AIChannelInfo.Name); m_File.Write(m_Separator);

            m_File.Write(AIChannelInfo.Unit); m_File.Write(m_Separator);

            // The user scaling text comes from the data sink helper, given the same number format.
            m_File.Write(MAIDataSink.ConvertUserScaligToString( AIChannelInfo, m_NumberFormat)); m_File.Write(m_Separator);


            m_File.WriteLine();

        }

        /// <summary>
        /// Single-file form: with no metadata file, Init writes a column-name row at the top of the
        /// data file. Raw recording starts off.
        /// </summary>
        public MAIDataSinkTargetCSV(string AIOutputFilename, bool AIAppend, char AISeparator, IFormatProvider AINumberFormat)
        {
            m_MeasureDataFileName   = AIOutputFilename;
            m_MetaDataFileName      = null;


            m_bAppend       = AIAppend;
            m_Separator     = AISeparator;
            m_NumberFormat  = AINumberFormat;

            m_File = null;
            m_bRecordRaw = false;
        }

        /// <summary>
        /// Two-file form. A null or empty metadata name gives the single-file layout, except that
        /// raw recording can be switched on here.
        /// </summary>
        public MAIDataSinkTargetCSV(string AIMeasureDataFilename,string AIMetaDataFilename, bool AIAppend, char AISeparator, IFormatProvider AINumberFormat, bool AIRecordRaw)
        {
            m_MeasureDataFileName = AIMeasureDataFilename;
            m_MetaDataFileName    = AIMetaDataFilename;
            
            m_bAppend       = AIAppend;
            m_Separator     = AISeparator;
            m_NumberFormat  = AINumberFormat;

            m_File = null;
            m_bRecordRaw = AIRecordRaw;
        }

        /// <summary>
        /// Must run before Init and AppendData, because both dereference m_DataSink.
        /// </summary>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        /// <summary>
        /// Turns one buffer into text lines, one per burst. The loop runs until the position passed
        /// by reference to SetChannelPointers reaches AILength, so each call must advance it.
        /// l_bNewChunk is true only for the first call on a buffer.
        /// </summary>
        public override unsafe void AppendData(byte* AIData, int AILength)
        {
            unsafe
            {
                if (m_File != null)
                {
                    
                    UInt32 l_uiPos = 0;
                    UInt32 l_uiRAW;
                    Boolean l_bScalingOk;
                    double l_dblScaled;
                    Boolean l_bNewChunk = true;
                    DataSinkChannelInfo l_ChannelInfo;
                    String l_sTTLChannelSign, l_sTTLChannelValue;


                    

                    // A zero length skips the loop, but the flush below still runs.
                    if (l_uiPos < (UInt32)AILength)
                    {
                        do
                        {
                            // Each pass counts one processed burst on the data sink.
                            m_DataSink.SetChannelPointers(AIData, (UInt32)(AILength), ref l_uiPos, l_bNewChunk);
                            m_DataSink.IncreaseNumberOfProcessedBursts(1);
                            l_bNewChunk = false;


                            // Entries whose VirtualChannel is above zero get no column. Columns
                            // follow the order of ChannelInfos, and both conversions run for every
                            // other entry before the type is checked.
                            for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                            {
                                l_ChannelInfo = m_DataSink.ChannelInfos[i];

                                if (l_ChannelInfo.VirtualChannel <= 0)
                                {
                                    l_uiRAW = MAIDataSink.ConvertToRAW(l_ChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                    l_bScalingOk = false;
                                    l_dblScaled = MAIDataSink.ConvertToDouble(l_ChannelInfo, m_iADCScalingType, m_bIsDSPCard, out l_bScalingOk);

                                    switch (l_ChannelInfo.Type)
                                    {
                                        case 1:
                                        {
                                            // Type 1 is written as 32 binary digits. For example,
                                            // raw 5 gives "101", so 29 zeros are taken from the
                                            // padding string and then "101" is written.
                                            l_sTTLChannelSign = "00000000000000000000000000000000000";
                                            l_sTTLChannelValue = Convert.ToString(l_uiRAW, 2);
                                            m_File.Write(l_sTTLChannelSign.Substring(0, 32 - l_sTTLChannelValue.Length));
                                            m_File.Write(l_sTTLChannelValue); m_File.Write(m_Separator);
                                            break;
                                        }
                                        // When scaling fails, the scaled cell is left empty but
                                        // its separator is kept, so later values stay in their
                                        // columns.
                                        case 2:
                                        {
                                            // With raw recording on, the channel takes two
                                            // columns, raw then scaled, which matches the "[RAW]"
                                            // column that Init writes in the header.
                                            if (m_bRecordRaw == true)
                                            {
                                                m_File.Write(Convert.ToString(l_uiRAW, m_NumberFormat));
                                                m_File.Write(m_Separator);
                                            }
                                            if (l_bScalingOk == true)
                                            {
                                                m_File.Write(Convert.ToString(l_dblScaled, m_NumberFormat));
                                                m_File.Write(m_Separator);
                                            }
                                            else
                                            {
                                                m_File.Write(m_Separator);
                                            }
                                            break;
                                        }
                                        // Type 3 is written exactly like type 2.
                                        case 3:
                                        {
                                            if (m_bRecordRaw == true)
                                            {
                                                m_File.Write(Convert.ToString(l_uiRAW, m_NumberFormat));
                                                m_File.Write(m_Separator);
                                            }
                                            if (l_bScalingOk == true)
                                            {
                                                m_File.Write(Convert.ToString(l_dblScaled, m_NumberFormat));
                                                m_File.Write(m_Separator);
                                            }
                                            else
                                            {
                                                m_File.Write(m_Separator);
                                            }
                                            break;
                                        }
                                        // Any other type writes nothing, not even a separator.
                                        default:break;
                                    }
                                }
                            }
                    
                            // Ends the line of this burst.
                            m_File.WriteLine();

                        } while (l_uiPos < (UInt32)AILength);
                    }
                    // Flushing once per buffer puts its lines in the file before the next buffer
                    // arrives.
                    m_File.Flush();
                }
            }
        }

        /// <summary>
        /// Must follow ConfigMeasure. Init writes and closes the metadata file first, then opens
        /// the data file and leaves it open. A file whose name is null or empty is not touched.
        /// </summary>
        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, int AIADCScalingType)
        {
            String csName;
            DataSinkChannelInfo l_ChannelInfo;
            DataSinkChannelInfo cInfo;
            Int32 ciNumberInCSV;
            Int32 ciNumberInCSV2;

                m_uiNumberOfTTLChannelsTOMerge  = AINumberOfTTLChannelsTOMerge;
                m_bIsDSPCard                    = AIIsDSPCard;
                m_iADCScalingType               = AIADCScalingType;
          
                /*
                 * Perhaps  create meta data file
                 */

                if (String.IsNullOrEmpty(m_MetaDataFileName) == false)
                {

                    // File.Delete does not throw when the file is absent, and CreateText then
                    // starts the file empty.
                    if (m_bAppend == false)
                    {
                        File.Delete(m_MetaDataFileName);
                        m_File = File.CreateText(m_MetaDataFileName);
                    }
                    else
                    {
                        m_File = File.AppendText(m_MetaDataFileName);
                    }

                
                    WriteCSVHeaderFile(AIStarttime, AISamplerate);
                  

                    for (Int32 i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                    {
                        l_ChannelInfo = m_DataSink.ChannelInfos[i];

                        if (l_ChannelInfo.VirtualChannel <= 0)
                        {
                            // The index is the position in ChannelInfos and counts the skipped
                            // virtual entries, so the numbers can have gaps. For example, if entry
                            // 2 is virtual, the rows are numbered 0, 1, 3.
                            ciNumberInCSV = i;
                            m_File.Write(ciNumberInCSV.ToString());

                            WriteChannelInfo(l_ChannelInfo);
                        }
                    }


                    // After closing, m_File is reset so the data file can take the field. If no
                    // data file follows, it stays null and AppendData writes nothing.
                    m_File.WriteLine();
                    m_File.Flush();
                    m_File.Close();
                    m_File = null;
                }



                /*
                 * Now create data file
                */
                if (String.IsNullOrEmpty(m_MeasureDataFileName) == false)
                {

                    if (m_bAppend == false)
                    {
                        File.Delete(m_MeasureDataFileName);
                        m_File = File.CreateText(m_MeasureDataFileName);
                    }
                    else
                    {
                        m_File = File.AppendText(m_MeasureDataFileName);
                    }

                    // The column-name row is written only when no metadata file exists.
                    if (String.IsNullOrEmpty(m_MetaDataFileName) == true)
                    {

                        for (Int32 i = 0; i < m_DataSink.ChannelInfos.Length; i++)
                        {
                            cInfo = m_DataSink.ChannelInfos[i];

                            if (cInfo.VirtualChannel <= 0)
                            {

                                // The raw column header follows the same conditions as
                                // AppendData, which writes no raw value for type 1.
                                if (m_bRecordRaw == true && cInfo.Type != 1)
                                {
                                    ciNumberInCSV2 = i;
                                    // Uses the same position-based number as the metadata rows,
                                    // for example "ch4 [RAW]".
                                    m_File.Write("ch"+ciNumberInCSV2.ToString());
                                    m_File.Write(" [RAW]");
                                    m_File.Write(m_Separator);
                                }
                                

                         

                                // For example, name "Temp" and unit "V" give "Temp [V]". With no
                                // name the title is "ch4", and with no unit nothing is added.
                                csName = cInfo.Name;
                                if (String.IsNullOrEmpty(csName) == false)
                                {
                                    m_File.Write(csName);
                                }
                                else
                                {
                                    ciNumberInCSV = i;
                                    m_File.Write("ch" + ciNumberInCSV.ToString());
                                }

                                csName = cInfo.Unit;
                                if (String.IsNullOrEmpty(csName) == false)
                                {
                                    m_File.Write(" [" + csName + "]");
                                }


                                m_File.Write(m_Separator);
                            }
                        }

                        m_File.WriteLine();
                        // Flushed but left open, because AppendData writes the rows after it.
                        m_File.Flush();

                    }


                }

        }
        /// <summary>
        /// Dispose(true) runs managed cleanup and Dispose(false) unmanaged cleanup. The public
        /// Dispose passes true.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(Boolean AIDisposing)
        {
            if (AIDisposing)
            {
                Cleanup_Managed();
            }
            else
            {
                Cleanup_Unmanaged();
            }
        }

        /// <summary>
        /// Sealed, so subclasses change cleanup only through Dispose(Boolean). Finalization is
        /// suppressed after the managed cleanup.
        /// </summary>
        public override sealed void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        
    }
}
