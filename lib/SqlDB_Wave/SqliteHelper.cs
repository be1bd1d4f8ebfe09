/*
 * Opens connections to the waveform SQLite file in DbDirectory, building its schema from an
 * embedded SQL script when the file has no schema objects, and offers parameterised query and
 * command helpers on top. Query opens and closes its own connection through OpenConnection, so the
 * schema check runs on every query. Execute works on a connection the caller already holds.
 * CreateCommand binds arguments by position as @p0, @p1 and so on, writing Guid as text and null
 * as DBNull; ReadBase relies on that text form when it parses the ID column back with Guid.Parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlDB_Wave
{
    /// <summary>
    /// 波形库数据库（SQLite）：库中没有表时（新文件，或上次建库失败留下的文件）按随程序发布的 WaveDb.sql 建库
    /// </summary>
    public static class SqliteHelper
    {
        public const string DbFileName = "WaveDb.db";
        /// <summary>
        /// Passed to GetManifestResourceStream, so it must match the embedded resource's manifest
        /// name exactly.
        /// </summary>
        private const string SchemaResource = "WaveDb.sql";

        /// <summary>
        /// 数据库所在目录，启动时由 ParamGlobal.WaveDbDirectory 设置
        /// </summary>
        public static string DbDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public static SqliteConnection OpenConnection()
        {
            string path = Path.Combine(DbDirectory, DbFileName);
            SqliteConnection conn = new SqliteConnection("Data Source=" + path);
            conn.Open();
            bool isNew;
            using (SqliteCommand cmd = CreateCommand(conn, "SELECT COUNT(*) FROM sqlite_master", new object[0]))
            {
                // An empty sqlite_master means no tables, indexes, views or triggers, which counts
                // as a database still to be built.
                isNew = Convert.ToInt64(cmd.ExecuteScalar()) == 0;
            }
            if (isNew)
            {
                //建库在一个事务中：失败时不留下半个库
                using (Stream stream = typeof(SqliteHelper).Assembly.GetManifestResourceStream(SchemaResource))
                using (StreamReader reader = new StreamReader(stream))
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    // The whole script goes through one command, so it may hold several
                    // statements.
                    Execute(conn, reader.ReadToEnd());
                    transaction.Commit();
                }
            }
            return conn;
        }

        /// <summary>
        /// Rows are mapped in read order, and no rows gives an empty list. The connection is closed
        /// before returning, so map must copy out what it needs rather than keep the reader.
        /// </summary>
        public static List<T> Query<T>(string sql, Func<SqliteDataReader, T> map, params object[] args)
        {
            List<T> result = new List<T>();
            using (SqliteConnection conn = OpenConnection())
            using (SqliteCommand cmd = CreateCommand(conn, sql, args))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(map(reader));
                }
            }
            return result;
        }

        public static int Execute(SqliteConnection conn, string sql, params object[] args)
        {
            using (SqliteCommand cmd = CreateCommand(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 读取前两列（ID、DesName）为波形基础信息
        /// </summary>
        public static T ReadBase<T>(SqliteDataReader reader) where T : ParamBaseWaveData, new()
        {
            // Expects column 0 to hold a Guid in text form and column 1 to hold non-null text.
            return new T { ID = Guid.Parse(reader.GetString(0)), DesName = reader.GetString(1) };
        }

        /// <summary>
        /// 通信、导航波形：信号类型及该类型的频率、衰减
        /// </summary>
        internal static T QuerySignalWave<T>(string table, Guid id, Action<T, int, ParamFreqAtten> setSignal) where T : ParamBaseWaveData, new()
        {
            // The table name is put into the SQL text; only the id is a parameter. Returns null
            // when no row matches.
            return Query("SELECT ID, DesName, SignalType, Freq, Atten FROM " + table + " WHERE ID = @p0", reader =>
            {
                T wave = ReadBase<T>(reader);
                // Columns 2 to 4 are read by position, matching the order in the SELECT.
                setSignal(wave, reader.GetInt32(2), new ParamFreqAtten { Freq = reader.GetFloat(3), Atten = reader.GetFloat(4) });
                return wave;
            }, id).FirstOrDefault();
        }

        public static string GetText(SqliteDataReader reader, int ordinal)
        {
            // Returns null for SQL NULL, where GetString would throw.
            return reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);
        }

        private static SqliteCommand CreateCommand(SqliteConnection conn, string sql, object[] args)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                // Sends a Guid as a string so it compares equal to IDs stored as text.
                object value = args[i] is Guid ? args[i].ToString() : args[i];
                cmd.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
