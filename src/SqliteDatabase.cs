/*
 * Wraps one SQLite file under the persistent data folder. The constructor seeds a missing file by
 * running the matching StreamingAssets .sql script. Each query or script opens its own unpooled
 * connection, which is closed when that call ends. Query results are read fully into a DataTable,
 * so they stay usable after the connection is gone.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 本地数据库: 文件在 Application.persistentDataPath 下, 不存在时由 StreamingAssets 中同名的 .sql 脚本创建.
/// </summary>
public class SqliteDatabase
{
    /// <summary>
    /// Fixed at construction; every call opens this same file.
    /// </summary>
    private string pathDB;

    public SqliteDatabase(string dbName)
    {
        pathDB = Path.Combine(Application.persistentDataPath, dbName);
        // Only existence is checked, so a file that is present is used as it is. For dbName
        // "staticdb.db" the seed script read is StreamingAssets/staticdb.sql. Opening the
        // connection in BatchExecuteScript creates the empty file that the script then fills.
        if (!File.Exists(pathDB))
        {
            string script = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(dbName) + ".sql"));
            BatchExecuteScript(script);
        }
    }

    private SqliteConnection Open()
    {
        // With pooling off, disposing the connection closes the file at once instead of keeping it
        // open for reuse.
        SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = pathDB, Pooling = false }.ToString());
        connection.Open();
        return connection;
    }

    public DataTable ExecuteQuery(string query)
    {
        using (SqliteConnection connection = Open())
        {
            return Read(connection, query);
        }
    }

    //附加另一个数据库后查询
    public DataTable ExecuteQuery(string query, string attachFile, string alias)
    {
        using (SqliteConnection connection = Open())
        {
            using (SqliteCommand attach = connection.CreateCommand())
            {
                // Only the path is bound as a parameter. The alias goes into the SQL text as
                // given, so it must be a valid SQLite name. The attachment lasts only as long as
                // this connection, which is disposed after the single query.
                attach.CommandText = "attach database $file as " + alias;
                attach.Parameters.AddWithValue("$file", Path.Combine(Application.persistentDataPath, attachFile));
                attach.ExecuteNonQuery();
            }
            return Read(connection, query);
        }
    }

    private static DataTable Read(SqliteConnection connection, string query)
    {
        DataTable table = new DataTable();
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.CommandText = query;
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // Columns are created from the reader before any row is read, so an empty result
                // still carries its column names.
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // SQL NULL becomes a plain null, which ValueTool.ConvertValue turns into
                        // the property type's default.
                        values[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    table.AddRow(values);
                }
            }
        }
        return table;
    }

    //批量执行脚本, 在一个事务中
    public void BatchExecuteScript(string script)
    {
        // An empty script returns before Open, so in that case no database file is created and the
        // next construction tries the seed again.
        if (string.IsNullOrEmpty(script))
            return;
        using (SqliteConnection connection = Open())
        using (SqliteTransaction transaction = connection.BeginTransaction())
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = script;
                // The whole script runs as one command, statement after statement. If any
                // statement throws, Commit is never reached, and disposing the uncommitted
                // transaction rolls back every earlier statement.
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }
    }
}
