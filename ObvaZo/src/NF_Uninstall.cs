using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DotRas;
using DotRas.MelnoLia;

namespace ObvaZo
{
    /// <summary>
    /// The uninstaller's window: asks to confirm, then does from outside ralsaza what its
    /// NF_Main.UninstallSWID does: removes this installation's SWID from the customer in the CRM
    /// (asking whether to go on where the CRM refuses), then stops ralsaza and removes the
    /// product files, the dialer's phone-book entries, the settings and the autostart values.
    /// </summary>
    public partial class NF_Uninstall : Form
    {
        private CRMApi m_CRM_Api;
        private String m_SWID = "";
        private String m_CustomerUserID = "";

        public NF_Uninstall()
        {
            InitializeComponent();
            m_CRM_Api = new CRMApi(this);
            m_CRM_Api.Callback_API_6_RemoveSWIDFromCustomerUserID(new DelegateRemoveSWIDFromCustomerUserID(CB_RemoveSWIDFromCustomerUserID));
        }

        /// <summary>
        /// Labels from LangSRV.xml of the install folder, in the language of the settings
        /// (Hebrew where none, as ralsaza); the title names the brand.
        /// </summary>
        private void NF_Uninstall_Load(object sender, EventArgs e)
        {
            try
            {
                String strLang = MiredexDEF.MIREDEX_USE_INI_FILE
                    ? MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE)
                    : MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, false);
                Int32 iLangID;
                if (false == Int32.TryParse(strLang, out iLangID))
                {
                    iLangID = 1;
                }
                if (XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV))
                {
                    XmlApi.SetLangID(iLangID);
                }
                this.Text = XmlApi.GetLangLabel(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL ? "UninstallFormTitle_Selmevel" : "UninstallFormTitle");
                this.RightToLeft = XmlApi.GetRightToLeft();
                lblNF_Uninstall.Text = XmlApi.GetLangLabel("UninstallConfirmMsg");
                btnNF_Uninstall_yes.Text = XmlApi.GetLangLabel("btnUninstall");
                btnNF_Uninstall_no.Text = XmlApi.GetLangLabel("btnNO");
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "NF_Uninstall_Load: " + ex.Message, EventLogEntryType.Error);
            }
        }

        private void btnNF_Uninstall_no_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnNF_Uninstall_yes_Click(object sender, EventArgs e)
        {
            UninstallSWID();
        }

        public void UninstallSWID()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegateUninstallSWID(UninstallSWID), null);
                return;
            }

            try
            {
                btnNF_Uninstall_yes.Enabled = false;
                btnNF_Uninstall_no.Enabled = false;
                MiredexDEF.OBVAZO_PACKAGE = true;
                MiredexWD.SetUpdateInstall(true);
                DialogResult drGoOn = DialogResult.Yes;
                if (!RemoveSWID())
                {
                    NF_Msg msg = new NF_Msg();
                    msg.Text = "";
                    msg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    msg.btnNF_Msg_no.Text = XmlApi.GetLangLabel("btnNO");
                    msg.tbNF_Msg.RightToLeft = XmlApi.GetRightToLeft();
                    msg.tbNF_Msg.Text = XmlApi.GetLangLabel("UnableToRemoveSWIDMsg");
                    drGoOn = msg.ShowDialog(this);
                }
                // ralsaza is stopped only once the removal goes ahead
                if (DialogResult.Yes == drGoOn)
                {
                    foreach (Process procRalsaZa in MiredexWD.GetProcessesNotMyself(MiredexDEF.MIREDEX_NAME_RALSAZA, MiredexDEF.MIREDEX_MAIN_PATH))
                    {
                        try
                        {
                            procRalsaZa.Kill();
                            procRalsaZa.WaitForExit(5000);
                        }
                        catch (Exception ex)
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "Stop ralsaza " + procRalsaZa.Id + ": " + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }
                RemoveProduct(drGoOn);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "UninstallSWID: " + ex.ToString(), EventLogEntryType.Error);
            }
            this.Close();
        }

        /// <summary>
        /// Asks the CRM to remove this installation's SWID from the customer: true where it did.
        /// </summary>
        public bool RemoveSWID()
        {
            // the CRM and its user as the kept config file names them; the built-in ones where there is none
            new NF_MiredexConfig().ReadLocalConfigFile();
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
            m_CRM_Api.m_SWID = m_SWID;
            m_CRM_Api.m_CustomerUserID = m_CustomerUserID;
            return m_CRM_Api.CB_CRM_API(CRMApi.ENUM_CRM_API.API_6_RemoveSWIDFromCustomerUserID);
        }

        private void CB_RemoveSWIDFromCustomerUserID(DataSet dsRet)
        {
            try
            {
                DataView xmlView = dsRet.Tables[0].DefaultView;
                m_CRM_Api.m_CRM_CB_OK = (xmlView.Count > 0) && ("1" == xmlView[0]["IR_RET"].ToString());
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "RemoveSWID " + (m_CRM_Api.m_CRM_CB_OK ? "IR_OK" : "refused") + ": CustomerUserID = " + m_CustomerUserID + " SWID = " + m_SWID,
                    m_CRM_Api.m_CRM_CB_OK ? EventLogEntryType.SuccessAudit : EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "CB_RemoveSWIDFromCustomerUserID: " + ex.Message, EventLogEntryType.Error);
            }
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        /// <summary>
        /// The removal step, after the CRM: drGoOn is Yes where the SWID was removed or the user
        /// goes on anyway. No leaves everything in place; Yes removes the product files, the
        /// dialer's phone-book entries, the settings, the registry and the autostart values.
        /// </summary>
        public bool RemoveProduct(DialogResult drGoOn)
        {
            if (DialogResult.Yes != drGoOn)
            {
                MiredexDEF.OBVAZO_PACKAGE = false;
                MiredexWD.SetUpdateInstall(false);
                return false;
            }
            MiredexWD.RemoveSVCHOST();
            MiredexWD.RemoveNETFBUP();
            MiredexWD.RemoveLANGUAGE();
            MiredexWD.RemoveRALSAZA_TST();
            MiredexWD.RemoveNFAPI_DLL();
            MiredexWD.RemoveNFAPI_LIB();
            MiredexWD.RemoveNFAPINET_DLL();
            RemoveAndHangUpEntries();
            MiredexWD.RemoveDOTRAS();
            try
            {
                // ralsaza.err has no MiredexWD.Remove*; the settings file, and ralsaza's copy of the config file.
                File.Delete(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_RALSAZA_ERR);
                File.Delete(MiredexDEF.MIREDEX_INI_FILE_LOCATION);
                File.Delete(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION);
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "RemoveProduct: " + ex.Message, EventLogEntryType.Error);
            }
            MiredexReg.DeleteSubKeyTree(true);
            MiredexReg.DeleteSubKeyTree(false);
            MiredexReg.DeleteAutoStart(MiredexDEF.MIREDEX_REG_RUN_SVCHOST);
            MiredexReg.DeleteAutoStart(MiredexDEF.MIREDEX_REG_RUN_RALSAZA);
            MiredexWD.RemoveRALSAZA();
            return true;
        }

        /// <summary>
        /// Hangs up and removes the dialer's VPN and DSL entries of the phone book.
        /// </summary>
        private void RemoveAndHangUpEntries()
        {
            try
            {
                RasPhoneBook AllUsersPhoneBook = new RasPhoneBook(components);
                AllUsersPhoneBook.Open();
                for (int i = AllUsersPhoneBook.Entries.Count - 1; i >= 0; i--)
                {
                    RasEntry curEntry = AllUsersPhoneBook.Entries[i];
                    if (MiredexDEF.MIREDEX_NAME_VPN_DIALER == curEntry.Name || MiredexDEF.MIREDEX_NAME_PPP_DIALER == curEntry.Name)
                    {
                        foreach (RasConnection connection in RasConnection.GetActiveConnections())
                            if (connection.EntryId == curEntry.Id)
                                connection.HangUp();
                        AllUsersPhoneBook.Entries.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "RemoveAndHangUpEntries: " + ex.Message, EventLogEntryType.Error);
            }
        }
    }
}
