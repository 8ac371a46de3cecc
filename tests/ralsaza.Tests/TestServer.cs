using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// A listener on 127.0.0.1 that plays the ISP's servers for one test: the config file, the
/// what-is-my-IP page, files, and the CRM, which refuses (IR_RET 2).
/// </summary>
public sealed class TestServer : IDisposable
{
    /// <summary>
    /// Sent for every path not handled otherwise, the CRM included.
    /// </summary>
    public const string Refusal = "<ROOT><RETVAL><IR_RET>2</IR_RET><NUM_OF_VALUES>0</NUM_OF_VALUES></RETVAL></ROOT>";
    private readonly HttpListener m_Listener = new HttpListener();
    public readonly string Url;
    public string IpAnswer = "127.0.0.1";
    public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

    public TestServer()
    {
        // Port 0 lets the system pick a free port. The probe is stopped so HttpListener can bind
        // that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        // Runs in the background so a listener left open cannot keep the test process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContext throws once Dispose closes the listener, which ends the loop.
            try { ctx = m_Listener.GetContext(); } catch (Exception) { return; }
            string path = ctx.Request.Url.AbsolutePath;
            // Checked in this order, so entries in Files cannot replace "/ip" or "/MiredexConfig".
            byte[] body = path == "/ip" ? Encoding.ASCII.GetBytes(IpAnswer)
                : path == "/MiredexConfig" ? Encoding.ASCII.GetBytes(EncodedConfig("100"))
                : Files.ContainsKey(path) ? Files[path]
                : Encoding.UTF8.GetBytes(Refusal);
            // Under /chunked/ no length is sent, so the client has to read a chunked body.
            if (path.StartsWith("/chunked/")) ctx.Response.SendChunked = true;
            else ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }

    public static string Enc(string strText)
    {
        return XOR.Encode(strText, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
    }

    /// <summary>
    /// The config file as the server sends it, pointing the CRM and what-is-my-IP at this server.
    /// </summary>
    public string EncodedConfig(string strService)
    {
        // The whole file is encoded. The CRM and IP addresses, the CRM credentials and the pass
        // IPs are encoded a second time inside it. All other values are plain.
        return Enc(String.Join("\n", new string[] {
            "[STARTUP]",
            "MiredexMidCrmUrl=" + Enc(Url + "crm"),
            "MiredexWhatIsMyIP=" + Enc(Url + "ip"),
            "MiredexWebSite=127.0.0.1",
            "MiredexUpdateUrlSVC_Miredex=" + Url + "file",
            "MiredexUpdateUrlXML_Miredex=" + Url + "LangSRV.xml",
            "MiredexUpdateUrlTEST_Miredex=" + Url + "ralsaza.tst",
            "MiredexUpdateUrlERR_Miredex=" + Url + "ralsaza.err",
            "MiredexConfig2=" + Url + "MiredexConfig2",
            "MiredexDialTarget=127.0.0.1",
            "MiredexWaitVerfiyUser=30000", "MiredexWaitGetIP=10000", "MiredexWaitCRM=60000",
            "MiredexWaitKeepAlive=60000", "MiredexWaitConfigFile=300000",
            "MiredexTestModeHour=0", "MiredexTestModeMinute=15", "MiredexTestModeSecond=0",
            "MiredexVersionSVC=2.0", "MiredexVersionXML=2.1", "MiredexVersionDRV=1.0",
            "MiredexService=" + strService, "MiredexAdslEND=@test",
            "MiredexUsernameCRM=" + Enc("crmuser"), "MiredexPasswordCRM=" + Enc("crmpass"),
            "MiredexRedirectIP=127.0.0.1",
            "MiredexRedirectPORT_HE=86", "MiredexRedirectPORT_EN=87",
            "MiredexRedirectPORT_Selmevel_HE=88", "MiredexRedirectPORT_Selmevel_EN=89",
            "[MIREDEX_PASS_IP]",
            "IP_0=" + Enc("127.0.0.2"),
            "IP_1=" + Enc("127.0.0.3") }));
    }

    /// <summary>
    /// A private field of a form, as the program's own code sees it.
    /// </summary>
    public static T Field<T>(object obj, string strName)
    {
        // A wrong name gives a null FieldInfo and so a NullReferenceException. A wrong T gives an
        // InvalidCastException.
        return (T)obj.GetType().GetField(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(obj);
    }

    /// <summary>
    /// Pumps the message loop until the condition holds or the time is up.
    /// </summary>
    public static bool WaitFor(Func<bool> condition, int iSeconds)
    {
        DateTime end = DateTime.Now.AddSeconds(iSeconds);
        while (!condition() && DateTime.Now < end)
        {
            // Runs pending form events, timers and marshalled calls on the calling thread.
            Application.DoEvents();
            Thread.Sleep(50);
        }
        // Checked again after the deadline, so a condition met in the last pass still counts.
        return condition();
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
