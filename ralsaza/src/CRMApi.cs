/*
 * Sends requests to a remote CRM web service on background threads and lets the caller wait until
 * they finish. Each request method except PostInstallLog builds a small XML document from its
 * arguments, sets m_CRM_API_IN_USE and starts its own BackgroundWorker with that text. The
 * worker's DoWork handler posts the text through Post, or through PostKeepAlive for KeepAlive, and
 * stores the parsed DataSet in e.Result, or null if both the primary and the backup attempt
 * failed. WAIT_COMPLETE pumps UI messages until m_CRM_API_IN_USE is cleared and then reports
 * m_CRM_CB_OK, so these two flags are the state shared between starting a request and collecting
 * its outcome.
 */
using System;
using System.Data;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.Threading;

public class CRMApi
{
    /// <summary>
    /// Outcome flag that WAIT_COMPLETE reads once the busy flag clears. This class only reads it
    /// and it starts false, so WAIT_COMPLETE reports failure until other code sets it true.
    /// </summary>
    public bool m_CRM_CB_OK;
    /// <summary>
    /// Busy flag that each request method sets true just before starting its worker.
    /// WAIT_COMPLETE's loop exits only after other code sets it back to false. KeepAlive's
    /// rejected-name path returns before setting it.
    /// </summary>
    public bool m_CRM_API_IN_USE;

    //---------------------- STEP #1 START

    // CheckProfileUserAndPassword
    public BackgroundWorker bgCheckProfileUserAndPassword;

    // GetIPAddressByProfileUserID
    public BackgroundWorker bgGetIPAddressByProfileUserID;

    // GetSWIDByCustomerUserID
    public BackgroundWorker bgGetSWIDByCustomerUserID;

    // SetSWIDToCustomerUserID
    public BackgroundWorker bgSetSWIDToCustomerUserID;

    // bgGetCustomerUserIDByProfileUserName
    public BackgroundWorker bgGetCustomerUserIDByProfileUserName;

    // bgGetProfileUserIDByProfileUserName
    public BackgroundWorker bgGetProfileUserIDByProfileUserName;

    // GetProfileUserNamesBySWID
    public BackgroundWorker bgGetProfileUserNamesBySWID;
    // GetProfileUserIDByIP
    public BackgroundWorker bgGetProfileUserIDByIP;
    //---------------------- STEP #1 END


    // GetIPAddressesByCustomerUserID
    public BackgroundWorker bgGetIPAddressesByCustomerUserID;
    // RemoveSWIDFromCustomerUserID
    public BackgroundWorker bgRemoveSWIDFromCustomerUserID;
    // GetProfileUserNameByProfileUserID
    public BackgroundWorker bgGetProfileUserNameByProfileUserID;
    /// <summary>
    /// Worker for KeepAlive. Unlike the other workers, its DoWork handler posts through
    /// PostKeepAlive instead of Post.
    /// </summary>
    public BackgroundWorker bgKeepAlive;

    /// <summary>
    /// Created unsignalled in the constructor. An AutoResetEvent releases one waiter per Set and
    /// then resets itself.
    /// </summary>
    public AutoResetEvent m_EventWaitForComplete;

    /// <summary>
    /// Creates one BackgroundWorker per CRM call and attaches only its DoWork handler, so each HTTP
    /// exchange runs on a thread-pool thread. Because the workers are separate, different calls can
    /// be in flight at the same time. All of them still share the single busy flag.
    /// </summary>
    public CRMApi()
    {
        this.bgCheckProfileUserAndPassword = new BackgroundWorker();

        this.bgGetIPAddressByProfileUserID = new BackgroundWorker();
        this.bgGetSWIDByCustomerUserID = new BackgroundWorker();
        this.bgSetSWIDToCustomerUserID = new BackgroundWorker();

        this.bgGetCustomerUserIDByProfileUserName = new BackgroundWorker();
        this.bgGetProfileUserIDByProfileUserName = new BackgroundWorker();

        this.bgGetProfileUserNamesBySWID = new BackgroundWorker();
        this.bgGetProfileUserIDByIP = new BackgroundWorker();

        this.bgGetIPAddressesByCustomerUserID = new BackgroundWorker();

        this.bgRemoveSWIDFromCustomerUserID = new BackgroundWorker();
        this.bgGetProfileUserNameByProfileUserID = new BackgroundWorker();

        this.bgKeepAlive = new BackgroundWorker();

        // CheckProfileUserAndPassword
        bgCheckProfileUserAndPassword.DoWork += new DoWorkEventHandler(this.bgCheckProfileUserAndPassword_DoWork);

        // GetIPAddressByProfileUserID
        this.bgGetIPAddressByProfileUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetIPAddressByProfileUserID_DoWork);

