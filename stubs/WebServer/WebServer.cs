// Stand-in for IIS/xsp (Debian's xsp4 crashes at start with Mono 6.8).
// A host for the ASP.NET application built on System.Web.Hosting.ApplicationHost and
// HttpListener: the listener (default app domain) reads each request and hands it to a
// Host object in the ASP.NET app domain, which runs it through HttpRuntime.ProcessRequest
// with a SimpleWorkerRequest subclass and hands back status, headers and body.
// Usage: mono <approot>/bin/WebServer.exe --root <approot> [--port 8080]
// (WebServer.exe must lie in <approot>/bin/: ApplicationHost loads the Host type from there.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebServer
{
    [Serializable]
    public class RequestData
    {
        public string Method, RawUrl, Path, FilePath, PathInfo = "", Query, Protocol, RemoteAddress, LocalAddress;
        public int RemotePort, LocalPort;
        public string[] HeaderNames, HeaderValues;
        public byte[] Body;
    }

    [Serializable]
    public class ResponseData
    {
        public int Status = 200;
        public string Description = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    public static class Program
    {
        /// <summary>
        /// The default documents are a fixed list, tried in this order. IIS instead takes them from
        /// the defaultDocument setting in its configuration.
        /// </summary>
        static readonly string[] DefaultDocuments = { "default.aspx", "Default.aspx", "index.aspx", "index.html", "index.htm" };
        static string root;
        static Host host;
        static readonly object hostLock = new object();

        public static int Main(string[] args)
        {
            int port = 8080;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--root") root = args[i + 1];
                else if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else { Console.Error.WriteLine("usage: WebServer.exe --root <approot> [--port 8080]"); return 2; }
            }
            if (root == null) { Console.Error.WriteLine("usage: WebServer.exe --root <approot> [--port 8080]"); return 2; }
            root = Path.GetFullPath(root).TrimEnd('/', '\\');
            if (root.Length == 0) root = "/";
            CreateHost();
            ThreadPool.SetMinThreads(32, 32);
            var listener = new HttpListener();
            // The listener is bound to the loopback address only, so only local clients reach it.
            // IIS serves whatever bindings are set for the site.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            Console.Out.Flush();
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                // A thread of its own: an abort that Mono leaves pending on a thread (Response.End)
                // must not fall on the next request.
                new Thread(() => Serve(ctx)) { IsBackground = true }.Start();
            }
        }

        static Host CreateHost()
        {
            lock (hostLock)
            {
                host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
                return host;
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            HttpListenerResponse resp = ctx.Response;
            try
            {
                ResponseData r = Handle(ctx.Request);
                resp.StatusCode = r.Status;
                if (!string.IsNullOrEmpty(r.Description)) resp.StatusDescription = r.Description;
                foreach (string[] h in r.Headers)
                {
                    string name = h[0], value = h[1];
                    switch (name.ToLowerInvariant())
                    {
                        case "content-length": case "transfer-encoding": case "connection": case "keep-alive": case "server": case "date": break;
                        case "content-type": resp.ContentType = value; break;
                        default: resp.Headers.Add(name, value); break;
                    }
                }
                byte[] body = r.Body ?? new byte[0];
                resp.ContentLength64 = body.Length;
                if (body.Length > 0 && ctx.Request.HttpMethod != "HEAD") resp.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WebServer: " + ctx.Request.RawUrl + ": " + e);
                try { resp.StatusCode = 500; } catch { }
            }
            finally
            {
                try { resp.Close(); } catch { }
            }
        }

        static ResponseData Handle(HttpListenerRequest req)
        {
            string raw = req.RawUrl;
            int q = raw.IndexOf('?');
            string query = q >= 0 ? raw.Substring(q + 1) : "";
            string path = Uri.UnescapeDataString(q >= 0 ? raw.Substring(0, q) : raw);
            if (!path.StartsWith("/")) path = "/" + path;

            // Default documents for folder URLs, as IIS does.
            string physical = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if ((physical == root || physical.StartsWith(root + "/")) && Directory.Exists(physical) && !File.Exists(physical))
            {
                if (!path.EndsWith("/"))
                {
                    string location = (q >= 0 ? raw.Substring(0, q) : raw) + "/" + (q >= 0 ? raw.Substring(q) : "");
                    var red = new ResponseData { Status = 301, Description = "Moved Permanently" };
                    red.Headers.Add(new[] { "Location", location });
                    red.Headers.Add(new[] { "Content-Type", "text/html; charset=utf-8" });
                    red.Body = Encoding.UTF8.GetBytes("<html><body>Object moved to <a href=\"" + HttpUtility.HtmlAttributeEncode(location) + "\">here</a>.</body></html>");
                    return red;
                }
                foreach (string doc in DefaultDocuments)
                    if (File.Exists(Path.Combine(physical, doc))) { path += doc; break; }
            }

            // Path info after a file, as in /Page.aspx/PageMethod.
            string filePath = path;
            for (int slash = path.IndexOf('/', 1); slash > 0 && !File.Exists(Path.Combine(root, path.TrimStart('/'))); slash = path.IndexOf('/', slash + 1))
                if (File.Exists(Path.Combine(root, path.Substring(1, slash - 1)))) { filePath = path.Substring(0, slash); break; }

            var data = new RequestData
            {
                Method = req.HttpMethod, RawUrl = raw, Path = path, FilePath = filePath, PathInfo = path.Substring(filePath.Length), Query = query,
                Protocol = "HTTP/" + req.ProtocolVersion.ToString(2),
                RemoteAddress = req.RemoteEndPoint.Address.ToString(), RemotePort = req.RemoteEndPoint.Port,
                LocalAddress = req.LocalEndPoint.Address.ToString(), LocalPort = req.LocalEndPoint.Port,
                HeaderNames = req.Headers.AllKeys,
            };
            data.HeaderValues = new string[data.HeaderNames.Length];
            for (int i = 0; i < data.HeaderNames.Length; i++) data.HeaderValues[i] = req.Headers[data.HeaderNames[i]];
            var ms = new MemoryStream();
            if (req.HasEntityBody) req.InputStream.CopyTo(ms);
            data.Body = ms.ToArray();

            Host h = host;
            var sink = new ResponseSink();
            try { return h.Process(data, sink); }
            catch (ThreadAbortException) when (sink.Response != null)
            {
                // Mono can deliver a request's Response.End abort only as the call returns across
                // the domains: the response is in the sink.
                return sink.Response;
            }
            catch (AppDomainUnloadedException) { }
            catch (System.Runtime.Remoting.RemotingException) { }
            // The application domain was recycled (e.g. a change in bin/ or web.config): start a new one.
            lock (hostLock) { if (host == h) { Console.Error.WriteLine("WebServer: new application domain"); CreateHost(); } h = host; }
            return h.Process(data, sink);
        }
    }

    /// <summary>Receives the response in the listener's domain before Process returns.</summary>
    public class ResponseSink : MarshalByRefObject
    {
        public ResponseData Response;
    }

    // Lives in the ASP.NET application domain.
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        // Mono's HttpRuntime.ProcessRequest silently drops requests once the domain is unloading
        // (after a change in bin/ or web.config); the listener then starts a new domain and retries.
        static readonly System.Reflection.PropertyInfo unloading = typeof(HttpRuntime).GetProperty("DomainUnloading",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        static bool Unloading { get { return unloading != null && (bool)unloading.GetValue(null, null); } }

        public ResponseData Process(RequestData data, ResponseSink sink)
        {
            if (Unloading) throw new AppDomainUnloadedException();
            var wr = new WorkerRequest(data);
            DateTime until = DateTime.UtcNow.AddMinutes(10);
            try
            {
                HttpRuntime.ProcessRequest(wr);
                while (!wr.Done.WaitOne(100))
                {
                    if (!wr.Started && Unloading) throw new AppDomainUnloadedException();
                    if (DateTime.UtcNow > until) return new ResponseData { Status = 500, Description = "Request timed out" };
                }
            }
            catch (ThreadAbortException)
            {
                // Response.End can abort the thread that started the request, while it runs the
                // request or waits for it: the response was ended, what was sent stands.
                Thread.ResetAbort();
            }
            if (wr.ClosedAt >= 0) wr.Output.SetLength(wr.ClosedAt);
            wr.Response.Body = wr.Output.ToArray();
            sink.Response = wr.Response;
            return wr.Response;
        }
    }

    public class WorkerRequest : SimpleWorkerRequest
    {
        readonly RequestData req;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly ResponseData Response = new ResponseData();
        public readonly MemoryStream Output = new MemoryStream();
        public long ClosedAt = -1;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(RequestData r) : base(r.Path.TrimStart('/'), r.Query, TextWriter.Null)
        {
            req = r;
            for (int i = 0; i < r.HeaderNames.Length; i++) headers[r.HeaderNames[i]] = r.HeaderValues[i];
        }

        string Header(string name) { string v; return headers.TryGetValue(name, out v) ? v : null; }

        public volatile bool Started;
        public override string GetHttpVerbName() { Started = true; return req.Method; }
        public override string GetHttpVersion() { return req.Protocol; }
        public override string GetRawUrl() { return req.RawUrl; }
        public override string GetUriPath() { Started = true; return req.Path; }
        public override string GetFilePath() { return req.FilePath; }
        public override string GetFilePathTranslated() { return MapPath(req.FilePath); }
        public override string GetPathInfo() { return req.PathInfo; }
        /// <summary>
        /// The application is always rooted at "/". IIS can also host an application under a
        /// virtual directory.
        /// </summary>
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetQueryString() { return req.Query; }
        public override byte[] GetQueryStringRawBytes() { return Encoding.ASCII.GetBytes(req.Query); }
        /// <summary>
        /// The scheme is always http and IsSecure is always false, because the listener has no TLS.
        /// IIS reports the scheme of the binding that received the request.
        /// </summary>
        public override string GetProtocol() { return "http"; }
        public override bool IsSecure() { return false; }
        public override string GetRemoteAddress() { return req.RemoteAddress; }
        public override int GetRemotePort() { return req.RemotePort; }
        public override string GetRemoteName() { return req.RemoteAddress; }
        public override string GetLocalAddress() { return req.LocalAddress; }
        public override int GetLocalPort() { return req.LocalPort; }
        public override string GetServerName()
        {
            string h = Header("Host");
            if (string.IsNullOrEmpty(h)) return req.LocalAddress;
            int c = h.LastIndexOf(':');
            return c > 0 && h.IndexOf(']', c) < 0 ? h.Substring(0, c) : h;
        }

        public override string GetServerVariable(string name)
        {
            switch (name)
            {
                case "REMOTE_HOST": case "REMOTE_ADDR": return req.RemoteAddress;
                case "REMOTE_PORT": return req.RemotePort.ToString();
                case "LOCAL_ADDR": return req.LocalAddress;
                case "SERVER_PORT": return req.LocalPort.ToString();
                case "SERVER_PROTOCOL": return req.Protocol;
                case "SERVER_SOFTWARE": return "WebServer (stand-in for IIS)";
                case "HTTPS": return "off";
                // Mono's HttpResponse writes chunked framing into the body for HTTP/1.1 unless the
                // gateway is CGI; the listener does its own framing, so say CGI.
                case "GATEWAY_INTERFACE": return "CGI/1.1";
                // These authentication variables are always empty strings here. IIS fills them
                // when the server has authenticated the user.
                case "AUTH_TYPE": case "LOGON_USER": case "AUTH_USER": case "REMOTE_USER": return "";
            }
            if (name.StartsWith("HTTP_")) return Header(name.Substring(5).Replace('_', '-'));
            return base.GetServerVariable(name);
        }

        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var kv in headers)
                if (GetKnownRequestHeaderIndex(kv.Key) < 0) list.Add(new[] { kv.Key, kv.Value });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return req.Body; }
        public override int GetPreloadedEntityBody(byte[] buffer, int offset)
        {
            Buffer.BlockCopy(req.Body, 0, buffer, offset, req.Body.Length);
            return req.Body.Length;
        }
        public override int GetPreloadedEntityBodyLength() { return req.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int GetTotalEntityBodyLength() { return req.Body.Length; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

        public override string MapPath(string virtualPath)
        {
            string appRoot = HttpRuntime.AppDomainAppPath.TrimEnd('/', '\\');
            if (string.IsNullOrEmpty(virtualPath) || virtualPath == "/") return appRoot;
            string rel = virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(appRoot, rel);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Response.Status = statusCode;
            Response.Description = statusDescription;
        }
        public override void SendKnownResponseHeader(int index, string value)
        {
            Response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
        }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            Response.Headers.Add(new[] { name, value });
        }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void SendResponseFromMemory(IntPtr data, int length)
        {
            var buf = new byte[length];
            Marshal.Copy(data, buf, 0, length);
            Output.Write(buf, 0, length);
        }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) Copy(fs, offset, length);
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var fs = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read)) Copy(fs, offset, length);
        }
        void Copy(Stream s, long offset, long length)
        {
            if (length < 0) length = s.Length - offset;
            s.Seek(offset, SeekOrigin.Begin);
            var buf = new byte[65536];
            while (length > 0)
            {
                int n = s.Read(buf, 0, (int)Math.Min(buf.Length, length));
                if (n <= 0) break;
                Output.Write(buf, 0, n);
                length -= n;
            }
        }
        /// <summary>
        /// Flushing does nothing: all output stays in Output until Process returns, so no part of
        /// it reaches the client early. Under IIS, Response.Flush sends the buffered output at
        /// once.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
        // Response.Close: what the page writes after it is not sent.
        public override void CloseConnection() { if (ClosedAt < 0) ClosedAt = Output.Length; }
    }
}
