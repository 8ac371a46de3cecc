/*
 * Implements the settings dialog. On load it picks branding images, applies localized labels and
 * right-to-left layout, and fills the controls from the INI file or the registry, as chosen by
 * MiredexDEF.MIREDEX_USE_INI_FILE. It then attaches a callback to a CRMApi background worker and
 * moves itself to the bottom-right corner. OK checks the credentials, writes everything back
 * through SetRegistryValues, reloads the language file and refreshes labels here and in CONTROL.
 * Check Credentials starts an asynchronous profile query and waits; CB_CheckProfileUserAndPassword
 * records the result in m_strPswRetVal and sets the CRMApi completion event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Security.Cryptography;

namespace ralsaza
{
    public partial class NF_Setting : Form
    {

        /// <summary>
        /// Created in InitializeCRM during Load. btnCheckCredentials_Click and the completion
        /// callback both use it, so it stays null until Load reaches InitializeCRM.
        /// </summary>
        private CRMApi m_CRM_Api;
        /// <summary>
        /// Last profile-check result code, written only by CB_CheckProfileUserAndPassword and read
        /// by btnCheckCredentials_Click. It keeps its previous value until the callback writes a
        /// new one; its starting value falls to the wrong-username message in the check handler's
        /// default case.
        /// </summary>
        private string m_strPswRetVal = "";
        /// <summary>
        /// Holds the four random digits after Generate, then is overwritten by Check with the
        /// encoded typed key (or "-99"), so what it holds depends on which button ran last.
        /// </summary>
        private string m_strEncodedNumber = "";
        /// <summary>
        /// Encoded key from the last Generate, kept without the dashes that are added for display.
        /// Check compares against this value, so a key can only match within the dialog instance
        /// that generated it.
        /// </summary>
        private string m_strGeneratedKey = "";

        public NF_Setting()
        {
            // Builds the controls with the designer's fixed texts and positions. Localized text,
            // right-to-left placement and stored values are applied later in NF_Setting_Load.
            InitializeComponent();
        }

        /// <summary>
        /// Load handler
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void NF_Setting_Load(object sender, EventArgs e)
        {
            // Any exception in the steps below is logged and the remaining steps are skipped. A
            // failure in GetRegistryValues, for example, also skips InitializeCRM and
            // MoveToCorner.
            try
            {
                // The flag chooses between two sets of branding: the alternate header image and
                // icon, or the default pair.
                if (MiredexDEF.MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL)
                {
                    this.pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2_Selmevel;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green_Selmevel;
                }
                else
                {
                    this.pictureBox1.BackgroundImage = ralsaza.Properties.Resources.MiredexTOP_Install2;
                    this.Icon = ralsaza.Properties.Resources.nf_icon_green;
                }
                // Hidden while labels, layout and values change; MoveToCorner makes the form
                // visible again at the end.
                this.Visible = false;

                // Uses the language XmlApi already has loaded. GetRegistryValues only selects the
                // stored language in the combo box; XmlApi receives the new id when OK runs
                // SetRegistryValues.
                SetLanguageLabels();
                GetRegistryValues();

                InitializeCRM();

                // Keeps the remove button hidden until buttonCheckKey_Click accepts a key.
                buttonREMOVE.Visible = false;
                MoveToCorner();
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), EventLogEntryType.Error);
            }
        }


        /// <summary>
        /// Checks the username first, so with both fields empty only the missing-username message
        /// appears. The username box is disabled in the designer, so its text comes from stored
        /// settings rather than typing.
        /// </summary>
        private bool CheckIfCredentialsExist()
        {
            try
            {
                if ("" == tbNF_Setting_username.Text)
                {
                    MessageBox.Show(XmlApi.GetLangLabel("MissingUsername"));
                    return false;
                }
                if ("" == tbNF_Setting_password.Text)
                {
                    MessageBox.Show(XmlApi.GetLangLabel("MissingPassword"));
                    return false;
                }

                return true;
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
                // An exception counts as missing credentials, so OK stays blocked.
                return false;
            }
        }



        /// <summary>
        /// When OK button is pressed, all the registry values are written from local variables.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void btnNF_SettingOK_Click(System.Object sender, System.EventArgs e)
        {

            try
            {
                // An empty field stops here with the dialog still open and nothing saved.
                if (!CheckIfCredentialsExist())
                    return;


                // SetRegistryValues catches and logs its own exceptions. A failure part-way
                // through keeps the writes already made, and this handler still goes on to relabel
                // and close.
                SetRegistryValues();

                this.Visible = false;
                //this langLabel is in Helper function CONTROL.cs
                SetLanguageLabels();
                // Refreshes the labels held by CONTROL after SetRegistryValues has loaded the
                // language file and set the new language id.
                CONTROL.SetLanguageLabels();

                // DialogResult is set before Close so that a ShowDialog caller reads OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);

                // Even after a logged exception the dialog closes with OK, so the caller sees the
                // same result as a successful save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }




        /// <summary>
        /// Cuts the username at the first "@": "user@isp" becomes "user", and text without "@" is
        /// left as is. The text box itself changes, so the shortened name is also what the dialog
        /// shows.
        /// </summary>
        private void CheckAdslUserName()
        {

            try
            {
                int index = tbNF_Setting_username.Text.IndexOf("@");
                if (index != -1)
                    tbNF_Setting_username.Text = tbNF_Setting_username.Text.Substring(0, index);
            }

            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }



        /// <summary>
        /// Writes the dialog values to the registry or the ini file.
        /// </summary>
        public void SetRegistryValues()
        {
            try
            {
                // On empty input only the message is shown; nothing at all is written, including
                // the dial type, autodial and language.
                if ("" == tbNF_Setting_username.Text || "" == tbNF_Setting_password.Text)
                {
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.Text = "";
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("MissingCredentialsMsg");
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                    return;
                }

                // store writing data
                CheckAdslUserName();

                // The INI path stores the password as entered. The registry path passes it through
                // XOR.Encode with MIREDEX_ENCRYPTION_KEY, and GetRegistryValues applies XOR.Decode
                // only on the registry path to match.
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_PUSERNAME, tbNF_Setting_username.Text);
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_PPASSWORD, tbNF_Setting_password.Text);
                }
                else
                {
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_PUSERNAME, tbNF_Setting_username.Text, false);
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_PPASSWORD, XOR.Encode(tbNF_Setting_password.Text, MiredexDEF.MIREDEX_ENCRYPTION_KEY), true);
                }

                // The three radio buttons share gbConnectionType, so at most one is checked.
                // Router mode is stored as the VPN dial type with the WiFi flag on, while ADSL and
                // VPN store the WiFi flag off. If none is checked, neither value is written.
                if (rbNF_Setting_adsl.Checked)                
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL);
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_OFF);
                    }
                    else
                    {
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL, false);
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_OFF, false);
                    }
                }
                else if (rbNF_Setting_vpn.Checked)
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN);
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_OFF);
                    }
                    else
                    {
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN, false);
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_OFF, false);
                    }
                }
                else if (rbNF_Setting_router.Checked)
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN);
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_ON);
                    }
                    else
                    {
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN, false);
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_ON, false);
                    }
                }

                // Autodial is always written as either the ON or the OFF value, so
                // GetRegistryValues later finds a recognized value.
                if (cbNF_Setting_autodial.Checked)
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON);
                    else
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON, false);
                }
                else
                {
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                        MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_OFF);
                    else
                        MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_OFF, false);
                }
                // Stores the combo box position, not a language name, so the number only makes
                // sense with the list order from XmlApi.FillLangComboBox. No selection is stored
                // as "-1".
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    MiredexINI.Write(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, cbNF_Setting_language.SelectedIndex.ToString());
                else
                    MiredexReg.Write(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, cbNF_Setting_language.SelectedIndex.ToString(), false);
                
                // now loading the new language xml file
                if (!XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV))
                {
                    // After a load failure this message is shown, but the language id,
                    // GLOBAL.LangID and the right-to-left context below are still updated.
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.Text = "";
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("ErrorLoadingXML");
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                }

                // set the selected language id
                XmlApi.SetLangID(cbNF_Setting_language.SelectedIndex);
                // XmlApi and GLOBAL.LangID receive the same index, which keeps them in step.
                GLOBAL.LangID = cbNF_Setting_language.SelectedIndex;

                // The direction of the newly selected language is passed to CONTROL.SetContextRTL.
                bool blRTL = false;
                if (RightToLeft.Yes == XmlApi.GetRightToLeft())
                    blRTL = true;

                CONTROL.SetContextRTL(blRTL);
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }





        /// <summary>
        ///  Reading all the keys from the registry or the ini file into the dialog.
        /// </summary>
        public void GetRegistryValues()
        {
            string password = "";
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
                tbNF_Setting_username.Text = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME);
            else
                tbNF_Setting_username.Text = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false);


            // "Err" from the INI read sends the username, and possibly the password, to the
            // registry instead. The decode condition also requires registry mode, so with the INI
            // flag set this branch fills only the username and leaves the password box as it was.
            if ("Err" == tbNF_Setting_username.Text)
            {
                tbNF_Setting_username.Text = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false);
                password = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PPASSWORD, true);
                if ("" != password && null != password && !MiredexDEF.MIREDEX_USE_INI_FILE)
                    tbNF_Setting_password.Text = XOR.Decode(password, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }
            else
            {
                // On the INI path the raw value goes straight into the password box. On the
                // registry path only the local copy is filled, and the box is set by the decode
                // below.
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    tbNF_Setting_password.Text = password = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PPASSWORD);
                else
                    password = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PPASSWORD, true);

                // An empty or null stored password skips XOR.Decode and leaves the box unchanged.
                if ("" != password && null != password && !MiredexDEF.MIREDEX_USE_INI_FILE)
                    tbNF_Setting_password.Text = XOR.Decode(password, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }

            

            string dial_connect = "";
            string dial_connect_wifi = "";

            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                dial_connect = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                dial_connect_wifi = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI);
            }
            else
            {
                dial_connect = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                dial_connect_wifi = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, false);
            }

            // Each dial value falls back to the registry on its own when its read returns "Err".
            if ("Err" == dial_connect)
                dial_connect = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);

            if ("Err" == dial_connect_wifi)
                dial_connect_wifi = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialTypeWIFI, false);

            // ADSL or VPN is chosen from the stored value. Anything else falls back to ADSL when
            // MIREDEX_DIALER_ONLY is set and to VPN otherwise, so one of the two is always checked
            // after this step.
            if (dial_connect == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
            {
                rbNF_Setting_adsl.Checked = true;
            }
            else if (dial_connect == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
            {
                rbNF_Setting_vpn.Checked = true;
            }
            else if (MiredexDEF.MIREDEX_DIALER_ONLY)
            {
                rbNF_Setting_adsl.Checked = true;
            }
            else
            {
                rbNF_Setting_vpn.Checked = true;
            }

            // WiFi Router mode
            if (dial_connect_wifi == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_WIFI_ON)
                rbNF_Setting_router.Checked = true;

            // Checking the router above unchecks the ADSL or VPN button, since they share
            // gbConnectionType. It also fires rbNF_Setting_router_CheckedChanged, which unchecks
            // and disables autodial. Because autodial is read afterwards, the stored value
            // overrides that Checked=false while the box stays disabled.
            string autoDial;

            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                autoDial = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial);
            }
            else
            {
                autoDial = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial, false);
            }

            // A missing or unrecognized value turns autodial on; only the exact OFF value turns it
            // off.
            if (autoDial == MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_ON)
                cbNF_Setting_autodial.Checked = true;
            else if (autoDial == MiredexDEF.MIREDEX_REG_SETTINGS_AutoDial_OFF)
                cbNF_Setting_autodial.Checked = false;
            else
                cbNF_Setting_autodial.Checked = true;

            // Cleared first so that repeated calls do not duplicate the list. If filling fails,
            // the method returns with no language selected.
            cbNF_Setting_language.Items.Clear();
            if (!XmlApi.FillLangComboBox(ref cbNF_Setting_language))
            {
                MessageBox.Show("Error filling languages combobox.");
                return;
            }

            // Int32.Parse throws on text that is not a number, and the SelectedIndex setter throws
            // for an index outside the list; both land in the catch.
            try
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    cbNF_Setting_language.SelectedIndex = Int32.Parse(MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE));
                else
                    cbNF_Setting_language.SelectedIndex = Int32.Parse(MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_LANGUAGE, false));
            }
            catch
            {
                // The fallback index 1 needs at least two languages in the list; with fewer, this
                // assignment throws out of the method.
                cbNF_Setting_language.SelectedIndex = 1;
            }            
        }





        /// <summary>
        /// Set labels texte for this dialog.
        /// </summary>
        private void SetLanguageLabels()
        {
            // Each control takes its text from XmlApi.GetLangLabel by key and its direction from
            // XmlApi.GetRightToLeft, so the result follows whichever language XmlApi has loaded.
            try
            {
                this.Text = XmlApi.GetLangLabel("tsSetting");
                gbNF_Setting_dialer.RightToLeft = XmlApi.GetRightToLeft();
                gbNF_Setting_dialer.Text = XmlApi.GetLangLabel("gbNF_Setting_dialer");
                gbNF_Setting_language.RightToLeft = XmlApi.GetRightToLeft();
                gbNF_Setting_language.Text = XmlApi.GetLangLabel("gbNF_Setting_language");
                cbNF_Setting_autodial.RightToLeft = XmlApi.GetRightToLeft();
                cbNF_Setting_autodial.Text = XmlApi.GetLangLabel("cbNF_Setting_autodial");
                lblNF_Setting_username.RightToLeft = XmlApi.GetRightToLeft();
                lblNF_Setting_username.Text = XmlApi.GetLangLabel("lblNF_Setting_username");
                lblNF_Setting_password.RightToLeft = XmlApi.GetRightToLeft();
                lblNF_Setting_password.Text = XmlApi.GetLangLabel("lblNF_Setting_password");
                btnNF_Setting_cancel.RightToLeft = XmlApi.GetRightToLeft();
                btnNF_Setting_cancel.Text = XmlApi.GetLangLabel("btnNF_Setting_cancel");
                btnNF_SettingOK.RightToLeft = XmlApi.GetRightToLeft();
                btnNF_SettingOK.Text = XmlApi.GetLangLabel("btnCONFIRM");
                btnCheckCredentials.RightToLeft = XmlApi.GetRightToLeft();
                btnCheckCredentials.Text = XmlApi.GetLangLabel("btnCheckCredentials");

                // The username and password boxes stay left to right whatever the language.
                tbNF_Setting_username.RightToLeft = System.Windows.Forms.RightToLeft.No;
                tbNF_Setting_password.RightToLeft = System.Windows.Forms.RightToLeft.No;

                buttonGenerateKey.RightToLeft = XmlApi.GetRightToLeft();
                buttonGenerateKey.Text = XmlApi.GetLangLabel("btnGenerate");
                buttonCheckKey.RightToLeft = XmlApi.GetRightToLeft();
                buttonCheckKey.Text = XmlApi.GetLangLabel("btnCheckKey");
                buttonREMOVE.RightToLeft = XmlApi.GetRightToLeft();
                buttonREMOVE.Text = XmlApi.GetLangLabel("btnRemoveNow");

                btnUninstall.Text = XmlApi.GetLangLabel("btnUninstall");
                lblUninstall.RightToLeft = XmlApi.GetRightToLeft();
                lblUninstall.Text = XmlApi.GetLangLabel("lblUninstall");

                btnSupport.Text = XmlApi.GetLangLabel("btnSupport");
                lblSupport.RightToLeft = XmlApi.GetRightToLeft();
                lblSupport.Text = XmlApi.GetLangLabel("lblSupport");

                gbConnectionType.RightToLeft = XmlApi.GetRightToLeft();
                gbConnectionType.Text = XmlApi.GetLangLabel("gbConnectionType");

                gbNF_Setting_uninstall.RightToLeft = XmlApi.GetRightToLeft();
                gbNF_Setting_uninstall.Text = XmlApi.GetLangLabel("gbNF_Setting_uninstall");
                // Left to right restores the designer positions. Right to left pins the label to
                // the group's right edge with a 7 px margin and moves the button to x = 9. With
                // the designer sizes, 216 - 161 - 7 puts the label at x = 48. The label's width is
                // read after its new text is set above.
                if (RightToLeft.No == XmlApi.GetRightToLeft())
                {   // Left
                    Point psButton = new Point(7, 19);
                    lblUninstall.Location = psButton;
                    psButton.X = 116;
                    psButton.Y = 34;
                    btnUninstall.Location = psButton;
                }
                else
                {
                    Point labelButton = new Point((gbNF_Setting_uninstall.Width - lblUninstall.Width) - 7, 19);
                    lblUninstall.Location = labelButton;
                    labelButton.X = 9;
                    labelButton.Y = 34;
                    btnUninstall.Location = labelButton;
                }

                // The mirrored positions for the credential rows are fixed numbers rather than
                // computed from widths: for example, the username label at x = 174 and its box at
                // x = 31.
                if (RightToLeft.No == XmlApi.GetRightToLeft())
                {   // Left
                    Point psUserName = new Point(16, 24);
                    lblNF_Setting_username.Location = psUserName;
                    psUserName.X = 107;
                    psUserName.Y = 21;
                    tbNF_Setting_username.Location = psUserName;
                    psUserName.X = 16;
                    psUserName.Y = 50;
                    lblNF_Setting_password.Location = psUserName;
                    psUserName.X = 107;
                    psUserName.Y = 47;
                    tbNF_Setting_password.Location = psUserName;
                }
                else
                {
                    Point labelUserName = new Point(174, 18);
                    lblNF_Setting_username.Location = labelUserName;
                    labelUserName.X = 31;
                    labelUserName.Y = 16;
                    tbNF_Setting_username.Location = labelUserName;
                    labelUserName.X = 199;
                    labelUserName.Y = 49;
                    lblNF_Setting_password.Location = labelUserName;
                    labelUserName.X = 31;
                    labelUserName.Y = 47;
                    tbNF_Setting_password.Location = labelUserName;
                }

                gbNF_Setting_support.RightToLeft = XmlApi.GetRightToLeft();
                gbNF_Setting_support.Text = XmlApi.GetLangLabel("gbNF_Setting_support");
                if (RightToLeft.No == XmlApi.GetRightToLeft())
                {   // Left
                    Point psButton = new Point(7, 19);
                    lblSupport.Location = psButton;
                    psButton.X = 116;
                    psButton.Y = 34;
                    btnSupport.Location = psButton;
                }
                else
                {
                    // Same right-edge rule as the uninstall group; with the designer sizes, 216 -
                    // 109 - 7 puts the label at x = 100.
                    Point labelButton = new Point((gbNF_Setting_support.Width - lblSupport.Width) - 7, 19);
                    lblSupport.Location = labelButton;
                    labelButton.X = 9;
                    labelButton.Y = 34;
                    btnSupport.Location = labelButton;
                }

                rbNF_Setting_adsl.Text = XmlApi.GetLangLabel("radioButtonADSL");
                rbNF_Setting_vpn.Text = XmlApi.GetLangLabel("radioButtonVPN");
                rbNF_Setting_router.Text = XmlApi.GetLangLabel("radioButtonWIFIROUTER");
                cbNF_Setting_autodial.Text = XmlApi.GetLangLabel(cbNF_Setting_autodial.Name);

                // Left to right stacks the three radio buttons in one column at x = 10, 19 px
                // apart. Right to left aligns each one to the group's right edge with a 10 px
                // margin, for example 245 - 53 - 10 = 182 for the ADSL button at its designer
                // width.
                if (RightToLeft.No == XmlApi.GetRightToLeft())
                {   // Left
                    Point psRadioButton = new Point(10, 19);
                    rbNF_Setting_adsl.Location = psRadioButton;
                    psRadioButton.Y = 38;
                    rbNF_Setting_vpn.Location = psRadioButton;
                    psRadioButton.Y = 57;
                    rbNF_Setting_router.Location = psRadioButton;
                    psRadioButton.Y = 86;
                }
                else
                {
                    Point labelRadioButton = new Point((gbConnectionType.Width - rbNF_Setting_adsl.Width) - 10, 19);
                    rbNF_Setting_adsl.Location = labelRadioButton;
                    labelRadioButton.X = (gbConnectionType.Width - rbNF_Setting_vpn.Width) - 10;
                    labelRadioButton.Y = 38;
                    rbNF_Setting_vpn.Location = labelRadioButton;
                    labelRadioButton.X = (gbConnectionType.Width - rbNF_Setting_router.Width) - 10;
                    labelRadioButton.Y = 57;
                    rbNF_Setting_router.Location = labelRadioButton;
                    labelRadioButton.X = (gbConnectionType.Width - cbNF_Setting_autodial.Width) - 10;
                    labelRadioButton.Y = 86;
                }
            }            
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }




        /// <summary>
        /// dont save anything just close window
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void btnNF_Setting_cancel_Click(System.Object sender, System.EventArgs e)
        {
            // Nothing is persisted unless OK runs SetRegistryValues, so edits made in the controls
            // are dropped.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }



        /// <summary>
        /// This is the implementation of an UI interface to the CPC Profile checking
        /// "CheckProfileUserAndPassword()" as DB query method.
        /// The password and username will be checked by a profile pssword client server method.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void btnCheckCredentials_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if ("" == tbNF_Setting_username.Text || "" == tbNF_Setting_password.Text)
                {
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.Text = "";
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("MissingCredentialsMsg");
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                    return;
                }
                // Without a connection, as reported by GLOBAL.blConnectedToInternet, the query is
                // not started.
                if (!GLOBAL.blConnectedToInternet)
                {
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.RightToLeft = XmlApi.GetRightToLeft();
                    theMsg.Text = "";
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("MissingDataMsgOKbtn");
                    theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("Blocked0");
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                    return;
                }

                // Starts the query on m_CRM_Api's background worker. When it completes,
                // CB_CheckProfileUserAndPassword fills m_strPswRetVal and sets the credentials
                // picture.
                m_CRM_Api.CheckProfileUserAndPassword(tbNF_Setting_username.Text, tbNF_Setting_password.Text);

                // A message appears only when WAIT_COMPLETE returns false. Its text is chosen from
                // m_strPswRetVal, and for "IR_OK" the text is left unset.
                if (!m_CRM_Api.WAIT_COMPLETE())
                {
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.RightToLeft = XmlApi.GetRightToLeft();
                    theMsg.Text = "";
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("MissingDataMsgOKbtn");

                    // Note! m_strPswRetVal is set in CB_CheckProfileUserAndPassword
                    switch (m_strPswRetVal)
                    {
                        case "IR_FAIL":
                            theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("PSWD_IR_FAIL");
                            break;
                        case "IR_NOT_EXISTS":
                            theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("PSWD_IR_NOT_EXISTS");
                            break;
                        case "IR_RET_ERROR":
                            theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("PSWD_IR_RET_ERROR");
                            break;
                        case "IR_RET_EXCEPTION":
                            theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("PSWD_IR_RET_EXCEPTION");
                            break;
                        case "IR_OK":
                            break;
                        // Covers any other code, including the initial value when no callback has
                        // written one yet.
                        default:                                
                            theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("WrongUsernameMsg");
                            break;
                    }
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                }
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }



        /// <summary>
        /// Move to right corner of the screen
        /// </summary>
        private void MoveToCorner()
        {
            // Places the form flush with the bottom-right of the primary screen's working area,
            // which excludes the taskbar. For example, a working area at 0,0 that is 1920 wide
            // puts a 480-wide form at Left = 1440, and Top follows the same way from the height.
            this.Visible = false;
            this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left + System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top + System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Visible = true;
        }

        private void buttonGenerateKey_Click(object sender, EventArgs e)
        {
            try
            {
                m_strEncodedNumber = "";

                // Draws four decimal digits from the cryptographic generator.
                using (RandomNumberGenerator r = RandomNumberGenerator.Create())
                {
                    byte[] digit = new byte[1];
                    for (int i = 0; i < 4; i++)
                    {
                        // Bytes 250 to 255 are redrawn so that byte % 10 is uniform over 0 to 9,
                        // since 250 = 25 × 10; for example, byte 137 gives the digit 7.
                        do r.GetBytes(digit); while (digit[0] >= 250);
                        m_strEncodedNumber += (digit[0] % 10).ToString();
                    }
                }
                // The encoded value goes both to m_strGeneratedKey, which buttonCheckKey_Click
                // compares against, and to the text box; only the text box gets dashes.
                m_strGeneratedKey = textBoxGenerate.Text = XOR.EncodeNumber(m_strEncodedNumber, MiredexDEF.MIREDEX_ENCRYPTION_KEY);

                // Each Insert shifts the later characters by one, so positions 4, 9, 14, 19 and 24
                // split the text into groups of four. Encoded text shorter than 20 characters
                // makes an Insert throw, which the catch logs after the key is already stored.
                textBoxGenerate.Text = textBoxGenerate.Text.Insert(4, "-");
                textBoxGenerate.Text = textBoxGenerate.Text.Insert(9, "-");
                textBoxGenerate.Text = textBoxGenerate.Text.Insert(14, "-");
                textBoxGenerate.Text = textBoxGenerate.Text.Insert(19, "-");
                textBoxGenerate.Text = textBoxGenerate.Text.Insert(24, "-");
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }




        /// <summary>
        /// Check if key is correct (tricky)
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void buttonCheckKey_Click(object sender, EventArgs e)
        {
            try
            {
                // An exact match on this fixed string shows the remove button without any
                // generated key.
                if ("UNINSTALL_MASTER_KEY_PLACEHOLDER" == textBoxCheckKey.Text)
                {
                    buttonREMOVE.Visible = true;
                    return;
                }

                // Empty input is replaced by "-99" before the comparison. Otherwise the typed text
                // is encoded with the same XOR.EncodeNumber and key that Generate used.
                if ("" != textBoxCheckKey.Text && null != textBoxCheckKey)
                    m_strEncodedNumber = XOR.EncodeNumber(textBoxCheckKey.Text, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                else
                    m_strEncodedNumber = "-99";

                // m_strGeneratedKey holds the encoded random digits, so a match needs typed text
                // that encodes to the same value. A mismatch shows the wrong-key message and
                // leaves the button hidden.
                if (m_strGeneratedKey == m_strEncodedNumber)
                {
                    buttonREMOVE.Visible = true;
                }
                else
                {
                    NF_Msg theMsg = new NF_Msg();
                    theMsg.RightToLeft = XmlApi.GetRightToLeft();
                    theMsg.Text = XmlApi.GetLangLabel("msgWrongKeyTitle");
                    theMsg.tbNF_Msg.Text = XmlApi.GetLangLabel("msgWrongKey");
                    theMsg.btnNF_Msg_no.Visible = false;
                    theMsg.btnNF_Msg_yes.Text = XmlApi.GetLangLabel("btnCONFIRM");
                    theMsg.ShowDialog();
                    theMsg.Dispose();
                }
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }




        /// <summary>
        /// Direct remove Miredex client => Go!
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void buttonREMOVE_Click(object sender, EventArgs e)
        {
            // The update-install flag and MIREDEX_PASS_OVERRIDE are both set before
            // uninstall_package, so both are already in place while CONTROL.UninstallSWID runs.
            MiredexWD.SetUpdateInstall(true);

            buttonREMOVE.Visible = false;
            MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
            uninstall_package();
        }

        // MSI/SWID Related - Uninstall operation for packages
        private void uninstall_package()
        {
            try
            {
                // Failures here are shown to the user in a message box instead of being logged.
                CONTROL.UninstallSWID();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't uninstall: " + ex.Message);
            }
        }


        private void btnUninstall_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the program named in MIREDEX_NAME_UNINSTALL from the main path and closes
                // the dialog at once without waiting for it. If Start throws, the error is logged
                // and the dialog stays open.
                Process theProc = new System.Diagnostics.Process();
                ProcessStartInfo theInfo = new ProcessStartInfo();
                theInfo.FileName = MiredexDEF.MIREDEX_NAME_UNINSTALL;
                theInfo.WorkingDirectory = MiredexDEF.MIREDEX_MAIN_PATH;
                theProc.StartInfo = theInfo;
                theProc.Start();
                this.Close();
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_SVCHOST, true, "ConnectVPN: " + a.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Runs on both check and uncheck. Router mode forces autodial off and locks it; leaving
        /// router mode turns autodial back on and unlocks it, whatever it was before.
        /// </summary>
        private void rbNF_Setting_router_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNF_Setting_router.Checked == true)
            {
                cbNF_Setting_autodial.Checked = false;
                cbNF_Setting_autodial.Enabled = false;
            }
            else
            {
                cbNF_Setting_autodial.Checked = true;
                cbNF_Setting_autodial.Enabled = true;
            }
        }

        private void btnRemote_Click(object sender, EventArgs e)
        {
            try
            {                
                   // Opens a fixed support download address in the named browser process, then
                   // closes the dialog. A start failure is logged and the dialog stays open.
                   System.Diagnostics.Process.Start("IEXPLORE.EXE", "https://www.support-site.example/files/RemoteSupport.exe");
                    this.Close();
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_SVCHOST, true, "btnRemote_Click: " + a.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Attached in the designer. The autodial state is taken from the box when
        /// SetRegistryValues runs.
        /// </summary>
        private void cbNF_Setting_autodial_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        // Note! CRM API Event handler
        private void CB_CheckProfileUserAndPassword(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the CRMApi profile worker finishes. It turns the first row of the first
            // result table into a result code, the m_CRM_CB_OK flag and the credentials picture.
            DataView theDataView;
            DataSet theDataSet;
            try
            {
                // Reading e.Result throws when the worker ended with an error or was cancelled.
                // Those cases, a result that is not a DataSet, and a missing table all end in the
                // catch with "IR_RET_EXCEPTION".
                theDataSet = (DataSet)e.Result;
                theDataView = theDataSet.Tables[0].DefaultView;

                if (theDataView.Count > 0)
                {
                    // IR_RET "1" records OK with the check image, "2" a wrong password and "3" an
                    // unknown username, both with the delete image. Any other value leaves
                    // m_strPswRetVal, m_CRM_CB_OK and the image from the previous check.
                    switch (theDataView[0]["IR_RET"].ToString())
                    {
                        case "1":
                            m_CRM_Api.m_CRM_CB_OK = true;
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, "IR_OK: Profile Username and Password OK", System.Diagnostics.EventLogEntryType.FailureAudit);
                            m_strPswRetVal = "IR_OK";
                            pictureBoxCredentials.Image = ralsaza.Properties.Resources.symbol_check;
                            break;
                        case "2":
                            m_CRM_Api.m_CRM_CB_OK = false;
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, "IR_FAIL: Wrong Profile Password", System.Diagnostics.EventLogEntryType.FailureAudit);
                            m_strPswRetVal = "IR_FAIL";                                              
                            pictureBoxCredentials.Image = ralsaza.Properties.Resources.symbol_delete;
                            break;
                        case "3":
                            m_CRM_Api.m_CRM_CB_OK = false;
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, "IR_NOT_EXISTS: Profile Username does not exist", System.Diagnostics.EventLogEntryType.FailureAudit);
                            m_strPswRetVal = "IR_NOT_EXISTS";                                               
                            pictureBoxCredentials.Image = ralsaza.Properties.Resources.symbol_delete;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // An empty result table is recorded as "IR_RET_ERROR".
                    m_CRM_Api.m_CRM_CB_OK = false;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, "IR_RET ERROR: CB_CheckProfileUserAndPassword ERROR", System.Diagnostics.EventLogEntryType.FailureAudit);
                    m_strPswRetVal = "IR_RET_ERROR";                                           
                    pictureBoxCredentials.Image = ralsaza.Properties.Resources.symbol_delete;
                }
                
            }
            catch (Exception f)
            {
                m_CRM_Api.m_CRM_CB_OK = false;
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, "IR_RET EXCEPTION: NF_Settings::CB_CheckProfileUserAndPassword() " + f.Message, System.Diagnostics.EventLogEntryType.Error);
                m_strPswRetVal = "IR_RET_EXCEPTION";                                    
                pictureBoxCredentials.Image = ralsaza.Properties.Resources.symbol_delete;
            }
            // Note! set the event in all cases, as the success can be as well as the failure
            m_CRM_Api.m_EventWaitForComplete.Set();
            // The completion event set just above is reached on every path, which releases the
            // waiting check; the in-use flag is then cleared for the next query.
            m_CRM_Api.m_CRM_API_IN_USE = false;
        }




        private void InitializeCRM()
        {
            /* Note! Instantiate CRMApi Builder object and establish event handler attachment for call backs */
            try
            {
                // A new CRMApi is created each time the dialog loads, and the handler is attached
                // to its bgCheckProfileUserAndPassword worker so that each completed check calls
                // CB_CheckProfileUserAndPassword. If construction throws, m_CRM_Api stays null.
                m_CRM_Api = new CRMApi();
                m_CRM_Api.bgCheckProfileUserAndPassword.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CB_CheckProfileUserAndPassword);
            }
            catch (Exception a)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFSETTING, true, a.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }
    }





}
