/*
 * Reads material groups, departments, materials and unit conversions from MySQL for the inventory
 * pages. Each query method builds a parameterized command on the connection given to the
 * constructor. It then passes the command and a row mapper to ReadList, which turns a database
 * error into false, an empty list and the error text. The static unit method takes its own
 * connection instead. The module never opens or closes a connection, so it must be open before any
 * call.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSInventoryPOROModule
{
    public class POSInventoryPOROModule
    {
        /// <summary>
        /// Every instance query runs on conn, which is set once in the constructor.
        /// </summary>
        CDBUtil dbUtil;
        MySqlConnection conn;
        int staffId, invId, langId;

        /// <summary>
        /// ReadMaterialDetail reads these columns by index in this order. The trailing space lets a
        /// WHERE clause be appended directly.
        /// </summary>
        const string MaterialSelect = "SELECT MaterialID, MaterialCode, MaterialName FROM materials ";

        public POSInventoryPOROModule(CDBUtil dbUtil, MySqlConnection conn, int staffId, int invId, int langId)
        {
            this.dbUtil = dbUtil;
            this.conn = conn;
            this.staffId = staffId;
            this.invId = invId;
            this.langId = langId;
        }

        public bool Material_ListMaterialGroup(Document_Data docData, out List<ListMaterialGroup_Data> dataList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT MaterialGroupID, MaterialGroupName FROM materialgroup ORDER BY MaterialGroupID", conn);
            return ReadList(cmd, reader => new ListMaterialGroup_Data { MaterialGroupID = reader.GetInt32(0), MaterialGroupName = reader.GetString(1) },
                out dataList, out resultText);
        }

        /// <summary>
        /// A group with no departments still returns true, with an empty list.
        /// </summary>
        public bool Material_ListMaterialDept(int materialGroupId, Document_Data docData, out List<ListMaterialDept_Data> dataList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT MaterialDeptID, MaterialDeptName FROM materialdept WHERE MaterialGroupID = @materialGroupId ORDER BY MaterialDeptID", conn);
            cmd.Parameters.AddWithValue("@materialGroupId", materialGroupId);
            return ReadList(cmd, reader => new ListMaterialDept_Data { MaterialDeptID = reader.GetInt32(0), MaterialDeptName = reader.GetString(1) },
                out dataList, out resultText);
        }

        /// <summary>
        /// Materials of one department, in code order.
        /// </summary>
        public bool Material_ListMaterial(int materialDeptId, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialDeptID = @materialDeptId ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@materialDeptId", materialDeptId);
            return ReadList(cmd, ReadMaterialDetail, out materialList, out resultText);
        }

        /// <summary>
        /// Matches the search text anywhere in the code, so ZQ01 finds XZQ01, ZQ010 and ZQ011. An
        /// empty string matches every code.
        /// </summary>
        public bool Material_SearchMaterialByCode(string searchStr, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialCode LIKE CONCAT('%', @searchStr, '%') ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@searchStr", searchStr);
            return ReadList(cmd, ReadMaterialDetail, out materialList, out resultText);
        }

        /// <summary>
        /// Matches the text anywhere in the name, but the results are still sorted by code.
        /// </summary>
        public bool Material_SearchMaterialByName(string searchStr, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialName LIKE CONCAT('%', @searchStr, '%') ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@searchStr", searchStr);
            return ReadList(cmd, ReadMaterialDetail, out materialList, out resultText);
        }

        static ListMaterialDetail_Data ReadMaterialDetail(MySqlDataReader reader)
        {
            return new ListMaterialDetail_Data { MaterialID = reader.GetInt32(0), MaterialCode = reader.GetString(1), MaterialName = reader.GetString(2) };
        }

        // Reads every row of cmd; on a database error gives an empty list and the error in resultText
        static bool ReadList<T>(MySqlCommand cmd, Func<MySqlDataReader, T> read, out List<T> dataList, out string resultText)
        {
            // Both out values are set before the try block, so they are assigned on every return
            // path.
            dataList = new List<T>();
            resultText = "";
            try
            {
                // Only MySqlException is caught. Any other exception, including one thrown by the
                // read mapper, reaches the caller.
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        dataList.Add(read(reader));
                    }
                }
                // Returns true even when no rows came back.
                return true;
            }
            catch (MySqlException ex)
            {
                // Drops rows read before an error that came partway through, so a false result
                // never comes with a partial list.
                dataList.Clear();
                resultText = ex.Message;
                return false;
            }
        }

        // flag: handed in by the caller, not used here
        public static bool StockCount_DisplayMaterialAmountInEachUnit(CDBUtil dbUtil, MySqlConnection conn, string flag, int materialId,
            decimal totalUnitSmallAmount, out DisplayAmountInEachUnitRatio_Data displayData, out string resultText)
        {
            // The largest ratio comes first, so the biggest unit leads the list.
            MySqlCommand cmd = new MySqlCommand("SELECT u.UnitLargeID, u.UnitLargeName, r.UnitSmallRatio, r.IsDefault FROM materialunitratio r " +
                "INNER JOIN unitlarge u ON u.UnitLargeID = r.UnitLargeID WHERE r.MaterialID = @materialId ORDER BY r.UnitSmallRatio DESC", conn);
            cmd.Parameters.AddWithValue("@materialId", materialId);
            List<DisplayInLargeUnit_Data> displayInLargeUnit;
            // Each row divides the total by its own ratio: a total of 66 with ratios 24 and 6
            // gives 2.75 and 11. A ratio of zero throws DivideByZeroException, which ReadList does
            // not catch.
            bool result = ReadList(cmd, reader => new DisplayInLargeUnit_Data
            {
                UnitLargeID = reader.GetInt32(0),
                UnitLargeName = reader.GetString(1),
                UnitSmallRatioForLargeUnit = reader.GetDecimal(2),
                IsDefault = reader.GetBoolean(3),
                DisplayAmount = totalUnitSmallAmount / reader.GetDecimal(2)
            }, out displayInLargeUnit, out resultText);
            // displayData is built even when the read failed; it then holds the total and an empty
            // list.
            displayData = new DisplayAmountInEachUnitRatio_Data { TotalUnitSmallAmount = totalUnitSmallAmount, DisplayInLargeUnit = displayInLargeUnit };
            return result;
        }
    }
}
