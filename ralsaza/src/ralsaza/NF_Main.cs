using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DotRas;
using nfapinet;
using DotRas.MelnoLia;

namespace ralsaza
{
    public class NF_Main : Form
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(long dwFlags, long dx, long dy, long cButtons, long dwExtraInfo);
        public bool m_bl_SHOW_BALLOON = true;
        public string m_LastKnownBalloon = "";
        private IContainer components;
        private CONFIG m_Config = new CONFIG();
        private static NF_Blocker m_NF_Blocker = new NF_Blocker();
        private static NF_Adapters m_NF_Adapters = new NF_Adapters();
        private bool m_TestModeLast;
        private bool m_ServiceInitLast;
        private bool m_blTestModeShown;
        private NF_Testing m_NF_Testing;
        private NF_Dialer m_NF_Dialer;
        private NF_Validate m_NF_Validate;
        private NF_Setting m_NF_Setting;
        private NF_Update m_NF_Update;
        private WhatIsMyIP m_WhatIsMyIP = new WhatIsMyIP();
        private string m_LastKnownIP = "";
        private bool m_blVerifyingNow;
        private DateTime m_DTVerifyLoopWatchdog;
        private string m_CustomerUserID = "";
        private string m_SWID = "";
        private int m_NumOfLicenses;
        private bool m_blSWIDexists;
        private DateTime m_DT_VerifyMiredexLast;
        private bool m_AdaptersStatusChanged;
        private bool m_AdaptersStatusChangedNeedCRMCheck = true;
        private DateTime m_CRM_Timestamp;
        private bool m_isDriverRunning = true;
        private IContainer m_Container;
        private NotifyIcon m_NotifyIcon;

        private bool m_blFirstConnect;
        public ContextMenuStrip contextMenuStripSRV;
        private ToolStripMenuItem testingToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem webLinksToolStripMenuItem;
        private CRMApi m_CRM_Api;
        private string m_ProfileUserName = "";
        private string m_ProfileUserID = "";

        private String m_strUsername = "";
        private String m_strPassword = "";
        private const int MOUSEEVENTF_LEFTDOWN = 0x02;
        private const int MOUSEEVENTF_LEFTUP = 0x04;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
        private const int MOUSEEVENTF_RIGHTUP = 0x10;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem validateToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripTextBox toolStripTextBoxExtIP;
        private ToolStripSeparator toolStripSeparator7;
        public ToolStripMenuItem connectToolStripMenuItem;
        private RasDialer Dialer;
        private RasPhoneBook AllUsersPhoneBook;
        private System.Windows.Forms.Timer timerVersionCheck;
        private System.ComponentModel.BackgroundWorker bgWorkerBLOCKER;
        private System.ComponentModel.BackgroundWorker bgWorkerVersionCheck;
        private System.ComponentModel.BackgroundWorker bgWorkerKeepAlive;
        private System.ComponentModel.BackgroundWorker bgWorkerMiredexVerifyNow;
        private System.ComponentModel.BackgroundWorker bgWorkerVerifyWatchdog;
        private System.ComponentModel.BackgroundWorker bgWorkerMiredexVerifyNowLite;
        private System.ComponentModel.BackgroundWorker bgWorkerWatchdog;
        private System.ComponentModel.BackgroundWorker bgWorkerAdaptersStatus;
        private System.ComponentModel.BackgroundWorker bgWorkerWatchDogAutoStart;
        private ToolStripMenuItem updateToolStripMenuItem;


