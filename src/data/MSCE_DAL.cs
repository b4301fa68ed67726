/*
 * Runs SQL against one database file whose connection string is kept by UseDatabase, so
 * UseDatabase must be called before any query. Each query method gets an opened connection and
 * command from CreateCommand and disposes both before returning. Values reach the SQL only as
 * named parameters built from the Parameters list.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

namespace BriviMex.classes.data
{
    static class MSCE_DAL
    {
        static string connectionString;

        // Points the layer at a database file, creating it from schema.sql (beside the program) when it is missing.
        public static void UseDatabase(string file)
        {
            connectionString = "Data Source=" + file;
            if (File.Exists(file))
                return;
            new SqlCeEngine(connectionString).CreateDatabase();
            string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "schema.sql");
            // Pieces that are blank after trimming, such as the text after a trailing semicolon,
            // are skipped.
            foreach (string statement in File.ReadAllText(schema).Split(';'))
            {
                if (statement.Trim().Length > 0)
                    RunNonQuery(statement, new Parameters(new object[0]));
            }
        }

        public static int RunNonQuery(string query, Parameters parameters)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            using (SqlCeCommand cmd = CreateCommand(conn, query, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method takes no parameters, so its query must contain no placeholders.
        /// </summary>
        public static object RunScalarQuery(string query)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            using (SqlCeCommand cmd = CreateCommand(conn, query, new Parameters(new object[0])))
            {
                return cmd.ExecuteScalar();
            }
        }

        public static DataTable GetDataTable(string query, Parameters parameters)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            using (SqlCeCommand cmd = CreateCommand(conn, query, parameters))
            {
                DataTable table = new DataTable();
                // Load reads every row before the using blocks close the connection, so the
                // returned table needs no open connection.
                table.Load(cmd.ExecuteReader());
                return table;
            }
        }

        // {0}, {1} ... in the query become the parameters @p0, @p1 ... holding the values in order.
        static SqlCeCommand CreateCommand(SqlCeConnection conn, string query, Parameters parameters)
        {
            string[] names = new string[parameters.Values.Length];
            for (int i = 0; i < names.Length; i++)
                names[i] = "@p" + i;
            // For example, "WHERE PLOCHA_ID = {0}" with one value becomes "WHERE PLOCHA_ID = @p0".
            // A placeholder used twice reuses one parameter. Any other brace, or a placeholder
            // past the value count, makes string.Format throw.
            SqlCeCommand cmd = new SqlCeCommand(string.Format(query, names), conn);
            for (int i = 0; i < names.Length; i++)
                cmd.Parameters.AddWithValue(names[i], parameters.Values[i]);
            // The connection is opened here, so callers only execute the command and dispose it.
            conn.Open();
            return cmd;
        }
    }
}
