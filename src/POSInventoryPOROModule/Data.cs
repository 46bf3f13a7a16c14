/*
 * Plain data holders that the inventory module fills from database rows and returns to its
 * callers. They cover group, department and material list entries, and one material's amount shown
 * in each of its large units.
 */
using System.Collections.Generic;

namespace POSInventoryPOROModule
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class Document_Data
    {
    }

    public class ListMaterialGroup_Data
    {
        public int MaterialGroupID { get; set; }
        public string MaterialGroupName { get; set; }
    }

    public class ListMaterialDept_Data
    {
        public int MaterialDeptID { get; set; }
        public string MaterialDeptName { get; set; }
    }

    public class ListMaterialDetail_Data
    {
        public int MaterialID { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialName { get; set; }
    }

    public class DisplayInLargeUnit_Data
    {
        public int UnitLargeID { get; set; }
        public string UnitLargeName { get; set; }
        /// <summary>
        /// Number of small units in one large unit. DisplayAmount is the small-unit total divided
        /// by this ratio.
        /// </summary>
        public decimal UnitSmallRatioForLargeUnit { get; set; }
        public bool IsDefault { get; set; }
        public decimal DisplayAmount { get; set; }
    }

    public class DisplayAmountInEachUnitRatio_Data
    {
        /// <summary>
        /// The small-unit amount that every DisplayAmount in the list was divided from.
        /// </summary>
        public decimal TotalUnitSmallAmount { get; set; }
        public List<DisplayInLargeUnit_Data> DisplayInLargeUnit { get; set; }
    }
}
