/*
 * Reads and replaces the IntegralAmount table in PostgreSQL, whose rows pair a points value
 * (Integral) with an amount for an organization. Both readers append a clause to the shared SELECT
 * and pass the command to Fill, which gives it a new connection on each call. Save empties the
 * table and writes the DataSet's rows back inside one transaction.
 */
using System.Data;
using Enhancement.Properties;
using Npgsql;

namespace Torvoza.Plugin.Agent
{
    /// <summary>
    /// 积分金额对应表的数据访问
    /// </summary>
    public static class IntegralAmount
    {
        /// <summary>
        /// The trailing space lets callers append WHERE or ORDER BY directly, and the LEFT JOIN
        /// keeps rows whose organization is missing, with Organization null.
        /// </summary>
        private const string SelectSql = "SELECT a.Integral AS \"Integral\", a.Amount AS \"Amount\", o.Organization AS \"Organization\", a.OrganizationID AS \"OrganizationID\" FROM IntegralAmount a LEFT JOIN RightOrganization o ON o.ID = a.OrganizationID ";

        /// <summary>
        /// 所有的积分金额对应
        /// </summary>
        public static DataSet SelectAll()
        {
            return Fill(new NpgsqlCommand(SelectSql + "ORDER BY o.OrderIndex, a.Integral"));
        }

        /// <summary>
        /// 门店的积分金额对应，积分从小到大
        /// </summary>
        public static DataSet GetIntegralAmount(string shopID)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(SelectSql + "WHERE a.OrganizationID = @ShopID ORDER BY a.Integral");
            cmd.Parameters.AddWithValue("ShopID", shopID);
            return Fill(cmd);
        }

        /// <summary>
        /// 保存：表中的行即为全部的积分金额对应，在一个事务中写入
        /// </summary>
        public static void Save(DataSet ds)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(Settings.Default.ConnectionString))
            {
                conn.Open();
                using (NpgsqlTransaction tran = conn.BeginTransaction())
                {
                    // The whole table is cleared, not just one shop's rows, so ds must hold the
                    // complete mapping, such as the result of SelectAll.
                    new NpgsqlCommand("DELETE FROM IntegralAmount", conn, tran).ExecuteNonQuery();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Rows deleted in the DataSet are left out, since reading a field of a
                        // Deleted row would throw.
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO IntegralAmount (Integral, Amount, OrganizationID) VALUES (@Integral, @Amount, @OrganizationID)", conn, tran);
                        cmd.Parameters.AddWithValue("Integral", dr["Integral"]);
                        cmd.Parameters.AddWithValue("Amount", dr["Amount"]);
                        cmd.Parameters.AddWithValue("OrganizationID", dr["OrganizationID"]);
                        cmd.ExecuteNonQuery();
                    }
                    // If an insert throws before Commit, disposing the transaction rolls it back,
                    // so the earlier rows stay.
                    tran.Commit();
                }
            }
        }

        private static DataSet Fill(NpgsqlCommand cmd)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(Settings.Default.ConnectionString))
            {
                cmd.Connection = conn;
                DataSet ds = new DataSet();
                // The adapter opens the closed connection for the fill and closes it afterwards.
                new NpgsqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }
    }
}
