using System;
using System.IO;
using Microsoft.Win32;
using FullInstall;
using Xunit;

/// <summary>
/// The installer's stages on a folder and registry keys of their own, with every address
/// pointing at a closed port of 127.0.0.1.
/// </summary>
public class InstallTests : IDisposable
{
    private string m_strDir = Path.Combine(Path.GetTempPath(), "rinstall-test-" + Guid.NewGuid().ToString("N"));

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
        MiredexDEF.MIREDEX_REG_KEY = @"SOFTWARE\InternetMiredexTest" + Path.GetFileName(m_strDir);
        MiredexDEF.MIREDEX_REG_KEY_HIDDEN = "Microsoft.NetfbupTest" + Path.GetFileName(m_strDir);
        MiredexReg.MIREDEX_REG_KEY_RUN = @"SOFTWARE\RunTest" + Path.GetFileName(m_strDir);

        MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE = false;
        MiredexDEF.MIREDEX_DRIVERONLY = false;
        MiredexDEF.SKIP_RUNNFSERV_EXE = false;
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

        // -update keeps the stored settings and the SWID
        MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE = true;
        MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 0;
        MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;
        Assert.True(InstallSettings("user2", "pass2"));
        Assert.Equal("user1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME));
        Assert.Equal("1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE));
        Assert.Equal(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL, MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false));
        Assert.Equal(strSWID, MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true));
    }

    [Fact]
    public void DriverAndSkipRunNfServRunOnlyTheirStages()
    {
        MiredexDEF.MIREDEX_DRIVERONLY = true; // -driver
        using (MainForm form = new MainForm())
        {
            form.Install();
            Assert.NotNull(form.pbNF_Driver.Tag);
            foreach (var pb in new[] { form.pbNF_Settings, form.pbNF_Files, form.pbNF_Config, form.pbNF_Register, form.pbNF_AutoStart, form.pbNF_Start })
                Assert.Null(pb.Tag);
        }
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
}
