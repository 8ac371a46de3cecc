using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using nfapinet;
using ralsaza;
using Xunit;

[Collection("MiredexDEF")]
public class VerifyTests
{
    private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

    public VerifyTests()
    {
        MiredexDEF.InitPaths();
        // every address the code pings or asks: this machine
        MiredexDEF.MIREDEX_REDIRECT_IP_STRING = "127.0.0.1";
        MiredexDEF.MIREDEX_REDIRECT_IP_BYTES = new byte[] { 127, 0, 0, 1 };
        MiredexDEF.MIREDEX_WEB_SITE = MiredexDEF.MIREDEX_DIAL_TARGET = MiredexDEF.MIREDEX_MID_CRM_URL = MiredexDEF.MIREDEX_WHATISMYIP_URL = "127.0.0.1";
        XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
    }

    [Fact]
    public void ValidateAgainstRefusingCrmEndsAtStage4()
    {
        using (TestServer server = new TestServer())
        {
            MiredexDEF.MIREDEX_WEB_CONFIG_FILE = server.Url + "MiredexConfig";
            MiredexDEF.MIREDEX_WHATISMYIP_URL = server.Url + "ip";
            MiredexDEF.MIREDEX_BLOCK_NOW = true;
            long lLogStart = File.Exists(MiredexDEF.MIREDEX_LOG_LOCATION) ? new FileInfo(MiredexDEF.MIREDEX_LOG_LOCATION).Length : 0;
            NF_Validate frm = new NF_Validate();
            frm.Show();
            Button btnValidate = TestServer.Field<Button>(frm, "btnValidate");
            CRMApi crm = TestServer.Field<CRMApi>(frm, "m_CRM_Api");
            // The first click comes while the API is marked busy. The button must still be enabled
            // again before the real run.
            crm.m_CRM_API_IN_USE = true;
            btnValidate.PerformClick();
            Assert.True(TestServer.WaitFor(() => btnValidate.Enabled, 60));
            crm.m_CRM_API_IN_USE = false;
            btnValidate.PerformClick();
            Assert.True(TestServer.WaitFor(() => btnValidate.Enabled, 60));
            Assert.Equal("(Configuration File 1)", TestServer.Field<Label>(frm, "labelMiredexConfigNum").Text);
            Assert.Equal("(127.0.0.1)", TestServer.Field<Label>(frm, "labelExtIP").Text);
            string strLog = File.ReadAllText(MiredexDEF.MIREDEX_LOG_LOCATION).Substring((int)lLogStart);
            // The CRM refusal stops validation at stage 2, so no stage 3 entry is logged.
            Assert.Contains("(Blocked2) CheckCRM: API_1_GetProfileUserIDByIP", strLog);
            Assert.DoesNotContain("(Blocked3)", strLog);
            Assert.True(MiredexDEF.MIREDEX_BLOCK_NOW);
            frm.Close();
        }
    }

    /// <summary>
    /// Arguments are name, value pairs that fill one row. An odd count throws at columnsAndValues[i
    /// + 1]. For example, ("T", "A", "1", "B", "2") gives table T with A="1" and B="2".
    /// </summary>
    private static DataSet Reply(string strTable, params string[] columnsAndValues)
    {
        DataSet ds = new DataSet();
        DataTable table = ds.Tables.Add(strTable);
        DataRow row = table.NewRow();
        for (int i = 0; i < columnsAndValues.Length; i += 2)
        {
            table.Columns.Add(columnsAndValues[i]);
            row[columnsAndValues[i]] = columnsAndValues[i + 1];
        }
        table.Rows.Add(row);
        return ds;
    }

    private static void Complete(NF_Validate frm, string strHandler, DataSet ds)
    {
        // Result is ds, with no error and not cancelled, as if the worker had finished.
        typeof(NF_Validate).GetMethod(strHandler, PRIVATE).Invoke(frm, new object[] { null, new RunWorkerCompletedEventArgs(ds, null, false) });
    }

