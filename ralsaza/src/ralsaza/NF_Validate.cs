/*
 * Runs a manual, staged check of network access, configuration and CRM licensing, and shows each
 * stage as a question mark, a check or a cross next to its label. The validate button starts one
 * of two BackgroundWorkers, chosen by the dialer-only flag. That worker runs ValidateManual or
 * ValidateLiteManual on a pool thread, and each path probes the network, loads a configuration
 * file and checks the external IP. The full path then calls CheckCRM, which chains blocking CRM
 * lookups whose results come back through shared fields. The lite path asks the dialer for its
 * status instead. Every UI change from the worker goes through SetStage, SetLabel or SetRunning,
 * which post to the UI thread, and the Load handler must create the CRM instance before any check
 * can start.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DotRas.MelnoLia;

namespace ralsaza
{
    public partial class NF_Validate : Form
    {
        /// <summary>
        /// Created in InitializeCRM during Load, and null before that. One instance carries every
        /// CRM call, WAIT_COMPLETE and the in-use flag, so the chained lookups in CheckCRM and the
        /// keepalive all share its state.
        /// </summary>
        private CRMApi m_CRM_Api;
        private int m_NumOfLicenses;
        /// <summary>
        /// Decides stage 8. It is set only by the SWID handler on a match and cleared by CheckCRM
        /// before each SWID lookup.
        /// </summary>
        private bool m_blSWIDexists;
        /// <summary>
        /// Input to the stage 7 SWID lookup, read only after the stage 6 call has completed. It
        /// starts empty, so a stage 7 call before any stage 6 result would send an empty id.
        /// </summary>
        private string m_CustomerUserID = "";
        private string m_SWID = "";
        /// <summary>
        /// Input to the stage 6 customer lookup and to KeepAliveOnce, which treats both the empty
        /// string and "-99" as having no user name.
        /// </summary>
        private string m_ProfileUserName = "";
        /// <summary>
        /// Holds "-99" after a failed lookup. Two handlers persist this value.
        /// </summary>
        private string m_ProfileUserID = "";
        
        /// <summary>
        /// Only the designer controls are built here. The CRM instance and the language labels are
        /// set up in the Load handler.
        /// </summary>
        public NF_Validate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each CRM call has its own BackgroundWorker, and the handlers in the partial files run
        /// when that worker completes. This is called from Load, so m_CRM_Api stays null until the
        /// form has loaded.
        /// </summary>
        private void InitializeCRM()
        {
            // Builds a new CRM instance on each Load, and the subscriptions below attach this
            // form's completion handlers to that instance's workers.
            m_CRM_Api = new CRMApi();
            // The profile id handler completes stage 4, and CheckCRM then reads m_ProfileUserID to
            // start stage 5.
            m_CRM_Api.bgGetProfileUserIDByIP.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgGetProfileUserIDByIP_RunWorkerCompleted);              
            m_CRM_Api.bgGetSWIDByCustomerUserID.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgGetSWIDByCustomerUserID_RunWorkerCompleted);
            m_CRM_Api.bgRemoveSWIDFromCustomerUserID.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRemoveSWIDFromCustomerUserID_RunWorkerCompleted);
            m_CRM_Api.bgGetCustomerUserIDByProfileUserName.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgGetCustomerUserIDByProfileUserName_RunWorkerCompleted);
            // This is attached together with the rest, but CheckCRM never starts this lookup, so
            // the handler runs only if some other caller uses it.
            m_CRM_Api.bgGetProfileUserNamesBySWID.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgGetProfileUserNamesBySWID_RunWorkerCompleted);
            m_CRM_Api.bgGetProfileUserNameByProfileUserID.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgGetProfileUserNameByProfileUserID_RunWorkerCompleted);
            m_CRM_Api.bgCheckProfileUserAndPassword.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgCheckProfileUserAndPassword_RunWorkerCompleted); 
            // KeepAliveOnce waits on this worker through WAIT_COMPLETE, and a true result ends its
            // retry loop.
            m_CRM_Api.bgKeepAlive.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgKeepAlive_RunWorkerCompleted);            
        }

        /// <summary>
        /// In dialer-only mode, stages 4 to 8 are hidden because ValidateLiteManual never sets
        /// them.
        /// </summary>
        private void SetLanguageLabels()
        {
            // An exception from any label lookup is logged and ends the method, so later labels
            // keep their designer text and the dialer-only hiding below can be skipped.
            try
            {
                this.Text = XmlApi.GetLangLabel("ValidateFormTitle");
                // Only the validate button takes the right-to-left setting, and the other controls
                // keep their designer layout.
                btnValidate.RightToLeft = XmlApi.GetRightToLeft();
                btnValidate.Text = XmlApi.GetLangLabel("btnValidate");
                btnClose.Text = XmlApi.GetLangLabel("CloseButton");
                labelValidateStage1.Text = XmlApi.GetLangLabel("labelValidateStage1");
                labelValidateStage2.Text = XmlApi.GetLangLabel("labelValidateStage2");
                labelValidateStage3.Text = XmlApi.GetLangLabel("labelValidateStage3");
                labelValidateStage4.Text = XmlApi.GetLangLabel("labelValidateStage4");
                labelValidateStage5.Text = XmlApi.GetLangLabel("labelValidateStage5");
                labelValidateStage6.Text = XmlApi.GetLangLabel("labelValidateStage6");
                labelValidateStage7.Text = XmlApi.GetLangLabel("labelValidateStage7");
                labelValidateStage8.Text = XmlApi.GetLangLabel("labelValidateStage8");
                // Both the icon and the label are hidden for each of stages 4 to 8, so the dialog
                // shows only stages 1 to 3.
                if (MiredexDEF.MIREDEX_DIALER_ONLY)
                {
                    labelValidateStage4.Visible = false;
                    labelValidateStage5.Visible = false;
                    labelValidateStage6.Visible = false;
                    labelValidateStage7.Visible = false;
                    labelValidateStage8.Visible = false;
                    pbValidateStage4.Visible = false;
                    pbValidateStage5.Visible = false;
                    pbValidateStage6.Visible = false;
                    pbValidateStage7.Visible = false;
                    pbValidateStage8.Visible = false;
                }                
            }
            catch (Exception e)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, e.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Resets all eight icons and disables the button until SetRunning(false). RunWorkerAsync
        /// throws if the worker is still busy, and disabling the button keeps that from happening.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            try
            {                
                SetStage(0, 0);
                btnValidate.Enabled = false;
                progressBar1.Visible = true;
                // Clears the configuration source and external IP shown by the previous run, so
                // stale values don't sit beside fresh question marks.
                labelMiredexConfigNum.Text = "";
                labelExtIP.Text = "";
                // The dialer-only flag is read again here, so the worker that runs matches the
                // stages SetLanguageLabels left visible.
                if (!MiredexDEF.MIREDEX_DIALER_ONLY)
                {
                    // RunWorkerAsync returns at once and the checks run on a pool thread. The
                    // button stays disabled until the validation path calls SetRunning(false).
                    bgWorkerValidateManual.RunWorkerAsync();
                }
                else
                {
                    bgWorkerValidateManualLite.RunWorkerAsync();
                }                
                progressBar1.Visible = true;
                btnValidate.Enabled = false;
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Runs on bgWorkerValidateManual's thread. All UI changes go through SetStage, SetLabel
        /// and SetRunning, which marshal to the UI thread. Each blocking path ends with
        /// SetRunning(false) so the button comes back.
        /// </summary>
        private void ValidateManual()
        {            
            try
            {
                // The external IP is fetched first: the context IP, stage 3 and the CRM profile
                // lookup all read GLOBAL.ExternalIP.
                WhatIsMyIP.GetIpNOW();
                // Passes whatever GetIpNOW just stored in GLOBAL.ExternalIP, including the
                // sentinel value that stage 3 later reports as failed.
                CONTROL.SetContextIP(GLOBAL.ExternalIP);
                // Stages 2 to 8 still show the question marks set by the click, so a failure in
                // stage 1 leaves them that way.
                SetStage(1, 0);
                if (!WhatIsMyIP.CheckIfAdapterConnected())
                {
                    SetStage(1, 2);
                    // Every failing branch repeats one sequence: a cross on stage 1, BlockNOW with
                    // a localized message, a FailureAudit log entry, clearing the connected flag,
                    // then SetRunning(false) and return. The later stages are never reached.
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked7) Network adapter not up", System.Diagnostics.EventLogEntryType.FailureAudit);
                    GLOBAL.blConnectedToInternet = false;
                    SetRunning(false);
                    return;
                }
                // This is assigned only in the success branch, because the failing branch returns
                // on every path before it needs a configuration.
                CONFIG xCONFIG;
                // The causes below are probed only when the web site is unreachable. They run in
                // order from local to remote, and the first failing step decides which Blocked
                // message is shown.
                if (!WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_WEB_SITE, 2))
                {
                    // Stage 1 is marked failed as soon as the web site ping fails. The steps that
                    // follow only decide which message explains the failure.
                    SetStage(1, 2);
                    // The adapter is checked again after the failed ping, so an adapter that went
                    // down meanwhile reports Blocked7 rather than a gateway error.
                    if (!WhatIsMyIP.CheckIfAdapterConnected())
                    {
                        SetStage(1, 2);
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked7) Network adapter not up", System.Diagnostics.EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        SetRunning(false);
                        return;
                    }
                    // The gateway is looked up only after the adapter is confirmed up, so a
                    // missing gateway is not reported for an adapter that is down.
                    string strGateway = WhatIsMyIP.GetGateway();                    
                    // GetGateway returns this value when no gateway is found, as the Blocked9 log
                    // text says, and then no ping is tried.
                    if ("0.0.0.0" == strGateway)
                    {
                        SetStage(1, 2);                        
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked9"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked9) No Gateway address found", System.Diagnostics.EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        SetRunning(false);
                        return;
                    }
                    // A gateway that answers rules out the local network as the cause, and the
                    // check moves on to the redirect host.
                    if (!WhatIsMyIP.PingHost(strGateway, 2))
                    {
                        SetStage(1, 2);                        
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked10"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked10) Gateway exists but unreachable: "+ strGateway, System.Diagnostics.EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        SetRunning(false);
                        return;
                    }
                    else
                    {
                        // The redirect host is pinged by its IP string, so a failure here points
                        // to the route beyond the gateway and not to name lookup.
                        if (!WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_REDIRECT_IP_STRING, 2))
                        {
                            SetStage(1, 2);
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked0) No Internet Connection found", System.Diagnostics.EventLogEntryType.FailureAudit);
                            GLOBAL.blConnectedToInternet = false;
                            SetRunning(false);
                            return;
                        }
                        else
                        {
                            // The redirect host answered the ping. IsInternetConnection returning
                            // true is reported as a DNS error (Blocked8), and false as no
                            // connection (Blocked0).
                            if (WhatIsMyIP.IsInternetConnection(MiredexDEF.MIREDEX_REDIRECT_IP_STRING))
                            {
                                SetStage(1, 2);
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked8"));
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked8) DNS Error found", System.Diagnostics.EventLogEntryType.FailureAudit);
                                GLOBAL.blConnectedToInternet = false;
                                SetRunning(false);
                                return;
                            }
                            else
                            {
                                SetStage(1, 2);
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked0) No Internet Connection found", System.Diagnostics.EventLogEntryType.FailureAudit);
                                GLOBAL.blConnectedToInternet = false;
                                SetRunning(false);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // A reply from the web site passes stage 1 straight away and skips the gateway
                    // and redirect diagnosis.
                    SetStage(1, 1);
                    SetStage(2, 0);
                    // A new CONFIG is built on each run, so nothing from an earlier run's
                    // configuration object carries over.
                    xCONFIG = new CONFIG();
                    // Configuration fallback runs in order: file 1, then file 2 from its stored
                    // location, then the local copy. Stage 2 fails only when all three fail, and
                    // validation carries on either way.
                    if (xCONFIG.GetConfigFile(false, false))
                    {
                        // The source labels are fixed English text and are not taken from the
                        // language table.
                        SetLabel("labelMiredexConfigNum", "(Configuration File 1)");
                        SetStage(2, 1);
                    }
                    else
                    {
                        string strTemp;
                        // The file 2 location comes from the INI file or from the registry,
                        // depending on the same flag used for the write-back below.
                        if (MiredexDEF.MIREDEX_USE_INI_FILE)
                        {
                            strTemp = MiredexINI.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                        }
                        else
                        {
                            strTemp = MiredexReg.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                        }
                        // A null read keeps the current MIREDEX_WEB_CONFIG2_FILE.
                        if (null != strTemp) { MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strTemp; }
                        // This second attempt uses the location just read, or the value already
                        // set when the read returned null.
                        if (xCONFIG.GetConfigFile(true, false))
                        {
                            SetLabel("labelMiredexConfigNum", "(Configuration File 2)");
                            SetStage(2, 1);
                        }
                        else
                        {
                            // The local copy is the last fallback, and it is tried only after both
                            // remote files have failed.
                            if (xCONFIG.GetConfigFile(true, true))
                            {
                                SetLabel("labelMiredexConfigNum", "(Configuration File LOCAL)");
                                SetStage(2, 1);
                            }
                            else
                            {
                                // A failed configuration marks stage 2 with a cross but does not
                                // return, so stage 3 and the CRM checks still run.
                                SetStage(2, 2);
                            }
                        }
                    }
                    // The file 2 location is written back on every run, even when file 1 succeeded
                    // or every source failed.
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        // Whatever the source, the current file 2 location is stored again, so the
                        // next run's read returns this run's value.
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
                    }
                    else
                    {
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
                    }
                    // Stage 3 reuses the IP fetched at the start of the run and makes no new
                    // request.
                    SetStage(3, 0);
                    // The IP is displayed before it is judged, so a failed stage 3 still shows
                    // which value was tested.
                    SetLabel("labelExtIP", "(" + GLOBAL.ExternalIP + ")");
                    // Only this exact sentinel fails stage 3, and any other string, an empty one
                    // included, passes.
                    if ("99.99.99.99" == GLOBAL.ExternalIP)
                    {
                        SetStage(3, 2);
                    }
                    else
                    {
                        SetStage(3, 1);
                    }
                    // With true, a failed CRM stage still reaches SetRunning(false) at the end.
                    // The nesting in CheckCRM skips the later stages either way.
                    CheckCRM(true);
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is logged here, without the stack trace that the
                // other handlers record.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "ValidateManual: EXECPTION: " + exc.Message, System.Diagnostics.EventLogEntryType.FailureAudit);
                // Re-enables the button after an exception, which is needed because no completion
                // handler on the worker does it.
                SetRunning(false);
            }
        }

        /// <summary>
        /// Dialer-only path. Stages 1 to 3 run as in ValidateManual, then the dialer status
        /// replaces the CRM checks. This path passes 1 rather than 2 to PingHost, skips the second
        /// adapter check, and sets GLOBAL.blConnectedToInternet on success.
        /// </summary>
        private void ValidateLiteManual()
        {
            try
            {
                WhatIsMyIP.GetIpNOW();
                CONTROL.SetContextIP(GLOBAL.ExternalIP);
                SetStage(1, 0);
                if (!WhatIsMyIP.CheckIfAdapterConnected())
                {
                    SetStage(1, 2);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked7) Network adapter not up", System.Diagnostics.EventLogEntryType.FailureAudit);
                    GLOBAL.blConnectedToInternet = false;
                    SetRunning(false);
                    return;
                }
                // A single attempt per ping makes a failing diagnosis finish faster than the full
                // path does.
                if (!WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_WEB_SITE, 1))
                {
                    // Unlike the full path, the gateway is read right after the failed ping,
                    // without checking the adapter a second time.
                    SetStage(1, 2);                    
                    string strGateway = WhatIsMyIP.GetGateway();
                    if ("0.0.0.0" == strGateway)
                    {
                        SetStage(1, 2);
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked9"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked9) No Gateway address found", System.Diagnostics.EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        SetRunning(false);
                        return;
                    }
                    if (!WhatIsMyIP.PingHost(strGateway, 1))
                    {
                        SetStage(1, 2);
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked10"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked10) Gateway exists but unreachable: " + strGateway, System.Diagnostics.EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        SetRunning(false);
                        return;
                    }
                    else
                    {
                        if (!WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_REDIRECT_IP_STRING, 1))
                        {
                            SetStage(1, 2);
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked0) No Internet Connection found", System.Diagnostics.EventLogEntryType.FailureAudit);
                            GLOBAL.blConnectedToInternet = false;
                            SetRunning(false);
                            return;
                        }
                        else
                        {
                            if (WhatIsMyIP.IsInternetConnection(MiredexDEF.MIREDEX_REDIRECT_IP_STRING))
                            {
                                SetStage(1, 2);
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked8"));
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked8) DNS Error found", System.Diagnostics.EventLogEntryType.FailureAudit);
                                GLOBAL.blConnectedToInternet = false;
                                SetRunning(false);
                                return;
                            }
                            else
                            {
                                SetStage(1, 2);
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked0) No Internet Connection found", System.Diagnostics.EventLogEntryType.FailureAudit);
                                GLOBAL.blConnectedToInternet = false;
                                SetRunning(false);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    SetStage(1, 1);
                    // Only this path sets the connected flag to true, and it does so as soon as
                    // the web site answers.
                    GLOBAL.blConnectedToInternet = true;
                    SetStage(2, 0);
                    CONFIG xCONFIG = new CONFIG();
                    // Uses the same three-step fallback and file 2 location handling as
                    // ValidateManual, with the same English source labels.
                    if (xCONFIG.GetConfigFile(false, false))
                    {
                        SetLabel("labelMiredexConfigNum", "(Configuration File 1)");
                        SetStage(2, 1);
                    }
                    else
                    {
                        string strTemp;
                        if (MiredexDEF.MIREDEX_USE_INI_FILE)
                        {
                            strTemp = MiredexINI.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                        }
                        else
                        {
                            strTemp = MiredexReg.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                        }
                        if (null != strTemp) { MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strTemp; }
                        if (xCONFIG.GetConfigFile(true, false))
                        {
                            SetLabel("labelMiredexConfigNum", "(Configuration File 2)");
                            SetStage(2, 1);
                        }
                        else
                        {
                            if (xCONFIG.GetConfigFile(true, true))
                            {
                                SetLabel("labelMiredexConfigNum", "(Configuration File LOCAL)");
                                SetStage(2, 1);
                            }
                            else
                            {
                                SetStage(2, 2);
                            }
                        }
                    }
                    // The file 2 location is written back whatever the outcome, as on the full
                    // path.
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
                    }
                    else
                    {
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
                    }
                    SetStage(3, 0);
                    SetLabel("labelExtIP", "(" + GLOBAL.ExternalIP + ")");
                    // The same sentinel fails stage 3 here, and validation still goes on to the
                    // dialer check.
                    if ("99.99.99.99" == GLOBAL.ExternalIP)
                    {
                        SetStage(3, 2);
                    }
                    else
                    {
                        SetStage(3, 1);
                    }
                    // A new dialer object is built for each run, and only its status is read.
                    NF_Dialer xDialer = new NF_Dialer();
                    // A connected dialer hides the blocked icon; otherwise access is blocked with
                    // Blocked11. The stage icons stay as they are in both cases.
                    if (xDialer.GetStatus())
                    {
                        CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.HIDE, "");
                    }
                    else
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked11) ValidateLiteManual: Not Connected to Miredex Servers", System.Diagnostics.EventLogEntryType.FailureAudit);
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked11"));
                    }
                    // Both dialer outcomes end here, so every path through this method re-enables
                    // the button.
                    SetRunning(false);                    
                }
            }
            catch (Exception exc)
            {
                // As on the full path, an exception logs its message and releases the button.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "ValidateLiteManual: EXECPTION: " + exc.Message, System.Diagnostics.EventLogEntryType.FailureAudit);
                SetRunning(false);
            }
        }

        /// <summary>
        /// Chains four CRM calls, each feeding the next: external IP to profile id, to profile user
        /// name, to customer id, to SWID list. WAIT_COMPLETE blocks this background thread until
        /// the matching handler signals. A stage runs only after the previous one passed.
        /// </summary>
        private void CheckCRM(bool blForceOK)
        {
            try
            {
                // The whole check is skipped while a CRM call is in flight. Each completion
                // handler clears this flag.
                if (m_CRM_Api.m_CRM_API_IN_USE) { SetRunning(false); return; }
                // This stays false only when all five checks, stages 4 to 8, pass. Only the force
                // flag lets execution reach the final step with it set to true.
                bool blProblem = false;
                // Set at the start of every CRM check, before any lookup runs or fails.
                GLOBAL.blShowBaloon = true;
                SetStage(4, 0);                
                // The profile lookup is keyed on the external IP from this run, including the
                // sentinel value that stage 3 may have failed.
                m_CRM_Api.GetProfileUserIDByIP(GLOBAL.ExternalIP);
                // WAIT_COMPLETE blocks this worker thread until the handler signals, and false
                // counts as a failed stage.
                if (!m_CRM_Api.WAIT_COMPLETE())
                {
                    SetStage(4, 2);                    
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked2) CheckCRM: API_1_GetProfileUserIDByIP", System.Diagnostics.EventLogEntryType.FailureAudit);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked2"));
                    // With the force flag false, the method returns at the first failed stage
                    // before it reaches SetRunning(false). With true it records the problem and
                    // lets the nesting skip the rest.
                    if (!blForceOK) { return; }
                    blProblem = true;
                }
                else
                {                    
                    SetStage(4, 1);
                    SetStage(5, 0);                    
                    // m_ProfileUserID is read only after the stage 4 wait returned true, so it
                    // holds the value the profile handler stored for this run.
                    m_CRM_Api.GetProfileUserNameByProfileUserID(m_ProfileUserID);                    
                    if (!m_CRM_Api.WAIT_COMPLETE())
                    {
                        SetStage(5, 2);                        
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked3) CheckCRM: API_10_GetProfileUserNameByProfileUserID", System.Diagnostics.EventLogEntryType.FailureAudit);
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked3"));
                        if (!blForceOK) { return; }
                        blProblem = true;
                    }
                    else
                    {                        
                        SetStage(5, 1);
                        SetStage(6, 0);                        
                        // The user name comes from the stage 5 handler. Example with the force
                        // flag true: if stage 5 fails, stages 6 to 8 keep their question marks,
                        // Blocked3 is shown, the block stays, and the button comes back.
                        m_CRM_Api.GetCustomerUserIDByProfileUserName(m_ProfileUserName);
                        if (!m_CRM_Api.WAIT_COMPLETE())
                        {
                            SetStage(6, 2);                            
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked4) CheckCRM: API_7_GetCustomerUserIDByProfileUserName", System.Diagnostics.EventLogEntryType.FailureAudit);
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked4"));
                            if (!blForceOK) { return; }
                            blProblem = true;
                        }
                        else
                        {                            
                            SetStage(6, 1);
                            SetStage(7, 0);
                            // Cleared before the lookup so that a match from an earlier run cannot
                            // pass stage 8.
                            m_blSWIDexists = false;
                            // The customer id from stage 6 is the key, and the handler sets
                            // m_blSWIDexists only when it finds a match.
                            m_CRM_Api.GetSWIDByCustomerUserID(m_CustomerUserID);
                            if (!m_CRM_Api.WAIT_COMPLETE())
                            {
                                SetStage(7, 2);                                
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked5) CheckCRM: API_4_GetSWIDByCustomerUserID", System.Diagnostics.EventLogEntryType.FailureAudit);
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked5"));
                                if (!blForceOK) { return; }
                                blProblem = true;
                            }
                            else
                            {                                
                                SetStage(7, 1);
                                SetStage(8, 0);
                                // Stage 7 passing means only that the lookup worked. Stage 8
                                // additionally requires this installation's SWID to be on the
                                // list.
                                if (!m_blSWIDexists)
                                {
                                    // Stage 8 can fail even though every lookup succeeded, for
                                    // example when the SWID list is empty or lacks this
                                    // installation.
                                    SetStage(8, 2);                                    
                                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked6) CheckCRM: !m_blSWIDexists", System.Diagnostics.EventLogEntryType.FailureAudit);
                                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked6"));
                                    if (!blForceOK) { return; }
                                    blProblem = true;
                                }
                                else
                                {                                    
                                    SetStage(8, 1);
                                }
                            }
                        }
                    }
                }
                // Only a full pass lifts the block, hides the icon and sends the keepalive.
                if (!blProblem)
                {
                    // Clears the global block flag. Failed runs never set it back to false, so an
                    // earlier block stays until a full pass.
                    MiredexDEF.MIREDEX_BLOCK_NOW = false;
                    CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.HIDE, "");
                    // The keepalive runs on this worker thread before SetRunning(false), so the
                    // button can stay disabled for the length of the retry loop.
                    KeepAliveOnce();
                }
                // With the force flag true, both a full pass and a failed stage arrive here.
                SetRunning(false);
            }
            catch (Exception exc)
            {
                // An exception at any stage is logged, and the button is released without changing
                // the block state.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
                SetRunning(false);
            }
        }

        /// <summary>
        /// Makes up to MIREDEX_RETRY_KEEP_ALIVE attempts, 3 seconds apart, on the calling
        /// background thread. With 3 retries the sleeps alone add up to about 9 seconds. A missing
        /// or "-99" user name still uses up attempts, and a count of zero or less sends nothing.
        /// </summary>
        private void KeepAliveOnce()
        {            
            // With the stop flag set, no attempt is made and nothing is logged.
            if (MiredexDEF.MIREDEX_KEEPALIVE_STOP) { return; }
            try
            {
                // Example with 3 attempts and a user name of "-99": three warnings and three
                // 3-second sleeps, about 9 seconds in total, with no CRM call at all.
                for (int i = 0; i < MiredexDEF.MIREDEX_RETRY_KEEP_ALIVE; i++)
                {
                    // The user name is checked again on every pass. A missing name is only logged
                    // and waited on, and it is never fetched again.
                    if (("-99" == m_ProfileUserName) || ("" == m_ProfileUserName))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "KeepAliveOnce: ProfileUserName==" + m_ProfileUserName, System.Diagnostics.EventLogEntryType.Warning);
                        System.Threading.Thread.Sleep(3000);
                    }
                    else
                    {
                        // Each attempt reuses the shared CRM instance, so the keepalive handler
                        // has to finish before WAIT_COMPLETE returns.
                        m_CRM_Api.KeepAlive(m_ProfileUserName);
                        // A successful keepalive leaves the loop at once, with no sleep and no
                        // warning.
                        if (m_CRM_Api.WAIT_COMPLETE()) { break; }
                        // A failed attempt sleeps before logging, so even the last attempt waits 3
                        // seconds before the method returns.
                        System.Threading.Thread.Sleep(3000);
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "KeepAliveOnce: API_12_KeepAlive: Retry=" + i, System.Diagnostics.EventLogEntryType.Warning);
                    }
                }
            }
            catch (Exception exc)
            {
                // A thrown exception ends all remaining attempts. It is logged only and does not
                // block access or touch the stage icons.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(KeepAliveOnce) ERROR: " + exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// InitializeCRM must run here before the button can start a check, because CheckCRM
        /// dereferences m_CRM_Api.
        /// </summary>
        private void NF_Validate_Load(object sender, EventArgs e)
        {
            try
            {
                // The branding flag picks the header image and window icon as a pair, so the two
                // always come from the same set.
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2_Selmevel;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green_Selmevel;
                }
                else
                {
                    pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green;
                }
                labelExtIP.Text = "";
                labelMiredexConfigNum.Text = "";
                // The progress bar stays hidden until the button starts a check, and
                // SetRunning(false) hides it again.
                progressBar1.Visible = false;                
                InitializeCRM();
                // Language labels are applied after the CRM setup, so a failure in
                // SetLanguageLabels cannot leave m_CRM_Api null.
                SetLanguageLabels();
            }
            catch (Exception exc)
            {
                // If the CRM setup throws, it is only logged, and a later click would then reach
                // CheckCRM with no instance.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// When called from a worker, the update is posted with BeginInvoke, so the caller
        /// continues before the label changes. Names other than the two listed are ignored.
        /// </summary>
        private void SetLabel(string lblName, string lblText)
        {            
            // Worker threads take this branch, and on the UI thread the label is set directly.
            if (this.InvokeRequired)
            {
                // Posts the same name and text back to this method, which then runs on the UI
                // thread and skips this branch.
                this.BeginInvoke(new DelegateSetLabel(SetLabel), new object[] { lblName, lblText });             
                return;
            }            
            try
            {
                // The name is matched as an exact, case-sensitive string against the two fields.
                switch (lblName)
                {
                    case "labelMiredexConfigNum": labelMiredexConfigNum.Text = lblText; break;
                    case "labelExtIP": labelExtIP.Text = lblText; break;                    
                }
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Only false has an effect; true changes nothing.
        /// </summary>
        private void SetRunning(bool blVal)
        {
            // Called from both worker methods and CheckCRM, so most calls arrive off the UI thread
            // and are posted.
            if (this.InvokeRequired)
            {
                // The post is asynchronous, so the worker can finish before the button is actually
                // re-enabled.
                this.BeginInvoke(new DelegateSetRunning(SetRunning), new object[] { blVal });
                return;
            }            
            try
            {                
                // Hides the progress bar and re-enables the button. This is the only place that
                // undoes the click's disabling.
                if (!blVal)
                {
                    progressBar1.Visible = false;
                    btnValidate.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// iVal 0 shows the question mark, 1 the check and 2 the cross; any other value shows the
        /// question mark. Stage 0 resets all eight icons without changing visibility, and a stage
        /// outside 0 to 8 changes nothing.
        /// </summary>
        private void SetStage(int iStage, int iVal)
        {
            // Worker calls are posted, so stage icons change in the order the calls were made,
            // once the UI thread handles them.
            if (this.InvokeRequired)
            {                
                // The arguments are boxed into an object array and unpacked by the delegate when
                // this method runs again on the UI thread.
                this.BeginInvoke(new DelegateSetStage(SetStage), new object[] { iStage, iVal });
                return;
            }            
            try
            {
                // Starting from the question mark makes any iVal other than 1 or 2 fall back to
                // it, negative values included.
                Image imgStage = ralsaza.Properties.Resources.question_mark;
                if (iVal == 0) { imgStage = ralsaza.Properties.Resources.question_mark; }
                else if (1 == iVal) { imgStage = ralsaza.Properties.Resources.symbol_check; }
                else if (2 == iVal) { imgStage = ralsaza.Properties.Resources.symbol_delete; }
                switch (iStage)
                {
                    // The reset sets only the images and leaves visibility as it is, so stages
                    // hidden in dialer-only mode stay hidden.
                    case 0: pbValidateStage1.BackgroundImage = imgStage;
                            pbValidateStage2.BackgroundImage = imgStage;
                            pbValidateStage3.BackgroundImage = imgStage;
                            pbValidateStage4.BackgroundImage = imgStage;
                            pbValidateStage5.BackgroundImage = imgStage;
                            pbValidateStage6.BackgroundImage = imgStage;
                            pbValidateStage7.BackgroundImage = imgStage;
                            pbValidateStage8.BackgroundImage = imgStage;
                            break;
                    // A single stage also sets its icon and label visible, so any visibility
                    // hidden before that stage was set is undone.
                    case 1: pbValidateStage1.BackgroundImage = imgStage;
                            pbValidateStage1.Visible = true;
                            labelValidateStage1.Visible = true;
                            break;
                    case 2: pbValidateStage2.BackgroundImage = imgStage;
                            pbValidateStage2.Visible = true;
                            labelValidateStage2.Visible = true;
                            break;
                    case 3: pbValidateStage3.BackgroundImage = imgStage;
                            pbValidateStage3.Visible = true;
                            labelValidateStage3.Visible = true;
                            break;
                    case 4: pbValidateStage4.BackgroundImage = imgStage;
                            pbValidateStage4.Visible = true;
                            labelValidateStage4.Visible = true;
                            break;
                    case 5: pbValidateStage5.BackgroundImage = imgStage;
                            pbValidateStage5.Visible = true;
                            labelValidateStage5.Visible = true;
                            break;
                    case 6: pbValidateStage6.BackgroundImage = imgStage;
                            pbValidateStage6.Visible = true;
                            labelValidateStage6.Visible = true;
                            break;
                    case 7: pbValidateStage7.BackgroundImage = imgStage;
                            pbValidateStage7.Visible = true;
                            labelValidateStage7.Visible = true;
                            break;
                    case 8: pbValidateStage8.BackgroundImage = imgStage;
                            pbValidateStage8.Visible = true;
                            labelValidateStage8.Visible = true;
                            break;
                }
                // Pumps pending messages so the icon repaints at once. Other queued UI events can
                // run here as well.
                Application.DoEvents();
            }
            catch (Exception exc)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, exc.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Closes the dialog without stopping a running worker or touching the CRM instance.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// No RunWorkerCompleted handler is attached, so resetting the progress bar and button
        /// relies on SetRunning(false) inside the validation path.
        /// </summary>
        private void bgWorkerValidateManual_DoWork(object sender, DoWorkEventArgs e)
        {
            // Every path through ValidateManual, including its catch and the CheckCRM call with
            // the force flag true, ends in SetRunning(false).
            ValidateManual();
        }

        /// <summary>
        /// Like the full worker, this relies on the method it runs to restore the button, and every
        /// exit of ValidateLiteManual calls SetRunning(false).
        /// </summary>
        private void bgWorkerValidateManualLite_DoWork(object sender, DoWorkEventArgs e)
        {
            ValidateLiteManual();
        }
    }
}
