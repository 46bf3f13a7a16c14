/*
 * Loads the display format for one language from formatsetting into a FormatClass supplied by the
 * caller.
 */
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class UtilityFunction
    {
        // Fills formatClass from the format settings of langId
        public void FormatParam(ref FormatClass formatClass, int langId, MySqlConnection conn)
        {
            MySqlCommand cmd = new MySqlCommand("SELECT MaterialQtyFormat FROM formatsetting WHERE LangID = @langId", conn);
            cmd.Parameters.AddWithValue("@langId", langId);
            object materialQtyFormat = cmd.ExecuteScalar();
            // When langId has no row, ExecuteScalar returns null and the existing
            // MaterialQtyFormat is left as it was.
            if (materialQtyFormat != null)
            {
                formatClass.MaterialQtyFormat = materialQtyFormat.ToString();
            }
        }
    }
}
