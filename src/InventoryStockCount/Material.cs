/*
 * Pages through the materials that have a row in a given stock-count configuration table.
 * MaterialList joins materials to that table, keeps codes beginning with matCode, sorts by code
 * and reads one page of rows into Material objects. The connection passed in must already be open.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace InventoryStockCount
{
    public class Material
    {
        public int MaterialID { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }

        // Materials of the stock-count configuration table configTable whose code starts with matCode
        public List<Material> MaterialList(CDBUtil dbUtil, MySqlConnection conn, string matCode, int start, int limit, string configTable)
        {
            List<Material> matList = new List<Material>();
            // The table name is joined into the SQL text while the other values are parameters.
            // LIMIT @start, @limit skips start rows and returns at most limit rows, so start 20
            // and limit 10 gives the 21st to 30th codes. An empty matCode matches every code, and
            // % or _ inside matCode act as LIKE wildcards.
            MySqlCommand cmd = new MySqlCommand("SELECT m.MaterialID, m.MaterialCode, m.MaterialName FROM materials m INNER JOIN " + configTable +
                " c ON c.MaterialID = m.MaterialID WHERE m.MaterialCode LIKE CONCAT(@matCode, '%') ORDER BY m.MaterialCode LIMIT @start, @limit", conn);
            cmd.Parameters.AddWithValue("@matCode", matCode);
            cmd.Parameters.AddWithValue("@start", start);
            cmd.Parameters.AddWithValue("@limit", limit);
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Columns are read by position, so they must stay in the SELECT order.
                    matList.Add(new Material { MaterialID = reader.GetInt32(0), MaterialCode = reader.GetString(1), MaterialName = reader.GetString(2) });
                }
            }
            return matList;
        }
    }
}
