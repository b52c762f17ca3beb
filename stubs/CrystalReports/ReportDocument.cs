// Stand-in for the Crystal Reports engine (a Windows-only renderer that cannot run here):
// only the members the program uses. A report file is a small text definition of what the
// program reads from a report, lines "Key=Value":
//   Title=<title>              PaperSize=<PaperSize name>   PaperOrientation=<name>   PrinterName=<name>
//   Parameters=@A,@B,...       the report's parameter fields (printed with their values)
//   Columns=Field@Caption,...  the columns shown; a caption {@P} is the value of parameter @P,
//                              and the column is left out when that value is empty
//   Subreport=Name:Location:Field@Caption,...   a sub-report with one table ("Proc;1" or a table)
// The report exports the data it was given, with its parameters, as a plain PDF, a text table
// (DOC: columns padded, XLS: tab separated) or an HTML table in the viewer.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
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

    public class ParameterFieldDefinition
    {
        public string Name { get; internal set; }
        internal object Value;
    }

    public class ParameterFieldDefinitions
    {
        internal readonly List<ParameterFieldDefinition> Items = new List<ParameterFieldDefinition>();

        /// <summary>The named parameter, null when the report has none of that name.</summary>
        public ParameterFieldDefinition this[string name]
        {
            get { return Items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public class Table
    {
        internal DataTable Data = new DataTable();
        internal string Columns = "";
        public string Location { get; internal set; }
        public void SetDataSource(DataTable data) { Data = data; }
    }

    public class Tables
    {
        internal readonly List<Table> Items = new List<Table>();
        public int Count { get { return Items.Count; } }
        public Table this[int index] { get { return Items[index]; } }
    }

    public class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public class Subreports
    {
        internal readonly List<ReportDocument> Items = new List<ReportDocument>();
        public int Count { get { return Items.Count; } }
        public ReportDocument this[int index] { get { return Items[index]; } }
    }

    public class ReportDocument
    {
        private DataTable data = new DataTable();
        private string title = "", columns = "";
        public string FileName { get; private set; }
        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
        public Subreports Subreports { get; } = new Subreports();
        public Database Database { get; } = new Database();
        public DataRowCollection Rows { get { return data.Rows; } }

        /// <summary>Reads the report definition file.</summary>
        public void Load(string fileName)
        {
            // Load here reads a small text definition of Key=Value lines, skipping any line
            // without '=', instead of opening a compiled Crystal Reports file; a paper size or
            // orientation name that the enum lacks makes Enum.Parse throw.
            FileName = fileName;
            foreach (string line in File.ReadAllLines(fileName))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                if (key == "PaperSize") PrintOptions.PaperSize = (PaperSize)Enum.Parse(typeof(PaperSize), value);
                else if (key == "PaperOrientation") PrintOptions.PaperOrientation = (PaperOrientation)Enum.Parse(typeof(PaperOrientation), value);
                else if (key == "PrinterName") PrintOptions.PrinterName = value;
                else if (key == "Title") title = value;
                else if (key == "Columns") columns = value;
                else if (key == "Parameters")
                {
                    foreach (string name in value.Split(','))
                        if (name.Trim() != "") ParameterFields.Items.Add(new ParameterFieldDefinition { Name = name.Trim() });
                }
                else if (key == "Subreport")
                {
                    string[] part = value.Split(new[] { ':' }, 3);
                    ReportDocument sub = new ReportDocument { title = part[0] };
                    sub.Database.Tables.Items.Add(new Table { Location = part[1], Columns = part.Length > 2 ? part[2] : "" });
                    Subreports.Items.Add(sub);
                }
            }
        }

        public void SetDataSource(DataTable dataTable) { data = dataTable; }

        /// <summary>Sets a parameter field; names the report does not have are ignored.</summary>
        public void SetParameterValue(string name, object value)
        {
            ParameterFieldDefinition field = ParameterFields[name];
            if (field != null) field.Value = value;
        }

        /// <summary>
        /// Does nothing in this stub, whereas in Crystal Reports Refresh makes the report read its
        /// data again.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>Writes the report into the response in the given format and ends the response.</summary>
        public void ExportToHttpResponse(ExportFormatType format, HttpResponse response, bool asAttachment, string attachmentName)
        {
            string type = "application/pdf", ext = ".pdf";
            byte[] bytes;
            if (format == ExportFormatType.PortableDocFormat) bytes = Pdf(Lines(" | ", true));
            else
            {
                bool excel = format == ExportFormatType.Excel;
                type = excel ? "application/vnd.ms-excel" : "application/msword";
                ext = excel ? ".xls" : ".doc";
                bytes = Encoding.UTF8.GetBytes(string.Join("\r\n", Lines(excel ? "\t" : " | ", !excel)) + "\r\n");
            }
            response.Clear();
            response.ContentType = type;
            response.AddHeader("content-disposition", (asAttachment ? "attachment" : "inline") + ";filename=" + attachmentName + ext);
            response.BinaryWrite(bytes);
            response.Flush();
            response.Close();
            response.End();
        }

        /// <summary>The report as HTML: title, parameters, sub-reports and the rows in a table.</summary>
        public string ToHtml()
        {
            StringBuilder html = new StringBuilder("<div class=\"Report\"><h3>" + HttpUtility.HtmlEncode(title) + "</h3>");
            foreach (string line in ParameterLines()) html.Append("<div>" + HttpUtility.HtmlEncode(line) + "</div>");
            foreach (ReportDocument sub in Subreports.Items)
                HtmlTable(html, sub.Database.Tables[0].Data, sub.Database.Tables[0].Columns);
            HtmlTable(html, data, columns);
            return html.Append("</div>").ToString();
        }

        private void HtmlTable(StringBuilder html, DataTable table, string cols)
        {
            List<string[]> cells = Cells(table, cols);
            html.Append("<table class=\"Grid\" border=\"1\">");
            for (int r = 0; r < cells.Count; r++)
            {
                html.Append("<tr>");
                foreach (string cell in cells[r]) html.Append(r == 0 ? "<th>" : "<td>").Append(HttpUtility.HtmlEncode(cell)).Append(r == 0 ? "</th>" : "</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
        }

        private IEnumerable<string> ParameterLines()
        {
            foreach (ParameterFieldDefinition p in ParameterFields.Items)
                if (p.Value != null && Text(p.Value) != "") yield return p.Name.TrimStart('@') + ": " + Text(p.Value);
        }

        private static string Text(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture);
            if (value is double || value is float) return Convert.ToDouble(value).ToString("0.00", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>Header and rows of the shown columns; all columns when the definition names none.</summary>
        private List<string[]> Cells(DataTable table, string cols)
        {
            List<string> fields = new List<string>(), captions = new List<string>();
            if (cols.Trim() == "")
                foreach (DataColumn c in table.Columns) { fields.Add(c.ColumnName); captions.Add(c.ColumnName); }
            foreach (string col in cols.Split(','))
            {
                if (col.Trim() == "") continue;
                string[] part = col.Split('@');
                string caption = part.Length > 1 ? string.Join("@", part, 1, part.Length - 1) : part[0];
                if (caption.StartsWith("{") && caption.EndsWith("}"))
                {
                    ParameterFieldDefinition p = ParameterFields[caption.Trim('{', '}')];
                    caption = p == null || p.Value == null ? "" : Text(p.Value);
                    if (caption == "") continue;
                }
                if (table.Columns.Contains(part[0].Trim())) { fields.Add(part[0].Trim()); captions.Add(caption); }
            }
            List<string[]> cells = new List<string[]> { captions.ToArray() };
            foreach (DataRow row in table.Rows)
                cells.Add(fields.ConvertAll(f => row[f] is byte[] ? "" : Text(row[f])).ToArray());
            return cells;
        }

        /// <summary>The report as text lines; padded columns when pad is set, else joined by sep.</summary>
        private List<string> Lines(string sep, bool pad)
        {
            List<string> lines = new List<string> { title, "" };
            lines.AddRange(ParameterLines());
            foreach (ReportDocument sub in Subreports.Items)
                lines.AddRange(TextTable(Cells(sub.Database.Tables[0].Data, sub.Database.Tables[0].Columns), sep, pad));
            lines.AddRange(TextTable(Cells(data, columns), sep, pad));
            return lines;
        }

        private static IEnumerable<string> TextTable(List<string[]> cells, string sep, bool pad)
        {
            int[] width = new int[cells[0].Length];
            foreach (string[] row in cells)
                for (int i = 0; i < row.Length; i++) width[i] = Math.Max(width[i], row[i].Length);
            yield return "";
            foreach (string[] row in cells)
            {
                string[] shown = (string[])row.Clone();
                if (pad) for (int i = 0; i < shown.Length; i++) shown[i] = shown[i].PadRight(width[i]);
                yield return string.Join(sep, shown).TrimEnd();
            }
        }

        /// <summary>An uncompressed PDF of the lines in Courier, as many pages as they need.</summary>
        private byte[] Pdf(List<string> lines)
        {
            bool landscape = PrintOptions.PaperOrientation == PaperOrientation.Landscape;
            int width = landscape ? 842 : 595, height = landscape ? 595 : 842, perPage = (height - 60) / 11;
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>" };
            List<string> kids = new List<string>();
            for (int start = 0; start == 0 || start < lines.Count; start += perPage)
            {
                StringBuilder text = new StringBuilder("BT /F1 8 Tf 11 TL 30 " + (height - 40) + " Td\n");
                for (int i = start; i < Math.Min(lines.Count, start + perPage); i++)
                    text.Append("(" + lines[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
                text.Append("ET");
                objects.Add("<< /Length " + Latin1.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin1.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = Latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Latin1.GetBytes(pdf.ToString());
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
    }
}

namespace CrystalDecisions.Web
{
    using CrystalDecisions.CrystalReports.Engine;

    public class Report
    {
        public string FileName { get; set; }
    }

    /// <summary>Owns one report: the document is read from Report.FileName (app-relative or from the
    /// application root) when first asked for.</summary>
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
                    string file = Report.FileName.Replace('\\', '/');
                    if (!Path.IsPathRooted(file)) file = HttpContext.Current.Server.MapPath(file.StartsWith("~") ? file : "~/" + file);
                    document.Load(file);
                }
                return document;
            }
        }
    }

    /// <summary>Shows its report source as an HTML table.</summary>
    public class CrystalReportViewer : System.Web.UI.WebControls.WebControl
    {
        public object ReportSource { get; set; }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // Only a ReportDocument source is drawn, as plain HTML with no toolbar, paging or
            // export buttons; any other source, such as a report file path that the real viewer
            // would load, writes nothing.
            ReportDocument report = ReportSource as ReportDocument;
            if (report != null) writer.Write(report.ToHtml());
        }
    }
}
