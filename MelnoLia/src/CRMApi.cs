/*
 * Wraps a set of XML-over-HTTP calls to a CRM service for a WinForms form. Each request method
 * builds a small XML document with a METHOD element and escaped arguments, posts it through Post
 * (or PostKeepAlive for keep-alive), and parses the XML reply into a DataSet. It then hands that
 * DataSet to the delegate registered through the matching Callback_API_ setter, run on the form's
 * thread via Invoke. CB_CRM_API runs one such call on a worker thread that reads its inputs from
 * the public m_ fields, and pumps the form's messages while it waits. Afterwards it waits about
 * five seconds for m_CRM_API_IN_USE to clear and reports m_CRM_CB_OK; this class never sets either
 * flag to its success value, so code outside it must.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using System.Data;
using System.Threading;
using System.Text;
using System.Security;

public class CRMApi
{
    /// <summary>
    /// Selects which worker CB_CRM_API starts; values 1 to 12 each have their own case, and any
    /// other value cast to this type falls to the default branch.
    /// </summary>
    public enum ENUM_CRM_API : uint
    {
        API_1_GetProfileUserIDByIP = 1,
        API_2_GetIPAddressesByCustomerUserID = 2,
        API_3_GetIPAddressByProfileUserID = 3,
        API_4_GetSWIDByCustomerUserID = 4,
        API_5_SetSWIDToCustomerUserID = 5,
        API_6_RemoveSWIDFromCustomerUserID = 6,
        API_7_GetCustomerUserIDByProfileUserName = 7,
        API_8_GetProfileUserIDByProfileUserName = 8,
        API_9_GetProfileUserNamesBySWID = 9,
        API_10_GetProfileUserNameByProfileUserID = 10,
        API_11_CheckProfileUserAndPassword = 11,
        API_12_KeepAlive = 12
    }


    private const int IR_OK = 1;
    private const int IR_FAIL = 2;
    private const int IR_NOT_EXISTS = 3;
    /// <summary>
    /// Callbacks stored by the Callback_API_ setters. Each is run on m_Form through Invoke with one
    /// argument, the reply DataSet, so every delegate must take a single DataSet parameter.
    /// </summary>
    private Delegate m_CB_GetProfileUserIDByIP;
    private Delegate m_CB_GetIPAddressesByCustomerUserID;
    private Delegate m_CB_GetIPAddressByProfileUserID ;
    private Delegate m_CB_GetSWIDByCustomerUserID;
    private Delegate m_CB_SetSWIDToCustomerUserID;
    private Delegate m_CB_RemoveSWIDFromCustomerUserID;
    private Delegate m_CB_GetCustomerUserIDByProfileUserName;
    private Delegate m_CB_GetProfileUserIDByProfileUserName;
    private Delegate m_CB_GetProfileUserNamesBySWID;
    private Delegate m_CB_GetProfileUserNameByProfileUserID;
    private Delegate m_CB_CheckProfileUserAndPassword;
    private Delegate m_CB_KeepAlive;

    /// <summary>
    /// Form whose thread runs every callback through Control.Invoke, which needs the form's window
    /// handle to exist.
    /// </summary>
    private Form m_Form;

    /// <summary>
    /// Request, response and request stream of the latest post, shared by Post, PostKeepAlive and
    /// PostInstallLog and replaced on every call.
    /// </summary>
    private HttpWebRequest m_WebReq;
    private HttpWebResponse m_WebResp;
    private Stream m_PostData;

    /// <summary>
    /// Result flags read by CB_CRM_API. This class only ever sets m_CRM_CB_OK to false and
    /// m_CRM_API_IN_USE to true, so code outside it, such as a registered callback, must set them
    /// to report success and completion.
    /// </summary>
    public bool m_CRM_CB_OK = false;
    public bool m_CRM_API_IN_USE = false;

    private Thread m_CRMApiThread;

    /// <summary>
    /// Runs one API call and blocks the caller until it ends. Returns true only if m_CRM_API_IN_USE
    /// is cleared within the wait and m_CRM_CB_OK is true by then; the inputs must already be in
    /// the public m_ fields.
    /// </summary>
    public bool CB_CRM_API(ENUM_CRM_API enumAPI)
    {
        // Both flags are reset first, so a result left over from an earlier call cannot be taken
        // for this one.
        m_CRM_CB_OK = false;
        m_CRM_API_IN_USE = true;
        switch (enumAPI)
        {
            case ENUM_CRM_API.API_1_GetProfileUserIDByIP:
                m_CRMApiThread = new Thread(new ThreadStart(GetProfileUserIDByIP_THREAD));
                break;
            case ENUM_CRM_API.API_2_GetIPAddressesByCustomerUserID:
                m_CRMApiThread = new Thread(new ThreadStart(GetIPAddressesByCustomerUserID_THREAD));
                break;
            case ENUM_CRM_API.API_3_GetIPAddressByProfileUserID:
                m_CRMApiThread = new Thread(new ThreadStart(GetIPAddressByProfileUserID_THREAD));
                break;
            case ENUM_CRM_API.API_4_GetSWIDByCustomerUserID:
                m_CRMApiThread = new Thread(new ThreadStart(GetSWIDByCustomerUserID_THREAD));
                break;
            case ENUM_CRM_API.API_5_SetSWIDToCustomerUserID:
                m_CRMApiThread = new Thread(new ThreadStart(SetSWIDToCustomerUserID_THREAD));
                break;
            case ENUM_CRM_API.API_6_RemoveSWIDFromCustomerUserID:
                m_CRMApiThread = new Thread(new ThreadStart(RemoveSWIDFromCustomerUserID_THREAD));
                break;
            case ENUM_CRM_API.API_7_GetCustomerUserIDByProfileUserName:
                m_CRMApiThread = new Thread(new ThreadStart(GetCustomerUserIDByProfileUserName_THREAD));
                break;
            case ENUM_CRM_API.API_8_GetProfileUserIDByProfileUserName:
                m_CRMApiThread = new Thread(new ThreadStart(GetProfileUserIDByProfileUserName_THREAD));
                break;
            case ENUM_CRM_API.API_9_GetProfileUserNamesBySWID:
                m_CRMApiThread = new Thread(new ThreadStart(GetProfileUserNamesBySWID_THREAD));
                break;
            case ENUM_CRM_API.API_10_GetProfileUserNameByProfileUserID:
                m_CRMApiThread = new Thread(new ThreadStart(GetProfileUserNameByProfileUserID_THREAD));
                break;
            case ENUM_CRM_API.API_11_CheckProfileUserAndPassword:
                m_CRMApiThread = new Thread(new ThreadStart(CheckProfileUserAndPassword_THREAD));
                break;
            case ENUM_CRM_API.API_12_KeepAlive:
                m_CRMApiThread = new Thread(new ThreadStart(KeepAlive_THREAD));
                break;
            // Reached only for a value outside 1 to 12; it returns at once with no thread started
            // and m_CRM_API_IN_USE left true.
            default:
                m_CRM_CB_OK = false;
                return false;
        }

        // The worker's callback goes through m_Form.Invoke, which waits for the form's thread.
        // Pumping messages with DoEvents while the worker lives lets that thread run the Invoke,
        // so a caller on the form's thread and the worker do not wait on each other forever.
        m_CRMApiThread.Start();
        while (m_CRMApiThread.IsAlive)
        {
            Application.DoEvents();
        }

        // Up to 50 rounds of 100 ms, about five seconds, for the in-use flag to clear after the
        // worker has ended; if the 50th round passes without it, the call fails.
        int iWaitCRM = 50;


        while (m_CRM_API_IN_USE)
        {
            Thread.Sleep(100);
            Application.DoEvents();
            if (--iWaitCRM == 0)
            {
                m_CRM_CB_OK = false;
                return false;
            }
        }

        if (!m_CRM_CB_OK)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Inputs for the worker threads. ThreadStart takes no arguments, so each _THREAD wrapper reads
    /// its values from these fields, which must be set before CB_CRM_API is called.
    /// </summary>
    public string m_ProfileUserName = "";
    public string m_ProfilePassword = "";
    public string m_CustomerUserID = "";
    public string m_ProfileUserID = "";
    public string m_SWID = "";
    public string m_IpAddress = "";


    public CRMApi(Form form)
    {
        m_Form = form;
    }


    /// <summary>
    /// Sends one XML request to the CRM URL, with account name and password from MiredexDEF as
    /// query parameters, and returns the reply parsed by DataSet.ReadXml. On any failure it logs
    /// and returns the still-empty DataSet, so callbacks must handle a DataSet with no tables.
    /// </summary>
    private DataSet Post(string data)
    {
        DataSet DataSetTable = new DataSet();

        try
        {
            // Encoding.ASCII turns every character outside 7-bit ASCII into '?', so such
            // characters in names or passwords reach the server changed.
            byte[] dataStream = Encoding.ASCII.GetBytes(data);
            m_WebReq = (HttpWebRequest)WebRequest.Create(MiredexDEF.MIREDEX_MID_CRM_URL + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            m_WebReq.Method = "POST";
            m_WebReq.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
            m_WebReq.ContentType = "application/x-www-form-urlencoded";
            // ContentLength must be the byte count of the encoded body, which is why it comes from
            // dataStream rather than from the string.
            m_WebReq.ContentLength = dataStream.Length;
            m_PostData = m_WebReq.GetRequestStream();
            m_PostData.Write(dataStream, 0, dataStream.Length);
            // The request stream is closed before GetResponse so the body is complete when the
            // request is sent.
            m_PostData.Close();
            // The using block disposes the response, closing its stream, once ReadXml has read it.
            using (m_WebResp = (HttpWebResponse)m_WebReq.GetResponse())
            {
                DataSetTable.ReadXml(m_WebResp.GetResponseStream());
            }
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::Post() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
            // A failed request also records a blocker setting: the pass value when
            // MIREDEX_PASS_OVERRIDE is set, otherwise the block value. It is written as plain text
            // to the INI file, or to the registry after XOR.Encode with the configured key.
            if (MiredexDEF.MIREDEX_PASS_OVERRIDE)
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_BLOCKER, MiredexDEF.MIREDEX_REG_BLOCKER_VALUE_PASS);
                }
                else
                {
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_BLOCKER, XOR.Encode(MiredexDEF.MIREDEX_REG_BLOCKER_VALUE_PASS, MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
                }
            }
            else
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_BLOCKER, MiredexDEF.MIREDEX_REG_BLOCKER_VALUE_BLOCK);
                }
                else
                {
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_BLOCKER, XOR.Encode(MiredexDEF.MIREDEX_REG_BLOCKER_VALUE_BLOCK, MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
                }
            }
        }

        return DataSetTable;
    }

    /// <summary>
    /// Same request and parsing as Post but sent to the keep-alive URL; on failure it only logs and
    /// returns the empty DataSet, leaving the blocker setting unchanged.
    /// </summary>
    private DataSet PostKeepAlive(string data)
    {
        DataSet DataSetTable = new DataSet();

        try
        {
            byte[] dataStream = Encoding.ASCII.GetBytes(data);
            m_WebReq = (HttpWebRequest)WebRequest.Create(MiredexDEF.MIREDEX_KEEP_ALIVE_URL + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            m_WebReq.Method = "POST";
            m_WebReq.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
            m_WebReq.ContentType = "application/x-www-form-urlencoded";
            m_WebReq.ContentLength = dataStream.Length;
            m_PostData = m_WebReq.GetRequestStream();
            m_PostData.Write(dataStream, 0, dataStream.Length);
            m_PostData.Close();
            using (m_WebResp = (HttpWebResponse)m_WebReq.GetResponse())
            {
                DataSetTable.ReadXml(m_WebResp.GetResponseStream());
            }
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::PostKeepAlive() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

        return DataSetTable;
    }
    
    /// <summary>
    /// Posts a plain-text line, not XML, made of the user name, a SetInstallationLog marker and the
    /// message, to the CRM URL without the credential query parameters. The reply body is not read
    /// and errors are only logged.
    /// </summary>
    public void PostInstallLog(string username, string strMessage)
    {
        string data = username + ": <METHOD>SetInstallationLog</METHOD> - " + strMessage;
        try
        {
            byte[] dataStream = Encoding.ASCII.GetBytes(data);
            m_WebReq = (HttpWebRequest)WebRequest.Create(MiredexDEF.MIREDEX_MID_CRM_URL);
            m_WebReq.Method = "POST";
            m_WebReq.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
            m_WebReq.ContentType = "application/x-www-form-urlencoded";
            m_WebReq.ContentLength = dataStream.Length;
            m_PostData = m_WebReq.GetRequestStream();
            m_PostData.Write(dataStream, 0, dataStream.Length);
            m_PostData.Close();
            m_WebResp = (HttpWebResponse)m_WebReq.GetResponse();
            Stream StreamResp = m_WebResp.GetResponseStream();
            StreamResp.Close();
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::PostInstallLog() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// Registers the delegate that GetProfileUserIDByIP runs with its reply. Each Callback_API_
    /// setter below pairs with the API method of the same number in the same way and replaces any
    /// delegate set before.
    /// </summary>
    public void Callback_API_1_GetProfileUserIDByIP(Delegate CB_Delegate)
    {
        m_CB_GetProfileUserIDByIP = CB_Delegate;
    }

    public void Callback_API_2_GetIPAddressesByCustomerUserID(Delegate CB_Delegate)
    {
        m_CB_GetIPAddressesByCustomerUserID = CB_Delegate;
    }

    public void Callback_API_3_GetIPAddressByProfileUserID(Delegate CB_Delegate)
    {
        m_CB_GetIPAddressByProfileUserID = CB_Delegate;
    }

    public void Callback_API_4_GetSWIDByCustomerUserID(Delegate CB_Delegate)
    {
        m_CB_GetSWIDByCustomerUserID = CB_Delegate;
    }

    public void Callback_API_5_SetSWIDToCustomerUserID(Delegate CB_Delegate)
    {
        m_CB_SetSWIDToCustomerUserID = CB_Delegate;
    }

    public void Callback_API_6_RemoveSWIDFromCustomerUserID(Delegate CB_Delegate)
    {
        m_CB_RemoveSWIDFromCustomerUserID = CB_Delegate;
    }

    public void Callback_API_7_GetCustomerUserIDByProfileUserName(Delegate CB_Delegate)
    {
        m_CB_GetCustomerUserIDByProfileUserName = CB_Delegate;
    }

    public void Callback_API_8_GetProfileUserIDByProfileUserName(Delegate CB_Delegate)
    {
        m_CB_GetProfileUserIDByProfileUserName = CB_Delegate;
    }

    public void Callback_API_9_GetProfileUserNamesBySWID(Delegate CB_Delegate)
    {
        m_CB_GetProfileUserNamesBySWID = CB_Delegate;
    }

    public void Callback_API_10_GetProfileUserNameByProfileUserID(Delegate CB_Delegate)
    {
        m_CB_GetProfileUserNameByProfileUserID = CB_Delegate;
    }

    public void Callback_API_11_CheckProfileUserAndPassword(Delegate CB_Delegate)
    {
        m_CB_CheckProfileUserAndPassword = CB_Delegate;
    }

    public void Callback_API_12_KeepAlive(Delegate CB_Delegate)
    {
        m_CB_KeepAlive = CB_Delegate;
    }



    /// <summary>
    /// Thread entry for API 1; like the other _THREAD wrappers, it passes the matching public field
    /// to the public method of the same name.
    /// </summary>
    private void GetProfileUserIDByIP_THREAD()
    {
        GetProfileUserIDByIP(m_IpAddress);
    }

    public void GetProfileUserIDByIP(string strIPAddress)
    {
        DataSet DataSetTable = new DataSet();
        
        


        strIPAddress = "%IP_TO_REPLACE%";

        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetProfileUserIDByIP</METHOD><IPAddress>" + strIPAddress + "</IPAddress></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetProfileUserIDByIP", System.Diagnostics.EventLogEntryType.Information);
            // Control.Invoke runs the callback on the form's thread and rethrows its exceptions
            // here, so a failing callback or Invoke is caught and logged rather than ending the
            // worker thread.
            m_Form.Invoke(m_CB_GetProfileUserIDByIP, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetProfileUserIDByIP() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }


    private void GetIPAddressesByCustomerUserID_THREAD()
    {
    }

    public void GetIPAddressesByCustomerUserID(
    string CustomerUserID,
    ref string[] strIPAddressesArray)
    {
        DataSet DataSetTable = new DataSet();

        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetIPAddressesByCustomerUserID</METHOD><CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID></ROOT>";
        DataSetTable = Post(data);
    }


    private void GetIPAddressByProfileUserID_THREAD()
    {
        GetIPAddressByProfileUserID(m_ProfileUserID);
    }

    public void GetIPAddressByProfileUserID(string ProfileUserID)
    {
        DataSet DataSetTable = new DataSet();

        // SecurityElement.Escape turns &, <, >, quote and apostrophe in the argument into XML
        // entities, so the value cannot change the structure of the request document.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetIPAddressByProfileUserID</METHOD><ProfileUserID>" + SecurityElement.Escape(ProfileUserID) + "</ProfileUserID></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetIPAddressByProfileUserID", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_GetIPAddressByProfileUserID, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetIPAddressByProfileUserID() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }


    private void GetSWIDByCustomerUserID_THREAD()
    {
        GetSWIDByCustomerUserID(m_CustomerUserID);
    }

    public void GetSWIDByCustomerUserID(string CustomerUserID)
    {
        DataSet DataSetTable = new DataSet();

        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetSWIDByCustomerUserID</METHOD><CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetSWIDByCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_GetSWIDByCustomerUserID, new object[] { DataSetTable });
            // This line is written only after Invoke returns, that is after the callback has
            // finished on the form's thread; without it in the log, the callback threw or has not
            // returned.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetSWIDByCustomerUserID RETURN", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetSWIDByCustomerUserID() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }
    }


    /// <summary>
    /// API 5 reads both m_CustomerUserID and m_SWID, so both must be set before CB_CRM_API.
    /// </summary>
    private void SetSWIDToCustomerUserID_THREAD()
    {
        SetSWIDToCustomerUserID(m_CustomerUserID, m_SWID);
    }

    public void SetSWIDToCustomerUserID(
    string CustomerUserID,
    string strSWID)
    {
        DataSet DataSetTable = new DataSet();

        // Both the customer ID and the SWID are escaped; the reply goes to the callback as parsed,
        // whatever tables it holds.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>SetSWIDToCustomerUserID</METHOD><CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID><SWID>" + SecurityElement.Escape(strSWID) + "</SWID></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: SetSWIDToCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_SetSWIDToCustomerUserID, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::SetSWIDToCustomerUserID() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }



    /// <summary>
    /// API 6 also reads both m_CustomerUserID and m_SWID.
    /// </summary>
    private void RemoveSWIDFromCustomerUserID_THREAD()
    {
        RemoveSWIDFromCustomerUserID(m_CustomerUserID, m_SWID);
    }

    public void RemoveSWIDFromCustomerUserID(
    string CustomerUserID,
    string strSWID)
    {
        DataSet DataSetTable = new DataSet();

        // Differs from the SetSWIDToCustomerUserID request only in its METHOD value.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>RemoveSWIDFromCustomerUserID</METHOD><CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID><SWID>" + SecurityElement.Escape(strSWID) + "</SWID></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: RemoveSWIDFromCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_RemoveSWIDFromCustomerUserID, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::RemoveSWIDFromCustomerUserID() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }



    private void GetCustomerUserIDByProfileUserName_THREAD()
    {
        GetCustomerUserIDByProfileUserName(m_ProfileUserName);
    }

    public void GetCustomerUserIDByProfileUserName(string ProfileUserName)
    {
        DataSet DataSetTable = new DataSet();

        // Lookup keyed by profile user name; the callback gets the server's reply tables as
        // parsed.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetCustomerUserIDByProfileUserName</METHOD><ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetCustomerUserIDByProfileUserName", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_GetCustomerUserIDByProfileUserName, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetCustomerUserIDByProfileUserName() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }
    }


    private void GetProfileUserIDByProfileUserName_THREAD()
    {
        GetProfileUserIDByProfileUserName(m_ProfileUserName);
    }

    public void GetProfileUserIDByProfileUserName(string ProfileUserName)
    {
        DataSet DataSetTable = new DataSet();

        // Same input as API 7, m_ProfileUserName, but a different METHOD, so the reply tables come
        // from the other lookup.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetProfileUserIDByProfileUserName</METHOD><ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetProfileUserIDByProfileUserName", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_GetProfileUserIDByProfileUserName, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetProfileUserIDByProfileUserName() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }


    private void GetProfileUserNamesBySWID_THREAD()
    {
    }

    public void GetProfileUserNamesBySWID(
    string SWID,
    ref string[] ProfileUserNamesArray)
    {
        DataSet DataSetTable = new DataSet();



        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetProfileUserNamesBySWID</METHOD><SWID>" + SecurityElement.Escape(SWID) + "</SWID></ROOT>";
        DataSetTable = Post(data);
    }


    private void GetProfileUserNameByProfileUserID_THREAD()
    {
        GetProfileUserNameByProfileUserID(m_ProfileUserID);
    }

    public void GetProfileUserNameByProfileUserID(string ProfileUserID)
    {
        DataSet DataSetTable = new DataSet();

        // Reverse of API 8: keyed by profile user ID, read from m_ProfileUserID by the wrapper.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>GetProfileUserNameByProfileUserID</METHOD><ProfileUserID>" + SecurityElement.Escape(ProfileUserID) + "</ProfileUserID></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: GetProfileUserNameByProfileUserID", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_GetProfileUserNameByProfileUserID, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::GetProfileUserNameByProfileUserID() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }


    /// <summary>
    /// API 11 reads both m_ProfileUserName and m_ProfilePassword.
    /// </summary>
    private void CheckProfileUserAndPassword_THREAD()
    {
        CheckProfileUserAndPassword(m_ProfileUserName, m_ProfilePassword);
    }


    public void CheckProfileUserAndPassword(
    string ProfileUserName,
    string Password)
    {
        DataSet DataSetTable = new DataSet();

        // The password travels escaped inside the XML body, while the service account's
        // credentials travel in the URL added by Post.
        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><METHOD>CheckProfileUserAndPassword</METHOD><ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName><Password>" + SecurityElement.Escape(Password) + "</Password></ROOT>";
        DataSetTable = Post(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: CheckProfileUserAndPassword", System.Diagnostics.EventLogEntryType.Information);
            m_Form.Invoke(m_CB_CheckProfileUserAndPassword, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::CheckProfileUserAndPassword() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }

    /// <summary>
    /// Thread entry for API 12, reading m_ProfileUserName.
    /// </summary>
    private void KeepAlive_THREAD()
    {
        KeepAlive(m_ProfileUserName);
    }


    /// <summary>
    /// Sends a keep-alive for a user through PostKeepAlive. Its XML has no METHOD element and uses
    /// a ProfileUsername element, since it goes to a separate URL.
    /// </summary>
    public void KeepAlive(string ProfileUserName)
    {
        DataSet DataSetTable = new DataSet();

        string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ROOT><ProfileUsername>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUsername></ROOT>";
        // For a user name of "-99" or empty, the document built above is dropped: no request is
        // sent, only a warning is logged, and no callback runs, so nothing from the callback side
        // updates the CB_CRM_API flags.
        if ("-99" == ProfileUserName || "" == ProfileUserName)
        {
            // do not send keep alive
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::KeepAlive() ProfileUserName==" + ProfileUserName, System.Diagnostics.EventLogEntryType.Warning);
            return;
        }

        DataSetTable = PostKeepAlive(data);
        try
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi.cs: KeepAlive", System.Diagnostics.EventLogEntryType.Information);
            // A failed keep-alive post still reaches this point, so the callback runs with the
            // empty DataSet that PostKeepAlive returned.
            m_Form.Invoke(m_CB_KeepAlive, new object[] { DataSetTable });
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CRMApi::KeepAlive() " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
        }

    }



}
