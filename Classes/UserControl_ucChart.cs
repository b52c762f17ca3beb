/*
 * Draws the data log graph. Values finds the page's date, hour, minute and duration controls by ID
 * anywhere on the page, adds the equipment and channels from Session, and runs the log report
 * procedure. CreateChart turns the returned rows into one series per channel and scales them all
 * to one shared value range. It then draws the grid, the time labels, the lines and the legend
 * into a 900 by 420 bitmap and saves it as a per-user PNG under TempImages. The page has to set
 * those Session values and fill those controls before it calls CreateChart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// The data log graph (UserControl/ucChart.ascx). CreateChart draws the values of the channels the
/// page put in Session (ChannelStr1, ChannelNameStr, EquipmentMasterId, EquipmentNm), for the page's
/// date range and step, as lines into TempImages/ChartPicture&lt;UserId&gt;.png and shows that picture.
/// </summary>
public class UserControl_ucChart : UserControl
{
    protected System.Web.UI.WebControls.Image imgChart;

    private static readonly Color[] LineColors = { Color.Red, Color.Blue, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.DeepPink };

    /// <summary>
    /// Returns a list's selected value, or else the control's Text; a control that is missing or is
    /// neither kind makes this throw.
    /// </summary>
    private string Text(string id)
    {
        Control control = new GeneralFunction().FindAllControl(Page, id);
        return control is ListControl ? ((ListControl)control).SelectedValue : ((ITextControl)control).Text;
    }

    private DataTable Values()
    {
        string logType = Request.QueryString["LogType"];
        // Each date is built as text such as "date HH:mm" and parsed with the server's culture.
        // LogType "DL" sends 0, "RL" sends 1 and anything else sends 2.
        SqlParameter[] parameters = {
            new SqlParameter("@qsrReportFromDate", Convert.ToDateTime(Text("txtFromDate") + " " + Text("cmbFromHours") + ":" + Text("cmbFromMins"))),
            new SqlParameter("@qsrReportToDate", Convert.ToDateTime(Text("txtToDate") + " " + Text("cmbToHours") + ":" + Text("cmbToMins"))),
            new SqlParameter("@qsrEquipmentName", Convert.ToString(Session["EquipmentMasterId"])),
            new SqlParameter("@qsrFilterParameter", ""),
            new SqlParameter("@qsrDuration", Text("cmbDuration")),
            new SqlParameter("@qsrReviewApproveType", logType == "DL" ? 0 : logType == "RL" ? 1 : 2),
            new SqlParameter("@qsrChannel", Convert.ToString(Session["ChannelStr1"])) };
        return new iERP_DataLayer().GetDataSet("EquipmentMasterLog_rpt", parameters).Tables[0];
    }

    public void CreateChart()
    {
        string[] channels = Convert.ToString(Session["ChannelStr1"]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // Names are matched to channels by position.
        string[] names = Convert.ToString(Session["ChannelNameStr"]).Split(',');
        DataTable table = Values();
        // With no rows or no channels the graph is hidden and only the alert shows, so from here
        // on times has at least one entry.
        imgChart.Visible = table.Rows.Count > 0 && channels.Length > 0;
        if (!imgChart.Visible)
        {
            new GeneralFunction().NoRecordFound(Page);
            return;
        }

        // The numeric values of each channel by time; values such as "OPEN" leave a gap.
        var times = new List<DateTime>();
        var series = new List<double?[]>();
        double min = double.MaxValue, max = double.MinValue;
        // Each series has one slot per row; a slot left null becomes a gap in the line.
        foreach (string channel in channels) series.Add(new double?[table.Rows.Count]);
        for (int r = 0; r < table.Rows.Count; r++)
        {
            times.Add(Convert.ToDateTime(table.Rows[r]["LogDateTime"]));
            for (int c = 0; c < channels.Length; c++)
            {
                double value;
                // The column is "SensorValue" plus the channel id, so channel "3" reads
                // SensorValue3.
                if (!double.TryParse(Convert.ToString(table.Rows[r]["SensorValue" + channels[c]]), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) continue;
                series[c][r] = value;
                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }
        }
        // min above max means no value was numeric, so 0 to 1 is used. Equal values, e.g. all 5,
        // widen to 4..6 so that y never divides by zero.
        if (min > max) { min = 0; max = 1; }
        if (min == max) { min -= 1; max += 1; }

        const int width = 900, height = 420, left = 60, right = 20, top = 40, bottom = 90;
        // The plot area is 820 by 290 pixels, starting at 60,40, with its bottom edge at 330.
        Rectangle plot = new Rectangle(left, top, width - left - right, height - top - bottom);
        // The span is at least one second, so a single row does not divide by zero.
        double span = Math.Max((times[times.Count - 1] - times[0]).TotalSeconds, 1);
        Func<int, float> x = r => plot.Left + (float)((times[r] - times[0]).TotalSeconds / span * plot.Width);
        // For example, with min 4 and max 6, the value 5 maps to 330 - 0.5 × 290 = 185.
        Func<double, float> y = v => plot.Bottom - (float)((v - min) / (max - min) * plot.Height);

        using (Bitmap bitmap = new Bitmap(width, height))
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Font font = new Font(FontFamily.GenericSansSerif, 8))
        using (Font titleFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold))
        {
            g.Clear(Color.White);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawString("Instrument : " + Session["EquipmentNm"] + "   From " + times[0].ToString("dd-MM-yyyy HH:mm") + " To " + times[times.Count - 1].ToString("dd-MM-yyyy HH:mm"), titleFont, Brushes.Black, left, 10);
            // Six grid lines mark the range in fifths.
            for (int i = 0; i <= 5; i++)
            {
                double v = min + (max - min) * i / 5;
                g.DrawLine(Pens.Gainsboro, plot.Left, y(v), plot.Right, y(v));
                g.DrawString(v.ToString("0.##"), font, Brushes.Black, 5, y(v) - 7);
            }
            g.DrawRectangle(Pens.Gray, plot);
            // Labels the first, middle and last times, shifted left so they stay inside the
            // picture.
            foreach (int r in new int[] { 0, times.Count / 2, times.Count - 1 })
            {
                g.DrawString(times[r].ToString("dd-MM-yyyy HH:mm"), font, Brushes.Black, Math.Min(x(r) - 40, width - 100), plot.Bottom + 5);
            }
            for (int c = 0; c < channels.Length; c++)
            {
                using (Pen pen = new Pen(LineColors[c % LineColors.Length], 2))
                {
                    PointF? last = null;
                    for (int r = 0; r < times.Count; r++)
                    {
                        // A missing value breaks the line, and the next value starts with a dot.
                        if (series[c][r] == null) { last = null; continue; }
                        PointF point = new PointF(x(r), y(series[c][r].Value));
                        if (last != null) g.DrawLine(pen, last.Value, point);
                        else g.FillEllipse(pen.Brush, point.X - 2, point.Y - 2, 4, 4);
                        last = point;
                    }
                    // The legend holds four entries per row, 200 pixels apart; colours repeat
                    // after eight channels.
                    float legendX = left + (c % 4) * 200, legendY = plot.Bottom + 30 + (c / 4) * 15;
                    g.FillRectangle(pen.Brush, legendX, legendY + 3, 12, 6);
                    // Falls back to "CH" plus the channel id when there are fewer names than
                    // channels.
                    g.DrawString(c < names.Length ? names[c] : "CH" + channels[c], font, Brushes.Black, legendX + 16, legendY);
                }
            }
            string file = "~/TempImages/ChartPicture" + Session["UserId"] + ".png";
            bitmap.Save(Server.MapPath(file), ImageFormat.Png);
            // The changing ticks value makes each URL new, so the browser fetches the new picture
            // instead of a cached one.
            imgChart.ImageUrl = file + "?" + DateTime.Now.Ticks;
        }
    }
}
