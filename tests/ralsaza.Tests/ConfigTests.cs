using System;
using System.IO;
using System.Threading;
using Xunit;

/// <summary>
/// Shares the collection with the other test classes because they all change static MiredexDEF
/// fields. xUnit runs tests in one collection one at a time.
/// </summary>
[Collection("MiredexDEF")]
public class ConfigTests
{
    public ConfigTests()
    {
        // xUnit builds a new instance for each test, so paths are reset before every test,
        // whatever the last test did.
        MiredexDEF.InitPaths();
    }

    /// <summary>
    /// The server is disposed as soon as the file is written. Only its address goes into the
    /// config, and nothing here calls it.
    /// </summary>
    private static void WriteLocalConfig(string strService)
    {
        using (TestServer server = new TestServer())
        {
            File.WriteAllText(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION, server.EncodedConfig(strService));
        }
    }

    [Fact]
    public void ConfigFileFillsMiredexDEF()
    {
        WriteLocalConfig(MiredexDEF.MIREDEX_SERVICE_DOWN);
        Assert.True(new CONFIG().GetConfigFile(false, true));
        Assert.True(MiredexDEF.MIREDEX_PASS_OVERRIDE);
        WriteLocalConfig("100");
        Assert.True(new CONFIG().GetConfigFile(false, true));
        Assert.EndsWith("/crm", MiredexDEF.MIREDEX_MID_CRM_URL);
        Assert.EndsWith("/ip", MiredexDEF.MIREDEX_WHATISMYIP_URL);
        Assert.EndsWith("/MiredexConfig2", MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
        Assert.Equal(10000, MiredexDEF.MIREDEX_WAIT_GET_IP);
        Assert.Equal(15, MiredexDEF.MIREDEX_WAIT_TESTMODE_MINUTE);
        Assert.Equal("2.1", MiredexDEF.MIREDEX_VERSION_XML);
        Assert.Equal("crmpass", MiredexDEF.MIREDEX_PASSWORD_CRM);
        Assert.Equal("127.0.0.3", MiredexDEF.MIREDEX_PASS_IP[1]);
        Assert.Equal("0.0.0.0", MiredexDEF.MIREDEX_PASS_IP[2]);
        Assert.Equal("89", MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_EN);
        Assert.Equal(new byte[] { 127, 0, 0, 1 }, MiredexDEF.MIREDEX_REDIRECT_IP_BYTES);
        Assert.False(MiredexDEF.MIREDEX_PASS_OVERRIDE);
    }

    [Fact]
    public void ConfigThreadRestartsWithoutWaitingOutItsSleep()
    {
        using (TestServer server = new TestServer())
        {
            MiredexDEF.MIREDEX_WEB_CONFIG_FILE = server.Url + "MiredexConfig";
            File.Delete(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION);
            CONFIG config = new CONFIG();
            // started from a thread of its own, as no window waits on the worker's completion
            Func<int, bool> start = iMs => { Thread thread = new Thread(config.StartConfigFileThread) { IsBackground = true }; thread.Start(); return thread.Join(iMs); };
            Assert.True(start(20000));
            Assert.True(TestServer.WaitFor(() => File.Exists(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION), 20));
            Thread.Sleep(1000);
            // The config sets MiredexWaitConfigFile=300000 ms, so returning within 5 s shows the
            // restart did not sit out that sleep.
            Assert.True(start(5000));
            // Cancelled so the worker is idle before the server it polls is disposed.
            config.bgGetConfigFile.CancelAsync();
            Assert.True(TestServer.WaitFor(() => !config.bgGetConfigFile.IsBusy, 20));
        }
    }

    [Fact]
    public void TestAndErrorFilesFillTheirArrays()
    {
        // CONSOLE=OFF and ON map to false and true in m_TestConsole.
        File.WriteAllText(MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST,
            "[TEST_0]\nNAME=First\nCMD=echo one\nCONSOLE=OFF\n[TEST_1]\nNAME=Second\nCMD=echo two\nCONSOLE=ON\n");
        File.WriteAllText(MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR,
            "[DIALER_ERROR_0]\nFINDTEXT=does not exist\nMSG=No such connection\n");
        Test_Ini.read_test_file();
        Err_Ini.read_error_file();
        Assert.Equal(new string[] { "First", "Second" }, Test_Ini.m_TestName);
        Assert.Equal("echo two", Test_Ini.m_TestCmd[1]);
        Assert.Equal(new bool[] { false, true }, Test_Ini.m_TestConsole);
        Assert.Equal("does not exist", Err_Ini.m_FindText[0]);
        Assert.Equal("No such connection", Err_Ini.m_ErrorMsg[0]);
    }
}
