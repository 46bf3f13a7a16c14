using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSInventoryPOROModule
{
    public class POSInventoryPOROModule
    {
        CDBUtil dbUtil;
        MySqlConnection conn;
        int staffId, invId, langId;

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
            dataList = new List<ListMaterialGroup_Data>();
            resultText = "";
            try
            {
                MySqlCommand cmd = new MySqlCommand("SELECT MaterialGroupID, MaterialGroupName FROM materialgroup ORDER BY MaterialGroupID", conn);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        dataList.Add(new ListMaterialGroup_Data { MaterialGroupID = reader.GetInt32(0), MaterialGroupName = reader.GetString(1) });
                    }
                }
                return true;
            }
            catch (MySqlException ex)
            {
                resultText = ex.Message;
                return false;
            }
        }

        public bool Material_ListMaterialDept(int materialGroupId, Document_Data docData, out List<ListMaterialDept_Data> dataList, out string resultText)
        {
            dataList = new List<ListMaterialDept_Data>();
            resultText = "";
            try
            {
                MySqlCommand cmd = new MySqlCommand("SELECT MaterialDeptID, MaterialDeptName FROM materialdept WHERE MaterialGroupID = @materialGroupId ORDER BY MaterialDeptID", conn);
                cmd.Parameters.AddWithValue("@materialGroupId", materialGroupId);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        dataList.Add(new ListMaterialDept_Data { MaterialDeptID = reader.GetInt32(0), MaterialDeptName = reader.GetString(1) });
                    }
                }
                return true;
            }
            catch (MySqlException ex)
            {
                resultText = ex.Message;
                return false;
            }
        }

        public bool Material_ListMaterial(int materialDeptId, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialDeptID = @materialDeptId ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@materialDeptId", materialDeptId);
            return ListMaterialDetail(cmd, out materialList, out resultText);
        }

        public bool Material_SearchMaterialByCode(string searchStr, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialCode LIKE CONCAT('%', @searchStr, '%') ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@searchStr", searchStr);
            return ListMaterialDetail(cmd, out materialList, out resultText);
        }

        public bool Material_SearchMaterialByName(string searchStr, Document_Data docData, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            MySqlCommand cmd = new MySqlCommand(MaterialSelect + "WHERE MaterialName LIKE CONCAT('%', @searchStr, '%') ORDER BY MaterialCode", conn);
            cmd.Parameters.AddWithValue("@searchStr", searchStr);
            return ListMaterialDetail(cmd, out materialList, out resultText);
        }

        bool ListMaterialDetail(MySqlCommand cmd, out List<ListMaterialDetail_Data> materialList, out string resultText)
        {
            materialList = new List<ListMaterialDetail_Data>();
            resultText = "";
            try
            {
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        materialList.Add(new ListMaterialDetail_Data { MaterialID = reader.GetInt32(0), MaterialCode = reader.GetString(1), MaterialName = reader.GetString(2) });
                    }
                }
                return true;
            }
            catch (MySqlException ex)
            {
                resultText = ex.Message;
                return false;
            }
        }

        // flag: handed in by the caller, not used here
        public static bool StockCount_DisplayMaterialAmountInEachUnit(CDBUtil dbUtil, MySqlConnection conn, string flag, int materialId,
            decimal totalUnitSmallAmount, out DisplayAmountInEachUnitRatio_Data dptData, out string resultText)
        {
            dptData = new DisplayAmountInEachUnitRatio_Data { TotalUnitSmallAmount = totalUnitSmallAmount };
            resultText = "";
            try
            {
                MySqlCommand cmd = new MySqlCommand("SELECT u.UnitLargeID, u.UnitLargeName, r.UnitSmallRatio, r.IsDefault FROM materialunitratio r " +
                    "INNER JOIN unitlarge u ON u.UnitLargeID = r.UnitLargeID WHERE r.MaterialID = @materialId ORDER BY r.UnitSmallRatio DESC", conn);
                cmd.Parameters.AddWithValue("@materialId", materialId);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        decimal ratio = reader.GetDecimal(2);
                        dptData.DisplayInLargeUnit.Add(new DisplayInLargeUnit_Data
                        {
                            UnitLargeID = reader.GetInt32(0),
                            UnitLargeName = reader.GetString(1),
                            UnitSmallRatioForLargeUnit = ratio,
                            IsDefault = reader.GetBoolean(3),
                            DisplayAmount = totalUnitSmallAmount / ratio
                        });
                    }
                }
                return true;
            }
            catch (MySqlException ex)
            {
                resultText = ex.Message;
                return false;
            }
        }
    }
}
