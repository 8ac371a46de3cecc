// Stand-in for the ISP's servers: the web server that hands out the config file (MiredexConfig),
// the language, test, error and update files; the what-is-my-IP page; and the CRM licence server
// with its keep-alive endpoint, which here refuses every request (IR_RET 2), whatever is asked.
//
//   mono MiredexStubServer.exe [PORT]                 serve on http://127.0.0.1:PORT/ (default 18080)
//   mono MiredexStubServer.exe --make-config [PORT]   rewrite stubs/www/MiredexConfig for PORT
//
// Files are looked up by the last segment of the requested path, first in stubs/www/, then among
// the product's data files in ralsaza/src/, then in its install folder bin/ at the repository
// root (found by walking up from this program's folder to the first folder that holds stubs/www/).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MiredexStubServer
{
    public static class StubServer
    {
        const int DefaultPort = 18080;

        // Paths answered by code rather than by a file.
        const string PathWhatIsMyIP = "ip.php";
        const string PathCrm = "bup";
        const string PathKeepAlive = "keep_alive.php";

        // The licence server's refusal. One shape serves every parser in the clients:
        // table 0 is RETVAL (so Tables[0] and Tables["RETVAL"] are the same table), with the column
        // IR_RET (CRM replies), the column RETVAL from the attribute (keep-alive replies) and
        // NUM_OF_VALUES 0 (the SWID lists). IR_RET 2 is IR_FAIL; nothing here ever answers IR_OK.
        const string Refusal =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
            "<ROOT><RETVAL RETVAL=\"2\"><IR_RET>2</IR_RET><NUM_OF_VALUES>0</NUM_OF_VALUES></RETVAL></ROOT>\r\n";

        static string s_wwwDir;
        static string s_binDir;
        static string s_dataDir;

        public static int Main(string[] args)
        {
            string root = FindRepoRoot();
            if (root == null)
            {
                Console.Error.WriteLine("stubs/www not found above " + AppDomain.CurrentDomain.BaseDirectory);
                return 1;
            }
            s_wwwDir = Path.Combine(root, "stubs", "www");
            s_binDir = Path.Combine(root, "bin");
            s_dataDir = Path.Combine(root, "ralsaza", "src");

            if (args.Length > 0 && args[0] == "--make-config")
            {
                int cfgPort = args.Length > 1 ? int.Parse(args[1]) : DefaultPort;
                string file = Path.Combine(s_wwwDir, "MiredexConfig");
                File.WriteAllText(file, MakeConfig(cfgPort), Encoding.ASCII);
                Console.WriteLine("wrote " + file + " for port " + cfgPort);
                return 0;
            }

            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("MiredexStubServer on http://127.0.0.1:" + port + "/ www=" + s_wwwDir + " bin=" + s_binDir);

            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static string FindRepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "www")))
                    return dir.FullName;
                dir = dir.Parent;
            }
            return null;
        }

        static void Handle(HttpListenerContext ctx)
        {
            try { HandleRequest(ctx); }
            catch (Exception ex) { Console.Error.WriteLine(ex); }   // never let one request stop the server
        }

        static void HandleRequest(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse res = ctx.Response;
            // Read before answering: the connection may be gone once the response is closed.
            IPEndPoint remote = req.RemoteEndPoint;
            string what = req.HttpMethod + " " + req.Url.PathAndQuery;
            int status = 200;
            try
            {
                string name = Path.GetFileName(Uri.UnescapeDataString(req.Url.AbsolutePath.TrimEnd('/')));
                string body = "";
                if (req.HasEntityBody)
                {
                    using (StreamReader r = new StreamReader(req.InputStream, req.ContentEncoding))
                        body = r.ReadToEnd();
                }

                if (name.Equals(PathWhatIsMyIP, StringComparison.OrdinalIgnoreCase))
                {
                    Send(res, "text/plain", Encoding.ASCII.GetBytes(remote.Address.ToString()));
                }
                else if (req.HttpMethod == "POST"
                    || name.Equals(PathCrm, StringComparison.OrdinalIgnoreCase)
                    || name.Equals(PathKeepAlive, StringComparison.OrdinalIgnoreCase))
                {
                    // CRM and keep-alive requests (XML in a form-urlencoded body, credentials in the
                    // query string), install logs included: always the refusal.
                    Send(res, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(Refusal));
                    Console.WriteLine("  CRM " + req.Url.AbsolutePath + " " + OneLine(body));
                }
                else
                {
                    string file = FindFile(name);
                    if (file == null)
                    {
                        status = 404;
                        res.StatusCode = 404;
                        Send(res, "text/plain", Encoding.ASCII.GetBytes("not found"));
                    }
                    else
                    {
                        string type = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml"
                            : file.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? "application/octet-stream"
                            : "text/plain";
                        Send(res, type, File.ReadAllBytes(file));
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                Console.Error.WriteLine(ex);
                try { res.StatusCode = 500; res.Close(); } catch { }
            }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + remote + " " + what + " " + status);
        }

        static string FindFile(string name)
        {
            if (name.Length == 0)
                return null;
            // The update installers are the built installer.
            if (name.Equals("R_UPDATE_SVC.exe", StringComparison.OrdinalIgnoreCase)
                || name.Equals("R_UPDATE_DRV.exe", StringComparison.OrdinalIgnoreCase))
                name = "RInstall.exe";
            // The data files come from the product's sources, not from bin/, which the version
            // check overwrites with what it downloads from here.
            foreach (string dir in new[] { s_wwwDir, s_dataDir, s_binDir })
            {
                string path = Path.Combine(dir, name);
                if (File.Exists(path))
                    return path;
            }
            return null;
        }

        static void Send(HttpListenerResponse res, string contentType, byte[] data)
        {
            res.ContentType = contentType;
            res.ContentLength64 = data.Length;   // NF_Update sizes its buffer from Content-Length
            res.OutputStream.Write(data, 0, data.Length);
            res.OutputStream.Close();
        }

        static string OneLine(string s)
        {
            s = s.Replace("\r", "").Replace("\n", " ");
            return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
        }

        // The config file as CONFIG.ParseMiredexConfig / FillMiredexDEF (001) and NF_MiredexConfig
        // (002) read it: the whole text XOR-encoded; the values FillMiredexDEF passes through
        // XOR.Decode (MidCrmUrl, WhatIsMyIP, UsernameCRM, PasswordCRM, the pass IPs) encoded once
        // more. Waits are in milliseconds.
        static string MakeConfig(int port)
        {
            string url = "http://127.0.0.1:" + port + "/";
            Func<string, string> E = s => XOR.Encode(s, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            StringBuilder sb = new StringBuilder();
            Action<string, string> kv = (k, v) => sb.Append(k).Append('=').Append(v).Append("\r\n");

            sb.Append("[STARTUP]\r\n");
            kv("MiredexMidCrmUrl", E(url + PathCrm));
            kv("MiredexWhatIsMyIP", E(url + PathWhatIsMyIP));
            kv("MiredexWebSite", "127.0.0.1");
            kv("MiredexUpdateUrlSVC", url + "R_UPDATE_SVC.exe");
            kv("MiredexUpdateUrlSVC_Miredex", url + "R_UPDATE_SVC.exe");
            kv("MiredexUpdateUrlSVC_Selmevel", url + "R_UPDATE_SVC.exe");
            kv("MiredexUpdateUrlXML_Miredex", url + "LangSRV.xml");
            kv("MiredexUpdateUrlXML_Selmevel", url + "LangSRV.xml");
            kv("MiredexUpdateUrlTEST_Miredex", url + "ralsaza.tst");
            kv("MiredexUpdateUrlTEST_Selmevel", url + "ralsaza.tst");
            kv("MiredexUpdateUrlERR_Miredex", url + "ralsaza.err");
            kv("MiredexUpdateUrlERR_Selmevel", url + "ralsaza.err");
            kv("MiredexUpdateUrlDRV", url + "R_UPDATE_DRV.exe");
            kv("MiredexUpdateUrlDRV_Miredex", url + "R_UPDATE_DRV.exe");
            kv("MiredexUpdateUrlDRV_Selmevel", url + "R_UPDATE_DRV.exe");
            kv("MiredexConfig2", url + "MiredexConfig");
            kv("MiredexDialTarget", "127.0.0.1");
            kv("MiredexWaitVerfiyUser", "30000");
            kv("MiredexWaitGetIP", "10000");
            kv("MiredexWaitCRM", "60000");
            kv("MiredexWaitKeepAlive", "60000");
            kv("MiredexWaitConfigFile", "300000");
            kv("MiredexVersionSVC", "2.0");   // newer than the local service
            kv("MiredexVersionXML", "2.0");   // newer than LangSRV.xml's versionxml 1.0
            kv("MiredexVersionDRV", "1.0");   // equal to LangSRV.xml's versiondrv 1.0
            kv("MiredexService", "100");      // MIREDEX_SERVICE_UP; 911 would be service down
            kv("MiredexAdslEND", "@Ineto");
            kv("MiredexTestModeHour", "0");
            kv("MiredexTestModeMinute", "15");
            kv("MiredexTestModeSecond", "0");
            kv("MiredexUsernameCRM", E("stubuser"));
            kv("MiredexPasswordCRM", E("stubpass"));
            kv("MiredexRedirectIP", "127.0.0.1");
            kv("MiredexRedirectPORT_HE", "86");
            kv("MiredexRedirectPORT_EN", "87");
            kv("MiredexRedirectPORT_Selmevel_HE", "88");
            kv("MiredexRedirectPORT_Selmevel_EN", "89");
            sb.Append("[MIREDEX_PASS_IP]\r\n");
            kv("IP_0", E("127.0.0.1"));
            kv("IP_1", E("127.0.0.2"));

            return E(sb.ToString());
        }
    }
}
