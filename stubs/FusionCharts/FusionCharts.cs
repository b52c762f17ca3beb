// Stand-in for the FusionCharts server helper (its charts are Flash movies, which no browser runs):
// the two members the program calls. Instead of a chart it returns HTML that shows the chart's data,
// a table of its series and values read from the chart XML, given or in the data URL's file; for a
// chart with a dataStreamURL a small script polls that URL and appends each "&label=..&value=a|b|"
// answer as a row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

public static class FusionCharts
{
    public static string RenderChart(string chartSWF, string strURL, string strXML, string chartId, string chartWidth, string chartHeight, bool debugMode, bool registerWithJS)
    {
        // debugMode and registerWithJS are ignored, and chartSWF only supplies the table's title,
        // whereas the real helper returns markup that embeds the Flash chart with these settings.
        return Render(chartSWF, strURL, strXML, chartId, chartWidth, chartHeight);
    }

    public static string RenderChartHTML(string chartSWF, string strURL, string strXML, string chartId, string chartWidth, string chartHeight, bool debugMode)
    {
        return Render(chartSWF, strURL, strXML, chartId, chartWidth, chartHeight);
    }

    private static readonly Regex Tag = new Regex(@"<\s*(/?)\s*(\w+)((?:\s*\w+\s*=\s*(?:'[^']*'|""[^""]*""))*)\s*(/?)\s*>");
    private static readonly Regex Attribute = new Regex(@"(\w+)\s*=\s*(?:'([^']*)'|""([^""]*)"")");

    private static Dictionary<string, string> Attributes(string text)
    {
        var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (Match m in Attribute.Matches(text))
            attributes[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
        return attributes;
    }

    private static string Get(Dictionary<string, string> attributes, string name)
    {
        string value;
        return attributes.TryGetValue(name, out value) ? value : "";
    }

    /// <summary>The XML of the data URL: a file beside the requesting page, the query part dropped.</summary>
    private static string ReadUrl(string url)
    {
        try
        {
            string path = url.Split('?')[0];
            // The server reads the data file from disk instead of the chart fetching the URL in
            // the browser, and any failure, such as a missing file, gives an empty string and so
            // an empty table.
            return File.ReadAllText(HttpContext.Current.Server.MapPath(path));
        }
        catch (Exception)
        {
            return "";
        }
    }

    private static string Render(string chartSWF, string strURL, string strXML, string chartId, string chartWidth, string chartHeight)
    {
        string xml = string.IsNullOrEmpty(strXML) ? ReadUrl(strURL ?? "") : strXML;
        var chart = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var labels = new List<string>();
        var series = new List<string>();
        var values = new List<List<string>>();
        List<string> current = null;
        foreach (Match m in Tag.Matches(xml))
        {
            string name = m.Groups[2].Value.ToLowerInvariant();
            if (m.Groups[1].Value == "/")
            {
                if (name == "dataset") current = null;
                continue;
            }
            var attributes = Attributes(m.Groups[3].Value);
            if (name == "chart") chart = attributes;
            else if (name == "category") labels.Add(Get(attributes, "label") + Get(attributes, "name"));
            else if (name == "dataset")
            {
                series.Add(Get(attributes, "seriesName"));
                values.Add(current = new List<string>());
            }
            else if (name == "set")
            {
                if (current == null)
                {   // a single-series chart: each set carries its own label
                    if (values.Count == 0) { series.Add(Get(chart, "yAxisName")); values.Add(new List<string>()); }
                    labels.Add(Get(attributes, "label") + Get(attributes, "name"));
                    values[0].Add(Get(attributes, "value"));
                }
                else current.Add(Get(attributes, "value"));
            }
        }

        string id = HttpUtility.HtmlAttributeEncode(chartId);
        var html = new StringBuilder();
        html.Append("<div id=\"" + id + "Div\" class=\"Chart\" title=\"" + HttpUtility.HtmlAttributeEncode(Path.GetFileNameWithoutExtension(chartSWF ?? "")) + "\" style=\"width:" +
            HttpUtility.HtmlAttributeEncode(chartWidth) + "px;height:" + HttpUtility.HtmlAttributeEncode(chartHeight) + "px;overflow:auto\">");
        html.Append("<table id=\"" + id + "\" class=\"Grid\"><caption>" + HttpUtility.HtmlEncode((Get(chart, "caption") + " " + Get(chart, "subCaption")).Trim()) + "</caption>");
        html.Append("<thead><tr><th>" + HttpUtility.HtmlEncode(Get(chart, "xAxisName").Trim()) + "</th>");
        foreach (string s in series) html.Append("<th>" + HttpUtility.HtmlEncode(s) + "</th>");
        html.Append("</tr></thead><tbody>");
        for (int row = 0; row < labels.Count; row++)
        {
            html.Append("<tr><td>" + HttpUtility.HtmlEncode(labels[row]) + "</td>");
            foreach (var list in values) html.Append("<td>" + HttpUtility.HtmlEncode(row < list.Count ? list[row] : "") + "</td>");
            html.Append("</tr>");
        }
        html.Append("</tbody></table></div>");

        string stream = Get(chart, "dataStreamURL");
        if (stream != "")
        {
            int seconds, rows;
            if (!int.TryParse(Get(chart, "refreshInterval"), out seconds) || seconds < 1) seconds = 3;
            if (!int.TryParse(Get(chart, "numDisplaySets"), out rows) || rows < 1) rows = 30;
            html.Append("<script type=\"text/javascript\">(function(){var t=document.getElementById('" + id + "'),u='" + HttpUtility.JavaScriptStringEncode(stream) + "';" +
                "setInterval(function(){var x=new XMLHttpRequest();x.open('GET',u+(u.indexOf('?')<0?'?':'&')+'_='+new Date().getTime(),true);" +
                "x.onload=function(){var l=/label=([^&<]*)/.exec(x.responseText),v=/value=([^&<\\s]*)/.exec(x.responseText);if(!v)return;" +
                "var r=t.tBodies[0].insertRow(-1),c=r.insertCell(-1);c.textContent=l?decodeURIComponent(l[1]):'';" +
                "var a=v[1].split('|');for(var i=0;i<a.length;i++)if(a[i]!==''||i<a.length-1)r.insertCell(-1).textContent=a[i];" +
                "while(t.tBodies[0].rows.length>" + rows + ")t.tBodies[0].deleteRow(0);};x.send();}," + seconds * 1000 + ");})();</script>");
        }
        return html.ToString();
    }
}
