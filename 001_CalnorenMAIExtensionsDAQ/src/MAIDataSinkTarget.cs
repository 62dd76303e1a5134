/*
 * Static factory that builds each concrete data-sink target and returns it as IDataSinkTarget, so
 * callers depend only on the interface. Every overload forwards its arguments unchanged to the
 * matching constructor overload, and defaults for omitted arguments are decided by those
 * constructors. The class also exposes the RAW format's conversion helpers, either as a direct
 * call or as a converter thread object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.IO;
using Calnoren.MAIExtensions.DAQ;

using Xi.Common.Support.Extensions;

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIDataSinkTarget
    {
        /// <summary>
        /// Private so the class is used only through its static methods.
        /// </summary>
        private MAIDataSinkTarget()
        { }

        /// <summary>
        /// RAW file target with a maximum file size and a growth step, both passed straight to the
        /// constructor.
        /// </summary>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename, long AIMaximumFilesize, long AIFilesizeIncrease)
        {
            MAIDataSinkTargetRAW t = new MAIDataSinkTargetRAW(AIFIlename, AIMaximumFilesize, AIFilesizeIncrease);
            return t;
        }

        /// <summary>
        /// Same RAW target without a growth step.
        /// </summary>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename, long AIMaximumFilesize)
        {
            MAIDataSinkTargetRAW t = new MAIDataSinkTargetRAW(AIFIlename, AIMaximumFilesize);
            return t;
        }

        /// <summary>
        /// RAW target configured by file name alone.
        /// </summary>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename)
        {
            MAIDataSinkTargetRAW t = new MAIDataSinkTargetRAW(AIFIlename);
            return t;
        }

        /// <summary>
        /// Forwards the sink, file name and burst range to MAIDataSinkTargetRAW.Convert; the
        /// handling of the bounds lies there.
        /// </summary>
        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, AIStartBurst, AIEndBurst);
        }

        /// <summary>
        /// Same conversion with only a start burst; the end is chosen by the matching Convert
        /// overload.
        /// </summary>
        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, AIStartBurst);
        }

        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename)
        {
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename);
        }

        /// <summary>
        /// Takes the same arguments as ConvertRAW but returns the thread object built by
        /// MAIDataSinkTargetRAW.CreateConverterThread.
        /// </summary>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, AIStartBurst, AIEndBurst);
            return t;
        }

        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, AIStartBurst);
            return t;
        }

        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename)
        {
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename);
            return t;
        }









        /// <summary>
        /// SQL target configured through a channel map.
        /// </summary>
        public static IDataSinkTarget CreateTargetSQL(MAIDataSinkChannelMapSQL AIChannelMap)
        {
            MAIDataSinkTargetSQL t = new MAIDataSinkTargetSQL(AIChannelMap);
            return t;
        }

        /// <summary>
        /// SQL Server target on the caller's connection, with separate table names for measurement
        /// info, measured data and channel infos; AIDropExisting is passed through to the
        /// constructor.
        /// </summary>
        public static IDataSinkTarget CreateTargetSQLServer(SqlConnection AIConnection, string AITablenameMeasurementInfo, string AITablenameMeasureData, string AITableNameChannelInfos, bool AIDropExisting)
        {
            MAIDataSinkTargetSQL t = new MAIDataSinkTargetSQL(AIConnection, AITablenameMeasurementInfo, AITablenameMeasureData, AITableNameChannelInfos, AIDropExisting);
            return t;
        }

        /// <summary>
        /// SQL Server Compact target stored in the named file.
        /// </summary>
        public static IDataSinkTarget CreateTargetSQLCeFile(string Filename)
        {
            MAIDataSinkTargetSQL t = new MAIDataSinkTargetSQL(Filename);
            return t;
        }

        /// <summary>
        /// CSV target writing to one file with the given separator and number format.
        /// </summary>
        public static IDataSinkTarget CreateTargetCSV(string AIOutputFilename, bool AIAppend, char AISeparator, IFormatProvider AINumberFormat)
        {
            MAIDataSinkTargetCSV t = new MAIDataSinkTargetCSV(AIOutputFilename, AIAppend, AISeparator, AINumberFormat);
            return t;
        }

        /// <summary>
        /// CSV target that splits measured data and metadata into two files; AIRecordRaw is passed
        /// to the constructor.
        /// </summary>
        public static IDataSinkTarget CreateTargetCSV(string AIMeasureDataFilename, string AIMetaDataFilename, bool AIAppend, char AISeparator, IFormatProvider AINumberFormat, bool AIRecordRaw)
        {
            MAIDataSinkTargetCSV t = new MAIDataSinkTargetCSV(AIMeasureDataFilename, AIMetaDataFilename, AIAppend, AISeparator, AINumberFormat, AIRecordRaw);
            return t;
        }

        /// <summary>
        /// Stream target with separate data and control streams.
        /// </summary>
        public static IDataSinkTarget CreateTargetIOStream(Stream AIDataStream, Stream AIControlStream)
        {
            MAIDataSinkTargetStream t = new MAIDataSinkTargetStream(AIDataStream, AIControlStream);
            return t;
        }

        /// <summary>
        /// Stream target with a data stream only.
        /// </summary>
        public static IDataSinkTarget CreateTargetIOStream(Stream AIDataStream)
        {
            MAIDataSinkTargetStream t = new MAIDataSinkTargetStream(AIDataStream);
            return t;
        }

        /// <summary>
        /// TAFFMat file target; its three overloads mirror the RAW ones.
        /// </summary>
        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename, long AIMaximumFilesize, long AIFilesizeIncrease)
        {
            MAIDataSinkTargetTAFFMat t = new MAIDataSinkTargetTAFFMat(AIFIlename, AIMaximumFilesize, AIFilesizeIncrease);
            return t;
        }

        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename, long AIMaximumFilesize)
        {
            MAIDataSinkTargetTAFFMat t = new MAIDataSinkTargetTAFFMat(AIFIlename, AIMaximumFilesize);
            return t;
        }

        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename)
        {
            MAIDataSinkTargetTAFFMat t = new MAIDataSinkTargetTAFFMat(AIFIlename);
            return t;
        }

        /// <summary>
        /// TDMS target described by file-level measurement name, description, title and author
        /// strings.
        /// </summary>
        public static IDataSinkTarget CreateTargetTDMS(string Filename, string MeasurementName, string Decsription, string Title, string Author)
        {
            MAIDataSinkTargetTDMS t = new MAIDataSinkTargetTDMS(Filename, MeasurementName, Decsription, Title, Author);
            return t;
        }


        /// <summary>
        /// TDMS target configured through a channel map.
        /// </summary>
        public static IDataSinkTarget CreateTargetTDMS(MAIDataSinkChannelMapTDMS AIChannelMap)
        {
            MAIDataSinkTargetTDMS t = new MAIDataSinkTargetTDMS(AIChannelMap);
            return t;
        }
        /// <summary>
        /// Pass a key/value Dictionary of MAIChannelInfoBase-Objects paired with their correspoding filenames.<br></br>
        /// WAV-Files will be created with the filenames I passed for the relevant channels.
        /// </summary>
        public static IDataSinkTarget CreateTargetWAV(Dictionary<MAIMeasurementChannelAD, string> AIFileNames)
        {
            MAIDataSinkTargetWAV t = new MAIDataSinkTargetWAV(AIFileNames);
            return t;
        }

        /// <summary>
        /// Pass a fileanem prefix and a maximum size.
        /// A wav-file will be created for each measurement channel.
        /// The wav-file sizes will be limited to the size i pass..
        /// The filename I pass will be prefixed with the box-name.
        /// </summary>
        public static IDataSinkTarget CreateTargetWAV(string AIFilenamesPrefix, ulong AIMaxFilesize)
        {
            MAIDataSinkTargetWAV t = new MAIDataSinkTargetWAV(AIFilenamesPrefix, AIMaxFilesize);
            return t;
        }
        /// <summary>
        /// OPC target that writes through all given channel maps.
        /// </summary>
        public static IDataSinkTarget CreateTargetOPC(MAIDataSinkChannelMapOPCBase[] AIChannelMaps)
        {
            MAIDataSinkTargetOPC t = new MAIDataSinkTargetOPC(AIChannelMaps);
            return t;
        }
        public static IDataSinkTarget CreateTargetOPC(MAIDataSinkChannelMapOPCBase AIChannelMap)
        {
            // Wraps the single map in a one-element array so both overloads share the array
            // constructor.
            MAIDataSinkChannelMapOPCBase[] dummy = null;
            dummy = new MAIDataSinkChannelMapOPCBase[1];
            dummy[0] = AIChannelMap;
            MAIDataSinkTargetOPC t = new MAIDataSinkTargetOPC(dummy);
            return t;
        }

    }

}
