using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DotRas.MelnoLia;

namespace FullInstall
{
    /// <summary>
    /// The installer's window: the ADSL user name and password, then Install runs the stages in
    /// place in the install folder and marks each one. The options are read by Program.
    /// </summary>
    public partial class MainForm : Form
    {
        private CRMApi m_CRM_Api;
        private NF_MiredexConfig m_MiredexConfig = new NF_MiredexConfig();

        public MainForm()
        {
            InitializeComponent();

            m_CRM_Api = new CRMApi(this);
            m_CRM_Api.Callback_API_7_GetCustomerUserIDByProfileUserName(new DelegateGetCustomerUserIDByProfileUserName(CB_GetCustomerUserIDByProfileUserName));
            m_CRM_Api.Callback_API_5_SetSWIDToCustomerUserID(new DelegateSetSWIDToCustomerUserID(CB_SetSWIDToCustomerUserID));
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                MiredexDEF.InitPaths();
                // MIREDEX_LANG_FULLINSTALL is relative: the installer works in the install folder
                Directory.SetCurrentDirectory(MiredexDEF.MIREDEX_MAIN_PATH);

                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    pbNF_Banner.BackgroundImage = Properties.Resources.MiredexTOP_Install2_Selmevel;
                    pbNF_Logo.BackgroundImage = Properties.Resources.MiredexLOGO_Selmevel;
                    this.Icon = Properties.Resources.nf_icon_green_Selmevel;
                }

                if (XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_LANG_FULLINSTALL))
                {
                    XmlApi.SetLangID(MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE);
                    // every label and button is named in LangFull.xml after its control
                    this.Text = XmlApi.GetLangLabel(this.Name);
                    this.RightToLeft = XmlApi.GetRightToLeft();
                    foreach (Control ctrl in this.Controls)
                    {
                        if (ctrl is Label || ctrl is Button)
                            ctrl.Text = XmlApi.GetLangLabel(ctrl.Name);
                    }
                    tbNF_Username.RightToLeft = RightToLeft.No;
                    tbNF_Password.RightToLeft = RightToLeft.No;
                }

                if (MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE)
                {
                    tbNF_Username.Text = ReadSetting(MiredexDEF.MIREDEX_REG_PUSERNAME);
                    tbNF_Password.Text = ReadSetting(MiredexDEF.MIREDEX_REG_PPASSWORD);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "MainForm_Load: " + ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // ralsaza runs "RInstall.exe -driver" to repair the driver and waits for it to end
            if (MiredexDEF.MIREDEX_DRIVERONLY)
            {
                Install();
                this.Close();
            }
        }

        private void btnNF_Install_Click(object sender, EventArgs e)
        {
            Install();
        }

