// Stand-in for the Crystal Reports engine (a Windows-only renderer that cannot run here):
// only the members the program uses. A report file is a small text definition of what the
// program reads from a report: lines "Key=Value" for PaperSize, PaperOrientation, PrinterName.
using System;
using System.IO;
using System.Web;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { CrystalReport = 1, WordForWindows = 3, Excel = 4, PortableDocFormat = 5 }
    public enum PaperSize { DefaultPaperSize = 0, PaperLetter = 1, PaperLegal = 5, PaperA3 = 8, PaperA4 = 9 }
    public enum PaperOrientation { DefaultPaperOrientation = 0, Portrait = 1, Landscape = 2 }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    public class PrintOptions
    {
        public PaperSize PaperSize { get; set; }
        public PaperOrientation PaperOrientation { get; set; }
        public string PrinterName { get; set; } = "";
    }

    public class ReportDocument
    {
        public string FileName { get; private set; }
        public PrintOptions PrintOptions { get; } = new PrintOptions();

        /// <summary>Reads the report definition file.</summary>
        public void Load(string fileName)
        {
            FileName = fileName;
            foreach (string line in File.ReadAllLines(fileName))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (key == "PaperSize") PrintOptions.PaperSize = (PaperSize)Enum.Parse(typeof(PaperSize), value);
                else if (key == "PaperOrientation") PrintOptions.PaperOrientation = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), value);
                else if (key == "PrinterName") PrintOptions.PrinterName = value;
            }
        }

        public void Refresh()
        {
        }
    }
}

namespace CrystalDecisions.Web
{
    using CrystalDecisions.CrystalReports.Engine;

    public class Report
    {
        public string FileName { get; set; }
    }

    /// <summary>Owns one report: the document is read from Report.FileName when first asked for.</summary>
    public class CrystalReportSource : System.Web.UI.Control
    {
        private ReportDocument document;
        public Report Report { get; } = new Report();

        public ReportDocument ReportDocument
        {
            get
            {
                if (document == null)
                {
                    document = new ReportDocument();
                    string file = Report.FileName;
                    if (file.StartsWith("~")) file = HttpContext.Current.Server.MapPath(file);
                    document.Load(file.Replace('\\', '/'));
                }
                return document;
            }
        }
    }

    public class CrystalReportViewer : System.Web.UI.WebControls.WebControl
    {
    }
}
