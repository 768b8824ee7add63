// Stand-in for the host's data access: the host members that read host data query the local PostgreSQL database here.
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Host
{
    public static class HostDatabase
    {
        /// <summary>
        /// The host's database, from the setting "HostDatabase" of the program's .config; by default the local one.
        /// </summary>
        public static string ConnectionString = ConfigurationManager.AppSettings["HostDatabase"] ?? "Host=127.0.0.1;Port=5432;Database=enhancement;Username=enhancement;Password=enhancement";

        /// <summary>
        /// Runs the SQL with the values as parameters @p0, @p1, ...
        /// </summary>
        public static DataTable Query(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                }
                DataTable table = new DataTable();
                new NpgsqlDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            DataTable table = Query(sql, values);
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }
    }
}
