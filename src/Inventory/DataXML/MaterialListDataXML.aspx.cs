/*
 * Serves material lookups for the inventory screens as JSON. Page_Load opens a MySQL connection,
 * reads the shop id from configuration and the staff id, role and language from the request, then
 * dispatches on the "action" parameter to one handler. Each handler fetches groups, departments,
 * material lists, search hits or a unit breakdown through POSInventoryPOROModule or Material. It
 * then builds the JSON by hand with StringBuilder, escaping text with
 * HttpUtility.JavaScriptStringEncode, clears the response and writes one JSON object. The
 * connection opened in Page_Load is shared by every handler through the conn field and is closed
 * in Page_Unload.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

//Using System.Text
using System.Text;
using System.IO;

//Using POSMySQL
using POSMySQL.POSControl;
using MySql.Data.MySqlClient;

//Using POSInventoryPOROModule
using POSInventoryPOROModule;

//Using LoggingErrorMessage
using LoggingErrorMessage;
//Using InventoryStockCount
using InventoryStockCount;
//Using System.Globalization
using System.Globalization;

public partial class Inventory_DataXML_MaterialListDataXML : System.Web.UI.Page
{
    CDBUtil dbUtil = new CDBUtil();

    /// <summary>
    /// Replaced by the connection from dbUtil.EstablishConnection in Page_Load; every handler
    /// queries through this field, and Page_Unload closes it.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    /// <summary>
    /// Created afresh inside each handler that needs it, using the staffId, defaultInvId and langId
    /// values set in Page_Load, so it must not be used before Page_Load has run.
    /// </summary>
    POSInventoryPOROModule.POSInventoryPOROModule posInv;
    POSInventoryPOROModule.Document_Data docData;
    Configuration config;

    /// <summary>
    /// Falls back to 1 when the DBShopID setting cannot be parsed, because the parse failure is
    /// swallowed before this field is overwritten.
    /// </summary>
    int defaultInvId = 1;
    int staffId, staffRole;
    int langId = 2;

    /// <summary>
    /// Receives the status text from every module call; no handler copies it into the response.
    /// </summary>
    string resultText = "";
    string dbShopId = "0";

    /// <summary>
    /// Filled by posUtil.FormatParam for the request's language; its MaterialQtyFormat is the
    /// number format used for quantities in GetMaterialUnitDetail.
    /// </summary>
    FormatClass formatClass = new FormatClass();
    UtilityFunction posUtil = new UtilityFunction();

    /// <summary>
    /// Set to en-US in Page_Load so formatted quantities always use "." as the decimal separator,
    /// whatever the server culture is.
    /// </summary>
    CultureInfo culture;

    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            // The connection has to be open before FormatParam and the handlers run, since they
            // all receive conn.
            conn = dbUtil.EstablishConnection();

            try
            {
                // An absent or non-numeric setting throws in int.Parse; the empty catch keeps
                // defaultInvId at its initial 1 and the request continues.
                dbShopId = System.Configuration.ConfigurationSettings.AppSettings["DBShopID"];
                defaultInvId = int.Parse(dbShopId);
            }
            catch (Exception ex)
            {
            }

            // These three parameters are required for every action: if any is missing or not an
            // integer, int.Parse throws, the outer catch logs the error, and no handler runs.
            staffId = int.Parse(Request.Params.Get("staffId"));
            staffRole = int.Parse(Request.Params.Get("staffRole"));
            langId = int.Parse(Request.Params.Get("langId"));

            // Must follow the langId parse, because the quantity format is chosen per language.
            posUtil.FormatParam(ref formatClass, langId, conn);

            culture = new CultureInfo("en-US");

            if (Request.Params["action"] != null)
            {
                // Action names are matched case-sensitively, so "listMaterial" and
                // "ListMaterialGroup" differ in their first letter; an unknown or absent action
                // runs no handler and writes no JSON.
                switch (Request.Params["action"])
                {
                    case "listMaterial":
                        ListMaterial();
                        break;
                    //2011-01-20. With materialDept
                    case "ListMaterialDept":
                        ListMaterialDept();
                        break;
                    //2011-01-20. With materialGroup
                    case "ListMaterialGroup":
                        ListMaterialGroup();
                        break;
                    //2011-01-24. With materialGroup
                    case "ListMaterialGroupJson":
                        ListMaterialGroupJson();
                        break;
                    case "ListMaterialDeptJson":
                        ListMaterialDeptJson();
                        break;
                    //Search Material By Code
                    case "searchMaterialByCode":
                        SearchMaterialByCode();
                        break;
                    //Search Material By Name
                    case "searchMaterialByName":
                        SearchMaterialByName();
                        break;
                    case "getUnitDetail":
                        GetMaterialUnitDetail();
                        break;
                    case "smat":
                        SearchMaterialAutocomplete();
                        break;
                }
            }
        }
        catch (Exception Ex)
        {
            // Errors are written to LogFiles two folders above this page, tagged with the page and
            // method name, and the request ends without a JSON body.
            LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../../LogFiles") +
            System.IO.Path.DirectorySeparatorChar, "MaterialListDataXML", "Page_Load", Ex.ToString());
        }
    }

    protected void SearchMaterialAutocomplete()
    {
        // A missing invId throws here before any lookup is made.
        int invId = int.Parse(Request.Params.Get("invId"));
        string matCode = Request.Params.Get("matCode");
        // Uses "monthlystockmaterial" as the material table unless the caller names another one in
        // configCountTable.
        string matTable = (Request.Params.Get("configCountTable") == null) ? "monthlystockmaterial" : Request.Params.Get("configCountTable"); //Material configuration table

        Material material = new Material();
        List<Material> matList = new List<Material>();

        // Material.MaterialList receives the typed code, the two fixed numbers 0 and 10, and the
        // table name, and returns the matching materials.
        matList = material.MaterialList(dbUtil, conn, matCode, 0, 10, matTable);

        StringBuilder JsonData = new StringBuilder("{\"matList\":[");

        for (int i = 0; i < matList.Count; i++)
        {
            //Escape DoubleQuot
            string matCodeStr = HttpUtility.JavaScriptStringEncode(matList[i].MaterialCode);
            string matNameStr = HttpUtility.JavaScriptStringEncode(matList[i].MaterialName);
            //End Escape

            JsonData.Append("{\"materialCode\": \"" + matCodeStr + "\", \"materialName\":\"" + matNameStr + "\"}");
            // A comma goes between entries but not after the last one; for three matches the array
            // reads {..},{..},{..}.
            if (i < matList.Count - 1)
            {
                JsonData.Append(",");
            }
        }
        JsonData.Append("]}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// Converts a material amount given in mixed units into small units, asks the module how that
    /// total looks in each large unit, and returns the per-unit amounts plus an amount in the
    /// default unit.
    /// </summary>
    protected void GetMaterialUnitDetail()
    {
        int materialId = 0;
        // All three amounts start at zero, so a request without unitSmallAmount or calUnit[]
        // totals to 0 small units.
        decimal calUnitL = 0, calUnitR = 0, TotalSmallUnit = 0;
        int unitID = 0;

        //Parameters
        try
        {
            if (Request.Params.Get("materialId") != null)
            {
                materialId = int.Parse(Request.Params.Get("materialId"));//Material to display amount in each unit
            }

            if (Request.Params.Get("unitLargeId") != null)
            {
                unitID = int.Parse(Request.Params.Get("unitLargeId"));// material Large UnitID
            }

            if (Request.Params.Get("unitSmallAmount") != null)
            {
                TotalSmallUnit = decimal.Parse(Request.Params.Get("unitSmallAmount"));//Total Small Unit
            }

            // calUnit[] holds comma-separated "count:ratio" pairs; each pair adds count × ratio
            // small units. For example, unitSmallAmount=5 with calUnit[]="2:12,1:6" gives 5 + 24 +
            // 6 = 35.
            if (Request.Params.Get("calUnit[]") != null)
            {
                string arrCalUnit = Request.Params.Get("calUnit[]");
                string[] arrUnitCal = arrCalUnit.Split(',');

                if (arrUnitCal.Length > 0)
                {
                    for (int i = 0; i < arrUnitCal.Length; i++)
                    {
                        // A pair without a colon makes uTemp[1] out of range; the empty catch
                        // below then stops parsing, and the pairs already added stay in
                        // TotalSmallUnit.
                        string[] uTemp = arrUnitCal[i].Split(':');

                        calUnitL = Convert.ToDecimal(uTemp[0]);// material Large UnitID
                        calUnitR = Convert.ToDecimal(uTemp[1]);// material Large UnitID

                        TotalSmallUnit += calUnitL * calUnitR; //Total Small Unit
                    }
                }
            }
        }
        catch 
        {

        }

        // This instance is replaced through the out parameter of the call below.
        POSInventoryPOROModule.DisplayAmountInEachUnitRatio_Data displayData = new POSInventoryPOROModule.DisplayAmountInEachUnitRatio_Data();

        // Passes the fixed string "1", the material and the small-unit total; the module fills
        // displayData with one entry per large unit and the total it used.
        POSInventoryPOROModule.POSInventoryPOROModule.StockCount_DisplayMaterialAmountInEachUnit(
                dbUtil, conn, "1", materialId, TotalSmallUnit, out displayData, out resultText);

        StringBuilder JsonData = new StringBuilder("{");

        // With no large units the response is just "{}".
        if (displayData.DisplayInLargeUnit.Count > 0)
        {
            decimal ratio = 1;
            decimal defAmount = 0;

            JsonData.Append("\"displayInLargeUnit\":[");
            for (int i = 0; i < displayData.DisplayInLargeUnit.Count; i++)
            {
                // With several large units, the divisor is the small-unit ratio of the entry
                // flagged as default; with a single unit it is that unit's ratio whether or not it
                // is flagged; if several exist and none is default, the divisor stays 1.
                if (displayData.DisplayInLargeUnit.Count > 1)
                {
                    if (displayData.DisplayInLargeUnit[i].IsDefault == true)
                    {
                        ratio = displayData.DisplayInLargeUnit[i].UnitSmallRatioForLargeUnit;
                    }
                }
                else
                {
                    ratio = displayData.DisplayInLargeUnit[i].UnitSmallRatioForLargeUnit;
                }

                // Each amount is formatted with MaterialQtyFormat in en-US, and every value,
                // numbers included, is sent as a JSON string.
                JsonData.Append("{\"displayAmount\":\"" + displayData.DisplayInLargeUnit[i].DisplayAmount.ToString(formatClass.MaterialQtyFormat, culture) + "\",");
                JsonData.Append("\"isDefault\":\"" + (displayData.DisplayInLargeUnit[i].IsDefault ? "1" : "0") + "\",");
                JsonData.Append("\"unitLargeId\":\"" + displayData.DisplayInLargeUnit[i].UnitLargeID + "\",");
                JsonData.Append("\"unitLargeName\":\"" + HttpUtility.JavaScriptStringEncode(displayData.DisplayInLargeUnit[i].UnitLargeName) + "\",");
                JsonData.Append("\"unitSmallRatio\":\"" + displayData.DisplayInLargeUnit[i].UnitSmallRatioForLargeUnit + "\"}");

                if (i < displayData.DisplayInLargeUnit.Count - 1)
                {
                    JsonData.Append(",");
                }
            }
            // Gives the total expressed in the default large unit; for example, a total of 35
            // small units with a default ratio of 12 gives 35 / 12 ≈ 2.9167 before formatting.
            defAmount = displayData.TotalUnitSmallAmount / ratio;
            // The closing "]" of the unit array is written here, together with the two totals that
            // follow it.
            JsonData.Append("],\"totalUnitSmallAmount\":\"" + displayData.TotalUnitSmallAmount.ToString(formatClass.MaterialQtyFormat, culture) + "\",");
            JsonData.Append("\"defaultAmount\":\"" + defAmount.ToString(formatClass.MaterialQtyFormat,culture) + "\"");
        }

        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
        
    }


    /// <summary>
    /// Returns the material groups as an array of one-key objects, each keyed by the group id with
    /// the group name as its value, for example [{"3":"Drinks"}].
    /// </summary>
    protected void ListMaterialGroup()
    {
        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        // The list is reassigned by the out parameter of Material_ListMaterialGroup.
        List<POSInventoryPOROModule.ListMaterialGroup_Data> dataList = new List<POSInventoryPOROModule.ListMaterialGroup_Data>();
        docData = new POSInventoryPOROModule.Document_Data();

        posInv.Material_ListMaterialGroup(docData, out dataList, out resultText);
        StringBuilder JsonData = new StringBuilder();
        StringBuilder MaterialGroupListBuilder = new StringBuilder();

        JsonData.Append("{");
        // When there are no groups, the materialGroupList key is left out and the response is
        // "{}".
        if (dataList.Count > 0)
        {
            MaterialGroupListBuilder.Append("\"materialGroupList\":[");
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                MaterialGroupListBuilder.Append("{\"" + dataList[i].MaterialGroupID + "\":\"" + HttpUtility.JavaScriptStringEncode(dataList[i].MaterialGroupName) + "\"}");
                if (i < dataList.Count - 1)
                {
                    MaterialGroupListBuilder.Append(",");
                }
            }
            MaterialGroupListBuilder.Append("]");
        }
        JsonData.Append(MaterialGroupListBuilder.ToString());
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// Returns the same groups as ListMaterialGroup, but each entry carries named materialGroupId
    /// and materialGroupName fields instead of using the id as the key.
    /// </summary>
    protected void ListMaterialGroupJson()
    {
        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        List<POSInventoryPOROModule.ListMaterialGroup_Data> dataList = new List<POSInventoryPOROModule.ListMaterialGroup_Data>();
        docData = new POSInventoryPOROModule.Document_Data();

        posInv.Material_ListMaterialGroup(docData, out dataList, out resultText);
        StringBuilder JsonData = new StringBuilder();
        StringBuilder MaterialGroupListBuilder = new StringBuilder();

        JsonData.Append("{");
        if (dataList.Count > 0)
        {
            MaterialGroupListBuilder.Append("\"materialGroupList\":[");
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                MaterialGroupListBuilder.Append("{\"materialGroupId\":\"" + dataList[i].MaterialGroupID + "\", \"materialGroupName\":\"" + HttpUtility.JavaScriptStringEncode(dataList[i].MaterialGroupName) + "\"}");
                if (i < dataList.Count - 1)
                {
                    MaterialGroupListBuilder.Append(",");
                }
            }
            MaterialGroupListBuilder.Append("]");
        }
        JsonData.Append(MaterialGroupListBuilder.ToString());
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// Returns the departments of the group given in MaterialGroupID, each as a one-key object
    /// mapping the department id to its name; a missing or non-numeric MaterialGroupID throws.
    /// </summary>
    protected void ListMaterialDept()
    {
        int materialGroupId = int.Parse(Request.Params.Get("MaterialGroupID"));
        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        List<POSInventoryPOROModule.ListMaterialDept_Data> dataList = new List<POSInventoryPOROModule.ListMaterialDept_Data>();
        docData = new POSInventoryPOROModule.Document_Data();

        posInv.Material_ListMaterialDept(materialGroupId, docData, out dataList, out resultText);
        StringBuilder JsonData = new StringBuilder();
        StringBuilder MaterialDeptListBuilder = new StringBuilder();

        JsonData.Append("{");
        // With no departments the materialDeptList key is left out and the response is "{}".
        if (dataList.Count > 0)
        {
            MaterialDeptListBuilder.Append("\"materialDeptList\":[");
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                MaterialDeptListBuilder.Append("{\"" + dataList[i].MaterialDeptID + "\":\"" + HttpUtility.JavaScriptStringEncode(dataList[i].MaterialDeptName) + "\"}");
                if (i < dataList.Count - 1)
                {
                    MaterialDeptListBuilder.Append(",");
                }
            }
            MaterialDeptListBuilder.Append("]");
        }
        JsonData.Append(MaterialDeptListBuilder.ToString());
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// Returns the same departments as ListMaterialDept, with named materialDeptId and
    /// materialDeptName fields in each entry.
    /// </summary>
    protected void ListMaterialDeptJson()
    {
        int materialGroupId = int.Parse(Request.Params.Get("MaterialGroupID"));
        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        List<POSInventoryPOROModule.ListMaterialDept_Data> dataList = new List<POSInventoryPOROModule.ListMaterialDept_Data>();
        docData = new POSInventoryPOROModule.Document_Data();

        posInv.Material_ListMaterialDept(materialGroupId, docData, out dataList, out resultText);
        StringBuilder JsonData = new StringBuilder();
        StringBuilder MaterialDeptListBuilder = new StringBuilder();

        JsonData.Append("{");
        if (dataList.Count > 0)
        {
            MaterialDeptListBuilder.Append("\"materialDeptList\":[");
            for (int i = 0; i <= dataList.Count - 1; i++)
            {
                MaterialDeptListBuilder.Append("{\"materialDeptId\":\"" + dataList[i].MaterialDeptID + "\",\"materialDeptName\":\"" + HttpUtility.JavaScriptStringEncode(dataList[i].MaterialDeptName) + "\"}");
                if (i < dataList.Count - 1)
                {
                    MaterialDeptListBuilder.Append(",");
                }
            }
            MaterialDeptListBuilder.Append("]");
        }
        JsonData.Append(MaterialDeptListBuilder.ToString());
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// searchStr is passed to the module as it was received, and the matches are rendered through
    /// GenMaterialJson in the same shape as the code search.
    /// </summary>
    protected void SearchMaterialByName()
    {
        string searchStr = Request.Params.Get("searchStr");

        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        docData = new POSInventoryPOROModule.Document_Data();
        List<POSInventoryPOROModule.ListMaterialDetail_Data> materialList = new List<POSInventoryPOROModule.ListMaterialDetail_Data>();

        posInv.Material_SearchMaterialByName(searchStr, docData, out materialList, out resultText);

        GenMaterialJson(materialList);

    }

    /// <summary>
    /// Differs from SearchMaterialByName only in the module method that is called; both return the
    /// row format built by GenMaterialJson.
    /// </summary>
    protected void SearchMaterialByCode()
    {
        string searchStr = Request.Params.Get("searchStr");

        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        docData = new POSInventoryPOROModule.Document_Data();
        List<POSInventoryPOROModule.ListMaterialDetail_Data> materialList = new List<POSInventoryPOROModule.ListMaterialDetail_Data>();

        posInv.Material_SearchMaterialByCode(searchStr, docData, out materialList, out resultText);

        GenMaterialJson(materialList);
    }

    /// <summary>
    /// Builds a grid payload from a material list; page, total and records are fixed at "1", "1"
    /// and "0" whatever the number of rows.
    /// </summary>
    protected void GenMaterialJson(List<POSInventoryPOROModule.ListMaterialDetail_Data> materialList)
    {
        StringBuilder JsonData = new StringBuilder();

        JsonData.Append("{");
        JsonData.Append("\"page\":\"1\",\"total\":\"1\",\"records\":\"0\",");
        // The rows key is written only when there are matches, so an empty search returns the
        // paging fields alone.
        if (materialList.Count > 0)
        {
            JsonData.Append("\"rows\":[");
            for (int i = 0; i <= materialList.Count - 1; i++)
            {
                // The visible materialcode cell is an HTML link: the code is HTML-encoded inside
                // the anchor and the whole anchor is then JavaScript-encoded. Its onclick passes
                // the 1-based row number, so the third row calls setMaterialToTextBox(3). The raw
                // code is repeated in materialCode, and the name is HTML-encoded before JavaScript
                // encoding.
                JsonData.Append("{\"id\": \"" + (i + 1) + "\", \"materialcode\": \"" + HttpUtility.JavaScriptStringEncode("<a href='javascript:void(0);'  onclick='setMaterialToTextBox(" + (i + 1) + ");'> " + HttpUtility.HtmlEncode(materialList[i].MaterialCode) + "</a>") + "\", \"materialname\": \"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(materialList[i].MaterialName)) + "\", \"materialid\":\"" + materialList[i].MaterialID + "\", \"materialCode\": \"" + HttpUtility.JavaScriptStringEncode(materialList[i].MaterialCode) + "\"}");
                if (i < materialList.Count - 1)
                {
                    JsonData.Append(",");
                }
            }
            JsonData.Append("]");
        }
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    /// <summary>
    /// Returns a grid definition and the materials of one department in a single object: colNames,
    /// then colModel, then materialList with its dataset and paging fields.
    /// </summary>
    protected void ListMaterial()
    {
        // A missing or non-numeric materialDeptId throws before the module is called.
        int materialDeptId = int.Parse(Request.Params.Get("materialDeptId"));

        //Create an instance of POSInventoryPOROModule
        posInv = new POSInventoryPOROModule.POSInventoryPOROModule(dbUtil, conn, staffId, defaultInvId, langId);
        List<POSInventoryPOROModule.ListMaterialDetail_Data> materialList = new List<POSInventoryPOROModule.ListMaterialDetail_Data>();
        docData = new POSInventoryPOROModule.Document_Data();

        posInv.Material_ListMaterial(materialDeptId, docData, out materialList, out resultText);
        StringBuilder JsonData = new StringBuilder();
        StringBuilder cols = new StringBuilder();
        StringBuilder ColModelBuilder = new StringBuilder();
        StringBuilder materialListBuilder = new StringBuilder();

        JsonData.Append("{");
        //'* Column Display
        cols.Append("\"colNames\":[");
        // Five column captions, matching the five colModel entries below in order; the last two
        // columns are hidden and carry the id and the raw code.
        cols.Append("\"#\", \"รหัสสินค้า\", \"ชื่อสินค้า\", \"materialId\", \"materialCode\"");
        // The trailing comma relies on colModel being appended right after colNames.
        cols.Append("],");
        ColModelBuilder.Append("\"colModel\":[");
        ColModelBuilder.Append("{\"name\":\"id\", \"index\":\"id\", \"jsonmap\":\"id\", \"width\":20, \"align\":\"right\", \"sortable\":false},");
        ColModelBuilder.Append("{\"name\":\"materialcode\", \"index\":\"materialcode\", \"jsonmap\":\"materialcode\", \"width\":90, \"sortable\":false},");
        ColModelBuilder.Append("{\"name\":\"materialname\", \"index\":\"materialname\",  \"jsonmap\":\"materialname\", \"width\":120, \"sortable\":false},");
        ColModelBuilder.Append("{\"name\":\"materialid\", \"index\":\"materialid\", \"jsonmap\":\"materialid\", \"hidden\":true},");
        ColModelBuilder.Append("{\"name\":\"materialCode\", \"index\":\"materialCode\", \"jsonmap\":\"materialCode\", \"hidden\":true}");
        ColModelBuilder.Append("],");

        //'* Data Binding TO Row
        materialListBuilder.Append("\"materialList\":{\"dataset\":[");
        // Unlike the other list handlers, dataset is always written, as an empty array when the
        // department has no materials.
        if (materialList.Count > 0)
        {
            for (int j = 0; j <= materialList.Count - 1; j++)
            {
                // Rows have the same shape as in GenMaterialJson: a 1-based id, a link cell
                // calling setMaterialToTextBox with that id, the encoded name, the material id and
                // the raw code.
                materialListBuilder.Append("{\"id\": \"" + (j + 1) + "\", \"materialcode\": \"" + HttpUtility.JavaScriptStringEncode("<a href='javascript:void(0);'  onclick='setMaterialToTextBox(" + (j + 1) + ");'> " + HttpUtility.HtmlEncode(materialList[j].MaterialCode) + "</a>") + "\", \"materialname\": \"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(materialList[j].MaterialName)) + "\", \"materialid\":\"" + materialList[j].MaterialID + "\", \"materialCode\": \"" + HttpUtility.JavaScriptStringEncode(materialList[j].MaterialCode) + "\"}");
                if (j < materialList.Count - 1)
                {
                    materialListBuilder.Append(",");
                }
            }
        }
        materialListBuilder.Append("],");
        // The paging fields are fixed, with total and records at 0, and sent as numbers, while
        // pager is a string.
        materialListBuilder.Append("\"pager\":\"1\", \"total\":0, \"records\":0}");

        // The three parts must be joined in this order, because each of the first two ends with
        // the comma that separates it from the next.
        JsonData.Append(cols.ToString());
        JsonData.Append(ColModelBuilder.ToString());
        JsonData.Append(materialListBuilder.ToString());
        JsonData.Append("}");
        Response.Clear();
        Response.ContentType = "application/json";
        Response.Write(JsonData.ToString());
    }

    // ---------------------------------------------------------------------------
    // Name             : Page_Unload
    // Description      : Closes the database connection when the page unloads.
    // ---------------------------------------------------------------------------
    protected void Page_Unload(object sender, EventArgs e)
    {
        // Closes the connection that every handler used during this request.
        conn.Close();
    }


}