    [Fact]
    public void CrmRepliesDecideTheProfileAndTheLicence()
    {
        NF_Validate frm = new NF_Validate();
        typeof(NF_Validate).GetMethod("InitializeCRM", PRIVATE).Invoke(frm, null);
        CRMApi crm = TestServer.Field<CRMApi>(frm, "m_CRM_Api");

        Complete(frm, "bgGetProfileUserIDByIP_RunWorkerCompleted", Reply("RETVAL", "IR_RET", NF_DEF.CRM_IR_OK, "USER", "77"));
        Assert.Equal("77", TestServer.Field<string>(frm, "m_ProfileUserID"));
        Assert.True(crm.m_CRM_CB_OK);
        // A failure, a not-exists reply and an empty DataSet must each give "-99". The flag is set
        // true before each one to show the handler clears it.
        foreach (DataSet ds in new DataSet[] { Reply("RETVAL", "IR_RET", NF_DEF.CRM_IR_FAIL), Reply("RETVAL", "IR_RET", NF_DEF.CRM_IR_NOT_EXISTS), new DataSet() })
        {
            crm.m_CRM_CB_OK = true;
            Complete(frm, "bgGetProfileUserIDByIP_RunWorkerCompleted", ds);
            Assert.Equal("-99", TestServer.Field<string>(frm, "m_ProfileUserID"));
            Assert.False(crm.m_CRM_CB_OK);
        }

        // The stored licence is encoded, and of the two listed only the second can match it.
        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SWID, TestServer.Enc("SW-MINE"), true);
        foreach (string strLicence in new string[] { "SW-OTHER", "SW-MINE" })
        {
            DataSet licences = Reply("RETVAL", "IR_RET", NF_DEF.CRM_IR_OK, "NUM_OF_VALUES", "2");
            DataTable swids = licences.Tables.Add("SW_ID");
            swids.Columns.Add("SW_ID");
            swids.Rows.Add("SW-FIRST");
            swids.Rows.Add(strLicence);
            // Reset each round so a match can come only from this reply.
            typeof(NF_Validate).GetField("m_blSWIDexists", PRIVATE).SetValue(frm, false);
            Complete(frm, "bgGetSWIDByCustomerUserID_RunWorkerCompleted", licences);
            Assert.True(crm.m_CRM_CB_OK);
            Assert.Equal("SW-MINE" == strLicence, TestServer.Field<bool>(frm, "m_blSWIDexists"));
        }
        Complete(frm, "bgGetSWIDByCustomerUserID_RunWorkerCompleted", Reply("RETVAL", "IR_RET", NF_DEF.CRM_IR_NOT_EXISTS));
        Assert.False(crm.m_CRM_CB_OK);
    }

    private static byte[] Address(string strIP, int iPort)
    {
        // 28 bytes holds an IPv6 socket address. The 16-byte IPv4 form is copied to the start and
        // the rest stays zero.
        byte[] buf = new byte[28];
        SocketAddress sa = new IPEndPoint(IPAddress.Parse(strIP), iPort).Serialize();
        for (int i = 0; i < sa.Size; i++)
            buf[i] = sa[i];
        return buf;
    }

    [Fact]
    public void BlockingRedirectsOnlyForeignConnections()
    {
        MiredexDEF.MIREDEX_PASS_IP[0] = "198.51.100.7";
        MiredexDEF.MIREDEX_PASS_OVERRIDE = false;
        MiredexDEF.MIREDEX_BLOCK_NOW = true;
        Assert.True(new NF_Blocker().NF_Init(87));
        // Taken after NF_Init, which sets the handler.
        NF_EventHandler handler = NFAPI.Handler;
        foreach (string strIP in new string[] { "203.0.113.200", "127.0.0.1", "198.51.100.7" })
        {
            NF_TCP_CONN_INFO conn = new NF_TCP_CONN_INFO();
            conn.localAddress = Address("127.0.0.1", 5555);
            conn.remoteAddress = Address(strIP, 80);
            handler.tcpConnectRequest(1, ref conn);
            string strExpected = "203.0.113.200" == strIP ? "127.0.0.1:87" : strIP + ":80";
            Assert.Equal(strExpected, NFUtil.addressToString(NFUtil.convertAddress(conn.remoteAddress)));
        }
    }
}
