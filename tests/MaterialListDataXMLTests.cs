/*
 * Integration tests that call the material list page over HTTP and check the JSON returned for
 * each action. GetJson adds staff, role and language values to every request, so amounts come back
 * in langId 9's three-decimal format. The first test leaves out staffId and checks that the page
 * returns an empty body and adds exactly one line to the error log.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Xunit;

// Calls the page served by ./run.sh, with the rows of tests/data.sql (langId 9 has the quantity format 0.000)
public class MaterialListDataXMLTests
{
    const string Page = "http://127.0.0.1:8080/Inventory/DataXML/MaterialListDataXML.aspx?";
    /// <summary>
    /// Shared by all tests, so every request reuses one client.
    /// </summary>
    static readonly HttpClient client = new HttpClient();

    static string Get(string query)
    {
        // .Result blocks until the body arrives. A non-success status throws and fails the test.
        return client.GetStringAsync(Page + query).Result;
    }

    static JsonElement GetJson(string query)
    {
        return JsonDocument.Parse(Get("staffId=1&staffRole=1&langId=9&" + query)).RootElement;
    }

    static string[] Strings(JsonElement list, string name)
    {
        // Every element must have name as a string property, or GetProperty or GetString throws.
        return list.EnumerateArray().Select(e => e.GetProperty(name).GetString()).ToArray();
    }

    [Fact]
    public void RequestWithoutStaffIdIsLogged()
    {
        // Goes four folders up from the test binaries, then into src/LogFiles.
        string logFiles = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/LogFiles"));
        // Counts the page's Page_Load lines across all log files, or 0 if the folder does not
        // exist yet. The check therefore works on a fresh checkout and compares by difference on
        // later runs.
        Func<int> logged = () => Directory.Exists(logFiles)
            ? Directory.GetFiles(logFiles).Sum(f => File.ReadAllLines(f).Count(l => l.Contains("MaterialListDataXML Page_Load")))
            : 0;
        int before = logged();

        // With staffId missing the page answers with an empty body.
        Assert.Equal("", Get("action=ListMaterialGroupJson&staffRole=1&langId=9"));
        Assert.Equal(before + 1, logged());
    }

    [Fact]
    public void ListMaterialGroup()
    {
        JsonElement groups = GetJson("action=ListMaterialGroup").GetProperty("materialGroupList");
        // This action keys each entry by its group id. The Json variant below returns named id and
        // name fields instead.
        Assert.Contains(groups.EnumerateArray(), g => g.TryGetProperty("901", out JsonElement name) && name.GetString() == "วัตถุดิบ");

        JsonElement json = GetJson("action=ListMaterialGroupJson").GetProperty("materialGroupList");
        JsonElement group = json.EnumerateArray().Single(g => g.GetProperty("materialGroupId").GetString() == "902");
        // The Json variant returns the quotes unescaped.
        Assert.Equal("Group \"B\"", group.GetProperty("materialGroupName").GetString());
    }

    [Fact]
    public void ListMaterialDept()
    {
        JsonElement depts = GetJson("action=ListMaterialDept&MaterialGroupID=901").GetProperty("materialDeptList");
        // Each entry has exactly one property, the department id, and entries come in id order.
        Assert.Equal(new[] { "901", "902" }, depts.EnumerateArray().Select(d => d.EnumerateObject().Single().Name).ToArray());
        Assert.Equal("ผัก", depts[0].GetProperty("901").GetString());

        JsonElement json = GetJson("action=ListMaterialDeptJson&MaterialGroupID=902").GetProperty("materialDeptList");
        Assert.Equal(new[] { "903" }, Strings(json, "materialDeptId"));
        Assert.Equal(new[] { "Other" }, Strings(json, "materialDeptName"));
    }

    [Fact]
    public void ListMaterial()
    {
        JsonElement page = GetJson("action=listMaterial&materialDeptId=903");
        Assert.Equal(5, page.GetProperty("colNames").GetArrayLength());
        Assert.Equal(5, page.GetProperty("colModel").GetArrayLength());
        JsonElement dataset = page.GetProperty("materialList").GetProperty("dataset");
        // Rows are sorted by code, not id, so XZQ01 (id 913) comes before ZQ000 (id 912).
        Assert.Equal(new[] { "XZQ01", "ZQ000" }, Strings(dataset, "materialCode"));
        Assert.Equal(new[] { "913", "912" }, Strings(dataset, "materialid"));

        JsonElement empty = GetJson("action=listMaterial&materialDeptId=902");
        // A department with no materials still returns the dataset property, as an empty array.
        Assert.Equal(0, empty.GetProperty("materialList").GetProperty("dataset").GetArrayLength());
    }

    [Fact]
    public void SearchMaterial()
    {
        JsonElement byCode = GetJson("action=searchMaterialByCode&searchStr=ZQ01").GetProperty("rows");
        Assert.Equal(new[] { "XZQ01", "ZQ010", "ZQ011" }, Strings(byCode, "materialCode"));

        // The Thai search term is percent-encoded for the query string.
        JsonElement byName = GetJson("action=searchMaterialByName&searchStr=" + Uri.EscapeDataString("เขียว")).GetProperty("rows");
        Assert.Equal(new[] { "ZQ001" }, Strings(byName, "materialCode"));
        // This action HTML-encodes quotes in names, unlike ListMaterialGroupJson and smat.
        Assert.Equal("ชา &quot;เขียว&quot;", byName[0].GetProperty("materialname").GetString());
    }

    [Fact]
    public void GetUnitDetail()
    {
        // Each calUnit[] value a:b adds a×b small units, so 24×2 + 6×3 = 66. Then 66 / 24 = 2.750
        // boxes and 66 / 6 = 11.000 packs. defaultAmount repeats the amount of the unit whose
        // isDefault is 1.
        JsonElement detail = GetJson("action=getUnitDetail&materialId=901&calUnit%5B%5D=24:2&calUnit%5B%5D=6:3");
        JsonElement units = detail.GetProperty("displayInLargeUnit");
        Assert.Equal(new[] { "Box", "Pack" }, Strings(units, "unitLargeName"));
        Assert.Equal(new[] { "2.750", "11.000" }, Strings(units, "displayAmount"));
        Assert.Equal(new[] { "1", "0" }, Strings(units, "isDefault"));
        Assert.Equal("66.000", detail.GetProperty("totalUnitSmallAmount").GetString());
        Assert.Equal("2.750", detail.GetProperty("defaultAmount").GetString());

        // For material 902 the page returns an object with no properties.
        Assert.Empty(GetJson("action=getUnitDetail&materialId=902").EnumerateObject());
    }

    [Fact]
    public void SearchMaterialAutocomplete()
    {
        JsonElement matList = GetJson("action=smat&invId=1&matCode=ZQ").GetProperty("matList");
        // matCode ZQ returns exactly ZQ001 to ZQ010 in code order. XZQ01 is left out because it
        // does not start with ZQ.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "ZQ" + i.ToString("000")).ToArray(), Strings(matList, "materialCode"));
        // Quotes in names come back unescaped here.
        Assert.Equal("ชา \"เขียว\"", matList[0].GetProperty("materialName").GetString());
    }
}
