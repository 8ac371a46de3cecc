using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ralsaza;
using Xunit;

[Collection("MiredexDEF")]
public class WatchTests
{
    public WatchTests()
    {
        MiredexDEF.InitPaths();
    }

    private static string ExternalIP()
    {
        // GLOBAL is looked up by name in WhatIsMyIP's assembly, and ExternalIP is a static
        // property.
        return (string)typeof(WhatIsMyIP).Assembly.GetType("GLOBAL").GetProperty("ExternalIP").GetValue(null, null);
    }

    [Fact]
    public void ExternalIpComesFromTheServerOrIsMarkedUnknown()
    {
        using (TestServer server = new TestServer())
        {
            MiredexDEF.MIREDEX_WHATISMYIP_URL = server.Url + "ip";
            server.IpAnswer = "127.0.0.1";
            WhatIsMyIP.GetIpNOW();
            Assert.Equal("127.0.0.1", ExternalIP());
            Assert.Equal("127.0.0.1", MiredexINI.Read(MiredexDEF.MIREDEX_REG_EXT_IP));
            // The timestamp was just written, so the difference is 0 to 5 seconds.
            Assert.InRange(WhatIsMyIP.CalculateEIPTimeDiff(), 0, 5);
        }
        WhatIsMyIP.GetIpNOW();
        Assert.Equal("99.99.99.99", ExternalIP());
        Assert.Equal("99.99.99.99", MiredexINI.Read(MiredexDEF.MIREDEX_REG_EXT_IP));
        // A timestamp 100 s back must give about 100. The range allows for slow runs.
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_EXT_IP_TIMESTAMP, DateTime.Now.AddSeconds(-100).Ticks.ToString());
        Assert.InRange(WhatIsMyIP.CalculateEIPTimeDiff(), 99, 105);
        MiredexINI.Write(MiredexDEF.MIREDEX_REG_EXT_IP_TIMESTAMP, "");
        // An empty timestamp gives -99.
        Assert.Equal(-99, WhatIsMyIP.CalculateEIPTimeDiff());
    }

    [Fact]
    public void PingAnswersForThisMachineOnly()
    {
        Assert.True(WhatIsMyIP.PingHost("127.0.0.1", 1));
        // A name under .invalid never resolves.
        Assert.False(WhatIsMyIP.PingHost("miredex.invalid", 1));
    }

    [Fact]
    public void LegalAddressesArePassIpsLocalSubnetsAndRecordedHosts()
    {
        MiredexDEF.MIREDEX_DIAL_TARGET = MiredexDEF.MIREDEX_MID_CRM_URL = MiredexDEF.MIREDEX_WHATISMYIP_URL = "127.0.0.1";
        MiredexDEF.MIREDEX_WEB_SITE = "miredex.invalid";
        MiredexINI.Write("HOST_miredex.invalid", "198.51.100.20");
        MiredexDEF.MIREDEX_PASS_IP[0] = "198.51.100.7";
        // Listed as a pass IP.
        Assert.True(NF_Adapters.IsIPLegal("198.51.100.7", "80", "127.0.0.1", "5555"));
        // In the same loopback subnet as the local address.
        Assert.True(NF_Adapters.IsIPLegal("127.0.0.5", "80", "127.0.0.1", "5555"));
        // The address recorded under HOST_ for the web site's name.
        Assert.True(NF_Adapters.IsIPLegal("198.51.100.20", "80", "127.0.0.1", "5555"));
        Assert.False(NF_Adapters.IsIPLegal("203.0.113.200", "80", "127.0.0.1", "5555"));
        // The IPv6 case is allowed with a loopback local address.
        Assert.True(NF_Adapters.IsIPLegal("ff02::1", "80", "::1", "5555"));
    }

    [Fact]
    public void StoredCopyComesBackAndRemoveDeletesIt()
    {
        string strFile = MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST;
        File.WriteAllText(strFile, "[TEST_0]\nNAME=Kept\n");
        // Stores a copy that InstallRALSAZA_TST must restore byte for byte after the file is
        // deleted.
        Assert.True(PACK.set_reg_files());
        File.Delete(strFile);
        Assert.True(MiredexWD.InstallRALSAZA_TST());
        Assert.Equal("[TEST_0]\nNAME=Kept\n", File.ReadAllText(strFile));
        Assert.True(MiredexWD.RemoveRALSAZA_TST());
        Assert.False(File.Exists(strFile));
    }

    [Fact]
    public void TestingDialogShowsTheCommandsOutput()
    {
        File.WriteAllText(MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST,
            "[TEST_0]\nNAME=Echo\nCMD=echo miredex-test-output\nCONSOLE=OFF\n");
        XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
        NF_Testing frm = new NF_Testing();
        frm.Show();
        // The list shows each test's NAME.
        Assert.Equal("Echo", TestServer.Field<ListBox>(frm, "lbNF_Testing_tests").Items[0]);
        TestServer.Field<Button>(frm, "btnNF_Testing_run").PerformClick();
        TextBox tbOutput = TestServer.Field<TextBox>(frm, "tbNF_Testing_output");
        Assert.True(TestServer.WaitFor(() => tbOutput.Text.Contains("miredex-test-output"), 20));
        frm.Close();
    }
}
