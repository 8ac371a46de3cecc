using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DotRas;
using ObvaZo;
using Xunit;

/// <summary>
/// The uninstaller's removal step on a scratch install folder, phone book and registry.
/// </summary>
public class UninstallTests : IDisposable
{
    private static readonly string[] m_ProductFiles = {
        "ralsaza.exe", "ralsaza.tst", "ralsaza.err", "LangSRV.xml", "DotRas.dll",
        "nfapi.dll", "nfapi.lib", "nfapinet.dll", "nfwd.exe", "system32/drivers/netfbup.sys", "MiredexConfig" };
    private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "ObvaZo.Tests." + Guid.NewGuid().ToString("N"));
    private readonly NF_Uninstall m_Form;
    private readonly TestServer m_Server = new TestServer();

    static UninstallTests()
    {
        // Mono keeps HKLM in files: these, for the whole test run, set before any registry use
        // (Mono writes them back at exit, so the next run clears them).
        string strReg = Path.Combine(Path.GetTempPath(), "ObvaZo.Tests.registry");
        if (Directory.Exists(strReg))
            Directory.Delete(strReg, true);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strReg);
    }

    public UninstallTests()
    {
        MiredexDEF.InitPaths();
        Directory.CreateDirectory(m_strDir);
        MiredexDEF.MIREDEX_MAIN_PATH = m_strDir;
        MiredexDEF.MIREDEX_INI_FILE_LOCATION = m_strDir + @"\RalsaZa.ini";
        MiredexDEF.MIREDEX_LOG_LOCATION = m_strDir + @"\MiredexLog.evtx";
        MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION = m_strDir + @"\MiredexConfig";
        Environment.SetEnvironmentVariable(RasPhoneBook.PathVariable, Path.Combine(m_strDir, "rasphone.pbk"));

        Directory.CreateDirectory(Path.Combine(m_strDir, "system32/drivers"));
        Environment.SetEnvironmentVariable("windir", m_strDir);
        foreach (string strName in m_ProductFiles)
            File.WriteAllText(Path.Combine(m_strDir, strName), strName);
        // the config file the installer kept: its CRM is the test server, which refuses
        File.WriteAllText(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION, m_Server.EncodedConfig("100"));
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, "0");
        MiredexReg.Write(MiredexDEF.MIREDEX_REG_CUSTOMER_ID, "42", false);
        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SWID, XOR.Encode("1234", MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
        MiredexReg.WriteValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA, "ralsaza.exe");
        RasPhoneBook book = new RasPhoneBook();
        book.Open();
        foreach (string strEntry in new string[] { MiredexDEF.MIREDEX_NAME_VPN_DIALER, MiredexDEF.MIREDEX_NAME_PPP_DIALER, "Other" })
            book.Entries.Add(RasEntry.CreateVpnEntry(strEntry, "127.0.0.1", RasVpnStrategy.Default, RasDevice.GetDeviceByName("(PPTP)", RasDeviceType.Vpn)));

        m_Form = new NF_Uninstall();
    }

    public void Dispose()
    {
        m_Form.Dispose();
        m_Server.Dispose();
        Directory.Delete(m_strDir, true);
    }

    private static int EntryCount()
    {
        RasPhoneBook book = new RasPhoneBook();
        book.Open();
        return book.Entries.Count;
    }

    /// <summary>
    /// Uninstall, as its button does, while a ralsaza of the folder runs (a program named
    /// ralsaza.exe there); the refusal's question is answered with blAnswer. The ralsaza is returned.
    /// </summary>
    private Process Uninstall(bool blAnswer)
    {
        File.Copy("/bin/sleep", Path.Combine(m_strDir, "ralsaza.exe"), true);
        Process procRalsaZa = Process.Start(new ProcessStartInfo(Path.Combine(m_strDir, "ralsaza.exe"), "60") { UseShellExecute = false });
        Timer timerAnswer = new Timer { Interval = 100 };
        timerAnswer.Tick += delegate
        {
            NF_Msg msg = Application.OpenForms.OfType<NF_Msg>().FirstOrDefault();
            if (null != msg)
                (blAnswer ? msg.btnNF_Msg_yes : msg.btnNF_Msg_no).PerformClick();
        };
        timerAnswer.Start();
        IntPtr hWnd = m_Form.Handle; // the CRM's answer comes back through Invoke
        m_Form.UninstallSWID();
        timerAnswer.Stop();
        Assert.DoesNotContain("Exception", File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION));
        Assert.Contains("RemoveSWID refused: CustomerUserID = 42 SWID = 1234", File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION));
        return procRalsaZa;
    }

    [Fact]
    public void YesToTheRefusalStopsRalsazaAndRemovesFilesEntriesAndSettings()
    {
        Assert.True(Uninstall(true).WaitForExit(5000));

        foreach (string strName in m_ProductFiles)
            Assert.False(File.Exists(Path.Combine(m_strDir, strName)), strName);
        Assert.False(File.Exists(MiredexDEF.MIREDEX_INI_FILE_LOCATION));
        Assert.Null(MiredexReg.Read(MiredexDEF.MIREDEX_REG_CUSTOMER_ID, false));
        Assert.Null(MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true));
        Assert.Null(MiredexReg.ReadValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA));
        Assert.Equal(1, EntryCount()); // only "Other"
    }

    [Fact]
    public void NoToTheRefusalLeavesEverythingAndRalsazaRunning()
    {
        Process procRalsaZa = Uninstall(false);
        Assert.False(procRalsaZa.HasExited);
        procRalsaZa.Kill();

        foreach (string strName in m_ProductFiles)
            Assert.True(File.Exists(Path.Combine(m_strDir, strName)), strName);
        Assert.Equal("0", MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE));
        Assert.Equal("42", MiredexReg.Read(MiredexDEF.MIREDEX_REG_CUSTOMER_ID, false));
        Assert.NotNull(MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true));
        Assert.Equal("ralsaza.exe", MiredexReg.ReadValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA));
        Assert.Equal(3, EntryCount());
    }

    [Fact]
    public void CrmRepliesThatAreNotXmlLeaveTheCrmReachable()
    {
        m_Server.Files["/crm"] = Encoding.ASCII.GetBytes("not xml");
        IntPtr hWnd = m_Form.Handle;
        for (int i = 0; i < 3; i++)
        {
            DateTime start = DateTime.Now;
            Assert.False(m_Form.RemoveSWID());
            Assert.InRange((DateTime.Now - start).TotalSeconds, 0, 5);
        }
    }
}
