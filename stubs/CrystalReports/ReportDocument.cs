// Stand-in for the Crystal Reports engine (a Windows-only renderer that cannot run here):
// only the members the program uses.
namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
    }
}

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { CrystalReport = 1, WordForWindows = 3, Excel = 4, PortableDocFormat = 5 }
}

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : System.Web.UI.WebControls.WebControl
    {
    }
}
