// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which runs only on Windows and which no
// package registry serves. It holds only the members that MSCE_DAL calls and hands the work on to
// SQLite through Mono.Data.Sqlite, rewriting the SQL Server Compact forms that the program's SQL uses.
using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeEngine
    {
        string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        // SQLite makes the database file when a connection opens on it.
        public void CreateDatabase()
        {
            using (SqliteConnection conn = new SqliteConnection(connectionString))
            {
                conn.Open();
            }
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Connection;

        public SqlCeConnection(string connectionString)
        {
            Connection = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        SqliteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            commandText = Regex.Replace(commandText, @"CONVERT\(int, (\w+)\)", "CAST($1 AS int)");
            commandText = Regex.Replace(commandText, @"\bN'", "'");
            command = new SqliteCommand(commandText, connection.Connection);
        }

        public SqliteParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return command.ExecuteNonQuery();
        }

        // SQL Server Compact gives an int column's aggregate as Int32; SQLite gives every integer as Int64.
        public object ExecuteScalar()
        {
            object value = command.ExecuteScalar();
            return value is long ? (object)System.Convert.ToInt32(value) : value;
        }

        public DbDataReader ExecuteReader()
        {
            return command.ExecuteReader();
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }
}
