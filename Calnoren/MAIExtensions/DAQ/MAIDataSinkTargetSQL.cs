/*
 * Stores a measurement in database tables through ADO.NET commands whose parameters are registered
 * in a MAIDataSinkChannelMapSQL. When a connection exists, Init creates an info table, a channel
 * info table and a data table with one column per channel entry, inserts one channel info row per
 * entry and builds one parameterized data insert. It then fills the start time and sample rate and
 * runs the map's before-measure commands. AppendData writes each burst's values into the mapped
 * parameters and runs every data insert once per burst. Deinit stores the burst count, runs the
 * after-measure commands and closes the connection if this object opened it.
 */
using System;
using System.Linq;

using System.Data.SqlServerCe;

using System.Data.SqlClient;
using System.Data.Common;
using System.IO;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Typed channel map of commands and parameters. Each method forwards to a base class
    /// registration, so callers can attach their own statements, and the target class registers the
    /// ones it builds through the same methods.
    /// </summary>
    public class MAIDataSinkChannelMapSQL : MAIDataSinkChannelMap<DbCommand, DbParameter,DbCommand,DbParameter>
    {
        

        /// <summary>
        /// Counter channel form. Either parameter may be null;
        /// BuildMDTableStatementsAndInsertChannelInfos passes null for the scaled one.
        /// </summary>
        public void AddDBStatementForData(MAIMeasurementChannelCT MeasurementChannel, DbCommand InsertStatement, DbParameter ScaledDataColumn, DbParameter RawDataColumn)
        {
            AddMeasurementChannelTarget(MeasurementChannel, InsertStatement, ScaledDataColumn, RawDataColumn);
        }

        /// <summary>
        /// Analog channel form. BuildMDTableStatementsAndInsertChannelInfos passes null for the raw
        /// parameter.
        /// </summary>
        public void AddDBStatementForData(MAIMeasurementChannelAD MeasurementChannel, DbCommand InsertStatement, DbParameter ScaledDataColumn, DbParameter RawDataColumn)
        {
            AddMeasurementChannelTarget(MeasurementChannel, InsertStatement, ScaledDataColumn, RawDataColumn);
        }

        /// <summary>
        /// AppendData writes the merged raw TTL value of each burst into this parameter.
        /// </summary>
        public void SetDBStatementForTTLData( DbCommand InsertStatement, DbParameter DataColumn)
        {
            SetTTLTarget(InsertStatement, DataColumn);
        }

        /// <summary>
        /// Init writes the sample rate into this parameter before it runs the before-measure
        /// commands.
        /// </summary>
        public void SetDBStatementForSampleRate(DbCommand InsertorUpdateStatement, DbParameter DataColumn)
        {
            SetSampleRateTarget(InsertorUpdateStatement, DataColumn);
        }

        /// <summary>
        /// Init writes the start time into this parameter at the same point as the sample rate.
        /// </summary>
        public void SetDBStatementForStartTime(DbCommand InsertorUpdateStatement, DbParameter DataColumn)
        {
            SetStartTimeTarget(InsertorUpdateStatement, DataColumn);
        }

        /// <summary>
        /// Deinit writes the burst count into this parameter as an Int64.
        /// </summary>
        public void SetDBStatementForNumberOfBurstsRecorded(DbCommand InsertorUpdateStatement, DbParameter DataColumn)
        {
            SetNumberOfBurstsRecordedTarget(InsertorUpdateStatement, DataColumn); 
        }
    
    }


    internal partial class MAIDataSinkTargetSQL : IDataSinkTarget, IDisposable
    {

       

        /// <summary>
        /// These three values are copied in Init and passed to the conversion helpers in
        /// AppendData.
        /// </summary>
        internal UInt32 m_uiNumberOfTTLChannelsTOMerge;
        internal bool m_bIsDSPCard;
        internal int m_iADCScalingType;
        /// <summary>
        /// Holds every command and parameter the run uses. AppendData, Init and Deinit read its
        /// targets and lists.
        /// </summary>
        internal MAIDataSinkChannelMapSQL m_ChannelMap;

        internal MAIDataSink m_DataSink;
        /// <summary>
        /// Null when the target is built from a caller's channel map; Init then creates no tables.
        /// </summary>
        internal DbConnection m_InternalConnection;

        internal string m_MeasureInfoTablename;
        internal string m_MeasuredataTablename;
        internal string m_ChannelInfoTablename;
        /// <summary>
        /// True only when this instance opened the connection. Otherwise Cleanup_Managed leaves it
        /// open, so a connection the caller passed in already open stays open.
        /// </summary>
        internal bool m_bCloseConnection;


        /// <summary>
        /// Any returned row means the table has at least one column, and DropTable takes that to
        /// mean the table exists. The name is put into the text with String.Format.
        /// </summary>
        private static String const_sGETCOLUMNS = "select * from Information_schema.Columns where table_name = '{0}'";
        /// <summary>
        /// ID is an identity column, so the insert names only the other six columns.
        /// </summary>
        private static String const_sCREATEMAINTABLE = "CREATE TABLE {0} " +
                                                          " ([ID] [bigint] IDENTITY(1,1) NOT NULL," +
                                                            "[Start] [datetime] NULL," +
                                                            "[Samplerate] [real] NULL," +
                                                            "[NumberOfBursts] [bigint] NULL," +
                                                            "[CardSerial] [nvarchar](30) NULL," +
                                                            "[MeasureDataTable] [nvarchar](3999) NULL," +
                                                            "[ChannelInfoTable] [nvarchar](3999) NULL);";

        private static String const_sINSERTMAINTABLE =  "INSERT INTO {0}" +
                                                        "([Start],[Samplerate],[NumberOfBursts],[CardSerial],[MeasureDataTable],[ChannelInfoTable]) " +
                                                        " VALUES ( @valStart, @valSamplerate, @valNumberOfBursts, @valCardSerial, @valMDTable, @valCITable) ";

        /// <summary>
        /// {0} appears twice. Only the row with the highest ID is updated, which is the row this
        /// run inserted as long as no other row was inserted after it.
        /// </summary>
        private static String const_sUPDATENUMBEROFBURSTS =  "UPDATE {0} SET [NumberOfBursts] = @valNumberOfBursts " +
                                                            "WHERE ID IN (SELECT MAX (ID) FROM {0});";
        

        
        /// <summary>
        /// The sixteen columns after ID match, in order, the sixteen parameters that
        /// InsertChannelInfoIntoCITable fills.
        /// </summary>
        private static String const_sCREATECITABLE = "CREATE TABLE {0}(" +
                                                        "\t[ID] [bigint] IDENTITY(1,1) NOT NULL," +
                                                        "\t[MeasureDataTable] [nvarchar](3999) NULL," +
                                                        "\t[MeasureDataColumn] [nvarchar](3999) NULL," +
                                                        "\t[Name] [nvarchar](3999) NULL," +
                                                        "\t[Unit] [nvarchar](3999) NULL," +
                                                        "\t[Type] [int] NULL," +
                                                        "\t[CounterMode] [int] NULL," +
                                                        "\t[CounterResolution] [int] NULL," +
                                                        "\t[AD_Gain] [int] NULL," +
                                                        "\t[AD_Oversamping] [int] NULL," +
                                                        "\t[AD_RTGain] [float] NULL," +
                                                        "\t[AD_ICPGain] [int] NULL," +
                                                        "\t[AD_Polarity] [int] NULL," +
                                                        "\t[AD_UserScalingMode] [int] NULL," +
                                                        "\t[AD_UserScalingA] [float] NULL," +
                                                        "\t[AD_UserScalingB] [float] NULL," +
                                                        "\t[HWChannelNumber] [int] NULL );";

        private static String const_sINSERTCITABLE =    "INSERT INTO {0} " +
                                                            "([MeasureDataTable],[MeasureDataColumn],[Name],[Unit],[Type],[CounterMode],[CounterResolution],[AD_Gain],[AD_Oversamping],[AD_RTGain],[AD_ICPGain],[AD_Polarity],[AD_UserScalingMode],[AD_UserScalingA],[AD_UserScalingB],[HWChannelNumber]) " +
                                                            "VALUES\t(  @valMeasureDataTable,  " +
                                                                    "@valMeasureDataColumn, " +
                                                                    "@valName, " +
                                                                    "@valUnit, " +
                                                                    "@valType,  " +
                                                                    "@valCounterMode, " +
                                                                    "@valCounterResolution, " +
                                                                    "@valAD_Gain,  " +
                                                                    "@valAD_Oversamping, " +
                                                                    "@valAD_RTGain,  " +
                                                                    "@valAD_ICPGain,  " +
                                                                    "@valAD_Polarity,  " +
                                                                    "@valAD_UserScalingMode,  " +
                                                                    "@valAD_UserScalingA,  " +
                                                                    "@valAD_UserScalingB,  " +
                                                                    "@valHWChannelNumber);";

        

        /// <summary>
        /// Uses a caller's SQL Server connection. With AIDropExisting, the three tables are dropped
        /// now and Init creates them again; without it, tables with those names are left as they
        /// are.
        /// </summary>
        public MAIDataSinkTargetSQL(SqlConnection AIConnection, String AITablenameMeasurementInfo, String AITablenameMeasureData, String AITableNameChannelInfos, Boolean AIDropExisting) 
        {
            
            m_ChannelMap = new MAIDataSinkChannelMapSQL();

            m_InternalConnection = AIConnection;
            // The connection is assigned before this check because DropTable below runs on it. A
            // connection in any state other than Closed is used as it is and is not marked for
            // closing.
            if (AIConnection.State == System.Data.ConnectionState.Closed)
            {
                m_InternalConnection.Open();
                this.m_bCloseConnection = true;
            }

            
            /*
             * Drop existing table for complete parameters
             */
            if (AIDropExisting == true)
            {
                this.DropTable(AITablenameMeasurementInfo);
                this.DropTable(AITableNameChannelInfos);
                this.DropTable(AITablenameMeasureData);
            }

            m_MeasureInfoTablename   = AITablenameMeasurementInfo;
            m_ChannelInfoTablename   = AITableNameChannelInfos;
            m_MeasuredataTablename   = AITablenameMeasureData;
        }

        /// <summary>
        /// SQL Server Compact file form. Any file at the path is deleted and a new empty database
        /// is created there, so no table names need dropping.
        /// </summary>
        public MAIDataSinkTargetSQL(String AISqlCeFilename)
        {
            m_ChannelMap = new MAIDataSinkChannelMapSQL();

            /*
            * Since we want to create a complete new db we just delete an existing on with the same name..
            */
            if (File.Exists(AISqlCeFilename) == true)
            {
                File.Delete(AISqlCeFilename);
            }

            /*
             * create the database
             */
            using (SqlCeEngine engine = new SqlCeEngine("datasource=" + AISqlCeFilename)) engine.CreateDatabase();


            // The connection is created and opened here, so m_bCloseConnection is set and Deinit
            // or Dispose closes it.
            m_InternalConnection = new SqlCeConnection("datasource=" + AISqlCeFilename);
            m_InternalConnection.Open();
            m_bCloseConnection = true;

           
            /*
             * We use a fixed table set so no need to drop anything yet!
            */
            m_MeasureInfoTablename = "MAI_TABLE_MASTER";
            m_ChannelInfoTablename = "MAI_TABLE_CHANNELS";
            m_MeasuredataTablename = "MAI_TABLE_DATA";

        }

        /// <summary>
        /// Without a connection, Init creates no tables. Init, AppendData and Deinit only set
        /// values on, and run, the commands already in the caller's map, so those commands need
        /// their own connection.
        /// </summary>
        public MAIDataSinkTargetSQL(MAIDataSinkChannelMapSQL AIChannelMap)
        {
            m_ChannelMap = AIChannelMap;
            m_InternalConnection = null;

            m_MeasuredataTablename = null;
            m_MeasureInfoTablename = null;
            m_ChannelInfoTablename = null;

            m_bCloseConnection = false;
        }

        /// <summary>
        /// Closes only when a connection exists, is not closed, and was opened by this object. A
        /// second call finds it closed and does nothing.
        /// </summary>
        private void Cleanup_Managed()
        {
            if ((m_InternalConnection != null) &&
                (m_InternalConnection.State != System.Data.ConnectionState.Closed) &&
                (m_bCloseConnection == true))
            {
                m_InternalConnection.Close();
            }
        }

        /// <summary>
        /// Holds no unmanaged resources; Dispose(false) ends here.
        /// </summary>
        private void Cleanup_Unmanaged()
        {
        }

        /// <summary>
        /// Drops the table when the column list names it; a table that does not exist is left alone.
        /// </summary>
        public void DropTable(String AITablename)
        {
            DbCommand l_Command;
            Boolean l_bExists;

            l_Command = m_InternalConnection.CreateCommand();
            l_Command.CommandText = String.Format(MAIDataSinkTargetSQL.const_sGETCOLUMNS, AITablename);
            using (DbDataReader l_Reader = l_Command.ExecuteReader())
            {
                // Read() is true as soon as the query yields one row, so a single column is
                // enough.
                l_bExists = l_Reader.Read();
            }

            if (l_bExists == true)
            {
                l_Command = m_InternalConnection.CreateCommand();
                // The table name is joined into the DROP statement exactly as given.
                l_Command.CommandText = "DROP TABLE " + AITablename + ";";
                l_Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates the info table and files its two commands with the map: the row of this run is
        /// inserted before the measurement (start time and sample rate), its number of bursts is
        /// updated after it.
        /// </summary>
        public void CreateMainTable(String AITablename, String AIMDTablename, String AICITablename)
        {
            DbCommand l_Command, l_Insert, l_Update;
            DbParameter l_Start, l_Samplerate, l_NumberOfBursts;

            // The table is created now. The insert and update below are only prepared here, not
            // executed.
            l_Command = m_InternalConnection.CreateCommand();
            l_Command.CommandText = String.Format(MAIDataSinkTargetSQL.const_sCREATEMAINTABLE, AITablename);
            l_Command.ExecuteNonQuery();

            l_Insert = m_InternalConnection.CreateCommand();
            l_Insert.CommandText = String.Format(MAIDataSinkTargetSQL.const_sINSERTMAINTABLE, AITablename);
            // Start and sample rate begin as DBNull; Init fills them through the map's targets
            // before running the before-measure commands.
            l_Start = AddParameter(l_Insert, "@valStart", DBNull.Value);
            l_Samplerate = AddParameter(l_Insert, "@valSamplerate", DBNull.Value);
            // 0L makes this a 64-bit value for the bigint column; the after-measure update writes
            // the real count.
            AddParameter(l_Insert, "@valNumberOfBursts", 0L);
            // Reads the card serial through the data sink, so ConfigMeasure must have run.
            AddParameter(l_Insert, "@valCardSerial", m_DataSink.ChannelController.m_Device.Info.SerialNumber);
            AddParameter(l_Insert, "@valMDTable", AIMDTablename);
            AddParameter(l_Insert, "@valCITable", AICITablename);
            m_ChannelMap.SetDBStatementForStartTime(l_Insert, l_Start);
            m_ChannelMap.SetDBStatementForSampleRate(l_Insert, l_Samplerate);

            l_Update = m_InternalConnection.CreateCommand();
            l_Update.CommandText = String.Format(MAIDataSinkTargetSQL.const_sUPDATENUMBEROFBURSTS, AITablename);
            l_NumberOfBursts = AddParameter(l_Update, "@valNumberOfBursts", 0L);
            m_ChannelMap.SetDBStatementForNumberOfBurstsRecorded(l_Update, l_NumberOfBursts);
        }

        /// <summary>
        /// Returns the parameter so the caller can register it with the channel map and set its
        /// value later.
        /// </summary>
        private static DbParameter AddParameter(DbCommand AICommand, String AIName, Object AIValue)
        {
            DbParameter l_Parameter = AICommand.CreateParameter();
            l_Parameter.ParameterName = AIName;
            l_Parameter.Value = AIValue;
            AICommand.Parameters.Add(l_Parameter);
            return l_Parameter;
        }

        /// <summary>
        /// Creates the empty table. BuildMDTableStatementsAndInsertChannelInfos adds one row per
        /// channel, so this has to run first.
        /// </summary>
        public void CreateChannelInfoTable(String AITablename)
        {
            DbCommand l_Command;

            l_Command = m_InternalConnection.CreateCommand();
            l_Command.CommandText = String.Format(MAIDataSinkTargetSQL.const_sCREATECITABLE, AITablename);
            l_Command.ExecuteNonQuery();
            l_Command.Dispose();
        }

        /// <summary>
        /// Covers every ChannelInfos entry, virtual ones included, unlike AppendData. Each entry
        /// gets a data column named by its index, a parameter and a channel info row.
        /// </summary>
        public void BuildMDTableStatementsAndInsertChannelInfos(String AITablename, String AICITablename)
        {
            Int32 iChannel;

            String sCreateMasterTable = "CREATE TABLE " + AITablename + " ( [ID] [bigint] IDENTITY(1,1) NOT NULL ";

            DbCommand l_MainInsert, l_TableStuff;
            DbParameter l_MainColumn;

            String sMainInsert1 = "INSERT INTO  " + AITablename + " (  ";
            String sMainInsert2 = ") VALUES  (  ";


            // One command serves all channels. Its text is set only after the loop, which works
            // because the map keeps the command object itself.
            l_MainInsert = m_InternalConnection.CreateCommand();


            for (iChannel = 0; iChannel < m_DataSink.ChannelInfos.Length; iChannel++)
            {
                DataSinkChannelInfo l_ChannelInfo = m_DataSink.ChannelInfos[iChannel];


                l_MainColumn = l_MainInsert.CreateParameter();
                // Parameter names @val0, @val1 and so on line up with the column names [0], [1]
                // and so on.
                l_MainColumn.ParameterName = "@val" + iChannel;
                // Commas go only between entries, so the first entry has none before it.
                if (iChannel > 0)
                {
                    sMainInsert1 = sMainInsert1 + " , ";
                    sMainInsert2 = sMainInsert2 + " , ";
                }
                sMainInsert1 = sMainInsert1 + "[" + iChannel + "] ";
                sMainInsert2 = sMainInsert2 + l_MainColumn.ParameterName;

                this.InsertChannelInfoIntoCITable(l_ChannelInfo, AICITablename, AITablename, iChannel);

                // Type 3 gets a float column and its parameter becomes the scaled target. Types 2
                // and 5 get an int column and a raw target, and type 1 an int column and the TTL
                // target. Any other type gets an int column with no target.
                switch (l_ChannelInfo.Type)
                {
                    case 3:
                    {
                        sCreateMasterTable = sCreateMasterTable + ", [" + iChannel + "] float NULL";

                        // The cast expects m_Channel to be an analog channel object for a type 3
                        // entry; any other object throws InvalidCastException.
                        m_ChannelMap.AddDBStatementForData((MAIMeasurementChannelAD)l_ChannelInfo.m_Channel, l_MainInsert, l_MainColumn, null);

                        break;
                    }
                    default:
                    {
                        sCreateMasterTable = sCreateMasterTable + ", [" + iChannel + "] int NULL";

                        if ((l_ChannelInfo.Type == 2)
                        || (l_ChannelInfo.Type == 5))
                        {
                            m_ChannelMap.AddDBStatementForData((MAIMeasurementChannelCT)l_ChannelInfo.m_Channel, l_MainInsert, null, l_MainColumn);
                        }
                        if (l_ChannelInfo.Type == 1)
                        {
                            m_ChannelMap.SetDBStatementForTTLData(l_MainInsert, l_MainColumn);
                        }
                        break;
                    }
                }

                // The parameter is added after the switch, so entry i keeps parameter index i.
                l_MainInsert.Parameters.Add(l_MainColumn);
            }


            sCreateMasterTable = sCreateMasterTable + " );";


            // For example, with entry 0 of type 3 and entry 1 of type 1, the insert reads, spacing
            // aside, "INSERT INTO T ( [0] , [1] ) VALUES ( @val0 , @val1);". The table text ends
            // ", [0] float NULL, [1] int NULL );".
            l_MainInsert.CommandText    = sMainInsert1 + sMainInsert2 + ");";
            l_TableStuff                = m_InternalConnection.CreateCommand();
            l_TableStuff.CommandText    = sCreateMasterTable;
            // The data table is created last, after all of its channel info rows were inserted.
            l_TableStuff.ExecuteNonQuery();
            l_TableStuff.Dispose();
        }


        /// <summary>
        /// Inserts one channel's description. AICiNumber is stored as the MeasureDataColumn text,
        /// which names that channel's column in the data table.
        /// </summary>
        public void InsertChannelInfoIntoCITable(DataSinkChannelInfo AIInfo, String AICITablename, String AIMDTablename, Int32 AICiNumber)
        {
            DbCommand l_Command;
            UInt32 l_uiCounter;

            l_Command = m_InternalConnection.CreateCommand();
            l_Command.CommandText = String.Format(MAIDataSinkTargetSQL.const_sINSERTCITABLE, AICITablename);

            // The do-while adds one parameter per pass while counting 16 down to 1, which gives
            // sixteen parameters.
            l_uiCounter = 16;

            do
            {
                l_Command.Parameters.Add(l_Command.CreateParameter());
                l_uiCounter -= 1;
            } while(l_uiCounter > 0);

            l_Command.Parameters[0].ParameterName = "@valMeasureDataTable";
            l_Command.Parameters[0].Value = AIMDTablename;

            l_Command.Parameters[1].ParameterName = "@valMeasureDataColumn";
            l_Command.Parameters[1].Value = AICiNumber.ToString();

            l_Command.Parameters[2].ParameterName = "@valName";
            l_Command.Parameters[2].Value = AIInfo.Name;
            // A null name or unit is stored as "n.a."; an empty string is stored as it is.
            if (AIInfo.Name == null) { l_Command.Parameters[2].Value = "n.a."; }

            l_Command.Parameters[3].ParameterName = "@valUnit";
            l_Command.Parameters[3].Value = AIInfo.Unit;
            if (AIInfo.Unit == null) { l_Command.Parameters[3].Value = "n.a."; }


            l_Command.Parameters[4].ParameterName = "@valType";
            // Values for int columns go through Convert.ToInt32, which throws OverflowException
            // when a value is above Int32.MaxValue.
            l_Command.Parameters[4].Value = Convert.ToInt32( AIInfo.Type);

            l_Command.Parameters[5].ParameterName = "@valCounterMode";
            l_Command.Parameters[5].Value = Convert.ToInt32( AIInfo.CounterMode);

            l_Command.Parameters[6].ParameterName = "@valCounterResolution";
            l_Command.Parameters[6].Value = Convert.ToInt32( AIInfo.CounterResolution);

            l_Command.Parameters[7].ParameterName = "@valAD_Gain";
            l_Command.Parameters[7].Value = Convert.ToInt32( AIInfo.Gain);

            l_Command.Parameters[8].ParameterName = "@valAD_Oversamping";
            l_Command.Parameters[8].Value = Convert.ToInt32( AIInfo.Oversampling);

            l_Command.Parameters[9].ParameterName = "@valAD_RTGain";
            // RealtimeGain and both user scaling factors are stored without conversion in the
            // float columns.
            l_Command.Parameters[9].Value = AIInfo.RealtimeGain;

            l_Command.Parameters[10].ParameterName = "@valAD_ICPGain";
            l_Command.Parameters[10].Value = Convert.ToInt32( AIInfo.ICPGain);

            l_Command.Parameters[11].ParameterName = "@valAD_Polarity";
            l_Command.Parameters[11].Value = Convert.ToInt32( AIInfo.Polarity);

            l_Command.Parameters[12].ParameterName = "@valAD_UserScalingMode";
            l_Command.Parameters[12].Value = Convert.ToInt32( AIInfo.UserScalingMode);

            l_Command.Parameters[13].ParameterName = "@valAD_UserScalingA";
            l_Command.Parameters[13].Value = AIInfo.UserScalingFactorA;

            l_Command.Parameters[14].ParameterName = "@valAD_UserScalingB";
            l_Command.Parameters[14].Value = AIInfo.UserScalingFactorB;

            l_Command.Parameters[15].ParameterName = "@valHWChannelNumber";
            l_Command.Parameters[15].Value = Convert.ToInt32( AIInfo.HardwareChannelNumber);



            l_Command.ExecuteNonQuery();
            l_Command.Dispose();

        }


        /// <summary>
        /// Must run before Init, which reads the card serial and the channel list from the data
        /// sink.
        /// </summary>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        /// <summary>
        /// Walks the buffer burst by burst, like the CSV target. It sets the mapped parameters and
        /// then runs every data insert, so each burst adds one row per insert command.
        /// </summary>
        public override unsafe void AppendData(byte* AIData, int AILength)
        {
            unsafe
            {
                UInt32 l_uiPos = 0;
                DataSinkChannelInfo l_ChannelInfo;

                Int32 iChannel;
                Int32 iMLEChannel;

                Boolean l_bNewChunk = true;
                UInt32 l_uiRAW;
                Boolean l_bScalingOk;
                double l_dblScaled;



                if (l_uiPos < (UInt32)AILength)
                {

                    do
                    {

                        #region build_q_and_setparams
                        m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_uiPos, l_bNewChunk);
                        m_DataSink.IncreaseNumberOfProcessedBursts(1);
                        l_bNewChunk = false;

                        for (iChannel = 0; iChannel < m_DataSink.ChannelInfos.Length; iChannel++)
                        {
                            l_ChannelInfo = m_DataSink.ChannelInfos[iChannel];

                           

                            // Virtual entries are not written here.
                            if (l_ChannelInfo.VirtualChannel <= 0)
                            {
                                switch (l_ChannelInfo.Type)
                                {
                                    case 1:
                                        {
                                            l_uiRAW = MAIDataSink.ConvertToRAW(l_ChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                       
                                            // Null when no TTL parameter was registered; the raw
                                            // value is then dropped.
                                            if (m_ChannelMap.m_TTLChannelTarget != null)
                                            {
                                                m_ChannelMap.m_TTLChannelTarget.Value = l_uiRAW;
                                            }

                                            break;
                                        }
                                    case 3:
                                        {
                                            // Analog targets are looked up by
                                            // MeasurementChannelListNumber, not by position in
                                            // ChannelInfos. A conversion runs only when a matching
                                            // parameter exists.
                                            iMLEChannel = l_ChannelInfo.MeasurementChannelListNumber;


                                            if (m_ChannelMap.m_AD_Raw.ContainsKey(iMLEChannel) == true)
                                            {
                                                l_uiRAW = MAIDataSink.ConvertToRAW(l_ChannelInfo, m_uiNumberOfTTLChannelsTOMerge);
                                                m_ChannelMap.m_AD_Raw[iMLEChannel].Value = l_uiRAW;
                                            }


                                            if (m_ChannelMap.m_AD_Scaled.ContainsKey(iMLEChannel) == true)
                                            {
                                                l_bScalingOk = false;
                                                l_dblScaled = MAIDataSink.ConvertToDouble(l_ChannelInfo, m_iADCScalingType, m_bIsDSPCard, out l_bScalingOk);
                  
                                                m_ChannelMap.m_AD_Scaled[iMLEChannel].Value = l_dblScaled;
                                            }

                                            break;
                                        }
                                    case 2:
                                    // Types 2 and 5 share the counter dictionaries.
                                    case 5:
                                        {
                                            iMLEChannel = l_ChannelInfo.MeasurementChannelListNumber;

                                            if (m_ChannelMap.m_CT_Raw.ContainsKey(iMLEChannel) == true)
                                            {
                                                l_uiRAW = MAIDataSink.ConvertToRAW(l_ChannelInfo, m_uiNumberOfTTLChannelsTOMerge);

                                                m_ChannelMap.m_CT_Raw[iMLEChannel].Value = l_uiRAW;
                                            }

                                            if (m_ChannelMap.m_CT_Scaled.ContainsKey(iMLEChannel) == true)
                                            {
                                                l_bScalingOk = false;
                                                l_dblScaled = MAIDataSink.ConvertToDouble(l_ChannelInfo, m_iADCScalingType, m_bIsDSPCard, out l_bScalingOk);

                                                m_ChannelMap.m_CT_Scaled[iMLEChannel].Value = l_dblScaled;

                                            }
                                            break;
                                        }
                                    default:break;

                                }
                            }

                        }
                        #endregion

                        // Runs once per burst with the values set above.
                        foreach (DbCommand l_InsertDataQuery in m_ChannelMap.m_InsertDataTargetsContainerList)
                        {
                            l_InsertDataQuery.ExecuteNonQuery();
                        }
                    } while (l_uiPos < (UInt32)AILength);
                }
            }
        }

        /// <summary>
        /// The order matters: the info table first, then the channel info table, because building
        /// the data table inserts rows into it.
        /// </summary>
        public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, int AIADCScalingType)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;

            //create main tables and build up the insert data stuff
            if (m_InternalConnection != null)
            {
                this.CreateMainTable(m_MeasureInfoTablename, m_MeasuredataTablename, m_ChannelInfoTablename);

                this.CreateChannelInfoTable(m_ChannelInfoTablename);

                this.BuildMDTableStatementsAndInsertChannelInfos(m_MeasuredataTablename, m_ChannelInfoTablename);
            }

            
            // These values are set before the loop below, so the before-measure commands carry
            // them.
            if (m_ChannelMap.m_SampleRateChannelTarget != null)
            {
                m_ChannelMap.m_SampleRateChannelTarget.Value = AISamplerate;
            }

            if (m_ChannelMap.m_StartTimeChannelTarget != null)
            {
                m_ChannelMap.m_StartTimeChannelTarget.Value = AIStarttime;
            }

            // Runs once, before any AppendData.
            foreach (DbCommand l_Command in m_ChannelMap.m_BeforeMeasureTargetsContainerList)
            {
                l_Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Convert.ToInt64 throws OverflowException for a count above Int64.MaxValue.
        /// </summary>
        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            if (m_ChannelMap.m_NumberOfBurstsChannelTarget != null)
            {
                m_ChannelMap.m_NumberOfBurstsChannelTarget.Value = Convert.ToInt64(AIBurstsRecorded);
            }

            /*
             * Finally update # of bursts recorded
             */
            foreach (DbCommand l_Command in m_ChannelMap.m_AfterMeasureTargetsContainerList)
            {
                    l_Command.ExecuteNonQuery();
            }

            // The connection is closed only when this instance opened it; Dispose closes it as
            // well when it is still open.
            Cleanup_Managed();
        }


        /// <summary>
        /// Dispose(true) runs Cleanup_Managed and Dispose(false) runs Cleanup_Unmanaged. The public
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
        /// Closing here after Deinit does nothing, because Cleanup_Managed skips a connection that
        /// is already closed.
        /// </summary>
        public override sealed void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

    }

        
}
