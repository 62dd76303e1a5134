/*
 * Records about 400 ms at 100 Hz from device 0 into SQL-backed data sink targets. The resulting
 * SQLite database is read back through the provider factory registered as "Mono.Data.Sqlite". One
 * test uses the built-in file target and checks its master, channel and data tables. The other
 * test hands the target a map of the test's own parameterised commands on an open connection. The
 * "Device" collection keeps xUnit from running these tests alongside other tests that use the same
 * device. Dispose resets the sink target and AD channels so the next test starts with none.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Threading;
using Calnoren.MAIExtensions.DAQ;
using Xunit;

namespace Calnoren.Tests
{
    // The SQL target records a measurement of the stand-in device
    [Collection("Device")]
    public class SqlTargetTests : IDisposable
    {
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets the device afresh and its
        /// own directory.
        /// </summary>
        readonly MAIDevice m_Device = MAI.GetDeviceByIndex(0);

        public SqlTargetTests() { Directory.CreateDirectory(m_Dir); }

        public void Dispose()
        {
            // Clears what the tests configured on the shared device; without this, channels
            // created here would still be measured by later tests.
            m_Device.ADChannels.DataSink.Target = null;
            m_Device.ADChannels.DeleteMeasurementChannels();
            Directory.Delete(m_Dir, true);
        }

        // Mono's SQLite provider, as Mono's machine.config registers it (the SQL CE stand-in writes SQLite files)
        static DbConnection OpenSqlite(string source)
        {
            // GetFactory throws if no provider is registered under this invariant name.
            DbConnection connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection();
            connection.ConnectionString = "Data Source=" + source;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row. SQLite hands integers back as
        /// long, hence the Convert calls at the call sites.
        /// </summary>
        static object Scalar(DbConnection connection, string sql)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Creating the measurement channel adds it to the device's measurement; the first test
        /// ignores the returned object for that reason.
        /// </summary>
        MAIMeasurementChannelAD Channel(int number)
        {
            return m_Device.ADChannels.get_Item(number).CreateMeasurementChannel(OversamplingMode.Disabled, GainFactor.Disabled, true);
        }

        /// <summary>
        /// Order matters: rate, then target configuration, then start. At 100 Hz, 400 ms gives
        /// roughly 40 bursts, though only a positive count is asserted.
        /// </summary>
        void Record(IDataSinkTarget target)
        {
            m_Device.ADChannels.SetSampleRate(100);
            m_Device.ConfigMeasure(target, null);
            m_Device.StartRecording();
            Thread.Sleep(400);
            m_Device.StopMeasure();
        }

        [Fact]
        public void SqlCeFileHoldsRunChannelsAndOneDataRowPerBurst()
        {
            string file = Path.Combine(m_Dir, "run.sdf");
            Channel(0);
            Channel(1);
            Record(MAIDataSinkTarget.CreateTargetSQLCeFile(file));

            using (DbConnection db = OpenSqlite(file))
            {
                // One master row per recorded run.
                Assert.Equal(1L, Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM MAI_TABLE_MASTER")));
                Assert.Equal(100.0, Convert.ToDouble(Scalar(db, "SELECT Samplerate FROM MAI_TABLE_MASTER")));
                Assert.NotEqual(DBNull.Value, Scalar(db, "SELECT Start FROM MAI_TABLE_MASTER"));
                Assert.Equal("MAI_TABLE_DATA", Scalar(db, "SELECT MeasureDataTable FROM MAI_TABLE_MASTER"));
                long bursts = Convert.ToInt64(Scalar(db, "SELECT NumberOfBursts FROM MAI_TABLE_MASTER"));
                Assert.True(bursts > 0);
                // Both created channels must be listed with type 3.
                Assert.Equal(2L, Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM MAI_TABLE_CHANNELS WHERE Type = 3")));
                // The burst count the target stores in the master row equals the number of data
                // rows, so each burst is one row.
                Assert.Equal(bursts, Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM MAI_TABLE_DATA")));
                // Data columns are named by channel number and need bracket quoting. Each burst
                // row must carry both channels.
                Assert.Equal(0L, Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM MAI_TABLE_DATA WHERE [0] IS NULL OR [1] IS NULL")));
            }
        }

        [Fact]
        public void ChannelMapOnAnyConnectionWritesTheMappedChannels()
        {
            using (DbConnection db = OpenSqlite(Path.Combine(m_Dir, "map.db")))
            {
                using (DbCommand create = db.CreateCommand())
                {
                    // Data holds one row per burst. Run is filled with the rate before recording
                    // and the burst count after it.
                    create.CommandText = "CREATE TABLE Data (Scaled REAL, Raw INTEGER); CREATE TABLE Run (Rate REAL, Bursts INTEGER);";
                    create.ExecuteNonQuery();
                }
                DbCommand insert = db.CreateCommand(), before = db.CreateCommand(), after = db.CreateCommand();
                insert.CommandText = "INSERT INTO Data (Scaled, Raw) VALUES (@scaled, @raw)";
                before.CommandText = "INSERT INTO Run (Rate) VALUES (@rate)";
                after.CommandText = "UPDATE Run SET Bursts = @bursts";
                DbParameter scaled = insert.CreateParameter(), raw = insert.CreateParameter(), rate = before.CreateParameter(), bursts = after.CreateParameter();
                scaled.ParameterName = "@scaled"; raw.ParameterName = "@raw"; rate.ParameterName = "@rate"; bursts.ParameterName = "@bursts";
                insert.Parameters.Add(scaled); insert.Parameters.Add(raw); before.Parameters.Add(rate); after.Parameters.Add(bursts);

                var map = new MAIDataSinkChannelMapSQL();
                // Channel 0 writes its scaled value and channel 1 its raw value, both into the
                // same insert. A null parameter leaves that form of the value unwritten.
                map.AddDBStatementForData(Channel(0), insert, scaled, null);
                map.AddDBStatementForData(Channel(1), insert, null, raw);
                map.SetDBStatementForSampleRate(before, rate);
                map.SetDBStatementForNumberOfBurstsRecorded(after, bursts);
                Record(MAIDataSinkTarget.CreateTargetSQL(map));

                Assert.Equal(100.0, Convert.ToDouble(Scalar(db, "SELECT Rate FROM Run")));
                long rows = Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM Data"));
                Assert.True(rows > 0);
                // The after-statement's burst count must equal the inserted rows.
                Assert.Equal(rows, Convert.ToInt64(Scalar(db, "SELECT Bursts FROM Run")));
                // Both parameters are filled in every row, so the shared insert runs once per
                // burst with both channels set.
                Assert.Equal(0L, Convert.ToInt64(Scalar(db, "SELECT COUNT(*) FROM Data WHERE Scaled IS NULL OR Raw IS NULL")));
            }
        }
    }
}
