/*
 * Holds the material quantity format string read for one language.
 */
namespace POSMySQL.POSControl
{
    public class FormatClass
    {
        public string MaterialQtyFormat { get; set; }
    }
}
