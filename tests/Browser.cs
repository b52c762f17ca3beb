/*
 * Browser drives the running program over HTTP as a browser would. Send makes every request with
 * one shared cookie container and without following redirects, then stores the status, Location
 * header and body. Get, Follow and Login are built on Send. Post rebuilds the form from the last
 * page's HTML, so a Get or another Post must come first to set Html and Url, and Click adds an
 * image button's coordinates to it. SearchRows reads grid rows out of the same Html.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace iERP.Tests
{
    /// <summary>Drives the running program as a browser does: cookies, hidden fields, postbacks.</summary>
    public class Browser
    {
        public const string Root = "http://127.0.0.1:8080/";
        /// <summary>
        /// Shared by all requests, so the session cookie from Login is sent on every later request.
        /// </summary>
        private readonly CookieContainer cookies = new CookieContainer();
        public string Html { get; private set; }
        public string Location { get; private set; }
        public int Status { get; private set; }
        public string Url { get; private set; }

        /// <summary>Name, value pairs as the fields of a post.</summary>
        public static Dictionary<string, string> Fields(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            // Reads the pairs two at a time; a repeated name keeps its last value, and an odd last
            // name is dropped.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        /// <summary>Posts the form back with the image button clicked and the given fields.</summary>
        public Browser Click(string button, params string[] pairs)
        {
            var form = Fields(pairs);
            // An image button posts its name with .x and .y coordinates, and these fields are how
            // the server sees the click.
            form[button + ".x"] = form[button + ".y"] = "4";
            return Post(form);
        }

        /// <summary>The toolbar's search grid rows: row number, key, first and second shown column.</summary>
        public List<string[]> SearchRows()
        {
            var rows = new List<string[]>();
            // Each match starts at a row's double-click handler (the row number), then takes the
            // hidden key cell and the text of the two cells after it; that text is not
            // HTML-decoded.
            foreach (Match m in Regex.Matches(Html, "ondblclick=\"editDblclickRow\\((\\d+)\\);\"[\\s\\S]*?class=\"hiddencol\"[^>]*>(\\d+)</td><td[^>]*>([^<]*)</td><td[^>]*>([^<]*)<"))
                rows.Add(new[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value });
            return rows;
        }

        public Browser Get(string url)
        {
            return Send(url, null, null);
        }

        /// <summary>Follows the redirect the last answer asked for.</summary>
        public Browser Follow()
        {
            // Location is resolved against the last URL, so relative redirect targets also work.
            return Send(new System.Uri(new System.Uri(Url), Location).ToString(), null, null);
        }

        /// <summary>Logs in through the login form.</summary>
        public Browser Login(string name, string password)
        {
            // The login page is fetched first so that Post can copy its hidden fields, such as
            // view state, before adding the credentials and the button's coordinates.
            return Get("/").Post(new Dictionary<string, string> {
                { "txtUserName", name }, { "txtPassword", password }, { "ImgBtnLogin.x", "10" }, { "ImgBtnLogin.y", "10" } });
        }

        /// <summary>
        /// Posts the last page's form back as a browser does, with the values its enabled fields
        /// hold and the given ones (a null value leaves the field out, one holding \0 posts each part, as a list with several
        /// chosen); with a file, as multipart with the file under fileField.
        /// </summary>
        public Browser Post(Dictionary<string, string> fields, string fileField = null, string fileName = null, byte[] file = null)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>|<select[^>]*>[\\s\\S]*?</select>|<textarea[^>]*>[\\s\\S]*?</textarea>"))
            {
                string tag = Regex.Match(m.Value, "^<[^>]*>").Value, name = Attr(tag, "name"), type = Attr(tag, "type") ?? "text";
                // Buttons and file inputs are left out because browsers post only the one that was
                // clicked, and files go through the multipart branch.
                if (name == null || tag.Contains("disabled=") || Regex.IsMatch(type, "submit|image|button|file")) continue;
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) continue;
                // A checked box without a value attribute posts "on", as browsers do.
                string value = Attr(tag, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "");
                if (tag.StartsWith("<select"))
                {
                    if (!m.Value.Contains("<option")) continue; // a list without items is not posted
                    Match option = Regex.Match(m.Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"");
                    if (!option.Success && tag.Contains("multiple")) continue; // nor a multiple list with nothing chosen
                    // With nothing selected, a single-choice list posts its first option. The
                    // regex only finds options whose selected attribute comes before value.
                    value = (option.Success ? option : Regex.Match(m.Value, "<option[^>]*value=\"([^\"]*)\"")).Groups[1].Value;
                }
                else if (tag.StartsWith("<textarea")) value = Regex.Replace(Regex.Match(m.Value, ">([\\s\\S]*)</").Groups[1].Value, "^\r?\n\t*", "");
                form[name] = HttpUtility.HtmlDecode(value);
            }
            // The given fields are applied after the scraped ones, so they override them.
            foreach (var f in fields) if (f.Value == null) form.Remove(f.Key); else form[f.Key] = f.Value;
            Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            // The action is HTML-decoded because an &amp; inside the attribute would otherwise
            // reach the URL as it stands.
            string url = new System.Uri(new System.Uri(Url), HttpUtility.HtmlDecode(action.Groups[1].Value)).ToString();
            if (file == null)
            {
                var body = new StringBuilder();
                // A value split on \0 gives the same key once per part, e.g. "a\0b" for list L
                // posts L=a&L=b.
                foreach (var f in form)
                    foreach (string v in f.Value.Split('\0')) body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(f.Key)).Append('=').Append(HttpUtility.UrlEncode(v));
                return Send(url, Encoding.UTF8.GetBytes(body.ToString()), "application/x-www-form-urlencoded");
            }
            var data = new MemoryStream();
            System.Action<string> write = text => { byte[] b = Encoding.UTF8.GetBytes(text); data.Write(b, 0, b.Length); };
            // The boundary is the fixed string "b". Field values are written unencoded, and the
            // file part goes last.
            foreach (var f in form) write("--b\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            write("--b\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            data.Write(file, 0, file.Length);
            write("\r\n--b--\r\n");
            return Send(url, data.ToArray(), "multipart/form-data; boundary=b");
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        private Browser Send(string url, byte[] data, string contentType)
        {
            // Relative URLs are joined to Root, and the leading slash is trimmed so "/" gives Root
            // itself.
            Url = url.StartsWith("http") ? url : Root + url.TrimStart('/');
            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.CookieContainer = cookies;
            // Redirects are not followed, so a test can check Status and Location and then call
            // Follow.
            request.AllowAutoRedirect = false;
            if (data != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            // Error statuses throw a WebException that still carries the response, so error pages
            // are recorded too; failures with no response, such as a refused connection, still
            // throw.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Status = (int)response.StatusCode;
                Location = response.Headers["Location"];
                Html = reader.ReadToEnd();
            }
            return this;
        }
    }
}