        // GetSWIDByCustomerUserID
        this.bgGetSWIDByCustomerUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetSWIDByCustomerUserID_DoWork);

        // SetSWIDToCustomerUserID
        this.bgSetSWIDToCustomerUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgSetSWIDToCustomerUserID_DoWork);

        // GetCustomerUserIDByProfileUserName
        this.bgGetCustomerUserIDByProfileUserName.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetCustomerUserIDByProfileUserName_DoWork);

        // GetProfileUserIDByProfileUserName
        this.bgGetProfileUserIDByProfileUserName.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetProfileUserIDByProfileUserName_DoWork);

        // GetProfileUserNamesBySWID
        this.bgGetProfileUserNamesBySWID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetProfileUserNamesBySWID_DoWork);

        // GetProfileUserIDByIP
        this.bgGetProfileUserIDByIP.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetProfileUserIDByIP_DoWork);

        // GetIPAddressesByCustomerUserID
        this.bgGetIPAddressesByCustomerUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetIPAddressesByCustomerUserID_DoWork);

        // RemoveSWIDFromCustomerUserID
        this.bgRemoveSWIDFromCustomerUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgRemoveSWIDFromCustomerUserID_DoWork);

        // GetProfileUserNameByProfileUserID
        this.bgGetProfileUserNameByProfileUserID.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgGetProfileUserNameByProfileUserID_DoWork);

        this.bgKeepAlive.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgKeepAlive_DoWork);

        this.m_EventWaitForComplete = new AutoResetEvent(false);
    }
  
    /// <summary>
    /// Blocks the calling thread, normally the UI thread, until m_CRM_API_IN_USE turns false.
    /// Application.DoEvents lets windows repaint and lets queued events run in the meantime,
    /// including BackgroundWorker completion callbacks raised on a WinForms thread. Those handlers
    /// may themselves start another request while this one waits. Each pass sleeps 100 ms, so the
    /// end of a request is noticed up to about 100 ms late. Returns m_CRM_CB_OK, or false if
    /// anything in the loop or the checks throws.
    /// </summary>
    public bool WAIT_COMPLETE()
    {
        try
        {
            // Exits only when an event handler run by DoEvents, or another thread, clears the
            // flag; if nothing clears it, this loop never returns.
            while (this.m_CRM_API_IN_USE == true)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }

            // Check if CRM API - callback is OK
            if (!this.m_CRM_CB_OK)
            {
                return false;
            }
            if (!this.m_CRM_CB_OK)
            {
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            // Write to LOG
            LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_CRMAPI, System.Diagnostics.EventLogEntryType.Error);
            return false;
        }
    }       //END::WAIT_COMPLETE

    /// <summary>
    /// Posts the request text to the primary CRM URL and parses the reply as XML into a DataSet.
    /// After any exception from that attempt, it logs the exception and repeats the whole request
    /// once against MIREDEX_MID_CRM_URL_BACKUP. An exception in the backup attempt is not caught
    /// here, so it reaches the calling DoWork handler, which turns it into a null result.
    /// </summary>
    private DataSet Post(string data)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            // The CRM credentials travel as query parameters, while the request body carries only
            // the XML document.
            WebRequest req = WebRequest.Create(
                MiredexDEF.MIREDEX_MID_CRM_URL + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            req.Method = "POST";

            // This timeout governs GetRequestStream and GetResponse. When it elapses, a
            // WebException sends control to the catch and the backup attempt, so a call where both
            // URLs hang can take about twice this timeout.
            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT; // 22/09/2015

            req.ContentType = "application/x-www-form-urlencoded";

            // Disposing the writer closes the request stream, which completes the body. That must
            // happen before GetResponse, or the request would not be fully sent.
            using (var writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(data);
            }

            var res = (HttpWebResponse)req.GetResponse();
            // ReadXml infers tables and columns from the reply's elements, so the DataSet layout
            // follows whatever the service returns. A reply that is not XML throws and leads to
            // the backup attempt.
            retDataSet.ReadXml(res.GetResponseStream());
            res.Close();
        }

        catch (Exception err)
        {
            // Reached for any first-attempt failure: connection error, timeout, an HTTP error
            // status (GetResponse throws a WebException for these) or an unparseable reply.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "Post() " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);

            // Retry #2 - with backup URL
            WebRequest req = WebRequest.Create(
                MiredexDEF.MIREDEX_MID_CRM_URL_BACKUP + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            req.Method = "POST";
            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT; // 22/09/2015

            req.ContentType = "application/x-www-form-urlencoded";

            using (var writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(data);
            }

            var res = (HttpWebResponse)req.GetResponse();
            retDataSet.ReadXml(res.GetResponseStream());
            res.Close();
        }

        // Whenever the method returns normally, this holds the DataSet filled by whichever attempt
        // succeeded; it is never null here.
        return retDataSet;
    }       //END::Post

    /// <summary>
    /// Same primary-then-backup pattern as Post, but against the keep-alive endpoints.
    /// </summary>
    private DataSet PostKeepAlive(string data)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            WebRequest req = WebRequest.Create(
                MiredexDEF.MIREDEX_KEEP_ALIVE_URL + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            req.Method = "POST";

            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT; // 22/09/2015

            req.ContentType = "application/x-www-form-urlencoded";

            using (var writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(data);
            }

            // Disposing the response releases its connection back to the pool, also when the
            // reply is not XML.
            using (var res = (HttpWebResponse)req.GetResponse())
            {
                retDataSet.ReadXml(res.GetResponseStream());
            }
        }

        catch (Exception err)
        {
            // The log text is prefixed with PostKeepAlive() so keep-alive failures can be told
            // apart from CRM ones. A failure of the backup attempt propagates to
            // bgKeepAlive_DoWork.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "PostKeepAlive() " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);

            // Retry #2 - with backup URL
            WebRequest req = WebRequest.Create(
                MiredexDEF.MIREDEX_KEEP_ALIVE_URL_BACKUP + "?username=" + MiredexDEF.MIREDEX_USERNAME_CRM + "&password=" + MiredexDEF.MIREDEX_PASSWORD_CRM);
            req.Method = "POST";
            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT; // 22/09/2015

            req.ContentType = "application/x-www-form-urlencoded";

            using (var writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(data);
            }

            using (var res = (HttpWebResponse)req.GetResponse())
            {
                retDataSet.ReadXml(res.GetResponseStream());
            }
        }

        return retDataSet;
    }       //END::PostKeepAlive


    /// <summary>
    /// Runs synchronously on the caller's thread, unlike the worker-based requests, so it can block
    /// that thread for up to the request timeout. It makes a single attempt against the primary
    /// URL, with no credentials in the query string and no backup retry. Failures are only logged,
    /// so callers never see an exception.
    /// </summary>
    public void PostInstallLog(string username, string strMessage)
    {
        try
        {
            string data;

            // The body is plain text, not an XML document. For example, username u1 and message
            // done give "u1: <METHOD>SetInstallationLog</METHOD> - done", with neither part
            // escaped.
            data = username + ": <METHOD>SetInstallationLog</METHOD> - " + strMessage;

            WebRequest req = WebRequest.Create(MiredexDEF.MIREDEX_MID_CRM_URL);
            req.Method = "POST";
            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT; // 22/09/2015
            req.ContentType = "application/x-www-form-urlencoded";

            using (var writer = new StreamWriter(req.GetRequestStream()))
            {
                writer.Write(data);
            }

            var res = (HttpWebResponse)req.GetResponse();
            // The reply content is not read; the response stream is only closed.
            res.GetResponseStream().Close();
        }
        catch (Exception err)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "PostInstallLog: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::PostInstallLog

    //---------------------- STEP #1 START

    public void CheckProfileUserAndPassword(string ProfileUserName, string Password)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            // SecurityElement.Escape turns <, >, &, " and ' into entities, so a password such as
            // a<b&c is sent as a&lt;b&amp;c and cannot break the ROOT element structure.
            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>CheckProfileUserAndPassword</METHOD>" +
                            "<ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName>" +
                            "<Password>" + SecurityElement.Escape(Password) + "</Password>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            // RunWorkerAsync returns immediately, and the XML text becomes e.Argument in the
            // DoWork handler. If this worker is still busy from an earlier call, it throws
            // InvalidOperationException, which the catch below logs while m_CRM_API_IN_USE stays
            // true.
            this.bgCheckProfileUserAndPassword.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByIP(): " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::CheckProfileUserAndPassword

    /// <summary>
    /// Runs on a thread-pool thread. It posts the request and hands the DataSet to BackgroundWorker
    /// through e.Result, where RunWorkerCompleted subscribers read it. Because this handler catches
    /// the exception, a failure of both URLs shows up as a null Result rather than in e.Error.
    /// </summary>
    private void bgCheckProfileUserAndPassword_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CheckProfileUserAndPassword", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "CheckProfileUserAndPassword: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgCheckProfileUserAndPassword_DoWork

    public void GetProfileUserIDByIP(string strIPAddress)
    {
        try
        {
            DataSet retDataSet = new DataSet();
            // The caller's address is replaced before the body is built, so the request always
            // carries the literal %IP_TO_REPLACE% token, inserted without escaping, whatever value
            // is passed in.
            strIPAddress = "%IP_TO_REPLACE%";

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetProfileUserIDByIP</METHOD>" +
                            "<IPAddress>" + strIPAddress + "</IPAddress>" +
                            "</ROOT>";
            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            // Same hand-off as the other request methods: the busy flag is set first, then the
            // dedicated worker receives the XML text.
            this.bgGetProfileUserIDByIP.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByIP() " + err.Message, System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetProfileUserIDByIP

    /// <summary>
    /// A null Result from this handler means both the primary and the backup post failed.
    /// </summary>
    private void bgGetProfileUserIDByIP_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByIP", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByIP: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetProfileUserIDByIP_DoWork
    //---------------------- STEP #1 END



    public void GetIPAddressesByCustomerUserID(string CustomerUserID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            // For CustomerUserID 42, the body after the XML declaration is
            // <ROOT><METHOD>GetIPAddressesByCustomerUserID</METHOD><CustomerUserID>42</CustomerUserID></ROOT>.
            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetIPAddressesByCustomerUserID</METHOD>" +
                            "<CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetIPAddressesByCustomerUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressesByCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetIPAddressesByCustomerUserID

    /// <summary>
    /// The try also covers the cast of e.Argument, so an argument that is not a string would be
    /// logged and give a null Result.
    /// </summary>
    private void bgGetIPAddressesByCustomerUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressesByCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressesByCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetIPAddressesByCustomerUserID_DoWork


    /// <summary>
    /// Looks up by profile user ID, whereas GetIPAddressesByCustomerUserID looks up by customer
    /// user ID. Each has its own worker, so one of each can run together, but both set the same
    /// busy flag, so WAIT_COMPLETE cannot tell which one finished.
    /// </summary>
    public void GetIPAddressByProfileUserID(string ProfileUserID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetIPAddressByProfileUserID</METHOD>" +
                            "<ProfileUserID>" + SecurityElement.Escape(ProfileUserID) + "</ProfileUserID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetIPAddressByProfileUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressesByCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetIPAddressByProfileUserID

    /// <summary>
    /// Logs an Information entry only after Post returns. A success therefore leaves one log line,
    /// while a failure leaves this Error line plus the Error that Post logged for its primary
    /// attempt.
    /// </summary>
    private void bgGetIPAddressByProfileUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressByProfileUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetIPAddressByProfileUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetIPAddressByProfileUserID_DoWork


    /// <summary>
    /// The SWID data reaches callers only through the DataSet in this worker's completion event,
    /// not through a return value.
    /// </summary>
    public void GetSWIDByCustomerUserID(string CustomerUserID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetSWIDByCustomerUserID</METHOD>" +
                            "<CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetSWIDByCustomerUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetSWIDByCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetSWIDByCustomerUserID

    /// <summary>
    /// e.Result is set before the success log call, so if that log call threw, the catch would
    /// replace the result with null.
    /// </summary>
    private void bgGetSWIDByCustomerUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetSWIDByCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetSWIDByCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetSWIDByCustomerUserID_DoWork

    public void SetSWIDToCustomerUserID(string CustomerUserID, string strSWID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            // Both values are escaped separately. For example, CustomerUserID 7 and SWID AB&1 give
            // <CustomerUserID>7</CustomerUserID><SWID>AB&amp;1</SWID>.
            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>SetSWIDToCustomerUserID</METHOD>" +
                            "<CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID>" +
                            "<SWID>" + SecurityElement.Escape(strSWID) + "</SWID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            // Write requests use the same asynchronous pattern as lookups, so the change is not
            // confirmed until the worker finishes.
            this.bgSetSWIDToCustomerUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "SetSWIDToCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::SetSWIDToCustomerUserID

    private void bgSetSWIDToCustomerUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "SetSWIDToCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "SetSWIDToCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgSetSWIDToCustomerUserID_DoWork

    /// <summary>
    /// Builds the same two-field body as SetSWIDToCustomerUserID; the two requests differ only in
    /// the METHOD element.
    /// </summary>
    public void RemoveSWIDFromCustomerUserID(string CustomerUserID, string strSWID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>RemoveSWIDFromCustomerUserID</METHOD>" +
                            "<CustomerUserID>" + SecurityElement.Escape(CustomerUserID) + "</CustomerUserID>" +
                            "<SWID>" + SecurityElement.Escape(strSWID) + "</SWID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgRemoveSWIDFromCustomerUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "RemoveSWIDFromCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::RemoveSWIDFromCustomerUserID

    /// <summary>
    /// Same result contract as the other handlers: a DataSet parsed from the reply, or null after
    /// both URLs failed.
    /// </summary>
    private void bgRemoveSWIDFromCustomerUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "RemoveSWIDFromCustomerUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "RemoveSWIDFromCustomerUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgRemoveSWIDFromCustomerUserID_DoWork


    /// <summary>
    /// Sends only the ProfileUserName element. A name containing &amp; or &lt; arrives escaped, for
    /// example a&amp;b becomes a&amp;amp;b.
    /// </summary>
    public void GetCustomerUserIDByProfileUserName(string ProfileUserName)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetCustomerUserIDByProfileUserName</METHOD>" +
                            "<ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName>" +
                           "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetCustomerUserIDByProfileUserName.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetCustomerUserIDByProfileUserName: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetCustomerUserIDByProfileUserName

    /// <summary>
    /// Runs on a pool thread, so it must not touch UI controls; the result is passed back only
    /// through e.Result.
    /// </summary>
    private void bgGetCustomerUserIDByProfileUserName_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetCustomerUserIDByProfileUserName", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetCustomerUserIDByProfileUserName: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetCustomerUserIDByProfileUserName_DoWork

    /// <summary>
    /// Sends the same ProfileUserName element as GetCustomerUserIDByProfileUserName but names a
    /// different METHOD. The two calls use separate workers.
    /// </summary>
    public void GetProfileUserIDByProfileUserName(string ProfileUserName)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetProfileUserIDByProfileUserName</METHOD>" +
                            "<ProfileUserName>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUserName>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetProfileUserIDByProfileUserName.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByProfileUserName: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetProfileUserIDByProfileUserName

    /// <summary>
    /// A null Result here covers timeouts, HTTP errors and replies that are not XML, from both
    /// URLs.
    /// </summary>
    private void bgGetProfileUserIDByProfileUserName_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByProfileUserName", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserIDByProfileUserName: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetProfileUserIDByProfileUserName_DoWork



    /// <summary>
    /// Starts the lookup and returns immediately; any names come back only in the DataSet delivered
    /// by bgGetProfileUserNamesBySWID.
    /// </summary>
    public void GetProfileUserNamesBySWID(string SWID, ref string[] ProfileUserNamesArray)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetProfileUserNamesBySWID</METHOD>" +
                            "<SWID>" + SecurityElement.Escape(SWID) + "</SWID>" +
                           "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetProfileUserNamesBySWID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNamesBySWID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetProfileUserNamesBySWID

    /// <summary>
    /// Success and failure are each logged once here, under this call's name.
    /// </summary>
    private void bgGetProfileUserNamesBySWID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNamesBySWID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNamesBySWID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetProfileUserNamesBySWID_DoWork

    /// <summary>
    /// Reverse of GetProfileUserIDByProfileUserName: it sends a ProfileUserID element and asks for
    /// the name.
    /// </summary>
    public void GetProfileUserNameByProfileUserID(string ProfileUserID)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<METHOD>GetProfileUserNameByProfileUserID</METHOD>" +
                            "<ProfileUserID>" + SecurityElement.Escape(ProfileUserID) + "</ProfileUserID>" +
                            "</ROOT>";

            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgGetProfileUserNameByProfileUserID.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNameByProfileUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::GetProfileUserNameByProfileUserID

    /// <summary>
    /// Same flow as the other CRM handlers, posting through Post with its backup retry.
    /// </summary>
    private void bgGetProfileUserNameByProfileUserID_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();

        try
        {
            string data = (string)e.Argument;
            retDataSet = this.Post(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNameByProfileUserID", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "GetProfileUserNameByProfileUserID: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgGetProfileUserNameByProfileUserID_DoWork

    /// <summary>
    /// Sends a heartbeat for one profile user through PostKeepAlive. The body has only a
    /// ProfileUsername element, with a lower-case n, and no METHOD element, unlike the CRM
    /// requests. A name of -99 or an empty string is rejected with a warning before the busy flag
    /// is set, so WAIT_COMPLETE does not wait on a call that never started.
    /// </summary>
    public void KeepAlive(string ProfileUserName)
    {
        try
        {
            DataSet retDataSet = new DataSet();

            string data = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                            "<ROOT>" +
                            "<ProfileUsername>" + SecurityElement.Escape(ProfileUserName) + "</ProfileUsername>" +
                            "</ROOT>";

            // The body is built before this check and is simply discarded on rejection. The
            // comparison is exact, so values such as " -99" with a space, or null, pass through
            // and are sent.
            if (("-99" == ProfileUserName) || ("" == ProfileUserName))
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "KeepAlive() ProfileUserName==" + ProfileUserName, System.Diagnostics.EventLogEntryType.Warning);
                return;
            }
            // Waiting for completed#
            this.m_CRM_API_IN_USE = true;
            this.bgKeepAlive.RunWorkerAsync(data);
        }
        catch (Exception err)
        {
            // Write to LOG
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "KeepAlive: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::KeepAlive

    /// <summary>
    /// Same result contract as the CRM handlers, but the request goes to the keep-alive endpoints
    /// and their backup.
    /// </summary>
    private void bgKeepAlive_DoWork(object sender, DoWorkEventArgs e)
    {
        DataSet retDataSet = new DataSet();
        try
        {
            string data = (string)e.Argument;
            retDataSet = this.PostKeepAlive(data);

            e.Result = retDataSet;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "KeepAlive", System.Diagnostics.EventLogEntryType.Information);
        }
        catch (Exception err)
        {
            e.Result = null;
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_CRMAPI, true, "KeepAlive: " + err.ToString(), System.Diagnostics.EventLogEntryType.Error);
        }
    }       //END::bgKeepAlive_DoWork
}