        public NF_Main()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            m_NF_Blocker.NF_Free();
            base.OnClosed(e);
        }

        private void InitializeCRM()
        {
            m_CRM_Api = new CRMApi();
            m_CRM_Api.bgCheckProfileUserAndPassword.RunWorkerCompleted += CB_CheckProfileUserAndPassword;
            m_CRM_Api.bgGetProfileUserIDByIP.RunWorkerCompleted += CB_GetProfileUserIDByIP;
            m_CRM_Api.bgGetSWIDByCustomerUserID.RunWorkerCompleted += CB_GetSWIDByCustomerUserID;
            m_CRM_Api.bgRemoveSWIDFromCustomerUserID.RunWorkerCompleted += CB_RemoveSWIDFromCustomerUserID;
            m_CRM_Api.bgGetCustomerUserIDByProfileUserName.RunWorkerCompleted += CB_GetCustomerUserIDByProfileUserName;
            m_CRM_Api.bgGetProfileUserNamesBySWID.RunWorkerCompleted += CB_GetProfileUserNamesBySWID;
            m_CRM_Api.bgGetProfileUserNameByProfileUserID.RunWorkerCompleted += CB_GetProfileUserNameByProfileUserID;
            m_CRM_Api.bgKeepAlive.RunWorkerCompleted += CB_KeepAlive;

        }

		public delegate void DelegateUninstallSWID();
        public void UninstallSWID()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateUninstallSWID(UninstallSWID), null);
                return;
            }

            try
            {
                MiredexDEF.OBVAZO_PACKAGE = true;
                MiredexWD.SetUpdateInstall(true);
                Thread.Sleep(2000);
                Application.DoEvents();

                /* prevent restart of svchostx */
                MiredexWD.RemoveSVCHOST();
                m_SWID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true);
                if ((null == m_SWID) || ("" == m_SWID))
                {
                    m_SWID = "9999";
                }
                else
                {
                    m_SWID = XOR.Decode(m_SWID, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                }
                m_CustomerUserID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_CUSTOMER_ID, false);
                m_CRM_Api.RemoveSWIDFromCustomerUserID(m_CustomerUserID, m_SWID);
                if (!m_CRM_Api.WAIT_COMPLETE())
                {
                    NF_Msg msg = new NF_Msg();
                    msg.Text = "";
                    msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    msg.btnNF_Msg_no.Text = XmlApi.GetLangLabel("btnNO");
                    msg.tbNF_Msg.RightToLeft = XmlApi.GetRightToLeft();
                    msg.tbNF_Msg.Text = XmlApi.GetLangLabel("UnableToRemoveSWIDMsg");
                    msg.ShowDialog();

                    if (DialogResult.No == msg.DialogResult)
                    {
                        MiredexDEF.OBVAZO_PACKAGE = false;
                        return;
                    }
                }
                MiredexWD.RemoveNETFBUP();
                MiredexWD.RemoveLANGUAGE();
                MiredexWD.RemoveRALSAZA_TST();
                MiredexWD.RemoveNFAPI_DLL();
                MiredexWD.RemoveNFAPI_LIB();
                MiredexWD.RemoveNFAPINET_DLL();
                //remove DOTRAS dialers
                AllUsersPhoneBook = new RasPhoneBook(components);
                string pbkFile = "C:\\Documents and Settings\\" + System.Environment.UserName.ToString() + "\\Application Data\\Microsoft\\Network\\Connections\\Pbk";
                //Create the directory if it does not exist
                if (!System.IO.Directory.Exists(pbkFile))
                {
                    System.IO.Directory.CreateDirectory(pbkFile);
                }
                try
                {
                    AllUsersPhoneBook.Open();
                }
                catch
                {
                    if (MiredexDEF.MIREDEX_IS_VISTA_WIN7)
                    {
                        String Device_User_Path = System.IO.Path.Combine(
                                System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                                "Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk");
                        System.IO.File.Delete(Device_User_Path);
                    }
                    AllUsersPhoneBook.Open();
                }
                RemoveAndHangUpEntry(MiredexDEF.MIREDEX_NAME_VPN_DIALER, true);
                RemoveAndHangUpEntry(MiredexDEF.MIREDEX_NAME_PPP_DIALER, true);
                MiredexWD.RemoveDOTRAS();

                if (false == MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    MiredexReg.DeleteSubKeyTree(true);
                    MiredexReg.DeleteSubKeyTree(false);
                    MiredexReg.DeleteAutoStart(MiredexDEF.MIREDEX_REG_RUN_SVCHOST);
                    MiredexReg.DeleteAutoStart(MiredexDEF.MIREDEX_REG_RUN_RALSAZA);
                }
                MiredexWD.RemoveRALSAZA();
                Application.Exit();
            }
            catch (Exception ex)
            {
                LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        private void CB_GetProfileUserIDByIP(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                if (xmlDS.Tables.Count > 0)
                {
                    DataView xmlView = xmlDS.Tables[0].DefaultView;
                    if (xmlView.Count > 0)
                    {
                        String strTmp = xmlView[0]["IR_RET"].ToString();
                        switch (strTmp)
                        {
                            case "1":
                                {
                                    m_ProfileUserID = xmlView[0]["USER"].ToString();
                                    m_CRM_Api.m_CRM_CB_OK = true;
                                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetProfileUserIDByIP = " + m_ProfileUserID, EventLogEntryType.Information);

                                }//case "1":
                                break;
                            case "2":
                                {
                                    m_ProfileUserID = "-99";
                                    m_CRM_Api.m_CRM_CB_OK = false;
                                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetProfileUserIDByIP IR_FAIL", EventLogEntryType.Error);
                                }//case "2":
                                break;
                            case "3":
                                {
                                    m_ProfileUserID = "-99";
                                    m_CRM_Api.m_CRM_CB_OK = false;
                                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetProfileUserIDByIP IR_NOT_EXISTS", EventLogEntryType.Error);
                                }//case "3":
                                break;

                        }
                    }//	if (xmlView.Count > 0)
                    else
                    {
                        m_ProfileUserID = "-99";
                        m_CRM_Api.m_CRM_CB_OK = false;
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetProfileUserIDByIP ERROR", EventLogEntryType.FailureAudit);
                    }

                }//if (xmlDS.Tables.Count > 0)
                else
                {
                    m_ProfileUserID = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetProfileUserIDByIP ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_ProfileUserID = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_GetProfileUserIDByIP() " + ex.Message, EventLogEntryType.Error);
            }
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                MiredexINI.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID);
            }
            else
            {
                MiredexReg.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID, false);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_GetSWIDByCustomerUserID(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                if (xmlDS.Tables[0].DefaultView.Count > 0)
                {
                    String msg = "";
                    String strTmp = xmlDS.Tables["RETVAL"].Rows[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_NumOfLicenses = Int32.Parse(xmlDS.Tables["RETVAL"].Rows[0]["NUM_OF_VALUES"].ToString());
                                msg = "You currently have a total of " + m_NumOfLicenses + " licenses." + Environment.NewLine;

                                String strMySWID = "";
                                strMySWID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true);
                                if ((null != strMySWID) || ("" != strMySWID))
                                {
                                    strMySWID = XOR.Decode(strMySWID, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                                }
                                String strSwID = "";
                                String TblName = "SW_ID";
                                if (1 == m_NumOfLicenses)
                                    TblName = "SW_ID_LIST";
                                for (int i = 0; i < m_NumOfLicenses; i++)
                                {
                                    strSwID = xmlDS.Tables[TblName].Rows[i][0].ToString();
                                    msg += ("SWID " + strSwID);
                                    msg += Environment.NewLine;
                                    if (strMySWID == strSwID)
                                    {
                                        m_blSWIDexists = true;
                                        m_CRM_Api.m_CRM_CB_OK = true;
                                        m_CRM_Api.m_EventWaitForComplete.Set();
                                        m_CRM_Api.m_CRM_API_IN_USE = false;
                                        return;
                                    }//if (strMySWID == strSwID)
                                }//for (int i = 0; i < m_NumOfLicenses; i++)
                                m_CRM_Api.m_CRM_CB_OK = true;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, msg, EventLogEntryType.Information);
                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetSWIDByCustomerUserID IR_FAIL", EventLogEntryType.Error);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_NumOfLicenses = 0;
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetSWIDByCustomerUserID IR_NOT_EXISTS", EventLogEntryType.Error);
                            }//case "3":
                            break;
                    }

                }//if (xmlDS.Tables[0].DefaultView.Count > 0)
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetSWIDByCustomerUserID ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_GetSWIDByCustomerUserID() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_RemoveSWIDFromCustomerUserID(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                if (xmlView.Count > 0)
                {
                    String strTmp = xmlView[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_CRM_Api.m_CRM_CB_OK = true;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "RemoveSWID: CustomerUserID = " + m_CustomerUserID + " SWID = " + m_SWID, EventLogEntryType.SuccessAudit);
                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "RemoveSWID IR_FAIL: CustomerUserID = " + m_CustomerUserID + " SWID = " + m_SWID, EventLogEntryType.Error);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "RemoveSWID IR_NOT_EXISTS: CustomerUserID = " + m_CustomerUserID + " SWID = " + m_SWID, EventLogEntryType.Error);
                            }//case "3":
                            break;
                    }
                }//if (xmlView.Count > 0)
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_RemoveSWIDFromCustomerUserID ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_RemoveSWIDFromCustomerUserID() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_GetCustomerUserIDByProfileUserName(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                if (xmlView.Count > 0)
                {
                    String strTmp = xmlView[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_CRM_Api.m_CRM_CB_OK = true;
                                m_CustomerUserID = xmlView[0]["USER"].ToString();
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetCustomerUserIDByProfileUserName = " + m_CustomerUserID, EventLogEntryType.Information);
                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CustomerUserID = "-99";
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetCustomerUserIDByProfileUserName IR_FAIL", EventLogEntryType.Error);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_CustomerUserID = "-99";
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetCustomerUserIDByProfileUserName IR_NOT_EXISTS", EventLogEntryType.Error);
                            }//case "3":
                            break;
                    }
                }//if (xmlView.Count > 0)
                else
                {
                    m_CustomerUserID = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetCustomerUserIDByProfileUserName ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CustomerUserID = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_GetCustomerUserIDByProfileUserName() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_GetProfileUserNamesBySWID(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                String msg = "";
                if (xmlDS.Tables[0].Rows.Count > 0)
                {
                    String strTmp = xmlDS.Tables["RETVAL"].Rows[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_CRM_Api.m_CRM_CB_OK = true;
                                m_NumOfLicenses = Int32.Parse(xmlDS.Tables["RETVAL"].Rows[0]["NUM_OF_VALUES"].ToString());
                                msg = "You currently have a total of " + m_NumOfLicenses + " licenses." + Environment.NewLine;
                                for (int i = 0; i < m_NumOfLicenses; i++)
                                {
                                    msg += ("SWID " + xmlDS.Tables["SW_ID"].Rows[i][0].ToString());
                                    msg += Environment.NewLine;
                                }//for (int i = 0; i < m_NumOfLicenses; i++)
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, msg, EventLogEntryType.Information);

                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetSWIDByCustomerUserID IR_FAIL", EventLogEntryType.Error);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetSWIDByCustomerUserID IR_NOT_EXISTS", EventLogEntryType.Error);
                            }//case "3":
                            break;
                    }
                }//if (xmlDS.Tables[0].Rows.Count > 0)
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetSWIDByCustomerUserID ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_GetSWIDByCustomerUserID() " + ex.Message, EventLogEntryType.Error);
            }
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                MiredexINI.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID);
            }
            else
            {
                MiredexReg.Write(MiredexDEF.MIREDEX_REG_PROFILE_ID, m_ProfileUserID, false);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_GetProfileUserNameByProfileUserID(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                if (xmlView.Count > 0)
                {
                    String strTmp = xmlView[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_ProfileUserName = xmlView[0]["USERNAME"].ToString();
                                MiredexDEF.MIREDEX_CURRENT_PROFILE_USER_NAME = m_ProfileUserName;
                                m_CRM_Api.m_CRM_CB_OK = true;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetProfileUserNameByProfileUserID = " + m_ProfileUserName, EventLogEntryType.Information);

                            }//case "1":
                            break;
                        case "2":
                            {
                                m_ProfileUserName = "-99";
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetProfileUserNameByProfileUserID IR_FAIL", EventLogEntryType.Error);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_ProfileUserName = "-99";
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_GetProfileUserNameByProfileUserID IR_NOT_EXISTS", EventLogEntryType.Error);
                            }//case "3":
                            break;
                    }
                }//if (xmlView.Count > 0)
                else
                {
                    m_ProfileUserName = "-99";
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_CB_GetProfileUserNameByProfileUserID ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_ProfileUserName = "-99";
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_CB_GetProfileUserNameByProfileUserID() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_CheckProfileUserAndPassword(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                if (xmlView.Count > 0)
                {
                    String strTmp = xmlView[0]["IR_RET"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_CRM_Api.m_CRM_CB_OK = true;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Profile Username and Password OK", EventLogEntryType.FailureAudit);
                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Wrong Profile Password", EventLogEntryType.FailureAudit);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Profile Username does not exist", EventLogEntryType.FailureAudit);
                            }//case "3":
                            break;
                    }
                }//if (xmlView.Count > 0)
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_CheckProfileUserAndPassword ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main::CB_CheckProfileUserAndPassword() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_KeepAlive(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DataSet xmlDS = (DataSet)e.Result;
                DataView xmlView = xmlDS.Tables[0].DefaultView;
                if (xmlView.Count > 0)
                {
                    String strTmp = xmlView[0]["RETVAL"].ToString();
                    switch (strTmp)
                    {
                        case "1":
                            {
                                m_CRM_Api.m_CRM_CB_OK = true;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "KeepAlive OK", EventLogEntryType.SuccessAudit);
                            }//case "1":
                            break;
                        case "2":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "KeepAlive IR_RET 2", EventLogEntryType.FailureAudit);
                            }//case "2":
                            break;
                        case "3":
                            {
                                m_CRM_Api.m_CRM_CB_OK = false;
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "KeepAlive IR_RET 3", EventLogEntryType.FailureAudit);
                            }//case "3":
                            break;
                    }
                }//if (xmlView.Count > 0)
                else
                {
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_KeepAlive ERROR", EventLogEntryType.FailureAudit);
                }
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "CB_KeepAlive() " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_EventWaitForComplete.Set();
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void DisconnectDialer()
        {
            m_NF_Dialer.DisconnectDialerThread();
        }

        /* power event handler */
        void OnPowerChange(object s, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            /* reset reconnect to avoid halting the reconnect sequence */
            MiredexDEF.MIREDEX_COUNTER_RECONNECT = 0;

            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    MiredexDEF.MIREDEX_DIALER_DONE = false;
                    MiredexDEF.MIREDEX_COUNTER_RECONNECT = 0;
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    MiredexDEF.MIREDEX_COUNTER_RECONNECT = 0;
                    break;
            }
        }
	    /// <summary>
	    /// Start up procedure
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void NF_Main_Load(object sender, EventArgs e)
	    {
            try
            {
                Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(OnPowerChange);

                this.Visible = false;
                MiredexDEF.MIREDEX_BLOCK_NOW = true;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main_Load ENTER", EventLogEntryType.SuccessAudit);
                InitializeCRM();

                m_Config = new CONFIG();					//setup configuration
                m_WhatIsMyIP = new WhatIsMyIP();			//setup ip

                MiredexDEF.InitPaths();
                Directory.SetCurrentDirectory(MiredexDEF.MIREDEX_MAIN_PATH);
                m_Config.GetConfigFile(false, true);		//the kept copy of the config file, until the web one arrives

                CONTROL.InitCONTROL(this);
                InitSetLanguage();							//setup language
                InitSetCalsatec();							//setup Calsatec or Miredex
                if (!MiredexDEF.MIREDEX_DIALER_ONLY)
                {
                    StartBLOCKERThread();
                }
                InitForms();								//setup forms
                InitTimeStampThreads();						//setup timestamp threads

                //First by pass system until we find out if we are allowd to
                ShowIconBlocked(1, XmlApi.GetLangLabel("verifyBalloon"), false);
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main_Load: wrote BLOCK 2", EventLogEntryType.SuccessAudit);

                m_WhatIsMyIP.StartIPThread();	            //Start get IP thread

                MiredexReg.WriteIPv6(1);
                
                //Try Connect to URL to get it, and save, for fast Validate if ext IP not update	
                InitMiredexConfigFile();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Get External IP 1", EventLogEntryType.Information);
       
                m_Config.StartConfigFileThread();			//setup start verify CONFIG threads		
                StartAdaptersStatusThread();			

                //Update external IP in context menu
                CONTROL.SetContextIP(GLOBAL.ExternalIP);
                FirstConnect();								//first update
                WhatIsMyIP.m_EventGetIP.Set();
                CONTROL.SetContextIP(GLOBAL.ExternalIP);
                if (!MiredexDEF.MIREDEX_DIALER_ONLY)
                {
                    StartVerifyMiredexThread();					//start verify miredex configuration thread
                    StartWatchDogAutoStartThread();				//watchdog autostart thread	
                    StartWatchDogThread();						//watchdog thread 
                    StartKeepAliveThread();
                }
                else
                {
                    StartVerifyMiredexLiteThread();				//start verify miredex configuration thread
                }
                StartVerifyLoopWatchdog();

                if (false == MiredexWD.SetServiceInit(false))
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "SetServiceInit(false)", EventLogEntryType.FailureAudit);
                }
                else
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "SetServiceInit(false)", EventLogEntryType.SuccessAudit);
                }
                // in all cases start version check timer for svchost update 
                timerVersionCheck.Start();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "timerVersionCheck start", EventLogEntryType.SuccessAudit);
                MiredexDEF.MIREDEX_KEEPALIVE_STOP = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main_Load FINISH", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

	    /// <summary>
	    /// Set Language according to settings, or in case of no settings, Hebrew
	    /// </summary>
	    private void InitSetLanguage()
	    {
            try
            {
                String strLang = "";
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    strLang = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE);
                }
                else
                {
                    strLang = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, false);
                }
                Int32 iTmp = 0;
                if (false == Int32.TryParse(strLang, out iTmp))
                {
                    GLOBAL.LangID = 1;
                }
                else
                {
                    GLOBAL.LangID = iTmp;
                }

                if (false == XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV))
                {
                    NF_Msg msg = new NF_Msg();
                    msg.Text = "";
                    msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    msg.btnNF_Msg_no.Visible = false;
                    msg.tbNF_Msg.Text = XmlApi.GetLangLabel("ErrorLoadingXML");
                    msg.ShowDialog();
                }
                else
                {
                    XmlApi.SetLangID(GLOBAL.LangID);
                }
                MiredexDEF.MIREDEX_VERSION_XML_LOCAL = XmlApi.GetMiredexVersionXML();
                MiredexDEF.MIREDEX_VERSION_DRV_LOCAL = XmlApi.GetMiredexVersionDRV();
                bool blRTL = false;
                if (RightToLeft.Yes == XmlApi.GetRightToLeft())
                {
                    blRTL = true;
                }
                CONTROL.SetContextRTL(blRTL);
                SetLanguageLabels();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Set Language SUCCESS", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
	    }

	    /// <summary>
	    /// Check if in Calsatec mode and adjust accordingly
	    /// </summary>
	    private void InitSetCalsatec()
	    {
            try
            {
                this.Icon = ralsaza.Properties.Resources.nf_icon_green_Selmevel;

                Icon iconGray;
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    iconGray = ralsaza.Properties.Resources.nf_icon_gray_Selmevel;
                }
                else
                {
                    iconGray = ralsaza.Properties.Resources.nf_icon_gray;
                }
                m_Container = new Container();
                m_NotifyIcon = new NotifyIcon(m_Container);
                contextMenuStripSRV.RightToLeft = XmlApi.GetRightToLeft();
                if (RightToLeft.Yes == XmlApi.GetRightToLeft())
                {
                    if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        contextMenuStripSRV.BackgroundImage = ralsaza.Properties.Resources.MiredexBG_Menu_Fade_HE_Selmevel;
                    }
                    else
                    {
                        contextMenuStripSRV.BackgroundImage = ralsaza.Properties.Resources.MiredexBG_Menu_Fade_HE;
                    }
                }
                else
                {
                    if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        contextMenuStripSRV.BackgroundImage = ralsaza.Properties.Resources.MiredexBG_Menu_Fade_EN_Selmevel;
                    }
                    else
                    {
                        contextMenuStripSRV.BackgroundImage = ralsaza.Properties.Resources.MiredexBG_Menu_Fade_EN;
                    }
                }

                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "SET CALSATEC", EventLogEntryType.SuccessAudit);
                m_NotifyIcon.ContextMenuStrip = this.contextMenuStripSRV;
                m_NotifyIcon.MouseClick += new MouseEventHandler(m_NotifyIcon_MouseClick);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
	    }

	    /// <summary>
	    /// Intialize forms, show and hide the dialer (a dialog shown and hidden before its ShowDialog
	    /// stays disabled under Mono)
	    /// </summary>
	    private void InitForms()
	    {
            try
            {
                m_NF_Testing = new NF_Testing();
                m_NF_Dialer = new NF_Dialer();
                m_NF_Dialer.Show();
                m_NF_Dialer.Hide();
                m_NF_Setting = new NF_Setting();
                m_NF_Validate = new NF_Validate();
                m_NF_Update = new NF_Update();
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
	    }

	    /// <summary>
	    /// start TS thread to monitor svchost and all right
	    /// </summary>
	    private void InitTimeStampThreads()
	    {
            try
            {
                MiredexWD.SetUpdateInstall(false);
                PACK.get_reg_files();
                MiredexWD.StartRalsaZaTSThread();
                MiredexWD.StartSvcHostThread();
                if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                {
                    MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
	    }

	    /// <summary>
	    /// Initialize Miredex config files
	    /// </summary>
        private void InitMiredexConfigFile()
        {
            try
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "InitMiredexConfigFile Ping Host", EventLogEntryType.Information);
                if (false == WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_WEB_SITE, 1))
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "InitMiredexConfigFile Ping Host Fail", EventLogEntryType.FailureAudit);
                }
                else
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "InitMiredexConfigFile Ping Host SUCCESS", EventLogEntryType.SuccessAudit);
                    if (false == m_Config.GetConfigFile(false, false))
                    {
                        String strFile = "";
                        if (MiredexDEF.MIREDEX_USE_INI_FILE)
                        {
                            strFile = MiredexINI.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                        }
                        else
                        {
                            strFile = MiredexReg.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                        }

                        if (null != strFile)
                        {
                            MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strFile;
                        }
                        if ((false == m_Config.GetConfigFile(true, false)) && (false == m_Config.GetConfigFile(true, true)))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "InitMiredexConfigFile LOCAL ERROR", EventLogEntryType.Error);
                        }
                    }
                }
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
                }
                else
                {
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
                }
                LOG.SendLog("InitMiredexConfigFile" + MiredexDEF.MIREDEX_LOG_NFMAIN, true, "InitMiredexConfigFile: Wrote Config File", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        public delegate void DelegateSetLanguageLabels();
        public void SetLanguageLabels()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateSetLanguageLabels(SetLanguageLabels), null);
                return;
            }
            try
            {
                testingToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                testingToolStripMenuItem.Text = XmlApi.GetLangLabel("tsTesting");
                webLinksToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                webLinksToolStripMenuItem.Text = XmlApi.GetLangLabel("tsWebSite");
                settingsToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                settingsToolStripMenuItem.Text = XmlApi.GetLangLabel("tsSetting");
                updateToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                updateToolStripMenuItem.Text = XmlApi.GetLangLabel("tsUpdate");
                validateToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                validateToolStripMenuItem.Text = XmlApi.GetLangLabel("tsValidate");
                AddMiredexWebLinks();
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Request the first verification
        /// </summary>
        private void FirstConnect()
        {
            try
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    String reg = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial);
                }
                else
                {
                    String reg = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, false);
                }
                m_blFirstConnect = true;
            }
            catch (Exception se)
            {
                MiredexDEF.MIREDEX_IS_DIALING_NOW = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "btnConnect: " + se.Message, EventLogEntryType.Error);
            }
        }

        private void GetAutoConnectRegistryValues()
        {
            try
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    m_strUsername = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME);
                    m_strPassword = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PPASSWORD);
                }
                else
                {
                    m_strUsername = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false);
                    m_strPassword = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PPASSWORD, true);
                }

                if (("" != m_strPassword) && (null != m_strPassword))
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        //no need to Decode
                    }
                    else
                    {
                        m_strPassword = XOR.Decode(m_strPassword, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                    }
                }
                else
                {
                    MessageBox.Show("Unable to retreive user password");
                }
            }
            catch (Exception se)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "GetAutoConnectRegistryValues: " + se.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Runs MiredexBLOCKERLoop
        /// </summary>
        public void StartBLOCKERThread()
        {
            MiredexBLOCKERLoop();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "BLOCKER thread started", EventLogEntryType.SuccessAudit);
        }

        /// <summary>
        /// Checks the driver and starts the blocker
        /// </summary>
		unsafe private void MiredexBLOCKERLoop()
        {
            try
            {
				uint redirect_ip_port;
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    if (1 == XmlApi.GetLangID())			//Hebrew
                    {
                        redirect_ip_port = UInt32.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_HE);
                    }
                    else
                    {
                        redirect_ip_port = UInt32.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_EN);
                    }
                }
                else
                {
                    if (1 == XmlApi.GetLangID())			//Hebrew
                    {
                        redirect_ip_port = UInt32.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_HE);
                    }
                    else
                    {
                        redirect_ip_port = UInt32.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_EN);
                    }
                }
				String strOS = OS.getOS();
				if ("XP" == strOS)
				{
					int intRunning = (int)DRIVER_STATUS.RUNNING;
					int serviceStatus = 0;
					NF_STATUS nf_status = NFAPI.nf_getStatusOfDriver(MiredexDEF.MIREDEX_NAME_NETFBUP, &serviceStatus);
					Int32 win_api_err = Marshal.GetLastWin32Error();
					if (intRunning != serviceStatus)
					{
						if (NF_STATUS.NF_STATUS_SUCCESS != nf_status)
						{
							switch ((DRIVER_STATUS)serviceStatus)
							{
								case DRIVER_STATUS.SERVICE_MANAGER_NOT_WORKING:
									LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, "driver_status  - Service manager not working win api " + nf_status.ToString() + " Win32 ERR: " + win_api_err.ToString(), EventLogEntryType.Error);
									break;
								case DRIVER_STATUS.UNABLE_QUERY_SERVICE:
									LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, "driver_status  - Unable to query service " + nf_status.ToString() + " Win32 ERR: " + win_api_err.ToString(), EventLogEntryType.Warning);
									break;
								case DRIVER_STATUS.DRIVER_NOT_INSTALLED:
									{
										PACK.get_reg_files();
										if (false == MiredexWD.InstallNETFBUP())
										{
											MessageBox.Show("InternetMiredex Error: Unable to register driver!!!");
										}
										else
										{
											if (DialogResult.Yes == MessageBox.Show("InternetMiredex recovered from error. Need to restart", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
											{

												//restart the PC with in 3 secs
												System.Diagnostics.Process oProcess = new System.Diagnostics.Process();
												oProcess.StartInfo.FileName = "ShutDown";
												strOS = OS.getOS();
												if ("XP" == strOS)
												{
													oProcess.StartInfo.Arguments = "-r -t 3";
												}
												else
												{
													//Planned restart: 4:2
													oProcess.StartInfo.Arguments = "/r /t 3 /d p:4:2";
												}
												oProcess.StartInfo.UseShellExecute = false;
												oProcess.StartInfo.CreateNoWindow = true;
												oProcess.Start();
												oProcess.WaitForExit();
												return;
											}
										}

										break;
									}
								default:
									break;
							}
						}
						else
						{
							LOG.SendLog(MiredexDEF.MIREDEX_LOG_RALSAZA, true, "driver_status  - " + ((DRIVER_STATUS)serviceStatus).ToString(), EventLogEntryType.Warning);
						}
					}
				}
				if (false == m_NF_Blocker.NF_Init(redirect_ip_port))
                {
                    MiredexWD.SetUpdateInstall(true);
                    MessageBox.Show("InternetMiredex NOTICE: Driver not running!!! Click ok to repair and restart the system");

                    System.Diagnostics.Process oP = new System.Diagnostics.Process();
                    oP.StartInfo.FileName = MiredexDEF.MIREDEX_MAIN_PATH + "\\RInstall.exe";
                    oP.StartInfo.Arguments = "-driver";
                    oP.StartInfo.UseShellExecute = true;
                    oP.StartInfo.CreateNoWindow = true;
                    oP.StartInfo.Verb = "runas";
                    try
                    {
                        oP.Start();
                        oP.WaitForExit();
                    }
                    catch (Exception exRepair)
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "RInstall.exe -driver: " + exRepair.Message, EventLogEntryType.Error);
                    }
                    Application.Exit();
                    Environment.Exit(0);
                }
            }
            catch (System.Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void bgWorkerBLOCKER_DoWork(object sender, DoWorkEventArgs e)
        {
            MiredexBLOCKERLoop();
        }


        public void StartVersionCheckThread()
        {
            bgWorkerVersionCheck.RunWorkerAsync();
        }
        public void StartKeepAliveThread()
        {
            bgWorkerKeepAlive.RunWorkerAsync();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartKeepAliveThread", EventLogEntryType.SuccessAudit);
        }
        private void bgWorkerVersionCheck_DoWork(object sender, DoWorkEventArgs e)
        {
            VersionCheckLoop();
        }

        private void VersionCheckLoop()
        {
            try
            {
                Int32 iTmpLang = 1;
                if (IsNewVersion(MiredexDEF.MIREDEX_VERSION_SVC_LOCAL, MiredexDEF.MIREDEX_VERSION_SVC))
                {
                    CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.SW_UPDATE, XmlApi.GetLangLabel("msgSwUpdate"));
                }
                System.Net.WebClient web = new System.Net.WebClient();

                //driver
                if (IsNewVersion(MiredexDEF.MIREDEX_VERSION_DRV_LOCAL, MiredexDEF.MIREDEX_VERSION_DRV))
                {
                    CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.SW_UPDATE, XmlApi.GetLangLabel("msgSwUpdate"));
                }

                //Language XML
                if (IsNewVersion(MiredexDEF.MIREDEX_VERSION_XML_LOCAL, MiredexDEF.MIREDEX_VERSION_XML))
                {
                    if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_XML_SELMEVEL).Contains("MIREDEX_VERSION_XML_LOCAL"))
                        {
                            web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_XML_SELMEVEL, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
                        }
                    }
                    else
                    {
                        if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_XML_MIREDEX).Contains("MIREDEX_VERSION_XML_LOCAL"))
                        {
                            web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_XML_MIREDEX, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV);
                        }
                    }
                    string strLang = "";
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        strLang = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE);
                    }
                    else
                    {
                        strLang = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, false);
                    }

                    if (false == Int32.TryParse(strLang, out iTmpLang))
                    {
                        iTmpLang = 1;
                        LOG.SendLog("Unable to read Language", MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Warning);
                    }
                    GLOBAL.LangID = iTmpLang;
                }
                if (false == XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV))
                {
                    NF_Msg msg = new NF_Msg();
                    msg.Text = "";
                    msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    msg.btnNF_Msg_no.Visible = false;
                    msg.tbNF_Msg.Text = XmlApi.GetLangLabel("ErrorLoadingXML");
                    msg.ShowDialog();
                }
                else
                {
                    XmlApi.SetLangID(GLOBAL.LangID);
                }
                bool blRTL = false;
                if (RightToLeft.Yes == XmlApi.GetRightToLeft())
                {
                    blRTL = true;
                }
                CONTROL.SetContextRTL(blRTL);

                //TEST FILE
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_TEST_SELMEVEL).Contains("[TEST_0]"))
                    {
                        web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_TEST_SELMEVEL, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST);
                    }
                }
                else
                {
                    if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_TEST_MIREDEX).Contains("[TEST_0]"))
                    {
                        web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_TEST_MIREDEX, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST);
                    }
                }

                //ERR FILE
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_ERR_SELMEVEL).Contains("[DIALER_ERROR_0]"))
                    {
                        web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_ERR_SELMEVEL, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR);
                    }
                }
                else
                {
                    if (web.DownloadString(MiredexDEF.MIREDEX_UPDATE_URL_ERR_MIREDEX).Contains("[DIALER_ERROR_0]"))
                    {
                        web.DownloadFile(MiredexDEF.MIREDEX_UPDATE_URL_ERR_MIREDEX, MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR);
                    }
                }

            }
            catch (Exception ex)
            {
                LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        private bool IsNewVersion(String strLocal, String strRemote)
        {
            try
            {
                String[] strArrLocal = strLocal.Split('.');
                Int32 iLocalHigh = Int32.Parse(strArrLocal[0]);
                Int32 iLocalLow = Int32.Parse(strArrLocal[1]);
                String[] strArrRemote = strRemote.Split('.');
                Int32 iRemoteHigh = Int32.Parse(strArrRemote[0]);
                Int32 iRemoteLow = Int32.Parse(strArrRemote[1]);
                if (iRemoteHigh > iLocalHigh)
                {
                    return true;
                }
                if (iLocalHigh == iRemoteHigh)
                {
                    if (iRemoteLow > iLocalLow)
                        return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
            return false;
        }

        private void timerVersionCheck_Tick(object sender, EventArgs e)
        {
            timerVersionCheck.Stop();
            StartVersionCheckThread();
        }

        private delegate void DelegateKeepAliveOnce();
        private void KeepAliveOnce()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateKeepAliveOnce(KeepAliveOnce), null);
                return;
            }
            try
            {
                if (MiredexDEF.MIREDEX_KEEPALIVE_STOP)
                {
                    return;
                }
                for (int i = 0; i < MiredexDEF.MIREDEX_RETRY_KEEP_ALIVE; i++)
                {
                    if (("-99" == m_ProfileUserName) || ("" == m_ProfileUserName))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main:KeepAliveOnce: ProfileUserName==" + m_ProfileUserName, EventLogEntryType.Warning);
                        Thread.Sleep(3000);
                        continue;
                    }
                    m_CRM_Api.KeepAlive(m_ProfileUserName);
                    if (m_CRM_Api.WAIT_COMPLETE())
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(3000);
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main:KeepAliveOnce: KeepAlive: Retry=" + i, EventLogEntryType.Warning);
                    }
                }//for (int i = 0; i < MiredexDEF.MIREDEX_RETRY_KEEP_ALIVE; i++)
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(KeepAliveOnce) ERROR: " + ex.Message, EventLogEntryType.Error);
            }
        }//void KeepAliveOnce()


        private void KeepAliveLoop()
        {
            Int32 loopRetry = 0;
            try
            {
                for (; ; )
                {
                    if (MiredexDEF.MIREDEX_KEEPALIVE_STOP)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(MiredexDEF.MIREDEX_WAIT_KEEP_ALIVE);
                        continue;
                    }

                    if (false == MiredexDEF.MIREDEX_BLOCK_NOW)
                    {
                        if (("-99" == m_ProfileUserName) || ("" == m_ProfileUserName))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NF_Main:KeepAliveLoop: ProfileUserName==" + m_ProfileUserName, EventLogEntryType.Warning);
                            Thread.Sleep(3000);
                            continue;
                        }
                    }
                    m_CRM_Api.KeepAlive(m_ProfileUserName);
                    if (false == m_CRM_Api.WAIT_COMPLETE())
                    {
                        if (loopRetry < MiredexDEF.MIREDEX_RETRY_KEEP_ALIVE)
                        {
                            loopRetry++;
                            Thread.Sleep(3000);
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "KeepAliveLoop: API_12_KeepAlive: Retry=" + loopRetry, EventLogEntryType.Warning);
                            continue;
                        }
                        else
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(ERROR) KeepAliveLoop: API_12_KeepAlive: MAX Retry=" + loopRetry, EventLogEntryType.FailureAudit);
                        }
                    }
                    loopRetry = 0;
                    System.Threading.Thread.Sleep(MiredexDEF.MIREDEX_WAIT_KEEP_ALIVE);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(KeepAliveLoop) ERROR: " + ex.Message, EventLogEntryType.Error);
            }
        }

        private void bgWorkerKeepAlive_DoWork(object sender, DoWorkEventArgs e)
        {
            KeepAliveLoop();
        }

        public void StartVerifyMiredexThread()
        {
            try
            {
                if (bgWorkerMiredexVerifyNow != null)
                {
                    bgWorkerMiredexVerifyNow.CancelAsync();
                    while (bgWorkerMiredexVerifyNow.IsBusy)
                    {
                        Thread.Sleep(100);
                    }
                    bgWorkerMiredexVerifyNow.Dispose();
                }
                bgWorkerMiredexVerifyNow = new System.ComponentModel.BackgroundWorker();
                bgWorkerMiredexVerifyNow.WorkerSupportsCancellation = true;
                bgWorkerMiredexVerifyNow.DoWork += new DoWorkEventHandler(this.bgWorkerMiredexVerifyNow_DoWork);
                m_blVerifyingNow = false;
                bgWorkerMiredexVerifyNow.RunWorkerAsync();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartVerifyMiredexThread", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog("StartVerifyMiredexThread: " + ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        public void StartVerifyLoopWatchdog()
        {
            try
            {
                if (bgWorkerVerifyWatchdog != null)
                {
                    bgWorkerVerifyWatchdog.CancelAsync();
                    while (bgWorkerVerifyWatchdog.IsBusy)
                    {
                        Thread.Sleep(100);
                    }
                    bgWorkerVerifyWatchdog.Dispose();
                }
                bgWorkerVerifyWatchdog = new System.ComponentModel.BackgroundWorker();
                bgWorkerVerifyWatchdog.WorkerSupportsCancellation = true;
                bgWorkerVerifyWatchdog.DoWork += new DoWorkEventHandler(this.bgWorkerVerifyWatchdog_DoWork);
                m_blVerifyingNow = false;
                bgWorkerVerifyWatchdog.RunWorkerAsync();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartVerifyLoopWatchdog", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog("StartVerifyLoopWatchdog: " + ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }
        public void StartVerifyMiredexLiteThread()
        {
            try
            {
                if (bgWorkerMiredexVerifyNowLite != null)
                {
                    bgWorkerMiredexVerifyNowLite.CancelAsync();
                    while (bgWorkerMiredexVerifyNowLite.IsBusy)
                    {
                        Thread.Sleep(100);
                    }
                    bgWorkerMiredexVerifyNowLite.Dispose();
                }
                bgWorkerMiredexVerifyNowLite = new System.ComponentModel.BackgroundWorker();
                bgWorkerMiredexVerifyNowLite.WorkerSupportsCancellation = true;
                bgWorkerMiredexVerifyNowLite.DoWork += new DoWorkEventHandler(this.bgWorkerMiredexVerifyNowLite_DoWork);
                m_blVerifyingNow = false;
                bgWorkerMiredexVerifyNowLite.RunWorkerAsync();
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartVerifyMiredexLiteThread", EventLogEntryType.SuccessAudit);
            }
            catch (Exception ex)
            {
                LOG.SendLog("StartVerifyMiredexLiteThread: " + ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        private void MiredexVerifyNowLoop(object sender, DoWorkEventArgs e)
        {
            TimeSpan ts = new TimeSpan();
            DateTime current = new DateTime();
            try
            {
                for (; ; )
                {
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    m_DTVerifyLoopWatchdog = DateTime.Now;
                    if (m_blVerifyingNow)
                    {
                        System.Threading.Thread.Sleep(500);
                        Application.DoEvents();
                        continue;
                    }
                    m_blVerifyingNow = true;
                    if (m_CRM_Api.m_CRM_API_IN_USE)
                    {
                        System.Threading.Thread.Sleep(500);
                        Application.DoEvents();
                        m_blVerifyingNow = false;
                        continue;
                    }
                    bool blIpChange = false;

                    //service down
                    if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                    {
                        MiredexDEF.MIREDEX_BLOCK_NOW = false;
                        CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.DOWN, XmlApi.GetLangLabel("ServiceDown"));
                        MiredexDEF.MIREDEX_SERVICE_SHOW_BALOON = false;
                        //wait 5 secs
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(5000);
                        m_blVerifyingNow = false;
                        continue;
                    }
                    else
                    {
                        MiredexDEF.MIREDEX_SERVICE_SHOW_BALOON = true;
                    }

                    //set service override and blocknow state
                    if (MiredexDEF.MIREDEX_PASS_OVERRIDE)
                    {
                        m_TestModeLast = true;
                        BlockNOW("");
                        //wait 5 secs
                        System.Threading.Thread.Sleep(5000);
                        Application.DoEvents();
                        m_blVerifyingNow = false;
                        continue;
                    }

                    //one time check at program start
                    if (m_blFirstConnect)
                    {
                        m_blFirstConnect = false;
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }

                    /* 1. CHECK WHEN IP CHANGES ONLY*/
                    //get ip
                    String strTmp = "";
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        strTmp = MiredexINI.Read(MiredexDEF.MIREDEX_REG_EXT_IP);
                    }
                    else
                    {
                        strTmp = MiredexReg.Read(MiredexDEF.MIREDEX_REG_EXT_IP, false);
                    }

                    //retry ip update (only one time) until there is a successfull update from miredex config file
                    if (("99.99.99.99" == strTmp) && (m_LastKnownIP != "99.99.99.99"))
                    {
                        m_LastKnownIP = strTmp;
                        m_Config.GetConfigFileThreadRunOnce();
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1000);
                        m_blVerifyingNow = false;
                        continue;
                    }

                    //ip did not change and error did not occur
                    else if ((m_LastKnownIP == strTmp) && (strTmp != "Err") && (!m_AdaptersStatusChangedNeedCRMCheck) && (!m_TestModeLast))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1000);
                        m_blVerifyingNow = false;
                        continue;
                    }

                    /* 2. CHECK NOT ONLY IP CHANGES */

                    if (m_LastKnownIP != strTmp)
                    {
                        blIpChange = true;
                    }

                    m_LastKnownIP = strTmp;

                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    if (m_TestModeLast)
                    {
                        m_TestModeLast = false;
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    if (m_ServiceInitLast)
                    {
                        m_ServiceInitLast = false;
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        WhatIsMyIP.GetIpNOW();
                        CONTROL.SetContextIP(GLOBAL.ExternalIP);
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    if (blIpChange)
                    {
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        WhatIsMyIP.GetIpNOW();
                        CONTROL.SetContextIP(GLOBAL.ExternalIP);
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    if (m_AdaptersStatusChangedNeedCRMCheck)
                    {
                        m_AdaptersStatusChangedNeedCRMCheck = false;
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        WhatIsMyIP.GetIpNOW();
                        CONTROL.SetContextIP(GLOBAL.ExternalIP);
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    current = DateTime.Now;
                    ts = current.Subtract(m_DT_VerifyMiredexLast);
                    if (ts.TotalSeconds >= (MiredexDEF.MIREDEX_WAIT_VERIFY_USER / 1000))
                    {
                        MiredexVerifyNow(false);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        WhatIsMyIP.GetIpNOW();
                        CONTROL.SetContextIP(GLOBAL.ExternalIP);
                    }
                    else if (MiredexDEF.MIREDEX_BLOCK_NOW || m_AdaptersStatusChanged)
                    {
                        MiredexVerifyNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        WhatIsMyIP.GetIpNOW();
                        CONTROL.SetContextIP(GLOBAL.ExternalIP);
                    }
                    if (bgWorkerMiredexVerifyNow.CancellationPending)
                    {
                        e.Cancel = true;
                        m_blVerifyingNow = false;
                        return;
                    }
                    System.Threading.Thread.Sleep(500);
                    Application.DoEvents();
                    m_blVerifyingNow = false;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(MiredexVerifyNowLoop) ERROR: " + ex.Message, EventLogEntryType.Error);
                m_blVerifyingNow = false;
            }
        }

        private void MiredexVerifyNow(bool blForceCRM)
        {
            try
            {
                if (m_CRM_Api.m_CRM_API_IN_USE)
                {
                    return;
                }
                WhatIsMyIP.GetIpNOW();
                CONTROL.SetContextIP(GLOBAL.ExternalIP);
                //fast level
                if (false == WhatIsMyIP.CheckIfAdapterConnected())
                {
                    if (m_AdaptersStatusChangedNeedCRMCheck)
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                        GLOBAL.blConnectedToInternet = false;
                    }
                    m_NF_Dialer.DisconnectDialerThread();
                    MiredexDEF.MIREDEX_DIALER_DONE = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked7) Network adapter not up", EventLogEntryType.FailureAudit);
                    return;
                }

                if (false == WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_WEB_SITE, 2))
                {
                    if (false == WhatIsMyIP.CheckIfAdapterConnected())
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked7) Network adapter not up", EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        return;
                    }
                    String gateway = WhatIsMyIP.GetGateway();
                    if ("0.0.0.0" == gateway)
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked9"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked9) No Gateway address found", EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        return;
                    }
                    else
                    {
                        if (false == WhatIsMyIP.PingHost(gateway, 2))
                        {
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked10"));
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked10) Gateway exists but unreachable: " + gateway, EventLogEntryType.FailureAudit);
                            GLOBAL.blConnectedToInternet = false;
                            return;
                        }
                        if (false == WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_REDIRECT_IP_STRING, 2))
                        {
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked0) No Internet Connection found", EventLogEntryType.FailureAudit);
                            GLOBAL.blConnectedToInternet = false;
                            return;
                        }
                        if (WhatIsMyIP.IsInternetConnection(MiredexDEF.MIREDEX_REDIRECT_IP_STRING))
                        {
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked8"));
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked8) DNS Error found", EventLogEntryType.FailureAudit);
                            GLOBAL.blConnectedToInternet = false;
                            return;
                        }
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked0) No Internet Connection found", EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        return;
                    }
                }
                GLOBAL.blConnectedToInternet = true;

                double diff = WhatIsMyIP.CalculateEIPTimeDiff();
                if ((diff > ((MiredexDEF.MIREDEX_WAIT_GET_IP / 1000) + 20)) || (-99 == diff))
                {
                    m_Config.GetConfigFileThreadRunOnce();
                    if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                    {
                        MiredexDEF.MIREDEX_BLOCK_NOW = false;
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Miredex Service Down - Not Blocking!!", EventLogEntryType.Warning);
                        return;
                    }
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked1"));
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked1) IP Time difference too long", EventLogEntryType.FailureAudit);

                    return;
                }
                else
                {
                    if (CheckCRMWaitTime() || blForceCRM)
                    {
                        CheckCRM(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void MiredexVerifyLiteNowLoop()
        {
            TimeSpan ts = new TimeSpan();
            DateTime current = new DateTime();
            try
            {
                for (; ; )
                {
                    if (bgWorkerMiredexVerifyNowLite.CancellationPending)
                    {
                        m_blVerifyingNow = false;
                        return;
                    }
                    m_DTVerifyLoopWatchdog = DateTime.Now;
                    if (m_blVerifyingNow)
                    {
                        System.Threading.Thread.Sleep(500);
                        Application.DoEvents();
                        continue;
                    }
                    m_blVerifyingNow = true;
                    bool blIpChange = false;

                    //service down
                    if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                    {
                        if (MiredexDEF.MIREDEX_SERVICE_SHOW_BALOON)
                        {
                            CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.DOWN, XmlApi.GetLangLabel("ServiceDown"));
                            MiredexDEF.MIREDEX_SERVICE_SHOW_BALOON = false;
                        }
                        //wait 5 secs
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(5000);
                        m_blVerifyingNow = false;
                        continue;
                    }
                    else
                    {
                        MiredexDEF.MIREDEX_SERVICE_SHOW_BALOON = true;
                    }

                    //set service override and blocknow state
                    if (MiredexDEF.MIREDEX_PASS_OVERRIDE)
                    {
                        m_TestModeLast = true;
                        BlockNOW("");
                        //wait 5 secs
                        System.Threading.Thread.Sleep(5000);
                        Application.DoEvents();
                        m_blVerifyingNow = false;
                        continue;
                    }

                    if (MiredexDEF.MIREDEX_IS_DIALING_NOW)
                    {
                        //wait dialer to complete verificaiton (it does verify as well)
                        System.Threading.Thread.Sleep(500);
                        Application.DoEvents();
                        m_blVerifyingNow = false;
                        continue;
                    }

                    /* 1. CHECK WHEN IP CHANGES ONLY*/
                    //get ip
                    String strTmp = "";
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        strTmp = MiredexINI.Read(MiredexDEF.MIREDEX_REG_EXT_IP);
                    }
                    else
                    {
                        strTmp = MiredexReg.Read(MiredexDEF.MIREDEX_REG_EXT_IP, false);
                    }

                    //retry ip update (only one time) until there is a successfull update from miredex config file
                    if (("99.99.99.99" == strTmp) && (m_LastKnownIP != "99.99.99.99"))
                    {
                        m_LastKnownIP = strTmp;
                        m_Config.GetConfigFileThreadRunOnce();
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1000);
                        m_blVerifyingNow = false;
                        continue;
                    }

                    //ip did not change and error did not occur
                    else if ((m_LastKnownIP == strTmp) && (strTmp != "Err") && (!m_AdaptersStatusChangedNeedCRMCheck) && (!m_TestModeLast))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1000);
                        m_blVerifyingNow = false;
                        continue;
                    }

                    /* 2. CHECK NOT ONLY IP CHANGES */

                    if (m_LastKnownIP != strTmp)
                    {
                        blIpChange = true;
                    }

                    m_LastKnownIP = strTmp;

                    //test mode
                    if (m_TestModeLast)
                    {
                        m_TestModeLast = false;
                        MiredexVerifyLiteNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }

                    //service init
                    if (m_ServiceInitLast)
                    {
                        m_ServiceInitLast = false;
                        MiredexVerifyLiteNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (blIpChange)
                    {
                        MiredexVerifyLiteNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }
                    if (m_AdaptersStatusChangedNeedCRMCheck)
                    {
                        m_AdaptersStatusChangedNeedCRMCheck = false;
                        MiredexVerifyLiteNow(true);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                        m_blVerifyingNow = false;
                        continue;
                    }

                    //wait required time between verifications
                    current = DateTime.Now;
                    ts = current.Subtract(m_DT_VerifyMiredexLast);
                    if (ts.TotalSeconds >= (MiredexDEF.MIREDEX_WAIT_VERIFY_USER / 1000))
                    {
                        MiredexVerifyLiteNow(false);
                        m_DT_VerifyMiredexLast = DateTime.Now;
                    }
                    System.Threading.Thread.Sleep(500);
                    Application.DoEvents();
                    m_blVerifyingNow = false;
                }//for (; ; )
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(MiredexVerifyLiteNowLoop) ERROR: " + ex.Message, EventLogEntryType.Error);
            }
        }

        private void MiredexVerifyLiteNow(bool blForceCRM)
        {
            try
            {
                //fast level
                if (!WhatIsMyIP.CheckIfAdapterConnected())
                {
                    if (m_AdaptersStatusChangedNeedCRMCheck)
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                        GLOBAL.blConnectedToInternet = false;
                    }
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked7) Network adapter not up", EventLogEntryType.FailureAudit);
                    return;
                }

                if (!WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_WEB_SITE, 2))
                {
                    if (!(WhatIsMyIP.CheckIfAdapterConnected()))
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked7"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked7) Network adapter not up", EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        return;
                    }
                    String gateway = WhatIsMyIP.GetGateway();
                    if ("0.0.0.0" == gateway)
                    {
                        CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked9"));
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVALIDATE, true, "(Blocked9) No Gateway address found", EventLogEntryType.FailureAudit);
                        GLOBAL.blConnectedToInternet = false;
                        return;
                    }
                    else
                    {
                        if (false == WhatIsMyIP.PingHost(gateway, 2))
                        {
                            if (m_AdaptersStatusChangedNeedCRMCheck)
                            {
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked10"));
                                GLOBAL.blConnectedToInternet = false;
                            }
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked10) Gateway exists but unreachable:" + gateway, EventLogEntryType.FailureAudit);
                            return;
                        }
                        if (false == WhatIsMyIP.PingHost(MiredexDEF.MIREDEX_REDIRECT_IP_STRING, 2))
                        {
                            //Miredex not reachable - check if internet reachable
                            if (m_AdaptersStatusChangedNeedCRMCheck)
                            {
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                                GLOBAL.blConnectedToInternet = false;
                            }
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked0) No Internet Connection found", EventLogEntryType.FailureAudit);
                            return;
                        }
                        if (WhatIsMyIP.IsInternetConnection(MiredexDEF.MIREDEX_REDIRECT_IP_STRING))
                        {
                            if (m_AdaptersStatusChangedNeedCRMCheck)
                            {
                                CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked8"));
                                GLOBAL.blConnectedToInternet = false;
                            }
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked8) DNS Error found", EventLogEntryType.FailureAudit);
                            return;
                        }
                        if (m_AdaptersStatusChangedNeedCRMCheck)
                        {
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked0"));
                            GLOBAL.blConnectedToInternet = false;
                        }
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked0) No Internet Connection found", EventLogEntryType.FailureAudit);
                        return;
                    }
                }
                GLOBAL.blConnectedToInternet = true;

                double diff = WhatIsMyIP.CalculateEIPTimeDiff();
                if ((diff > ((MiredexDEF.MIREDEX_WAIT_GET_IP / 1000) + 20)) || (-99 == diff))
                {
                    m_Config.GetConfigFileThreadRunOnce();
                    if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                    {
                        MiredexDEF.MIREDEX_BLOCK_NOW = false;
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "Miredex Service Down - Not Blocking!!", EventLogEntryType.Warning);
                        return;
                    }
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked1"));
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked1) IP Time difference too long", EventLogEntryType.FailureAudit);
                    return;
                }
                else
                {
                    /***************************************/
                    // never check CRM in Lite Version
                    /***************************************/
                    if (CheckCRMWaitTime() || blForceCRM)
                    {
                        if (m_NF_Dialer.GetStatus())
                        {
                            CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.HIDE, "");
                        }
                        else
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked11) MiredexVerifyLiteNow: Not Connected to Miredex Servers", EventLogEntryType.FailureAudit);
                            CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked11"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "MiredexVerifyLiteNow: EXCEPTION: " + ex.Message, EventLogEntryType.FailureAudit);
            }
        }

        private void bgWorkerMiredexVerifyNow_DoWork(object sender, DoWorkEventArgs e)
        {
            MiredexVerifyNowLoop(sender, e);
        }

        private void bgWorkerMiredexVerifyNowLite_DoWork(object sender, DoWorkEventArgs e)
        {
            MiredexVerifyLiteNowLoop();
        }

        public void StartWatchDogThread()
        {
            bgWorkerWatchdog.RunWorkerAsync();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartWatchDogThread", EventLogEntryType.SuccessAudit);
        }

        public void StartWatchDogAutoStartThread()
        {
            bgWorkerWatchDogAutoStart.RunWorkerAsync();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "StartWatchDogAutoStartThread", EventLogEntryType.SuccessAudit);
        }

        private void VerifyLoopWatchdog()
        {
            try
            {
                TimeSpan ts = new TimeSpan();
                DateTime current = new DateTime();

                for (; ; )
                {
                    current = DateTime.Now;
                    ts = current.Subtract(m_DTVerifyLoopWatchdog);
                    if (ts.TotalSeconds >= (MiredexDEF.MIREDEX_WAIT_VERIFY_LOOP_WATCHDOG / 1000))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(VerifyLoopWatchdog) RESTARTING VERIFY LOOP", EventLogEntryType.Error);
                        if (MiredexDEF.MIREDEX_DIALER_ONLY)
                        {
                            StartVerifyMiredexLiteThread();
                        }
                        else
                        {
                            StartVerifyMiredexThread();
                        }
                    }
                    Thread.Sleep(3000);
                    Application.DoEvents();
                }

            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(VerifyLoopWatchdog) ERROR: " + ex.Message, EventLogEntryType.Error);
            }
        }


        private void WatchDogAutoStartLoop()
        {
            for (; ; )
            {
                WatchDogAutoStart();
                Thread.Sleep(MiredexDEF.MIREDEX_WAIT_WATCHDOG_AUTOSTART);
            }
        }

        private void WatchDogLoop()
        {
            for (; ; )
            {
                WatchDog();
                Thread.Sleep(MiredexDEF.MIREDEX_WAIT_WATCHDOG);
            }
        }

       
        private void WatchDog()
		{
			try
			{
				//update main (GUI) time stamp
				if (MiredexDEF.MIREDEX_USE_INI_FILE)
				{
					MiredexINI.Write(MiredexDEF.MIREDEX_REG_RALSAZA_TS, DateTime.Now.Ticks.ToString());
				}
				else
				{
					MiredexReg.Write(MiredexDEF.MIREDEX_REG_RALSAZA_TS, DateTime.Now.Ticks, true);
				}
				/*check update in progress*/
				if (MiredexWD.IsUpdateInstall())
				{
					return;
				}
				if (MiredexDEF.OBVAZO_PACKAGE)
				{
					return;
				}
				//check svchost time stamp
				if (false == MiredexDEF.MIREDEX_DEBUG_NO_SVCHOST_TS)
				{
					if (MiredexDEF.MIREDEX_DEBUG_NO_SVCHOST)
					{
						return;
					}
					double diff = CalculateNfWdTimeDiff();
					if ((diff > MiredexDEF.MIREDEX_WAIT_NFWD_TS + 1000) || (-99 == diff))
					{
						LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "NFWD Time difference too long", EventLogEntryType.Warning);
						MiredexWD.InstallSVCHOST();
						MiredexWD.RunSVCHOST();
						return;
					}
				}
				//check for all files and rewrite when needed
				if (false == File.Exists(Environment.GetEnvironmentVariable("windir") + "\\system32\\drivers\\" + MiredexDEF.MIREDEX_NAME_NETFBUP + ".sys"))
				{
					MiredexWD.InstallNETFBUP();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_NFAPI_DLL))
				{
					MiredexWD.InstallNETFBUP();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_NFAPINET_DLL))
				{
					MiredexWD.InstallNETFBUP();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_DOTRAS))
				{
					MiredexWD.InstallDOTRAS();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV))
				{
					MiredexWD.InstallLANGUAGE();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_TST))
				{
					MiredexWD.InstallRALSAZA_TST();
					return;
				}
				if (false == File.Exists(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR))
				{
					MiredexWD.InstallRALSAZA_ERR();
					return;
				}

            }
			catch (Exception ex)
			{
				LOG.SendLog(MiredexDEF.MIREDEX_LOG_SVCHOST, true, "WatchDog: " + ex.Message, EventLogEntryType.FailureAudit);
			}
		}//void WatchDog()

		/// <summary>
		/// Make sure RALSAZA is always in the registry items
		/// </summary>
		private void WatchDogAutoStart()
        {
            MiredexWD.WatchAutoStart();
        }

        private void WatchDogRunAsAdmin()
        {
            MiredexWD.WatchRunAsAdmin();
        }

        private void bgWorkerVerifyWatchdog_DoWork(object sender, DoWorkEventArgs e)
        {
            VerifyLoopWatchdog();
        }

        private void bgWorkerWatchdog_DoWork(object sender, DoWorkEventArgs e)
        {
            WatchDogLoop();
        }

        private void bgWorkerWatchDogAutoStart_DoWork(object sender, DoWorkEventArgs e)
        {
            WatchDogAutoStartLoop();
        }

        public static double CalculateNfWdTimeDiff()
        {
            try
            {
                DateTime current = DateTime.Now;
                DateTime last;
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    last = new DateTime(Int64.Parse(MiredexINI.Read(MiredexDEF.MIREDEX_REG_SVCHOST_TS)));
                }
                else
                {
                    last = new DateTime(Int64.Parse(MiredexReg.Read(MiredexDEF.MIREDEX_REG_SVCHOST_TS, true)));
                }
                TimeSpan ts = current.Subtract(last);
                return ts.TotalMilliseconds;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex, EventLogEntryType.Error);
            }
            return -99;
        }

        public void StartAdaptersStatusThread()
        {
            bgWorkerAdaptersStatus.RunWorkerAsync();
        }

        private void AdaptersStatusLoop()
        {
            bool blRestartVerify = false;
            for (; ; )
            {
                m_AdaptersStatusChanged = m_NF_Adapters.IsStatusChanged(ref blRestartVerify);
                if (m_AdaptersStatusChanged)
                {
                    m_AdaptersStatusChangedNeedCRMCheck = true;
                    if (blRestartVerify)
                    {
                        MiredexDEF.MIREDEX_INTERNAL_IP_CHANGED = true;
                    }
                }
                Thread.Sleep(1000);
                Application.DoEvents();
            }
        }

        private void bgWorkerAdaptersStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            AdaptersStatusLoop();
        }

        private delegate void DelegateShowIconBlockedInit(ENUM_ICON_TYPE enumIcon, String msg);
        public void ShowIconBlockedInit(ENUM_ICON_TYPE enumIcon, String msg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateShowIconBlockedInit(ShowIconBlockedInit), new object[] { enumIcon, msg });
                return;
            }
            try
            {
                bool blIconOnly = true;
                if (m_LastKnownBalloon != msg)
                {
                    blIconOnly = false;
                    m_LastKnownBalloon = msg;
                }
                this.Text = msg;
                switch (enumIcon)
                {
                    case ENUM_ICON_TYPE.SHOW:
                        ShowIconBlocked(1, msg, blIconOnly);
                        m_bl_SHOW_BALLOON = true;
                        break;
                    case ENUM_ICON_TYPE.SHOW_FORCE:
                        m_LastKnownBalloon = msg;
                        ShowIconBlocked(1, msg, false);
                        m_bl_SHOW_BALLOON = true;
                        break;
                    case ENUM_ICON_TYPE.HIDE:
                        if (m_bl_SHOW_BALLOON)
                        {
                            ShowIconBlocked(0, XmlApi.GetLangLabel("surfingAllowedBalloon"), false);
                            m_bl_SHOW_BALLOON = false;
                        }
                        m_LastKnownBalloon = XmlApi.GetLangLabel("surfingAllowedBalloon");
                        break;
                    case ENUM_ICON_TYPE.DOWN_FORCE:
                        m_LastKnownBalloon = msg;
                        ShowIconBlocked(0, msg, false);
                        m_bl_SHOW_BALLOON = true;
                        break;
                    case ENUM_ICON_TYPE.DOWN:
                        ShowIconBlocked(0, msg, blIconOnly);
                        m_bl_SHOW_BALLOON = true;
                        break;
                    case ENUM_ICON_TYPE.PASS_OVERRIDE:
                        if (!blIconOnly)
                        {
                            m_LastKnownBalloon = XmlApi.GetLangLabel("msgTestMode");
                            ShowIconBlocked(0, XmlApi.GetLangLabel("msgTestMode"), false);
                        }
                        else
                        {
                            ShowIconBlocked(0, XmlApi.GetLangLabel("msgTestMode"), true);
                        }
                        m_bl_SHOW_BALLOON = true;
                        break;
                    case ENUM_ICON_TYPE.SW_UPDATE:
                        m_LastKnownBalloon = msg;
                        ShowIconBlocked(2, msg, false);
                        m_bl_SHOW_BALLOON = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        private delegate void DelegateShowIconBlocked(Int32 iState, String msg, bool blIconOnly);
        private void ShowIconBlocked(Int32 iState, String msg, bool blIconOnly)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateShowIconBlocked(ShowIconBlocked), new object[] { iState, msg, blIconOnly });
                return;
            }
            try
            {
                switch (iState)
                {
                    case 0:						//iconGreen		display allowed
                        if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                        {
                            this.m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_green_Selmevel;
                        }
                        else
                        {
                            this.m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_green;
                        }
                        this.m_NotifyIcon.Visible = true;
                        if (false == blIconOnly)
                        {
                            this.m_NotifyIcon.ShowBalloonTip(200, XmlApi.GetLangLabel("surfingAllowedBalloonHeader"), msg, ToolTipIcon.Info);
                        }
                        break;
                    case 1:						//iconGray		display blocked
                        if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                        {
                            this.m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_gray_Selmevel;
                        }
                        else
                        {
                            this.m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_gray;
                        }
                        this.m_NotifyIcon.Visible = true;
                        if (false == blIconOnly)
                        {
                            this.m_NotifyIcon.ShowBalloonTip(200, XmlApi.GetLangLabel("surfingBlockedBalloonHeader"), msg, ToolTipIcon.Warning);
                        }
                        break;
                    case 2:						//display software update
                        this.m_NotifyIcon.ShowBalloonTip(200, XmlApi.GetLangLabel("surfingAllowedBalloonHeader"), msg, ToolTipIcon.Info);
                        break;
                }

            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }
        private void m_NotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                }
                else if (e.Button == MouseButtons.Left)
                {
                    MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    mi.Invoke(m_NotifyIcon, null);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void MoveToCorner()
        {
            // hide the form
            this.Visible = false;
        }

        private void ConnectAgain(Int32 blocktype=-1)
        {
            MiredexDEF.MIREDEX_COUNTER_RECONNECT++;
            if (MiredexDEF.MIREDEX_COUNTER_RECONNECT > MiredexDEF.MIREDEX_RECONNECT)
            {
                return;
            }
            LOG.SendLog("MIREDEX_COUNTER_RECONNECT: " + MiredexDEF.MIREDEX_COUNTER_RECONNECT.ToString() + " reconnect:" + MiredexDEF.MIREDEX_RECONNECT, MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Warning);

            if (MiredexDEF.MIREDEX_DIALER_DISCONNECT_CLICKED && MiredexDEF.MIREDEX_DIALER_DONE)
            {
                MiredexDEF.MIREDEX_COUNTER_RECONNECT = 0;
                return;
            }
            try
            {
                String strTmp = "";
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    strTmp = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial);
                }
                else
                {
                    strTmp = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, false);
                }
                if (MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON == strTmp)
                {
                    if (MiredexDEF.MIREDEX_IS_DIALING_NOW)
                    {
                        return;
                    }
                    m_NF_Dialer.ConnectDialer();
                    LOG.SendLog("ConnectAgain: Waiting for completion...", MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Information);
                    while (true)
                    {
                        if (!m_NF_Dialer.m_blConnectionComplete)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(50);
                        }
                        else
                        { break; }
                    }
                    LOG.SendLog("ConnectAgain: Connection Complete!!", MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Information);
                    MiredexDEF.MIREDEX_DIALER_DONE = true;
                }
                m_blFirstConnect = true;		//retry
            }
            catch (Exception se)
            {
                MiredexDEF.MIREDEX_IS_DIALING_NOW = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "btnConnect: " + se.Message, EventLogEntryType.Error);
            }
        }

        /***************************************
         * Check if current connected user is same as user in program
         * returns true if same
        ***************************************/
        private bool IsCurrentUserNameSameAsRegUserName()
        {
            if (MiredexDEF.MIREDEX_CURRENT_PROFILE_USER_NAME == (MiredexDEF.MIREDEX_USE_INI_FILE ? MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME) : MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false)))
            {
                return true;
            }
            return false;
        }

        private delegate void DelegateCheckCRM(bool blForceOK);
        private void CheckCRM(bool blForceOK)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateCheckCRM(CheckCRM), new object[] { blForceOK });
                return;
            }
            try
            {
                if (m_CRM_Api.m_CRM_API_IN_USE)
                {
                    return;
                }

                m_CRM_Timestamp = DateTime.Now;
                /***************************************/
                // 1. GET PROFILE USER ID
                /***************************************/
                m_CRM_Api.GetProfileUserIDByIP(GLOBAL.ExternalIP);

                if (false == m_CRM_Api.WAIT_COMPLETE())
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked2) CheckCRM: GetProfileUserIDByIP", EventLogEntryType.Warning);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked2"));
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN);
                    ConnectAgain();
                    if (!blForceOK)
                    {
                        return;
                    }
                }

                /***************************************/
                // 1a. GET user name and compare on when needed
                /***************************************/
                m_CRM_Api.GetProfileUserNameByProfileUserID(m_ProfileUserID);
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "current connected user name: " + MiredexDEF.MIREDEX_CURRENT_PROFILE_USER_NAME + " program user:" + MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false), EventLogEntryType.Warning);

                if (false == m_CRM_Api.WAIT_COMPLETE())
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked3) CheckCRM: GetProfileUserNameByProfileUserID", EventLogEntryType.Warning);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked3"));
                    if (!blForceOK)
                    {
                        return;
                    }
                }
                /***************************************/
                // 2. GET CUSTOMER ID
                /***************************************/
                m_CRM_Api.GetCustomerUserIDByProfileUserName(m_ProfileUserName);

                if (false == m_CRM_Api.WAIT_COMPLETE())
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked4) CheckCRM: GetCustomerUserIDByProfileUserName", EventLogEntryType.FailureAudit);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked4"));
                    if (!blForceOK)
                    {
                        return;
                    }
                }
                /***************************************/
                // 3. GET SWID()
                /***************************************/
                m_blSWIDexists = false;
                m_CRM_Api.GetSWIDByCustomerUserID(m_CustomerUserID);

                if (false == m_CRM_Api.WAIT_COMPLETE())
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked5) CheckCRM: GetSWIDByCustomerUserID", EventLogEntryType.FailureAudit);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked5"));
                    ConnectAgain();
                    if (!blForceOK)
                    {
                        return;
                    }
                }
                if (!m_blSWIDexists)
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, "(Blocked6) CheckCRM: !m_blSWIDexists", EventLogEntryType.FailureAudit);
                    CONTROL.BlockNOW(XmlApi.GetLangLabel("Blocked6"));
                    ConnectAgain();
                    return;
                }
                MiredexDEF.MIREDEX_BLOCK_NOW = false;
                CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.HIDE, "");
                if (!IsCurrentUserNameSameAsRegUserName())
                {
                    ConnectAgain();
                }
                KeepAliveOnce();
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private bool CheckCRMWaitTime()
        {
            try
            {
                TimeSpan ts = new TimeSpan();
                ts = DateTime.Now.Subtract(m_CRM_Timestamp);
                if (ts.TotalSeconds >= (MiredexDEF.MIREDEX_WAIT_CRM / 1000))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        private void contextMenuStripSRV_Opened(object sender, EventArgs e)
        {
            try
            {
                XmlApi.SetLangID(GLOBAL.LangID);
                bool blRTL = false;
                if (RightToLeft.Yes == XmlApi.GetRightToLeft())
                {
                    blRTL = true;
                }
                CONTROL.SetContextRTL(blRTL);
                //set IP
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    toolStripTextBoxExtIP.Text = MiredexINI.Read(MiredexDEF.MIREDEX_REG_EXT_IP);
                }
                else
                {
                    toolStripTextBoxExtIP.Text = MiredexReg.Read(MiredexDEF.MIREDEX_REG_EXT_IP, false);
                }
                if ("99.99.99.99" == toolStripTextBoxExtIP.Text)
                {
                    toolStripTextBoxExtIP.Text = XmlApi.GetLangLabel("NoIPMessage");
                }

                //set connect
                if (m_NF_Dialer.GetStatus())//disconnect
                {
                    connectToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                    connectToolStripMenuItem.Text = XmlApi.GetLangLabel("tsDisconnect");
                    connectToolStripMenuItem.Image = ralsaza.Properties.Resources.connect_icon_32;
                }//disconnect
                else//connect
                {
                    connectToolStripMenuItem.RightToLeft = XmlApi.GetRightToLeft();
                    connectToolStripMenuItem.Text = XmlApi.GetLangLabel("tsConnect");
                    connectToolStripMenuItem.Image = ralsaza.Properties.Resources.disconnect_icon_32;
                }//connect
                if (MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI) == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_ON)
                {
                    connectToolStripMenuItem.Enabled = false;
                }
                else
                {
                    connectToolStripMenuItem.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_NF_Dialer.GetStatus())//disconnect
                {
                    MiredexDEF.MIREDEX_DIALER_DISCONNECT_CLICKED = true;
                    MiredexDEF.MIREDEX_BLOCK_NOW = true;			//SAVE TIME
                    if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                    {
                        m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_gray_Selmevel;
                    }
                    else
                    {
                        m_NotifyIcon.Icon = ralsaza.Properties.Resources.nf_icon_gray;
                    }
                    this.m_NotifyIcon.Visible = true;
                    m_NF_Dialer.DisconnectDialerThread();
                    MiredexVerifyNow(true);		//save time - verify at time of disconection
                    WhatIsMyIP.GetIpNOW();
                    CONTROL.SetContextIP(GLOBAL.ExternalIP);
                }//disconnect
                else//connect
                {
                    MiredexDEF.MIREDEX_DIALER_DISCONNECT_CLICKED = false;
                    if (!m_NF_Dialer.Visible)
                    {
                        m_NF_Dialer.Show();
                    }
                    m_NF_Dialer.ConnectDialer();
                }//connect
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void testingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(m_NF_Testing.Visible))
            {
                m_NF_Testing.ShowDialog(this);
            }
        }

        private void validateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(m_NF_Validate.Visible))
            {
                m_NF_Validate.ShowDialog(this);
            }
        }

        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(m_NF_Update.Visible))
            {
                m_NF_Update.ShowDialog(this);
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(m_NF_Setting.Visible))
            {
                m_NF_Setting.ShowDialog();
            }
        }

        private void miredexWebSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

	    public delegate void DelegateBlockNOW(String msg);
        public void BlockNOW(String msg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateBlockNOW(BlockNOW), new object[] { msg });
                return;
            }
            try
            {
                if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
                {
                    MiredexDEF.MIREDEX_BLOCK_NOW = false;
                    CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.DOWN, XmlApi.GetLangLabel("ServiceDown"));
                    return;
                }
                if (MiredexDEF.MIREDEX_PASS_OVERRIDE)
                {
                    MiredexDEF.MIREDEX_BLOCK_NOW = false;
                    if (!m_blTestModeShown)
                    {
                        CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.PASS_OVERRIDE, XmlApi.GetLangLabel("msgTestMode"));
                        m_blTestModeShown = true;
                    }
                    return;
                }
                if (m_blTestModeShown)
                {
                    m_blTestModeShown = false;
                }

                MiredexDEF.MIREDEX_BLOCK_NOW = true;
                CONTROL.ShowIconBlocked(ENUM_ICON_TYPE.SHOW, msg);
            }
            catch (Exception ex)
            {
                LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        public delegate void DelegateSetContextRTL(bool blRTL);
		public void SetContextRTL(bool blRTL)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DelegateSetContextRTL(this.SetContextRTL), new object[] { blRTL });
				return;
			}
			try
			{
				if (blRTL)
				{
					contextMenuStripSRV.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
				}
				else
				{
					contextMenuStripSRV.RightToLeft = System.Windows.Forms.RightToLeft.No;
				}
				if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
				{
					contextMenuStripSRV.BackgroundImage = blRTL ? ralsaza.Properties.Resources.MiredexBG_Menu_Fade_HE_Selmevel : ralsaza.Properties.Resources.MiredexBG_Menu_Fade_EN_Selmevel;
				}
				else
				{
					contextMenuStripSRV.BackgroundImage = blRTL ? ralsaza.Properties.Resources.MiredexBG_Menu_Fade_HE : ralsaza.Properties.Resources.MiredexBG_Menu_Fade_EN;
				}
			}
			catch (Exception ex)
			{
				LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
			}
		}

		public delegate void DelegateSetContextIP(String strIP);
        public void SetContextIP(String strIP)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateSetContextIP(SetContextIP), new object[] { strIP });
                return;
            }
            try
            {
                if ("99.99.99.99" == strIP)
                {
                    toolStripTextBoxExtIP.Text = XmlApi.GetLangLabel("NoIPMessage");
                }
                else
                {
                    toolStripTextBoxExtIP.Text = strIP;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void RemoveAndHangUpEntry(
            String strName
            , bool blRemove
            )
        {
            try
            {
                for (int i = 0; i < AllUsersPhoneBook.Entries.Count; i++)
                {
                    RasEntry curEntry = AllUsersPhoneBook.Entries[i];
                    if (strName == curEntry.Name)	//hang up
                    {
                        ReadOnlyCollection<RasConnection> activeConnections = RasConnection.GetActiveConnections();
                        foreach (RasConnection connection in activeConnections)
                            if (connection.EntryId == curEntry.Id)
                                connection.HangUp();

                        if (blRemove)
                        {
                            AllUsersPhoneBook.Entries.RemoveAt(i);
                        }
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(ex.ToString(), MiredexDEF.MIREDEX_LOG_NFMAIN, EventLogEntryType.Error);
            }
        }

        private void AddMiredexWebLinks()
        {
            try
            {
                webLinksToolStripMenuItem.DropDownItems.Clear();
                for (Int32 i = 0; i < MiredexDEF.MIREDEX_MENU_LINKS_NUM_MAX; i++)
                {
                    MiredexDEF.MIREDEX_MENU_LINK_URL[i] = XmlApi.GetLangLabel("webLinkURL_" + i);
                    MiredexDEF.MIREDEX_MENU_LINK_NAME[i] = XmlApi.GetLangLabel("webLinkNAME_" + i);
                }
                for (Int32 i = 0; i < MiredexDEF.MIREDEX_MENU_LINKS_NUM_MAX; i++)
                {
                    if ("Something went wrong. Please try again!" == MiredexDEF.MIREDEX_MENU_LINK_NAME[i]
                        ||
                        "משהו הלך לא נכון. נא לנסות שוב" == MiredexDEF.MIREDEX_MENU_LINK_NAME[i])
                    {
                        continue;
                    }

                    switch (i)
                    {
                        case 0:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink0_Click);
                            break;
                        case 1:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink1_Click);
                            break;
                        case 2:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink2_Click);
                            break;
                        case 3:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink3_Click);
                            break;
                        case 4:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink4_Click);
                            break;
                        case 5:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink5_Click);
                            break;
                        case 6:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink6_Click);
                            break;
                        case 7:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink7_Click);
                            break;
                        case 8:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink8_Click);
                            break;
                        case 9:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink9_Click);
                            break;
                        case 10:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink10_Click);
                            break;
                        case 11:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink11_Click);
                            break;
                        case 12:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink12_Click);
                            break;
                        case 13:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink13_Click);
                            break;
                        case 14:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink14_Click);
                            break;
                        case 15:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink15_Click);
                            break;
                        case 16:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink16_Click);
                            break;
                        case 17:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink17_Click);
                            break;
                        case 18:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink18_Click);
                            break;
                        case 19:
                            this.webLinksToolStripMenuItem.DropDownItems.Add(MiredexDEF.MIREDEX_MENU_LINK_NAME[i], null, webLink19_Click);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFMAIN, true, ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void webLink0_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[0]);
        }
        private void webLink1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[1]);
        }
        private void webLink2_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[2]);
        }
        private void webLink3_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[3]);
        }
        private void webLink4_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[4]);
        }
        private void webLink5_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[5]);
        }
        private void webLink6_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[6]);
        }
        private void webLink7_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[7]);
        }
        private void webLink8_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[8]);
        }
        private void webLink9_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[9]);
        }
        private void webLink10_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[10]);
        }
        private void webLink11_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[11]);
        }
        private void webLink12_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[12]);
        }
        private void webLink13_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[13]);
        }
        private void webLink14_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[14]);
        }
        private void webLink15_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[15]);
        }
        private void webLink16_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[16]);
        }
        private void webLink17_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[17]);
        }
        private void webLink18_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[18]);
        }
        private void webLink19_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IEXPLORE.EXE", MiredexDEF.MIREDEX_MENU_LINK_URL[19]);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripSRV = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripTextBoxExtIP = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.validateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.testingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.webLinksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerVersionCheck = new System.Windows.Forms.Timer(this.components);
            this.bgWorkerBLOCKER = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerVersionCheck = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerKeepAlive = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerMiredexVerifyNow = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerVerifyWatchdog = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerMiredexVerifyNowLite = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerWatchdog = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerAdaptersStatus = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerWatchDogAutoStart = new System.ComponentModel.BackgroundWorker();
            this.contextMenuStripSRV.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripSRV
            // 
            this.contextMenuStripSRV.BackgroundImage = global::ralsaza.Properties.Resources.MiredexBG_Menu_Fade_EN;
            this.contextMenuStripSRV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.contextMenuStripSRV.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripSRV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1,
            this.toolStripTextBoxExtIP,
            this.toolStripSeparator7,
            this.connectToolStripMenuItem,
            this.toolStripSeparator1,
            this.validateToolStripMenuItem,
            this.toolStripSeparator5,
            this.testingToolStripMenuItem,
            this.toolStripSeparator3,
            this.settingsToolStripMenuItem,
            this.toolStripSeparator2,
            this.updateToolStripMenuItem,
            this.toolStripSeparator4,
            this.webLinksToolStripMenuItem});
            this.contextMenuStripSRV.Name = "contextMenuStripSRV";
            this.contextMenuStripSRV.Size = new System.Drawing.Size(169, 283);
            this.contextMenuStripSRV.Opened += new System.EventHandler(this.contextMenuStripSRV_Opened);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(0, 23);
            // 
            // toolStripTextBoxExtIP
            // 
            this.toolStripTextBoxExtIP.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripTextBoxExtIP.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.toolStripTextBoxExtIP.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripTextBoxExtIP.Name = "toolStripTextBoxExtIP";
            this.toolStripTextBoxExtIP.ReadOnly = true;
            this.toolStripTextBoxExtIP.Size = new System.Drawing.Size(100, 14);
            this.toolStripTextBoxExtIP.Text = "99.99.99.99";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(165, 6);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Image = global::ralsaza.Properties.Resources.connect_icon_32;
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(165, 6);
            // 
            // validateToolStripMenuItem
            // 
            this.validateToolStripMenuItem.Image = global::ralsaza.Properties.Resources.enable_server_icon_32;
            this.validateToolStripMenuItem.Name = "validateToolStripMenuItem";
            this.validateToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.validateToolStripMenuItem.Text = "Validate";
            this.validateToolStripMenuItem.Click += new System.EventHandler(this.validateToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(165, 6);
            // 
            // testingToolStripMenuItem
            // 
            this.testingToolStripMenuItem.Image = global::ralsaza.Properties.Resources.gauge_icon_32;
            this.testingToolStripMenuItem.Name = "testingToolStripMenuItem";
            this.testingToolStripMenuItem.ShowShortcutKeys = false;
            this.testingToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.testingToolStripMenuItem.Text = "Testing";
            this.testingToolStripMenuItem.Click += new System.EventHandler(this.testingToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(165, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Image = global::ralsaza.Properties.Resources.settings_icon_32;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(165, 6);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Image = global::ralsaza.Properties.Resources.Download_Orange_icon_32;
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.updateToolStripMenuItem.Text = "Update";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(165, 6);
            // 
            // webLinksToolStripMenuItem
            // 
            this.webLinksToolStripMenuItem.Image = global::ralsaza.Properties.Resources.Internet_Browser_icon_32;
            this.webLinksToolStripMenuItem.Name = "webLinksToolStripMenuItem";
            this.webLinksToolStripMenuItem.Size = new System.Drawing.Size(168, 30);
            this.webLinksToolStripMenuItem.Text = "Links";
            this.webLinksToolStripMenuItem.Click += new System.EventHandler(this.miredexWebSiteToolStripMenuItem_Click);
            // 
            // timerVersionCheck
            // 
            this.timerVersionCheck.Interval = 300000;
            this.timerVersionCheck.Tick += new System.EventHandler(this.timerVersionCheck_Tick);
            // 
            // bgWorkerBLOCKER
            // 
            this.bgWorkerBLOCKER.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerBLOCKER_DoWork);
            // 
            // bgWorkerVersionCheck
            // 
            this.bgWorkerVersionCheck.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerVersionCheck_DoWork);
            // 
            // bgWorkerKeepAlive
            // 
            this.bgWorkerKeepAlive.WorkerSupportsCancellation = true;
            this.bgWorkerKeepAlive.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerKeepAlive_DoWork);
            // 
            // bgWorkerMiredexVerifyNow
            // 
            this.bgWorkerMiredexVerifyNow.WorkerSupportsCancellation = true;
            this.bgWorkerMiredexVerifyNow.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerMiredexVerifyNow_DoWork);
            // 
            // bgWorkerVerifyWatchdog
            // 
            this.bgWorkerVerifyWatchdog.WorkerSupportsCancellation = true;
            this.bgWorkerVerifyWatchdog.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerVerifyWatchdog_DoWork);
            // 
            // bgWorkerMiredexVerifyNowLite
            // 
            this.bgWorkerMiredexVerifyNowLite.WorkerSupportsCancellation = true;
            this.bgWorkerMiredexVerifyNowLite.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerMiredexVerifyNowLite_DoWork);
            // 
            // bgWorkerWatchdog
            // 
            this.bgWorkerWatchdog.WorkerSupportsCancellation = true;
            this.bgWorkerWatchdog.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerWatchdog_DoWork);
            // 
            // bgWorkerAdaptersStatus
            // 
            this.bgWorkerAdaptersStatus.WorkerSupportsCancellation = true;
            this.bgWorkerAdaptersStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerAdaptersStatus_DoWork);
            // 
            // bgWorkerWatchDogAutoStart
            // 
            this.bgWorkerWatchDogAutoStart.WorkerSupportsCancellation = true;
            this.bgWorkerWatchDogAutoStart.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerWatchDogAutoStart_DoWork);
            // 
            // NF_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(176, 34);
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NF_Main";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.NF_Main_Load);
            this.contextMenuStripSRV.ResumeLayout(false);
            this.contextMenuStripSRV.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
