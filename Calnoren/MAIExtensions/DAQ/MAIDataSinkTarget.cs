using System;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Factory class for currently supported data storage targets in MAI.
    /// </summary>
    /// <remarks>No Dispose needed, Objects will be deleted by whomever they were passed to (to be named in Factory Function)</remarks>
    public class MAIDataSinkTarget
    {

        #region ctors
        /// <summary>
        /// The private constructor keeps this a static-only factory; callers get targets only
        /// through the Create methods and never hold a factory instance.
        /// </summary>
        private MAIDataSinkTarget() { }
        #endregion

        #region Factory methods

        /// <summary>
        /// Create a binary target data sink.
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <param name="AIMaximumFilesize">Maximum filesize in bytes.</param>
        /// <param name="AIFilesizeIncrease">Create new file if maximum size is reached.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename, Int64 AIMaximumFilesize, Int64 AIFilesizeIncrease)
        {
            // The cast to IDataSinkTarget means any target class added here must implement that
            // interface, or the cast throws InvalidCastException at run time instead of failing to
            // compile.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetRAW(AIFIlename, AIMaximumFilesize, AIFilesizeIncrease);
            return t;
        }

        /// <summary>
        /// Create a binary target data sink.
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <param name="AIMaximumFilesize">Maximum filesize in bytes.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename, Int64 AIMaximumFilesize)
        {
            // This overload leaves the growth size to the RAW target's own two-argument
            // constructor, so no file-increase value is passed here.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetRAW(AIFIlename, AIMaximumFilesize);
            return t;
        }

        /// <summary>
        /// Create a binary target data sink.
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetRAW(string AIFIlename)
        {
            // This overload leaves both the size limit and the growth step to the RAW target's
            // one-argument constructor.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetRAW(AIFIlename);
            return t;
        }

        /// <summary>
        /// Convert Raw data target to TAFFMat, TDMS or WAV
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data, ignored if thread is join-able.</param>
        /// <param name="AIFilename">Input filename.</param>
        /// <param name="AIStartBurst">First burst to be converted.</param>
        /// <param name="AIEndBurst">Last burst to be converted.</param>
        /// <remarks>Waiting on thread may be VERY time consuming for large dataset sizes. </remarks>
        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename,UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            // This call runs synchronously on the caller's thread, so it returns only once every
            // requested burst has been handed to the target sink.
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, AIStartBurst, AIEndBurst);
        }
        /// <summary>
        /// Convert Raw data target to TAFFMat
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input filename.</param>
        /// <param name="AIStartBurst">First burst to be converted.</param>
        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            // This overload passes no end burst, so the RAW converter decides where conversion
            // stops.
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename, AIStartBurst);
        }

        /// <summary>
        /// Convert Raw data target to TAFFMat
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input filename.</param>
        public static void ConvertRAW(IDataSinkTarget AITargetSink, string AIFilename)
        {
            // This overload passes neither a start nor an end burst, so the RAW converter chooses
            // the whole range.
            MAIDataSinkTargetRAW.Convert(AITargetSink, AIFilename);
        }


        /// <summary>
        /// Convert Raw data target to TAFFMat
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input Filename.</param>
        /// <param name="AIStartBurst">First burst to be converted.</param>
        /// <param name="AIEndBurst">Last burst to be converted.</param>
        /// <returns></returns>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst, UInt64 AIEndBurst)
        {
            // Unlike ConvertRAW, this returns a converter thread object, so the caller owns it and
            // decides when to start or wait on it.
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, AIStartBurst, AIEndBurst);
            return t;
        }
        /// <summary>
        /// Convert Raw data target to TAFFMat
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input Filename.</param>
        /// <param name="AIStartBurst">First burst to be converted.</param>
        /// <returns></returns>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename, UInt64 AIStartBurst)
        {
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename, AIStartBurst);
            return t;
        }
        /// <summary>
        /// Convert Raw data target to TAFFMat
        /// </summary>
        /// <param name="AITargetSink">Target sink, which will be fed the converted data.</param>
        /// <param name="AIFilename">Input Filename.</param>
        /// <returns></returns>
        public static MAIDataSinkTargetRAWConverterThread CreateConverterThreadToRAW(IDataSinkTarget AITargetSink, string AIFilename)
        {
            MAIDataSinkTargetRAWConverterThread t = MAIDataSinkTargetRAW.CreateConverterThread(AITargetSink, AIFilename);
            return t;
        }

        /// <summary>
        /// Create SQL measurement data storage target.
        /// </summary>
        /// <param name="AIChannelMap">Mapping of measured channels to data fields on SQL Server. Use MAIDataSinkChannelMapSQLClient to create mapping...</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetSQL(MAIDataSinkChannelMapSQL AIChannelMap)
        {
            // The channel map already carries its connection and field mapping, so this overload
            // does no table creation.
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetSQL(AIChannelMap);
            return t;
        }

        /// <summary>
        /// Create SQL mearuement data storage target. Creates and drops tables required. Tables must not exist upfront.
        /// </summary>
        /// <param name="AIConnection">SQL Address of SQL Server device.</param>
        /// <param name="AITablenameMeasurementInfo">Name of the table which receives measurement id and start time. Default: MeasurementInfo</param>
        /// <param name="AITablenameMeasureData">Name of the table which receives measurement data. Default: MeasureData</param>
        /// <param name="AITableNameChannelInfos">Name of the table storing channel information. Default: ChannelInfo</param>
        /// <param name="AIDropExisting">Drop tables if existant upfront.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetSQLServer(System.Data.SqlClient.SqlConnection AIConnection, String AITablenameMeasurementInfo, String AITablenameMeasureData, String AITableNameChannelInfos, [MarshalAs(UnmanagedType.U1)] bool AIDropExisting)
        {
            // The table names and the drop flag are passed through unchanged; whether a table may
            // exist beforehand is decided by the SQL target constructor.
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetSQL(AIConnection, AITablenameMeasurementInfo, AITablenameMeasureData, AITableNameChannelInfos, AIDropExisting);
            return t;
        }
        /// <summary>
        /// Create SQL Server Compact Edition measurement data storage target.
        /// </summary>
        /// <param name="Filename">Filename of file, that is to be created. File must not exist upfront.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetSQLCeFile(String Filename)
        {
            // This uses the same SQL target class as the server overloads, with only a file name,
            // so it goes through the single-string constructor.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetSQL(Filename);
            return t;
        }

        /// <summary>
        /// CReate CSV File data sink.
        /// </summary>
        /// <param name="AIOutputFilename">Outputfile.</param>
        /// <param name="AIAppend">If true, file will be appended, if existant. If false, file will be deleted upfront</param>
        /// <param name="AISeparator">Value separator</param>
        /// <param name="AINumberFormat">Number format.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetCSV(string AIOutputFilename, [MarshalAs(UnmanagedType.U1)] bool AIAppend, char AISeparator, IFormatProvider AINumberFormat)
        {
            // The separator and the number format both govern the written text, so a reader must
            // parse the file with the same pair to get the values back.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetCSV(AIOutputFilename, AIAppend, AISeparator, AINumberFormat);
            return t;
        }

        /// <summary>
        /// CReate CSV File data sink.
        /// </summary>
        /// <param name="AIMeasureDataFilename">Outputfile.</param>
        /// <param name="AIMetaDataFilename">Metadatafile</param>
        /// <param name="AIAppend">If true, file will be appended, if existant. If false, file will be deleted upfront</param>
        /// <param name="AISeparator">Value separator</param>
        /// <param name="AINumberFormat">Number format.</param>
        /// <param name="AIRecordRaw">Also record raw integer values into CSV file.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetCSV(string AIMeasureDataFilename, string AIMetaDataFilename, [MarshalAs(UnmanagedType.U1)] bool AIAppend, char AISeparator, IFormatProvider AINumberFormat, [MarshalAs(UnmanagedType.U1)] bool AIRecordRaw)
        {
            // With AIRecordRaw set, the raw integer values are written next to the scaled ones;
            // metadata goes to a separate file from the measure data.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetCSV(AIMeasureDataFilename, AIMetaDataFilename, AIAppend, AISeparator, AINumberFormat, AIRecordRaw);
            return t;
        }

        /// <summary>
        /// Create IO-Stream based data sink.
        /// </summary>
        /// <param name="AIDataStream">Stream for the LargeBuffer. The stream object will be disposed, when disposing the data sink, to ensure contents are written to device!</param>
        /// <param name="AIControlStream">Stream for the Control commands. The stream object will be disposed, when disposing the data sink, to ensure contents are written to device!</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetIOStream(System.IO.Stream AIDataStream, System.IO.Stream AIControlStream)
        {
            // The sink takes ownership of both streams and disposes them with itself, so the
            // caller must not close or reuse them afterwards.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetStream(AIDataStream,AIControlStream);
            return t;
        }
        /// <summary>
        /// Create IO-Stream based data sink.
        /// </summary>
        /// <param name="AIDataStream">Stream for the LargeBuffer. The stream object will be disposed, when disposing the data sink, to ensure contents are written to device!</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetIOStream(System.IO.Stream AIDataStream)
        {
            // Only a data stream is given, so no control stream exists; the sink still owns and
            // disposes the data stream.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetStream(AIDataStream);
            return t;
        }

        /// <summary>
        /// Create a data target fot the TAFFMat filetype
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <param name="AIMaximumFilesize">Maximum filesize in bytes.</param>
        /// <param name="AIFilesizeIncrease">Create new file if maximum size is reached.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename, Int64 AIMaximumFilesize, Int64 AIFilesizeIncrease)
        {
            // The size arguments go unchanged to the TAFFMat target in the same order as for the
            // RAW target.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetTAFFMat(AIFIlename, AIMaximumFilesize, AIFilesizeIncrease);
            return t;
        }

        /// <summary>
        /// Create a data target fot the TAFFMat filetype
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <param name="AIMaximumFilesize">Maximum filesize in bytest.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename, Int64 AIMaximumFilesize)
        {
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetTAFFMat(AIFIlename, AIMaximumFilesize);
            return t;
        }

        /// <summary>
        /// Create a data target fot the TAFFMat filetype
        /// </summary>
        /// <param name="AIFIlename">Filename.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetTAFFMat(string AIFIlename)
        {
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetTAFFMat(AIFIlename);
            return t;
        }

        /// <summary>
        /// Creates a data sink ready to transfer data into a TDMS file.
        /// </summary>
        /// <param name="Filename">Filename of the output file.</param>
        /// <param name="MeasurementName">The name of the Measurement, if empty, automatic naming is used. Default value: ""</param>
        /// <param name="Decsription">A description for the measurement, if empty, no description is used. Default value: ""</param>
        /// <param name="Title">A title for the measurement, if empty, no description is used. Default value: ""</param>
        /// <param name="Author">A title for the measurement, if empty, no description is used. Default value: ""</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetTDMS(string Filename, string MeasurementName, string Decsription, string Title, string Author)
        {
            // Empty strings are passed through as they are; the TDMS target decides on automatic
            // naming and omitted descriptions.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetTDMS(Filename, MeasurementName, Decsription, Title, Author);
            return t; 
        }
        /// <summary>
        /// Creates a data sink ready to transfer data into a TDMS file.
        /// </summary>
        /// <param name="AIChannelMap">Channel Map, referencing to OPC Tags</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetTDMS(MAIDataSinkChannelMapTDMS AIChannelMap)
        {
            // This overload takes all naming from the channel map rather than from separate
            // strings.
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetTDMS(AIChannelMap);
            return t;
        }

        /// <summary>
        /// Creates a data sink ready to transfer data into WAV file(s).
        /// </summary>
        /// <param name="AIFileNames">Keys: Measurement channel; Values: WAVFile names. WAVE-File names will be created for those channels with an AD Type of I32.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetWAV(System.Collections.Generic.Dictionary<MAIMeasurementChannelAD, string> AIFileNames)
        {
            // Dictionary keys are measurement channels, so each channel can map to at most one WAV
            // file name.
            IDataSinkTarget t = (IDataSinkTarget) new MAIDataSinkTargetWAV(AIFileNames);
            return t;
        }

        /// <summary>
        /// Creates a data sink ready to transfer data into WAV file(s).
        /// </summary>
        /// <param name="AIFilenamesPrefix">WAVE files will be named <prefix><Index>. A is appended to 0. We have a file for each channel of type I32.</param>
        /// <param name="AIMaxFilesize">Maximum file size. 0 for unit32 max size. if exceeded, new file is created with increasing index.</param>
        /// <returns></returns>
        public static IDataSinkTarget CreateTargetWAV(string AIFilenamesPrefix, ulong AIMaxFilesize)
        {
            // Passing 0 as the maximum size hands the size choice to the WAV target.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetWAV(AIFilenamesPrefix, AIMaxFilesize);
            return t;
        }



        /// <summary>
        /// 32bit Windows only: Creates a data sink ready to transfer data to a OPC Server (COM-DA³) Item(s). May be updated with a maximum rate of 1kHz.
        /// </summary>
        /// <param name="AIChannelMaps">Channel to Item mapping(s).</param>
        public static IDataSinkTarget CreateTargetOPC(MAIDataSinkChannelMapOPCBase[] AIChannelMaps)
        {
            // The whole array is passed on, so one OPC target can write to several servers or
            // subscriptions.
            IDataSinkTarget t = (IDataSinkTarget)new MAIDataSinkTargetOPC(AIChannelMaps);
            return t;
        }

        /// <summary>
        /// 32bit Windows only: Creates a data sink ready to transfer data to a OPC Server (COM-DA³) Item(s). May be updated with a maximum rate of 1kHz.
        /// </summary>
        /// <param name="AIChannelMap">Channel to Item mapping</param>
        public static IDataSinkTarget CreateTargetOPC(MAIDataSinkChannelMapOPCBase  AIChannelMap)
        {
            // The single map is wrapped in a one-element array so both overloads share the same
            // constructor path.
            MAIDataSinkTargetOPC t = new MAIDataSinkTargetOPC(new MAIDataSinkChannelMapOPCBase[] { AIChannelMap });
            return (IDataSinkTarget)t;
        }
        #endregion
    }

}