        private void btnNF_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the stages the options ask for and marks each one; a failed stage does not stop
        /// the ones after it.
        /// </summary>
        public void Install()
        {
            try
            {
                if (!MiredexDEF.MIREDEX_DRIVERONLY && ("" == tbNF_Username.Text || "" == tbNF_Password.Text))
                {
                    MessageBox.Show(XmlApi.GetLangLabel("MissingCredentialsMsg"));
                    return;
                }
                btnNF_Install.Enabled = false;

                if (!MiredexDEF.MIREDEX_DRIVERONLY)
                {
                    MarkStage(pbNF_Settings, InstallSettings());
                }
                // under -driver too: the driver stage writes the driver from its stored copy
                MarkStage(pbNF_Files, PACK.set_reg_files());
                if (!MiredexDEF.MIREDEX_FULL_INSTALL_NODRIVER && !MiredexDEF.MIREDEX_DIALER_ONLY)
                {
                    MarkStage(pbNF_Driver, MiredexWD.InstallNETFBUP());
                }
                if (MiredexDEF.MIREDEX_DRIVERONLY)
                    return;

                bool blConfig = InstallConfigFile();
                MarkStage(pbNF_Config, blConfig);
                // the CRM's address comes from the config file
                MarkStage(pbNF_Register, blConfig && InstallRegistration());
                MarkStage(pbNF_AutoStart, MiredexReg.WriteValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA, "\"" + MiredexWD.RalsaZaPath() + "\""));
                if (!MiredexDEF.SKIP_RUNNFSERV_EXE)
                {
                    MarkStage(pbNF_Start, StartRalsaZa());
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "Install: " + ex.ToString(), EventLogEntryType.Error);
            }
        }

        private void MarkStage(PictureBox pbStage, bool blOK)
        {
            pbStage.BackgroundImage = blOK ? Properties.Resources.symbol_check : Properties.Resources.symbol_delete;
            pbStage.Tag = blOK; // the outcome; null while the stage has not run
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, pbStage.Name + ": " + blOK, blOK ? EventLogEntryType.Information : EventLogEntryType.Error);
            Application.DoEvents();
        }

        /// <summary>
        /// A setting where NF_Setting keeps it; "" where it is missing.
        /// </summary>
        private static string ReadSetting(string strKey)
        {
            string strValue;
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                strValue = MiredexINI.Read(strKey);
            }
            else if (MiredexDEF.MIREDEX_REG_PPASSWORD == strKey)
            {
                strValue = MiredexReg.Read(strKey, true);
                if (null != strValue && "" != strValue)
                    strValue = XOR.Decode(strValue, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }
            else
            {
                strValue = MiredexReg.Read(strKey, false);
            }
            return (null == strValue || "Err" == strValue) ? "" : strValue;
        }

        /// <summary>
        /// Writes a setting as NF_Setting's save does; under -update a stored one is kept, but for
        /// the credentials, which the fields show prefilled.
        /// </summary>
        private static bool WriteSetting(string strKey, string strValue)
        {
            if (MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE && "" != ReadSetting(strKey)
                && MiredexDEF.MIREDEX_REG_PUSERNAME != strKey && MiredexDEF.MIREDEX_REG_PPASSWORD != strKey)
                return true;
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
                return MiredexINI.Write(strKey, strValue);
            if (MiredexDEF.MIREDEX_REG_PPASSWORD == strKey)
                return MiredexReg.Write(strKey, XOR.Encode(strValue, MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
            return MiredexReg.Write(strKey, strValue, false);
        }

        /// <summary>
        /// The settings ralsaza and its dialer read: credentials, connection type, AutoDial,
        /// language, brand, and this installation's SWID (made once).
        /// </summary>
        public bool InstallSettings()
        {
            try
            {
                // the user name without its domain, as NF_Setting stores it
                string strUsername = tbNF_Username.Text;
                int index = strUsername.IndexOf("@");
                if (index != -1)
                    strUsername = strUsername.Substring(0, index);

                bool blOK = WriteSetting(MiredexDEF.MIREDEX_REG_PUSERNAME, strUsername);
                blOK &= WriteSetting(MiredexDEF.MIREDEX_REG_PPASSWORD, tbNF_Password.Text);
                blOK &= WriteSetting(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL);
                blOK &= WriteSetting(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_OFF);
                blOK &= WriteSetting(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON);
                blOK &= WriteSetting(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, MiredexDEF.MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE.ToString());

                // ralsaza's Program reads the brand and the dialer-only mode from the registry
                if (!MiredexDEF.MIREDEX_FULL_INSTALL_UPDATE || null == MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, false))
                {
                    blOK &= MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_Migdar, MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL ?
                        MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL : MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_MIREDEX, false);
                    blOK &= MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialerOnly, MiredexDEF.MIREDEX_DIALER_ONLY.ToString(), false);
                }

                string strSWID = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true);
                if (null == strSWID || "" == strSWID)
                {
                    blOK &= MiredexReg.Write(MiredexDEF.MIREDEX_REG_SWID, XOR.Encode(Guid.NewGuid().ToString("N"), MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
                }
                return blOK;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "InstallSettings: " + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Fetches the config file once and keeps it in the install folder.
        /// </summary>
        public bool InstallConfigFile()
        {
            m_MiredexConfig.GetConfigFileThreadRunOnce();
            return m_MiredexConfig.ReadLocalConfigFile();
        }

        /// <summary>
        /// Registers the SWID with the customer of the stored user name, and logs the outcome to
        /// the CRM.
        /// </summary>
        public bool InstallRegistration()
        {
            bool blOK = false;
            string strUsername = ReadSetting(MiredexDEF.MIREDEX_REG_PUSERNAME);
            try
            {
                m_CRM_Api.m_ProfileUserName = strUsername;
                if (m_CRM_Api.CB_CRM_API(CRMApi.ENUM_CRM_API.API_7_GetCustomerUserIDByProfileUserName))
                {
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_CUSTOMER_ID, m_CRM_Api.m_CustomerUserID, false);
                    m_CRM_Api.m_SWID = XOR.Decode(MiredexReg.Read(MiredexDEF.MIREDEX_REG_SWID, true), MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                    blOK = m_CRM_Api.CB_CRM_API(CRMApi.ENUM_CRM_API.API_5_SetSWIDToCustomerUserID);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "InstallRegistration: " + ex.ToString(), EventLogEntryType.Error);
            }
            m_CRM_Api.PostInstallLog(strUsername, blOK ? "SWID registered" : "SWID not registered");
            return blOK;
        }

        public bool StartRalsaZa()
        {
            try
            {
                // under Mono a managed .exe is started through mono, and its folder (where it
                // finds its files) is taken from this path: join it with the system's separator
                Process.Start(Path.Combine(MiredexDEF.MIREDEX_MAIN_PATH, MiredexDEF.MIREDEX_NAME_RALSAZA_EXE));
                return true;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "StartRalsaZa: " + ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// True where the CRM's reply is IR_RET 1 (IR_OK).
        /// </summary>
        private static bool IsCrmOK(DataSet dsRet)
        {
            return dsRet.Tables.Count > 0 && dsRet.Tables[0].Rows.Count > 0 && dsRet.Tables[0].Columns.Contains("IR_RET")
                && "1" == dsRet.Tables[0].Rows[0]["IR_RET"].ToString();
        }

        private void CB_GetCustomerUserIDByProfileUserName(DataSet dsRet)
        {
            try
            {
                if (IsCrmOK(dsRet))
                {
                    m_CRM_Api.m_CustomerUserID = dsRet.Tables[0].Rows[0]["USER"].ToString();
                    m_CRM_Api.m_CRM_CB_OK = true;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_FULLINSTALL, true, "CB_GetCustomerUserIDByProfileUserName: " + ex.ToString(), EventLogEntryType.Error);
            }
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }

        private void CB_SetSWIDToCustomerUserID(DataSet dsRet)
        {
            m_CRM_Api.m_CRM_CB_OK = IsCrmOK(dsRet);
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }
    }
}
