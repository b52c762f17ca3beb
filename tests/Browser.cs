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
        private readonly CookieContainer cookies = new CookieContainer();
        public string Html { get; private set; }
        public string Location { get; private set; }
        public int Status { get; private set; }
        public string Url { get; private set; }

        public Browser Get(string url)
        {
            return Send(url, null);
        }

        /// <summary>Follows the redirect the last answer asked for.</summary>
        public Browser Follow()
        {
            return Send(new System.Uri(new System.Uri(Url), Location).ToString(), null);
        }

        /// <summary>Logs in through the login form.</summary>
        public Browser Login(string name, string password)
        {
            return Get("/").Post(new Dictionary<string, string> {
                { "txtUserName", name }, { "txtPassword", password }, { "ImgBtnLogin.x", "10" }, { "ImgBtnLogin.y", "10" } });
        }

        /// <summary>Posts the last page's form back with its hidden fields and the given ones.</summary>
        public Browser Post(Dictionary<string, string> fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Attr(m.Value, "name");
                if (name != null) form[name] = HttpUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            foreach (var f in fields) form[f.Key] = f.Value;
            var body = new StringBuilder();
            foreach (var f in form) body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(f.Key)).Append('=').Append(HttpUtility.UrlEncode(f.Value));
            Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            return Send(new System.Uri(new System.Uri(Url), HttpUtility.HtmlDecode(action.Groups[1].Value)).ToString(), body.ToString());
        }

        /// <summary>Posts the form back as multipart/form-data, with one file in fileField.</summary>
        public Browser PostFile(Dictionary<string, string> fields, string fileField, string fileName, byte[] content)
        {
            string boundary = "----iERPTest" + System.Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            System.Action<string> write = text => { byte[] b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); };
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Attr(m.Value, "name");
                if (name != null && !fields.ContainsKey(name)) fields[name] = HttpUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            foreach (var f in fields) write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(content, 0, content.Length);
            write("\r\n--" + boundary + "--\r\n");
            Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            return Send(new System.Uri(new System.Uri(Url), HttpUtility.HtmlDecode(action.Groups[1].Value)).ToString(), body.ToArray(), "multipart/form-data; boundary=" + boundary);
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        private Browser Send(string url, string body)
        {
            return Send(url, body == null ? null : Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded");
        }

        private Browser Send(string url, byte[] data, string contentType)
        {
            Url = url.StartsWith("http") ? url : Root + url.TrimStart('/');
            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            if (data != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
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
