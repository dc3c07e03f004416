// Stand-in for the servers the client talks to: the portal server's MachineAPI.asmx and
// MessagePopAPI.asmx and the app shop's AppShopService.asmx (SOAP), the NSP registration service
// and the HTTP hosts of ad files, SP resource zips, Wanlika settings and app packages. It answers from the files of its data folder and keeps
// what is uploaded in that folder's "uploads" subfolder.
// Usage: PortalServer.exe <port> <data folder> [KB per second at which files are served]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Evritra.Stubs
{
    public class PortalServer
    {
        private const string SuccessCode = "2147483647";
        private const string NotRegisteredCode = "-1016";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFolder;
        private readonly string _root;
        private readonly int _kilobytesPerSecond;

        public PortalServer(int port, string dataFolder, int kilobytesPerSecond = 0)
        {
            _kilobytesPerSecond = kilobytesPerSecond;
            _dataFolder = Path.GetFullPath(dataFolder);
            _root = string.Format("http://127.0.0.1:{0}/", port);
            _listener.Prefixes.Add(_root);
        }

        public static void Main(string[] args)
        {
            PortalServer server = new PortalServer(int.Parse(args[0]), args[1], args.Length > 2 ? int.Parse(args[2]) : 0);
            server.Start();
            Console.WriteLine("Serving {0} from {1}", server._root, server._dataFolder);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                Console.WriteLine("{0} {1}", context.Request.HttpMethod, context.Request.Url.PathAndQuery);
                // Every POST is answered as a SOAP call whatever its path, by the name of the
                // first element in the Body. The three .asmx services named in the header
                // therefore share one endpoint here, and an operation this switch lacks gets a
                // bare 404.
                if (context.Request.HttpMethod == "POST")
                {
                    AnswerSoap(context);
                }
                else if (path == "/nsp")
                {
                    AnswerNsp(context);
                }
                else
                {
                    ServeFile(context, path);
                }
                context.Response.Close();
            }
            catch (Exception ex)
            {
                // Also a client that went away in mid-answer, e.g. a paused download.
                Console.Error.WriteLine(ex.Message);
                context.Response.Abort();
            }
        }

        private void AnswerSoap(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.XmlResolver = null;
            request.Load(context.Request.InputStream);
            XmlElement call = (XmlElement)request.SelectSingleNode("//*[local-name()='Body']/*");
            Func<string, string> arg = name =>
            {
                XmlNode node = call.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.LocalName == name);
                return node == null ? string.Empty : node.InnerText;
            };

            string result;
            switch (call.LocalName)
            {
                case "GetUserInfo": result = ReadData("UserInfo.xml"); break;
                case "GetMessage": result = ReadData("Messages.xml"); break;
                case "NewKeyUpload": result = Keep("NewKeys", arg("newKey")); break;
                case "SoftLogUpload": result = Keep("SoftLogs", arg("machineId") + " " + arg("logText")); break;
                case "LogInfoUpload": result = Keep("UserActions", arg("machineId") + " " + arg("logText")); break;
                case "GetUserDownloaded": result = SecurityElement.Escape(CatalogEntry(arg("softwareId"))); break;
                case "SendInstallSoftInfo": Keep("InstallReports", arg("paramXml")); result = null; break;
                case "UpdateDownloadID": Keep("DownloadIDs", arg("softwareId") + " " + arg("userId")); result = null; break;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
            string envelope = string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
                "<m:{0}Response xmlns:m=\"{1}\">{2}</m:{0}Response></s:Body></s:Envelope>",
                call.LocalName, call.NamespaceURI, result == null ? string.Empty : string.Format("<m:{0}Result>{1}</m:{0}Result>", call.LocalName, result));
            Write(context, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope));
        }

        /// <summary>
        /// The NSP service: a machine is registered when its id is a line of nsp/Registered.txt;
        /// the service list is nsp/Services.xml.
        /// </summary>
        private void AnswerNsp(HttpListenerContext context)
        {
            string machineId = context.Request.QueryString["machineId"];
            string body;
            switch (context.Request.QueryString["method"])
            {
                case "IsUserRegisted":
                    string registeredFile = Path.Combine(_dataFolder, "nsp", "Registered.txt");
                    bool registered = File.Exists(registeredFile) && File.ReadAllLines(registeredFile).Contains(machineId);
                    body = string.Format("<Result>{0}</Result>", registered ? SuccessCode : NotRegisteredCode);
                    break;
                case "GetServiceInfoList":
                    body = string.Format("<Result>{0}</Result>{1}", SuccessCode, ReadData(Path.Combine("nsp", "Services.xml")));
                    break;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
            Write(context, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes("<Nsp>" + body + "</Nsp>"));
        }

        private void ServeFile(HttpListenerContext context, string path)
        {
            string www = Path.Combine(_dataFolder, "www");
            string file = Path.GetFullPath(Path.Combine(www, Uri.UnescapeDataString(path).TrimStart('/')));
            if (!file.StartsWith(www + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            // A resumed download asks for "bytes=N-": the rest of the file from N.
            string range = context.Request.Headers["Range"];
            // Only the open-ended form "bytes=N-" is honored. A value such as "bytes=0-99", a
            // suffix range or several ranges is ignored, and the whole file is sent with status
            // 200, where an HTTP server that supports ranges would answer 206.
            if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
            {
                int from = int.Parse(range.Substring(6, range.Length - 7));
                if (from >= data.Length)
                {
                    context.Response.StatusCode = 416;
                    return;
                }
                context.Response.StatusCode = 206;
                context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, data.Length - 1, data.Length));
                data = data.Skip(from).ToArray();
            }
            if (_kilobytesPerSecond <= 0)
            {
                Write(context, "application/octet-stream", data);
                return;
            }
            // Served at the given rate, like a distant host, in blocks of a tenth of a second.
            context.Response.ContentLength64 = data.Length;
            int block = Math.Max(1, _kilobytesPerSecond * 1024 / 10);
            for (int offset = 0; offset < data.Length; offset += block)
            {
                context.Response.OutputStream.Write(data, offset, Math.Min(block, data.Length - offset));
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The app shop's description of one software from appshop/Catalog.xml, or "" when the
        /// catalog has none with that id.
        /// </summary>
        private string CatalogEntry(string softwareId)
        {
            XmlDocument catalog = new XmlDocument();
            catalog.LoadXml(ReadData(Path.Combine("appshop", "Catalog.xml")));
            XmlNode software = catalog.SelectNodes("//Software").Cast<XmlNode>()
                .FirstOrDefault(n => n["SoftwareID"] != null && n["SoftwareID"].InnerText == softwareId);
            return software == null ? string.Empty
                : "<?xml version=\"1.0\" encoding=\"utf-8\"?><Softwares>" + software.OuterXml + "</Softwares>";
        }

        /// <summary>
        /// A data file's text, with {root} standing for this server's address.
        /// </summary>
        private string ReadData(string name)
        {
            return File.ReadAllText(Path.Combine(_dataFolder, name)).Replace("{root}", _root);
        }

        /// <summary>
        /// Appends an upload as one dated line to uploads/{kind}.txt; an empty upload is refused with Error 1.
        /// </summary>
        private string Keep(string kind, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "<Result><Error>1</Error></Result>";
            }
            string uploads = Path.Combine(_dataFolder, "uploads");
            Directory.CreateDirectory(uploads);
            lock (this)
            {
                File.AppendAllText(Path.Combine(uploads, kind + ".txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text.Replace("\n", "\\n") + "\n");
            }
            return "<Result><Error>0</Error></Result>";
        }

        private static void Write(HttpListenerContext context, string contentType, byte[] data)
        {
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
