/*
 * Routes per-burst measurement samples from a data sink into database commands. A generic channel
 * map records which parameter receives each channel's raw or scaled value, and sorts the commands
 * to run into three groups: per burst, before the measurement and after it. The SQL target either
 * takes a caller-built map or fills its own in Init, which creates the tables and one insert
 * command whose parameters are registered in the map. AppendData then walks the bursts in a
 * buffer, sets the mapped parameters and runs every per-burst command, and Deinit writes the burst
 * count, runs the after-measure commands and closes the connection if the target opened it.
 * Callers must call ConfigMeasure before Init and AppendData, because both read the stored data
 * sink, and must call Deinit last.
 */
using Microsoft.VisualC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Runtime.InteropServices;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Holds the mapping from channels to value targets, independent of any database type. Targets
    /// receive values; containers are the objects that get executed, in one of three groups
    /// according to when they must run. The SQL subclass binds both pairs of type parameters to
    /// DbCommand and DbParameter.
    /// </summary>
    public class MAIDataSinkChannelMap<TypeOfChannelTargetContainer, TypeOfChannelTarget, TypeOfMetaDataTargetContainer, TypeOfMetaDataTarget>
    {
        /// <summary>
        /// These four dictionaries are keyed by MeasurementChannelListNumber, the same key
        /// AppendData uses to look up a channel's info. A channel with no entry in a dictionary is
        /// skipped for that kind of value.
        /// </summary>
        internal Dictionary<int, TypeOfChannelTarget> m_AD_Raw = new Dictionary<int, TypeOfChannelTarget>();
        internal Dictionary<int, TypeOfChannelTarget> m_AD_Scaled = new Dictionary<int, TypeOfChannelTarget>();
        internal Dictionary<int, TypeOfChannelTarget> m_CT_Raw = new Dictionary<int, TypeOfChannelTarget>();
        internal Dictionary<int, TypeOfChannelTarget> m_CT_Scaled = new Dictionary<int, TypeOfChannelTarget>();
        /// <summary>
        /// Only one TTL target exists, so the last SetTTLTarget call wins.
        /// </summary>
        internal TypeOfChannelTarget m_TTLChannelTarget;
        /// <summary>
        /// These metadata targets are written once per measurement: start time and sample rate in
        /// Init, burst count in Deinit.
        /// </summary>
        internal TypeOfMetaDataTarget m_StartTimeChannelTarget;
        internal TypeOfMetaDataTarget m_SampleRateChannelTarget;
        internal TypeOfMetaDataTarget m_NumberOfBurstsChannelTarget;

        /// <summary>
        /// The Contains checks in every Add and Set method keep each container in a list only once.
        /// A command shared by many channels therefore runs once per burst, not once per channel.
        /// </summary>
        internal List<TypeOfChannelTargetContainer> m_InsertDataTargetsContainerList = new List<TypeOfChannelTargetContainer>();
        /// <summary>
        /// Init executes these, after it has set the start time and sample rate targets.
        /// </summary>
        internal List<TypeOfMetaDataTargetContainer> m_BeforeMeasureTargetsContainerList = new List<TypeOfMetaDataTargetContainer>();
        /// <summary>
        /// Deinit executes these, after it has set the burst count target.
        /// </summary>
        internal List<TypeOfMetaDataTargetContainer> m_AfterMeasureTargetsContainerList = new List<TypeOfMetaDataTargetContainer>();

        /// <summary>
        /// Either target may be null, but not both. Registering the same list number again replaces
        /// the earlier target rather than adding a second one. The container joins the per-burst
        /// list only when it is not already in it.
        /// </summary>
        internal void AddAD(int AIChannelListNumber, TypeOfChannelTargetContainer AIChannelTargetContainer, TypeOfChannelTarget AIScaledDataTarget, TypeOfChannelTarget AIRawDataTarget)
        {
            if (AIChannelTargetContainer == null) throw new ArgumentNullException("AIChannelTargetContainer");
            if (AIScaledDataTarget == null && AIRawDataTarget == null) throw new ArgumentNullException("(AIScaledDataTarget Parameter, AIRawDataTarget Parameter");

            if (AIScaledDataTarget != null)
            {
                // Overwriting keeps one target per list number; a later call silently replaces the
                // mapping.
                if (m_AD_Scaled.ContainsKey(AIChannelListNumber)) m_AD_Scaled[AIChannelListNumber] = AIScaledDataTarget;
                else m_AD_Scaled.Add(AIChannelListNumber, AIScaledDataTarget);

                if (!m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer)) m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
            }

            if (AIRawDataTarget != null)
            {
                if (m_AD_Raw.ContainsKey(AIChannelListNumber)) m_AD_Raw[AIChannelListNumber] = AIRawDataTarget;
                else m_AD_Raw.Add(AIChannelListNumber, AIRawDataTarget);

                if (!m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer)) m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
            }
        }

        /// <summary>
        /// Follows the same rules as AddAD but fills the counter dictionaries, which AppendData
        /// reads for CT1 and CT2 channels.
        /// </summary>
        internal void AddCT(int AIChannelListNumber, TypeOfChannelTargetContainer AIChannelTargetContainer, TypeOfChannelTarget AIScaledDataTarget, TypeOfChannelTarget AIRawDataTarget)
        {
            if (AIChannelTargetContainer == null) throw new ArgumentNullException("AIChannelTargetContainer");
            if (AIScaledDataTarget == null && AIRawDataTarget == null) throw new ArgumentNullException("AIScaledDataTarget Parameter, AIRawDataTarget Parameter");

            if (AIScaledDataTarget != null)
            {
                if (m_CT_Scaled.ContainsKey(AIChannelListNumber)) m_CT_Scaled[AIChannelListNumber] = AIScaledDataTarget;
                else m_CT_Scaled.Add(AIChannelListNumber, AIScaledDataTarget);

                if (!m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer)) m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
            }
            if (AIRawDataTarget != null)
            {
                if (m_CT_Raw.ContainsKey(AIChannelListNumber)) m_CT_Raw[AIChannelListNumber] = AIRawDataTarget;
                else m_CT_Raw.Add(AIChannelListNumber, AIRawDataTarget);

                if (!m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer)) m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
            }
        }

        /// <summary>
        /// The overloads are chosen by the static channel type, AD or CT. Both key the map by
        /// MeasurementChannelListNumber, so the channel passed here must carry the same number as
        /// the channel info that AppendData later sees.
        /// </summary>
        internal void AddMeasurementChannelTarget(MAIMeasurementChannelAD AIChannel, TypeOfChannelTargetContainer AIChannelTargetContainer, TypeOfChannelTarget AIScaledDataTarget, TypeOfChannelTarget AIRawDataTarget)
        {
            if (AIChannel == null) throw new ArgumentNullException("AIChannel");
            AddAD(AIChannel.MeasurementChannelListNumber, AIChannelTargetContainer, AIScaledDataTarget, AIRawDataTarget);
        }

        internal void AddMeasurementChannelTarget(MAIMeasurementChannelCT AIChannel, TypeOfChannelTargetContainer AIChannelTargetContainer, TypeOfChannelTarget AIScaledDataTarget, TypeOfChannelTarget AIRawDataTarget)
        {
            if (AIChannel == null) throw new ArgumentNullException("AIChannel");
            AddCT(AIChannel.MeasurementChannelListNumber, AIChannelTargetContainer, AIScaledDataTarget, AIRawDataTarget);
        }

        /// <summary>
        /// The container joins the per-burst list, so its command runs after every burst along with
        /// the data inserts.
        /// </summary>
        internal void SetTTLTarget(TypeOfChannelTargetContainer AIChannelTargetContainer, TypeOfChannelTarget AITarget)
        {
            if (!m_InsertDataTargetsContainerList.Contains(AIChannelTargetContainer)) m_InsertDataTargetsContainerList.Add(AIChannelTargetContainer);
            m_TTLChannelTarget = AITarget;
        }

        /// <summary>
        /// The container joins the before-measure list, so Init executes it once, after the sample
        /// rate value has been assigned.
        /// </summary>
        internal void SetSampleRateTarget(TypeOfMetaDataTargetContainer AIChannelTargetContainer, TypeOfMetaDataTarget AITargetParameterSampleRate)
        {
            m_SampleRateChannelTarget = AITargetParameterSampleRate;

            if (!m_BeforeMeasureTargetsContainerList.Contains(AIChannelTargetContainer)) m_BeforeMeasureTargetsContainerList.Add(AIChannelTargetContainer);
        }

        /// <summary>
        /// Works like SetSampleRateTarget: the start time is assigned in Init, just before the
        /// before-measure commands run.
        /// </summary>
        internal void SetStartTimeTarget(TypeOfMetaDataTargetContainer AITargetCommand, TypeOfMetaDataTarget AITargetParameterStartTime)
        {
            m_StartTimeChannelTarget = AITargetParameterStartTime;

            if (!m_BeforeMeasureTargetsContainerList.Contains(AITargetCommand)) m_BeforeMeasureTargetsContainerList.Add(AITargetCommand);
        }

        /// <summary>
        /// The container joins the after-measure list, so Deinit executes it once, after the burst
        /// count has been assigned.
        /// </summary>
        internal void SetNumberOfBurstsRecordedTarget(TypeOfMetaDataTargetContainer AITargetCommand, TypeOfMetaDataTarget AITargetParameterNumberOfBurstsRecorded)
        {
            m_NumberOfBurstsChannelTarget = AITargetParameterNumberOfBurstsRecorded;

            if (!m_AfterMeasureTargetsContainerList.Contains(AITargetCommand)) m_AfterMeasureTargetsContainerList.Add(AITargetCommand);
        }
    }

    /// <summary>
    /// Public, database-typed wrappers over the generic map, for callers who build their own
    /// commands and parameters.
    /// </summary>
    public class MAIDataSinkChannelMapSQL :
        MAIDataSinkChannelMap<DbCommand, DbParameter, DbCommand, DbParameter>
    {
        /// <summary>
        /// Counter channels: pass null for whichever of the scaled or raw parameters is not wanted,
        /// but not for both.
        /// </summary>
        public void AddDBStatementForData(
          MAIMeasurementChannelCT MeasurementChannel,
          DbCommand InsertStatement,
          DbParameter ScaledDataColumn,
          DbParameter RawDataColumn)
        {
            AddMeasurementChannelTarget(MeasurementChannel, InsertStatement, ScaledDataColumn, RawDataColumn);
        }

        public void AddDBStatementForData(
          MAIMeasurementChannelAD MeasurementChannel,
          DbCommand InsertStatement,
          DbParameter ScaledDataColumn,
          DbParameter RawDataColumn)
        {
            AddMeasurementChannelTarget(MeasurementChannel, InsertStatement, ScaledDataColumn, RawDataColumn);
        }

        /// <summary>
        /// The insert statement runs after every burst, with the merged TTL value in DataColumn.
        /// </summary>
        public void SetDBStatementForTTLData(
          DbCommand InsertStatement,
          DbParameter DataColumn)
        {
            SetTTLTarget(InsertStatement, DataColumn);
        }

        /// <summary>
        /// The statement runs once, in Init, with the sample rate in DataColumn.
        /// </summary>
        public void SetDBStatementForSampleRate(
          DbCommand InsertorUpdateStatement,
          DbParameter DataColumn)
        {
            SetSampleRateTarget(InsertorUpdateStatement, DataColumn);
        }

        public void SetDBStatementForStartTime(DbCommand InsertorUpdateStatement, DbParameter DataColumn)
        {
            SetStartTimeTarget(InsertorUpdateStatement, DataColumn);
        }

        public void SetDBStatementForNumberOfBurstsRecorded(
          DbCommand InsertorUpdateStatement,
          DbParameter DataColumn)
        {
            SetNumberOfBurstsRecordedTarget(InsertorUpdateStatement, DataColumn);
        }
    }
    internal partial class MAIDataSinkTargetSQL : IDataSinkTarget, IDisposable
    {
        private static string const_sGETCOLUMNS = "select * from Information_schema.Columns where table_name = '{0}'";
        /// <summary>
        /// Each row describes one measurement and names its data and channel-info tables. ID is an
        /// identity column, so later rows always get larger IDs.
        /// </summary>
        private static string const_sCREATEMAINTABLE = "CREATE TABLE {0}  ([ID] [bigint] IDENTITY(1,1) NOT NULL," + "[Start] [datetime] NULL," + "[Samplerate] [real] NULL," + "[NumberOfBursts] [bigint] NULL," + "[CardSerial] [nvarchar](30) NULL," + "[MeasureDataTable] [nvarchar](3999) NULL," + "[ChannelInfoTable] [nvarchar](3999) NULL);";
        private static string const_sINSERTMAINTABLE = "INSERT INTO {0}" + "([Start],[Samplerate],[NumberOfBursts],[CardSerial],[MeasureDataTable],[ChannelInfoTable]) " + " VALUES ( @valStart, @valSamplerate, @valNumberOfBursts, @valCardSerial, @valMDTable, @valCITable) ";
        /// <summary>
        /// {0} appears twice. MAX(ID) picks the most recently inserted row, so the burst count is
        /// written to the newest measurement.
        /// </summary>
        private static string const_sUPDATENUMBEROFBURSTS = "UPDATE {0} SET [NumberOfBursts] = @valNumberOfBursts WHERE ID IN (SELECT MAX (ID) FROM {0});";
        /// <summary>
        /// Holds one row per channel. MeasureDataColumn holds the name of that channel's column in
        /// the data table, which is its index as text.
        /// </summary>
        private static string const_sCREATECITABLE = "CREATE TABLE {0}(" + "\t[ID] [bigint] IDENTITY(1,1) NOT NULL," + "\t[MeasureDataTable] [nvarchar](3999) NULL," + "\t[MeasureDataColumn] [nvarchar](3999) NULL," + "\t[Name] [nvarchar](3999) NULL," + "\t[Unit] [nvarchar](3999) NULL," + "\t[Type] [int] NULL," + "\t[CounterMode] [int] NULL," + "\t[CounterResolution] [int] NULL," + "\t[AD_Gain] [int] NULL," + "\t[AD_Oversamping] [int] NULL," + "\t[AD_RTGain] [float] NULL," + "\t[AD_ICPGain] [int] NULL," + "\t[AD_Polarity] [int] NULL," + "\t[AD_UserScalingMode] [int] NULL," + "\t[AD_UserScalingA] [float] NULL," + "\t[AD_UserScalingB] [float] NULL," + "\t[HWChannelNumber] [int] NULL );";
        /// <summary>
        /// These sixteen parameter names must match the names InsertChannelInfoIntoCITable assigns
        /// by position.
        /// </summary>
        private static string const_sINSERTCITABLE = "INSERT INTO {0} " + "([MeasureDataTable],[MeasureDataColumn],[Name],[Unit],[Type],[CounterMode],[CounterResolution],[AD_Gain],[AD_Oversamping],[AD_RTGain],[AD_ICPGain],[AD_Polarity],[AD_UserScalingMode],[AD_UserScalingA],[AD_UserScalingB],[HWChannelNumber]) " + "VALUES\t(  @valMeasureDataTable,  " + "@valMeasureDataColumn, " + "@valName, " + "@valUnit, " + "@valType,  " + "@valCounterMode, " + "@valCounterResolution, " + "@valAD_Gain,  " + "@valAD_Oversamping, " + "@valAD_RTGain,  " + "@valAD_ICPGain,  " + "@valAD_Polarity,  " + "@valAD_UserScalingMode,  " + "@valAD_UserScalingA,  " + "@valAD_UserScalingB,  " + "@valHWChannelNumber);";
        /// <summary>
        /// Passed to ConvertToRAW for TTL, AD-raw and counter-raw values; Init sets it.
        /// </summary>
        internal uint m_uiNumberOfTTLChannelsTOMerge;
        /// <summary>
        /// This flag and the next are passed to ConvertToDouble for scaled values; Init sets both.
        /// </summary>
        internal bool m_bIsDSPCard = false;
        internal bool m_bIsAudioCard = false;
        internal MAIDataSinkChannelMapSQL m_ChannelMap;
        internal MAIDataSink m_DataSink;
        internal DbConnection m_InternalConnection;
        internal string m_MeasureInfoTablename;
        internal string m_MeasuredataTablename;
        internal string m_ChannelInfoTablename;
        /// <summary>
        /// This is true only when this object opened the connection itself. Deinit and
        /// ReleaseManagedResources close the connection only then, so a connection the caller
        /// opened stays open.
        /// </summary>
        internal bool m_bCloseConnection;

         /// <summary>
         /// Uses a caller-supplied connection. The table names are only stored here; Init creates
         /// the tables later.
         /// </summary>
         public MAIDataSinkTargetSQL(SqlConnection AIConnection, string AITablenameMeasurementInfo, string AITablenameMeasureData, string AITableNameChannelInfos, [MarshalAs(UnmanagedType.U1)] bool AIDropExisting)
         {
             m_ChannelMap = new MAIDataSinkChannelMapSQL();
             m_InternalConnection = AIConnection;
             // The connection is opened only if it is closed, and the flag records that this
             // object owns that open state.
             if (m_InternalConnection.State == ConnectionState.Closed)
             {
                 m_InternalConnection.Open();
                 m_bCloseConnection = true;
             }

             // Drops the tables before storing the names. The drop uses the names passed in, not
             // the fields.
             if (AIDropExisting)
             {
                 DropTable(AITablenameMeasurementInfo);
                 DropTable(AITableNameChannelInfos);
                 DropTable(AITablenameMeasureData);
             }

             m_MeasureInfoTablename = AITablenameMeasurementInfo;
             m_ChannelInfoTablename = AITableNameChannelInfos;
             m_MeasuredataTablename = AITablenameMeasureData;
         }

        /// <summary>
        /// Creates a new SQL Server Compact database file and always uses three fixed table names.
        /// </summary>
        public MAIDataSinkTargetSQL(string AISqlCeFilename)
        {
            m_ChannelMap = new MAIDataSinkChannelMapSQL();

            // Any existing file is deleted, so every instance starts from an empty database.
            if (File.Exists(AISqlCeFilename)) File.Delete(AISqlCeFilename);

            SqlCeEngine en = null;
            en = new SqlCeEngine("datasource=" + AISqlCeFilename);
            en.CreateDatabase();

            // The engine is needed only to create the file and is disposed right after.
            IDisposable HelpDispo_Flush = en;
            if (HelpDispo_Flush != null)
            {
                HelpDispo_Flush.Dispose();
            }

            // The connection is opened here and marked as owned, so Deinit or Dispose closes it.
            m_InternalConnection = new SqlCeConnection("datasource=" + AISqlCeFilename); 
            m_InternalConnection.Open();
            m_bCloseConnection = true;


            m_MeasureInfoTablename = "MAI_TABLE_MASTER";
            m_ChannelInfoTablename = "MAI_TABLE_CHANNELS";
            m_MeasuredataTablename = "MAI_TABLE_DATA";
        }

        /// <summary>
        /// Without a connection or table names, Init builds no tables. Only the commands already in
        /// AIChannelMap run, on connections the caller manages.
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
        /// Closes only a connection this object opened and that is still open; a second call does
        /// nothing.
        /// </summary>
        private void ReleaseManagedResources()
        {
            if (m_InternalConnection != null && m_bCloseConnection && m_InternalConnection.State != ConnectionState.Closed) m_InternalConnection.Close();
        }

        private void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Creates the channel-info table from const_sCREATECITABLE.
        /// BuildMDTableStatementsAndInsertChannelInfos inserts rows into it, so this must run
        /// first.
        /// </summary>
        public void CreateChannelInfoTable(string AITablename)
        {
            DbCommand cmdTableCreator = null;
            cmdTableCreator = m_InternalConnection.CreateCommand();
            cmdTableCreator.CommandText = string.Format(const_sCREATECITABLE, AITablename);
            cmdTableCreator.ExecuteNonQuery();
            cmdTableCreator.Dispose();
        }

        public void BuildMDTableStatementsAndInsertChannelInfos( string AITablename, string AICITablename)
        {
            int iC;
            string strSQL = null;
            DbParameter prmColumnName = null;
            DbCommand cmdSQL = null;
            string strParameterPart;
            string strColumnPart;

            strColumnPart = null;
            strParameterPart = null;
            cmdSQL = null;
            prmColumnName = null;
            DbCommand cmdTableCreator = null;

            // Column definitions are appended in the loop and the closing parenthesis after it.
            strSQL = "CREATE TABLE " + AITablename + " ( [ID] [bigint] IDENTITY(1,1) NOT NULL ";
            strColumnPart = "INSERT INTO  " + AITablename + " (  ";
            strParameterPart = ") VALUES  (  ";

            // A single command serves every channel. It is never disposed here because the map
            // keeps it and AppendData executes it after every burst.
            cmdSQL = m_InternalConnection.CreateCommand();
            for (iC = 0; iC < m_DataSink.ChannelInfos.Length; iC++)
            {
                DataSinkChannelInfo i = m_DataSink.ChannelInfos[iC];
                prmColumnName = cmdSQL.CreateParameter();
                prmColumnName.ParameterName = "@val" + iC.ToString();
                // Separators come before every item except the first, so neither list gets a
                // leading comma.
                if (iC > 0)
                {
                    strColumnPart += " , ";
                    strParameterPart += " , ";
                }
                strColumnPart += "[" + iC.ToString() + "] ";
                strParameterPart += prmColumnName.ParameterName;

                // Writes the channel-info row straight away, tagged with the data table name and
                // the column index.
                InsertChannelInfoIntoCITable(i, AICITablename, AITablename, iC);

                // AD channels get a float column and only a scaled target; raw AD values are not
                // mapped here.
                if (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.AD)
                {
                    strSQL += ", [" + iC.ToString() + "] float NULL";
                    m_ChannelMap.AddDBStatementForData((MAIMeasurementChannelAD)i.m_Channel, cmdSQL, prmColumnName, null);
                }
                else
                {
                    strSQL += ", [" + iC.ToString() + "] int NULL";
                    // Counter channels get only a raw target. A channel of any type other than AD,
                    // CT1, CT2 or TTL gets an int column and a parameter but no map entry, so
                    // AppendData never assigns it.
                    if ((i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.CT1) || (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.CT2)) m_ChannelMap.AddDBStatementForData((MAIMeasurementChannelCT)i.m_Channel, cmdSQL, null, prmColumnName);
                    if (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.TTL) m_ChannelMap.SetDBStatementForTTLData(cmdSQL, prmColumnName);
                }
                // Every parameter is added, mapped or not, so the parameter count always matches
                // the column count.
                cmdSQL.Parameters.Add(prmColumnName);
            }
            strSQL += " );";
            // The command text is finished only after the loop, because the column and value lists
            // are built inside it.
            cmdSQL.CommandText = strColumnPart + strParameterPart + ");";

            // The table is created now, but the insert first runs in AppendData.
            cmdTableCreator = m_InternalConnection.CreateCommand();
            cmdTableCreator.CommandText = strSQL;
            cmdTableCreator.ExecuteNonQuery();
            cmdTableCreator.Dispose();
        }

        /// <summary>
        /// Inserts one row describing a channel, with its settings stored as numbers. A null Name
        /// or Unit is stored as "n.a.".
        /// </summary>
        public void InsertChannelInfoIntoCITable(DataSinkChannelInfo AIInfo, string AICITablename, string AIMDTablename, int AICiNumber)
        {
            DbCommand cmdCNInsertor = null;

            cmdCNInsertor = m_InternalConnection.CreateCommand();
            cmdCNInsertor.CommandText = string.Format(const_sINSERTCITABLE, AICITablename);
            // Sixteen empty parameters are created, one per column in const_sINSERTCITABLE, and
            // then named and filled by index.
            for (int i = 0; i < 16; i++) cmdCNInsertor.Parameters.Add(cmdCNInsertor.CreateParameter());

            cmdCNInsertor.Parameters[0].ParameterName = "@valMeasureDataTable";
            cmdCNInsertor.Parameters[0].Value = AIMDTablename;

            cmdCNInsertor.Parameters[1].ParameterName = "@valMeasureDataColumn";
            // The data column is named by the channel index, so this string links the info row to
            // its column.
            cmdCNInsertor.Parameters[1].Value = AICiNumber.ToString();

            cmdCNInsertor.Parameters[2].ParameterName = "@valName";
            cmdCNInsertor.Parameters[2].Value = AIInfo.Name;
            if (AIInfo.Name == null) cmdCNInsertor.Parameters[2].Value = "n.a.";

            cmdCNInsertor.Parameters[3].ParameterName = "@valUnit";
            cmdCNInsertor.Parameters[3].Value = AIInfo.Unit;
            if (AIInfo.Unit == null) cmdCNInsertor.Parameters[3].Value = "n.a.";

            cmdCNInsertor.Parameters[4].ParameterName = "@valType";
            // Enum and numeric settings are stored as ints to match the [int] columns.
            cmdCNInsertor.Parameters[4].Value = Convert.ToInt32(AIInfo.Type);

            cmdCNInsertor.Parameters[5].ParameterName = "@valCounterMode";
            cmdCNInsertor.Parameters[5].Value = Convert.ToInt32(AIInfo.CounterMode);

            cmdCNInsertor.Parameters[6].ParameterName = "@valCounterResolution";
            cmdCNInsertor.Parameters[6].Value = Convert.ToInt32(AIInfo.CounterResolution);

            cmdCNInsertor.Parameters[7].ParameterName = "@valAD_Gain";
            cmdCNInsertor.Parameters[7].Value = Convert.ToInt32(AIInfo.Gain);

            cmdCNInsertor.Parameters[8].ParameterName = "@valAD_Oversamping";
            cmdCNInsertor.Parameters[8].Value = Convert.ToInt32(AIInfo.Oversampling);

            cmdCNInsertor.Parameters[9].ParameterName = "@valAD_RTGain";
            cmdCNInsertor.Parameters[9].Value = AIInfo.RealtimeGain;

            cmdCNInsertor.Parameters[10].ParameterName = "@valAD_ICPGain";
            cmdCNInsertor.Parameters[10].Value = Convert.ToInt32(AIInfo.ICPGain);

            cmdCNInsertor.Parameters[11].ParameterName = "@valAD_Polarity";
            cmdCNInsertor.Parameters[11].Value = Convert.ToInt32(AIInfo.Polarity);

            cmdCNInsertor.Parameters[12].ParameterName = "@valAD_UserScalingMode";
            cmdCNInsertor.Parameters[12].Value = Convert.ToInt32(AIInfo.UserScalingMode);

            cmdCNInsertor.Parameters[13].ParameterName = "@valAD_UserScalingA";
            cmdCNInsertor.Parameters[13].Value = AIInfo.UserScalingFactorA;

            cmdCNInsertor.Parameters[14].ParameterName = "@valAD_UserScalingB";
            cmdCNInsertor.Parameters[14].Value = AIInfo.UserScalingFactorB;

            cmdCNInsertor.Parameters[15].ParameterName = "@valHWChannelNumber";
            cmdCNInsertor.Parameters[15].Value = Convert.ToInt32(AIInfo.HardwareChannelNumber);

            cmdCNInsertor.ExecuteNonQuery();
            cmdCNInsertor.Dispose();
        }

        /// <summary>
        /// Stores the sink that Init and AppendData read; call it before either of them.
        /// </summary>
        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_DataSink = AIDataSink;
        }

        /// <summary>
        /// The buffer may hold several bursts. For each burst, every non-virtual channel's mapped
        /// targets are filled and then every per-burst command runs once, so each burst yields one
        /// row per command.
        /// </summary>
        public override unsafe void AppendData(byte* AIData, int AILength)
        {
            DataSinkChannelInfo i;
            int iChannel;
            uint uiBytesLeft = 0;
            double dblData;
            uint uiDataInt;
            uint uiDataRAW;
            double dblData_EU;
            bool bIsFirstBurst = true;
            bool bConvExceptionharnessed = false;

            // The loop has no increment: SetChannelPointers advances uiBytesLeft through the ref
            // argument, and that is what ends the loop.
            for (uiBytesLeft = 0; uiBytesLeft < (uint)AILength; )
            {
                // bIsFirstBurst is true only on the first pass of each call.
                m_DataSink.SetChannelPointers(AIData, (uint)AILength, ref uiBytesLeft, bIsFirstBurst);
                m_DataSink.IncreaseNumberOfProcessedBursts(1);
                bIsFirstBurst = false;
                for (iChannel = 0; iChannel < m_DataSink.ChannelInfos.Length; iChannel++)
                {
                    i = m_DataSink.ChannelInfos[iChannel];
                    // Channels with VirtualChannel > 0 are skipped and their targets keep their
                    // previous values.
                    if (i.VirtualChannel > 0) continue;
                    
                    if (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.TTL)
                    {
                        // TTL channels are merged into a single raw value using the merge count
                        // set in Init.
                        uiDataInt = MAIDataSink.ConvertToRAW(i, m_uiNumberOfTTLChannelsTOMerge);
                        // The TTL target is set only through SetTTLTarget; if TTL channels exist
                        // but no target was set, the TTL value is not written.
                        if (m_ChannelMap.m_TTLChannelTarget != null) m_ChannelMap.m_TTLChannelTarget.Value = uiDataInt;
                        // The continue keeps TTL channels out of the AD and counter branches
                        // below.
                        continue;
                    }
                    if (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.AD)
                    {
                        // Raw and scaled conversions run only for channels that have a target, so
                        // unmapped channels cost no conversion.
                        if (m_ChannelMap.m_AD_Raw.ContainsKey(i.MeasurementChannelListNumber))
                        {
                            uiDataRAW = MAIDataSink.ConvertToRAW(i, m_uiNumberOfTTLChannelsTOMerge);
                            m_ChannelMap.m_AD_Raw[i.MeasurementChannelListNumber].Value = uiDataRAW;
                        }

                        if (m_ChannelMap.m_AD_Scaled.ContainsKey(i.MeasurementChannelListNumber))
                        {
                            // The flag is reset before each conversion; this method does not read
                            // it afterwards.
                            bConvExceptionharnessed = false;
                            dblData_EU = MAIDataSink.ConvertToDouble(i, m_bIsDSPCard, m_bIsAudioCard, ref bConvExceptionharnessed);
                            m_ChannelMap.m_AD_Scaled[i.MeasurementChannelListNumber].Value = dblData_EU;
                        }
                    }
                    if (i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.CT1 || i.Type == MAIMeasurementChannelBase.EMeasurementChannelType.CT2)
                    {
                        if (m_ChannelMap.m_CT_Raw.ContainsKey(i.MeasurementChannelListNumber))
                        {
                            uiDataInt = MAIDataSink.ConvertToRAW(i, m_uiNumberOfTTLChannelsTOMerge);
                            m_ChannelMap.m_CT_Raw[i.MeasurementChannelListNumber].Value = uiDataInt;
                        }

                        if (m_ChannelMap.m_CT_Scaled.ContainsKey(i.MeasurementChannelListNumber))
                        {
                            bConvExceptionharnessed = false;
                            dblData = MAIDataSink.ConvertToDouble(i, m_bIsDSPCard, m_bIsAudioCard, ref bConvExceptionharnessed);
                            m_ChannelMap.m_CT_Scaled[i.MeasurementChannelListNumber].Value = dblData;
                        }
                    }
                }

                // Runs only after all channels are filled. A parameter not set in this burst keeps
                // its last value.
                foreach (DbCommand Insertor in m_ChannelMap.m_InsertDataTargetsContainerList)
                    Insertor.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Init stores the conversion settings, then builds the tables and statements when a
        /// connection exists. It sets the metadata values and then runs the before-measure
        /// commands, so those commands see this run's start time and sample rate.
        /// </summary>
        public override void Init(DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)] bool AIIsDSPCard, [MarshalAs(UnmanagedType.U1)] bool AIIsAudioCard)
        {
            m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_bIsAudioCard = AIIsAudioCard;

            if (!(m_InternalConnection == null))
            {
                // Order matters: the channel-info table must exist before
                // BuildMDTableStatementsAndInsertChannelInfos inserts rows into it. That method
                // reads m_DataSink, so ConfigMeasure must come first.
                CreateMainTable(m_MeasureInfoTablename, m_MeasuredataTablename, m_ChannelInfoTablename);
                CreateChannelInfoTable(m_ChannelInfoTablename);
                BuildMDTableStatementsAndInsertChannelInfos(m_MeasuredataTablename, m_ChannelInfoTablename);
            }

            if (!(m_ChannelMap.m_SampleRateChannelTarget == null)) m_ChannelMap.m_SampleRateChannelTarget.Value = AISamplerate;
            if (!(m_ChannelMap.m_StartTimeChannelTarget == null)) m_ChannelMap.m_StartTimeChannelTarget.Value = AIStarttime;

            foreach (DbCommand Insertor in m_ChannelMap.m_BeforeMeasureTargetsContainerList)
                Insertor.ExecuteNonQuery();
        }

        /// <summary>
        /// Convert.ToInt64 throws OverflowException for counts above long.MaxValue. The
        /// after-measure commands run before the connection is closed.
        /// </summary>
        public override void Deinit(ulong AIBurstsRecorded)
        {
            if (!(m_ChannelMap.m_NumberOfBurstsChannelTarget == null)) m_ChannelMap.m_NumberOfBurstsChannelTarget.Value = Convert.ToInt64(AIBurstsRecorded);

            foreach (DbCommand Insertor in m_ChannelMap.m_AfterMeasureTargetsContainerList)
                Insertor.ExecuteNonQuery();

            // Closes only a connection this object opened, so a caller-opened connection stays
            // open after Deinit.
            if (!(m_InternalConnection == null) && m_InternalConnection.State != ConnectionState.Closed && m_bCloseConnection == true)
            {
                m_InternalConnection.Close();
            }
        }

        /// <summary>
        /// A true argument closes an owned connection, while false runs only the empty unmanaged
        /// release, so the two paths never both run.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
        {
            if (t)
            {
                ReleaseManagedResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        }

        /// <summary>
        /// Releases managed resources and tells the runtime not to run a finalizer for this object.
        /// </summary>
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
