// Stand-in for Excel's application object (there is no Excel here): ExcelAgent._app is of this type,
// and the report only shows or hides it through Visible.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }
    }
}
