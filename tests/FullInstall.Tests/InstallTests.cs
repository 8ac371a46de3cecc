using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DotRas;
using Microsoft.Win32;
using FullInstall;
using Xunit;

/// <summary>
/// The installer's stages on a folder and a registry of their own, with every address
/// pointing at a closed port of 127.0.0.1 or a test server.
/// </summary>
public class InstallTests : IDisposable
{
    private string m_strDir = Path.Combine(Path.GetTempPath(), "rinstall-test-" + Guid.NewGuid().ToString("N"));

    static InstallTests()
    {
        // Mono keeps HKLM in files: these, for the tests and the ralsaza they start
        string strReg = Path.Combine(Path.GetTempPath(), "FullInstall.Tests.registry");
        if (Directory.Exists(strReg))
            Directory.Delete(strReg, true);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strReg);
    }

    public InstallTests()
    {
        MiredexDEF.InitPaths();
        Directory.CreateDirectory(m_strDir);
        MiredexDEF.MIREDEX_MAIN_PATH = m_strDir;
        MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION = m_strDir + @"\MiredexConfig";
        MiredexDEF.MIREDEX_INI_FILE_LOCATION = m_strDir + @"\RalsaZa.ini";
        MiredexDEF.MIREDEX_LOG_LOCATION = m_strDir + @"\MiredexLog.evtx";
        Environment.SetEnvironmentVariable("windir", m_strDir);
        MiredexDEF.MIREDEX_WEB_CONFIG_FILE = "http://127.0.0.1:1/MiredexConfig";
        MiredexDEF.MIREDEX_MID_CRM_URL = "http://127.0.0.1:1/bup";

        MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE = false;
        MiredexDEF.MIREDEX_DRIVERONLY = false;
        MiredexDEF.SKIP_RUNNFSERV_EXE = false;
        MiredexDEF.MIREDEX_DIALER_ONLY = false;
        MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 0;
        MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
    }

    public void Dispose()
    {
        Registry.LocalMachine.DeleteSubKeyTree(MiredexDEF.MIREDEX_REG_KEY, false);
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + MiredexDEF.MIREDEX_REG_KEY_HIDDEN, false);
        Registry.LocalMachine.DeleteSubKeyTree(MiredexReg.MIREDEX_REG_KEY_RUN, false);
        Directory.Delete(m_strDir, true);
    }

    private static bool InstallSettings(string strUsername, string strPassword)
    {
        using (MainForm form = new MainForm())
        {
            form.tbNF_Username.Text = strUsername;
            form.tbNF_Password.Text = strPassword;
            return form.InstallSettings();
        }
    }

    [Fact]
    public void SettingsStageWritesWhatRalsazaAndTheDialerRead()
    {
        MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 1; // -hebrew
        MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = true; // -selmevel
        Assert.True(InstallSettings("user1@isp", "pass1"));

        Assert.Equal("user1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME));
        Assert.Equal("pass1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PPASSWORD));
        Assert.Equal(MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL, MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType));
        Assert.Equal(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON, MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial));
        Assert.Equal("1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE)); // LangSRV.xml row 1, Hebrew
        Assert.Equal(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL, MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false));
        string strSWID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true);
        Assert.Matches("^[0-9a-f]{32}$", XOR.Decode(strSWID, MiredexDEF.MIREDEX_ENCRYPTION_KEY));

        // -update keeps the stored settings and the SWID, and takes the credentials as typed
        MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE = true;
        MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 0;
        MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
        Assert.True(InstallSettings("user2", "pass2"));
        Assert.Equal("user2", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME));
        Assert.Equal("pass2", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PPASSWORD));
        Assert.Equal("1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE));
        Assert.Equal(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL, MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false));
        Assert.Equal(strSWID, MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true));
    }

    [Fact]
    public void DriverAndSkipRunNfServRunOnlyTheirStages()
    {
        MiredexDEF.MIREDEX_DRIVERONLY = true; // -driver, in a folder never installed
        foreach (string strName in new[] { "netfbup.sys", "nfapi.dll", "nfapinet.dll" })
            File.WriteAllText(Path.Combine(m_strDir, strName), strName);
        using (MainForm form = new MainForm())
        {
            form.Install();
            Assert.Equal(true, form.pbNF_Files.Tag);
            Assert.Equal(true, form.pbNF_Driver.Tag);
            foreach (var pb in new[] { form.pbNF_Settings, form.pbNF_Config, form.pbNF_Register, form.pbNF_AutoStart, form.pbNF_Start })
                Assert.Null(pb.Tag);
        }
        Assert.Equal("netfbup.sys", File.ReadAllText(Path.Combine(m_strDir, "system32/drivers/netfbup.sys")));
        Assert.Equal("Err", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME));

        MiredexDEF.MIREDEX_DRIVERONLY = false;
        MiredexDEF.SKIP_RUNNFSERV_EXE = true; // -skiprunnfserv
        using (MainForm form = new MainForm())
        {
            form.tbNF_Username.Text = "user1";
            form.tbNF_Password.Text = "pass1";
            form.Install();
            foreach (var pb in new[] { form.pbNF_Settings, form.pbNF_Files, form.pbNF_Driver, form.pbNF_Config, form.pbNF_Register, form.pbNF_AutoStart })
                Assert.NotNull(pb.Tag);
            Assert.Null(form.pbNF_Start.Tag);
            Assert.Equal(true, form.pbNF_Settings.Tag);
            Assert.Equal(false, form.pbNF_Register.Tag); // no config file, no CRM
        }
        Assert.Equal("\"" + m_strDir + @"\ralsaza.exe" + "\"", MiredexReg.ReadValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA));
    }

    [Fact]
    public void DialerOnlyReachesTheRalsazaItStarts()
    {
        using (TestServer server = new TestServer())
        {
            MiredexDEF.MIREDEX_DIALER_ONLY = true; // -dialeronly
            MiredexDEF.MIREDEX_WEB_CONFIG_FILE = server.Url + "MiredexConfig";
            Environment.SetEnvironmentVariable(MiredexDEF.MIREDEX_REG_WEB_RIMONCONFIG, MiredexDEF.MIREDEX_WEB_CONFIG_FILE);
            Environment.SetEnvironmentVariable(RasPhoneBook.PathVariable, Path.Combine(m_strDir, "rasphone.pbk"));
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string strFile in Directory.GetFiles(strBin, "*.dll").Concat(new[] { strBin + "/ralsaza.exe", strBin + "/LangSRV.xml" }))
                File.Copy(strFile, Path.Combine(m_strDir, Path.GetFileName(strFile)));
            using (MainForm form = new MainForm())
            {
                IntPtr hWnd = form.Handle; // the CRM's answers come back through Invoke
                form.tbNF_Username.Text = "user1";
                form.tbNF_Password.Text = "pass1";
                form.Install();
                Assert.Equal(true, form.pbNF_Start.Tag);
            }
            try
            {
                Assert.True(TestServer.WaitFor(() => File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION).Contains("NF_Main_Load FINISH"), 60));
                string strLog = File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION);
                Assert.DoesNotContain("BLOCKER thread started", strLog);
                Assert.DoesNotContain("StartWatchDogThread", strLog);
            }
            finally
            {
                foreach (Process procRalsaZa in MiredexWD.GetProcessesNotMyself(MiredexDEF.MIREDEX_NAME_RALSAZA, m_strDir))
                    procRalsaZa.Kill();
            }
        }
    }
}
