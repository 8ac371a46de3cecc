using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DotRas.MelnoLia;
using ralsaza;
using Xunit;

[Collection("MiredexDEF")]
public class MenuTests
{
    /// <summary>
    /// Reaches the forms' private handlers and fields through reflection.
    /// </summary>
    private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

    public MenuTests()
    {
        MiredexDEF.InitPaths();
        XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
        // The phonebook path goes through the environment, to a file under the main path.
        Environment.SetEnvironmentVariable("DOTRAS_PHONEBOOK", Path.Combine(MiredexDEF.MIREDEX_MAIN_PATH, "rasphone.pbk"));
        MiredexDEF.MIREDEX_DIAL_TARGET = "127.0.0.1";
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN);
    }

    /// <summary>
    /// The tray program as NF_Main_Load sets it up, without its threads.
    /// </summary>
    private static NF_Main Main()
    {
        NF_Main main = new NF_Main();
        // CONTROL is found by name and given the main form before the three Init methods run. No
        // threads are started.
        typeof(NF_Main).Assembly.GetType("ralsaza.CONTROL").GetMethod("InitCONTROL").Invoke(null, new object[] { main });
        foreach (string strInit in new string[] { "InitializeCRM", "InitSetCalsatec", "InitForms" })
        {
            typeof(NF_Main).GetMethod(strInit, PRIVATE).Invoke(main, null);
        }
        return main;
    }

    [Fact]
    public void TrayConnectDisconnectConnectEndsConnected()
    {
        using (TestServer server = new TestServer())
        {
            MiredexINI.Write(MiredexDEF.MIREDEX_REG_PUSERNAME, "user1");
            MiredexINI.Write(MiredexDEF.MIREDEX_REG_PPASSWORD, "pass1");
            MiredexDEF.MIREDEX_WHATISMYIP_URL = server.Url + "ip";
            MiredexDEF.MIREDEX_MID_CRM_URL = server.Url + "crm";
            MiredexDEF.MIREDEX_WEB_SITE = MiredexDEF.MIREDEX_REDIRECT_IP_STRING = "127.0.0.1";
            MiredexDEF.MIREDEX_DIALER_DONE = true;
            NF_Main main = Main();
            long lLogStart = File.Exists(MiredexDEF.MIREDEX_LOG_LOCATION) ? new FileInfo(MiredexDEF.MIREDEX_LOG_LOCATION).Length : 0;
            NF_Dialer dialer = TestServer.Field<NF_Dialer>(main, "m_NF_Dialer");
            MethodInfo click = typeof(NF_Main).GetMethod("connectToolStripMenuItem_Click", PRIVATE);
            // Each click on the one menu item flips the state. The test waits for each dial or
            // hang-up to finish before the next click.
            foreach (bool blConnected in new bool[] { true, false, true })
            {
                click.Invoke(main, new object[] { null, EventArgs.Empty });
                Assert.True(TestServer.WaitFor(() => dialer.m_blConnectionComplete && dialer.GetStatus() == blConnected, 20));
            }
            Assert.True(dialer.m_blConnectionSuccess);
            Assert.Equal("127.0.0.1", dialer.m_strIpConnectedServer);
            Assert.DoesNotContain("Exception", File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION).Substring((int)lLogStart));
            // Hangs up so the connection does not outlive the server.
            dialer.DisconnectDialerThread();
        }
    }

    [Fact]
    public void FailedDialShowsTheErrorFilesMessage()
    {
        // An empty user name must fail. Only the entry whose FINDTEXT matches the failure text may
        // appear in the status box, not the first entry.
        File.WriteAllText(MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR,
            "[DIALER_ERROR_0]\nFINDTEXT=does not exist\nMSG=No such connection\n[DIALER_ERROR_1]\nFINDTEXT=user name or password\nMSG=Check the user name\n");
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_PUSERNAME, "");
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_PPASSWORD, "pass1");
        NF_Dialer dialer = new NF_Dialer();
        dialer.Show();
        dialer.ConnectDialer();
        Assert.True(TestServer.WaitFor(() => dialer.m_blConnectionComplete, 20));
        Assert.False(dialer.m_blConnectionSuccess);
        Assert.Contains("Check the user name", TestServer.Field<TextBox>(dialer, "textBoxDialerStatus").Text);
        Assert.DoesNotContain("No such connection", TestServer.Field<TextBox>(dialer, "textBoxDialerStatus").Text);
        dialer.Close();
    }

    [Fact]
    public void SavedSettingsAreWhatTheDialerReads()
    {
        NF_Setting setting = new NF_Setting();
        setting.Show();
        // The dialer reads back "user7", because the part from '@' on is dropped.
        TestServer.Field<TextBox>(setting, "tbNF_Setting_username").Text = "user7@isp";
        TestServer.Field<TextBox>(setting, "tbNF_Setting_password").Text = "pass7";
        TestServer.Field<RadioButton>(setting, "rbNF_Setting_vpn").Checked = true;
        // Index 0 is stored as language "0" and gives left-to-right.
        TestServer.Field<ComboBox>(setting, "cbNF_Setting_language").SelectedIndex = 0;
        setting.SetRegistryValues();
        setting.Close();
        NF_Dialer dialer = new NF_Dialer();
        typeof(NF_Dialer).GetMethod("GetRegistryValues", PRIVATE).Invoke(dialer, null);
        Assert.Equal("user7", dialer.m_strUsername);
        Assert.Equal("pass7", dialer.m_strPassword);
        Assert.Equal(RightToLeft.No, XmlApi.GetRightToLeft());
        Assert.Equal("0", MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE));
    }

    [Fact]
    public void UpdateDownloadWritesTheServersFileAndShowsItsMessagesOnTheWindowsThread()
    {
        using (TestServer server = new TestServer())
        {
            // The same bytes are served with a length and chunked, and both must be written
            // unchanged.
            server.Files["/file"] = server.Files["/chunked/file"] = new byte[] { 77, 90, 1, 2, 3 };
            MiredexDEF.MIREDEX_VERSION_DRV = MiredexDEF.MIREDEX_VERSION_DRV_LOCAL;
            // A service version above the local one makes an update due. The driver version equals
            // the local one, so no driver update is due.
            MiredexDEF.MIREDEX_VERSION_SVC = "9.9";
            MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
            NF_Update update = new NF_Update();
            update.Show();
            MethodInfo doWork = typeof(NF_Update).GetMethod("backgroundWorker1_DoWork", PRIVATE);
            bool blMsgShown = false, blMsgOnOtherThread = false;
            // A Forms timer ticks on this test thread. If a message form reports InvokeRequired
            // here, it was created on another thread.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += delegate
            {
                foreach (NF_Msg msg in Application.OpenForms.OfType<NF_Msg>().Where(msg => msg.Visible && msg.IsHandleCreated).ToArray())
                {
                    blMsgShown = true;
                    blMsgOnOtherThread |= msg.InvokeRequired;
                    msg.BeginInvoke(new MethodInvoker(msg.Close));
                }
            };
            closer.Start();
            foreach (string strPath in new string[] { "file", "chunked/file" })
            {
                MiredexDEF.MIREDEX_UPDATE_URL_SVC_MIREDEX = server.Url + strPath;
                // DoWork is called straight on the test thread with a null sender.
                doWork.Invoke(update, new object[] { null, new DoWorkEventArgs(null) });
                Assert.Equal(server.Files["/file"], File.ReadAllBytes(TestServer.Field<string>(update, "m_sFilePathToWriteFileTo")));
            }
            MiredexDEF.MIREDEX_VERSION_SVC = MiredexDEF.MIREDEX_VERSION_SVC_LOCAL;
            Thread worker = new Thread(() => doWork.Invoke(update, new object[] { null, new DoWorkEventArgs(null) })) { IsBackground = true };
            worker.Start();
            Assert.True(TestServer.WaitFor(() => !worker.IsAlive, 20));
            closer.Stop();
            Assert.True(blMsgShown);
            Assert.False(blMsgOnOtherThread);
            update.Close();
        }
    }

    [Fact]
    public void LinksMenuOpensTheLanguageFilesAddressesInTheBrowser()
    {
        string strLog = Path.Combine(MiredexDEF.MIREDEX_MAIN_PATH, "IEXPLORE.log");
        File.Delete(strLog);
        Environment.SetEnvironmentVariable("IEXPLORE_LOG", strLog);
        // The stubs directory goes first on PATH so that opening a link runs the stub, which logs
        // the address to IEXPLORE_LOG.
        Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(MiredexDEF.MIREDEX_MAIN_PATH + "/../../../../../stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
        XmlApi.SetLangID(0);
        NF_Main main = Main();
        main.SetLanguageLabels();
        ToolStripItemCollection links = TestServer.Field<ToolStripMenuItem>(main, "webLinksToolStripMenuItem").DropDownItems;
        Assert.Equal(new string[] { "Miredex home page", "Customer service", "Speed test" }, links.Cast<ToolStripItem>().Select(item => item.Text));
        links[1].PerformClick();
        Assert.True(TestServer.WaitFor(() => File.Exists(strLog) && File.ReadAllText(strLog) == "http://127.0.0.1/support\n", 10));
    }

    [Fact]
    public void VersionCheckDownloadsNewerLanguageTestAndErrorFiles()
    {
        using (TestServer server = new TestServer())
        {
            string strShipped = MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV;
            server.Files["/LangSRV.xml"] = File.ReadAllBytes(strShipped);
            server.Files["/ralsaza.tst"] = Encoding.ASCII.GetBytes("[TEST_0]\nNAME=New\n");
            server.Files["/ralsaza.err"] = Encoding.ASCII.GetBytes("[DIALER_ERROR_0]\nFINDTEXT=new\nMSG=New\n");
            File.WriteAllText(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION, server.EncodedConfig("100"));
            Assert.True(new CONFIG().GetConfigFile(false, true));
            MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
            // The local version comes from the shipped file and must differ from the config's
            // "2.1" so that a download is due.
            MiredexDEF.MIREDEX_VERSION_XML_LOCAL = XmlApi.GetMiredexVersionXML();
            Assert.NotEqual(MiredexDEF.MIREDEX_VERSION_XML_LOCAL, MiredexDEF.MIREDEX_VERSION_XML);
            NF_Main main = Main();
            // Switched after Main() so downloads go into an empty directory. The next test's
            // constructor resets the path with InitPaths.
            MiredexDEF.MIREDEX_MAIN_PATH = Path.Combine(Path.GetTempPath(), "ralsaza.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(MiredexDEF.MIREDEX_MAIN_PATH);
            BackgroundWorker worker = TestServer.Field<BackgroundWorker>(main, "bgWorkerVersionCheck");
            typeof(NF_Main).GetMethod("timerVersionCheck_Tick", PRIVATE).Invoke(main, new object[] { null, EventArgs.Empty });
            Assert.True(TestServer.WaitFor(() => !worker.IsBusy, 20));
            foreach (string strName in server.Files.Keys)
                Assert.Equal(server.Files[strName], File.ReadAllBytes(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + strName.Substring(1)));
            Directory.Delete(MiredexDEF.MIREDEX_MAIN_PATH, true);
        }
    }
}
