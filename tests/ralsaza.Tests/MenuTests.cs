using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DotRas.MelnoLia;
using ralsaza;
using Xunit;

[Collection("MiredexDEF")]
public class MenuTests
{
    private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

    public MenuTests()
    {
        MiredexDEF.InitPaths();
        XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
        Environment.SetEnvironmentVariable("DOTRAS_PHONEBOOK", Path.Combine(MiredexDEF.MIREDEX_MAIN_PATH, "rasphone.pbk"));
        MiredexDEF.MIREDEX_DIAL_TARGET = "127.0.0.1";
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN);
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
            NF_Main main = new NF_Main();
            typeof(NF_Main).Assembly.GetType("ralsaza.CONTROL").GetMethod("InitCONTROL").Invoke(null, new object[] { main });
            foreach (string strInit in new string[] { "InitializeCRM", "InitSetCalsatec", "InitForms" })
            {
                typeof(NF_Main).GetMethod(strInit, PRIVATE).Invoke(main, null);
            }
            long lLogStart = File.Exists(MiredexDEF.MIREDEX_LOG_LOCATION) ? new FileInfo(MiredexDEF.MIREDEX_LOG_LOCATION).Length : 0;
            NF_Dialer dialer = TestServer.Field<NF_Dialer>(main, "m_NF_Dialer");
            MethodInfo click = typeof(NF_Main).GetMethod("connectToolStripMenuItem_Click", PRIVATE);
            foreach (bool blConnected in new bool[] { true, false, true })
            {
                click.Invoke(main, new object[] { null, EventArgs.Empty });
                Assert.True(TestServer.WaitFor(() => dialer.m_blConnectionComplete && dialer.GetStatus() == blConnected, 20));
            }
            Assert.True(dialer.m_blConnectionSuccess);
            Assert.Equal("127.0.0.1", dialer.m_strIpConnectedServer);
            Assert.DoesNotContain("Exception", File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION).Substring((int)lLogStart));
            dialer.DisconnectDialerThread();
        }
    }

    [Fact]
    public void FailedDialShowsTheErrorFilesMessage()
    {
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
        TestServer.Field<TextBox>(setting, "tbNF_Setting_username").Text = "user7@isp";
        TestServer.Field<TextBox>(setting, "tbNF_Setting_password").Text = "pass7";
        TestServer.Field<RadioButton>(setting, "rbNF_Setting_vpn").Checked = true;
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
    public void UpdateDownloadWritesTheServersFile()
    {
        using (TestServer server = new TestServer())
        {
            server.File = new byte[] { 77, 90, 1, 2, 3 };
            MiredexDEF.MIREDEX_VERSION_DRV = MiredexDEF.MIREDEX_VERSION_DRV_LOCAL;
            MiredexDEF.MIREDEX_VERSION_SVC = "9.9";
            MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
            MiredexDEF.MIREDEX_UPDATE_URL_SVC_MIREDEX = server.Url + "file";
            NF_Update update = new NF_Update();
            update.Show();
            typeof(NF_Update).GetMethod("backgroundWorker1_DoWork", PRIVATE).Invoke(update, new object[] { null, new DoWorkEventArgs(null) });
            Assert.Equal(server.File, File.ReadAllBytes(TestServer.Field<string>(update, "m_sFilePathToWriteFileTo")));
            update.Close();
        }
    }
}
