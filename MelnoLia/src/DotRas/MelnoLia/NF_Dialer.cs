/*
 * Manages one dial-up phone-book entry, either a PPPoE or a VPN entry, chosen by a dial-type
 * setting read from an INI file or the registry. GetStatus and GetIPStatus open the all-users
 * phone book, find the entry by name and match it against the active RAS connections by entry id,
 * then set the icon, the label and the client and server IP fields. ConnectDialer reads the stored
 * credentials, makes sure the entry exists and starts an asynchronous DotRas dial. The dial
 * reports back through Dialer_StateChanged and Dialer_DialCompleted, which set the public
 * completion and success flags. NF_Dialer_Load must run before a dial, because it creates the
 * delegate that Dialer_StateChanged invokes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DotRas;
using System.IO;
using System.Net; 
using System.Net.NetworkInformation; 
using System.Diagnostics;
using ralsaza;

namespace DotRas.MelnoLia
{
    public partial class NF_Dialer : Form
    {
        /// <summary>
        /// These hold the dial credentials. GetRegistryValues overwrites both on every
        /// ConnectDialer, and for the ADSL type ConnectDialer then appends the configured suffix,
        /// so after a dial the username field holds the suffixed name.
        /// </summary>
        public string m_strUsername = "";
        public string m_strPassword = "";
        /// <summary>
        /// These hold the connection's client and server addresses as text, taken from the IP
        /// projection. GetStatus keeps the old values when nothing is connected, while GetIPStatus
        /// clears them before it searches.
        /// </summary>
        public string m_strIpConnectedClient = "";
        public string m_strIpConnectedServer = "";


        /// <summary>
        /// Holds the last string passed to CB_SetDialerStatus, so a repeated status line can be
        /// told apart from a new one.
        /// </summary>
        private string m_strLastText = "";

        /// <summary>
        /// It is only assigned in NF_Dialer_Load. If a state change arrives before the form has
        /// loaded, the Invoke in Dialer_StateChanged fails inside that handler's try and is only
        /// logged.
        /// </summary>
        private DelegateSetDialerStatus m_CB_SetDialerStatus;

        public NF_Dialer()
        {
            InitializeComponent();

        }

        private void NF_Dialer_Load(object sender, EventArgs e)
        {
            // Cancel and Close sit at the same spot, as do Connect and Disconnect, so these
            // Visible flags decide which button of each pair the user sees.
            btnClose.Visible = false;
            btnCancel.Visible = false;
            textBoxDialerStatus.Text = "";
            progressBar1.Visible = false;
            SetLanguageLabels();

            // update status
            this.GetStatus();
            m_CB_SetDialerStatus = new DelegateSetDialerStatus(this.CB_SetDialerStatus);
        }

        /// <summary>
        /// Appends a new status line, but replaces the whole box when the same text comes again.
        /// Trace: the box holds the start text and the wait label arrives, so it is appended. When
        /// the wait label arrives a second time it matches, so the box is reset to just that label
        /// and any earlier error lines are gone. Only element 0 of the array is read.
        /// </summary>
        private void CB_SetDialerStatus(string[] strRet)
        {
            if (m_strLastText != strRet[0])
            {
                textBoxDialerStatus.AppendText(strRet[0]);
            }
            else
            {
                textBoxDialerStatus.Text =  strRet[0];
            }
            m_strLastText = strRet[0];
        }

        /// <summary>
        /// Places the form flush against the right and bottom edges of the primary screen's working
        /// area. For a 1920x1040 working area at the origin and a 375-pixel-wide form, Left = 0 +
        /// 1920 - 375 = 1545. The form is hidden while it moves so it does not repaint at the old
        /// place.
        /// </summary>
        private void MoveToCorner()
        {
            Visible = false;
            // move the window to the bottom right corner of the screen
            this.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Top = Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            Visible = true;
        }

        /// <summary>
        /// Builds the window title as the localized title, " - ", then the entry name for the
        /// current dial type. It also localizes the five button captions.
        /// </summary>
        private void SetLanguageLabels()
        {
            string strSettingsDialType = "";
            this.Text = XmlApi.GetLangLabel("titleDialer");
            this.Text += " - ";

            // Every method that needs the dial type repeats this choice: the INI file when the INI
            // flag is set, otherwise the registry value.
            if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
            {
                strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
            }
            else
            {
                strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
            }
            if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
            {
                // If the stored type matches neither constant, the title keeps a trailing " - "
                // with no entry name.
                this.Text += MiredexDEF.MIREDEX_NAME_PPP_DIALER;
            }
            else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
            {
                this.Text += MiredexDEF.MIREDEX_NAME_VPN_DIALER;
            }

            this.btnDisconnect.Text = XmlApi.GetLangLabel("btnDisconnect");
            this.btnConnect.Text = XmlApi.GetLangLabel("btnConnect");
            this.btnRefresh.Text = XmlApi.GetLangLabel("btnRefresh");
            this.btnCancel.Text = XmlApi.GetLangLabel("btnCancel");
            this.btnClose.Text = XmlApi.GetLangLabel("btnClose");
        }

        /// <summary>
        /// Hides every action button and shows the marquee bar before the blocking hang-up, so the
        /// user cannot start another action from these buttons meanwhile.
        /// </summary>
        public void DisconnectDialerThread()
        {
            this.btnCancel.Visible = false;
            this.btnConnect.Visible = false;
            this.btnDisconnect.Visible = false;
            this.progressBar1.Visible = true;
            this.btnRefresh.Visible = false;
            this.DisconnectDialer();
        }

        /// <summary>
        /// Hangs up the active connection of the configured entry, updates the icon and label, and
        /// then calls Close. Close hides the form through NF_Dialer_FormClosing. Every exit path,
        /// including the catch, ends in Close.
        /// </summary>
        private void DisconnectDialer()
        {
            try
            {
                string strSettingsDialType = "";
                string strDialerName = "";

                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                }
                else
                {
                    strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                }


                if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_PPP_DIALER;
                }
                else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_VPN_DIALER;
                }

                // The DoEvents calls in this class pump pending window messages, so the label and
                // progress bar repaint while the synchronous RAS calls run on the UI thread.
                Application.DoEvents();

                // Each call builds a new phone book inside components, so the form disposes it
                // along with the form. The field now points to this newest book, which
                // IsEntryExist, IsEntryConnected and RemoveAndHangUpEntry read later.
                AllUsersPhoneBook = new RasPhoneBook(this.components);
                try
                {
                    AllUsersPhoneBook.Open();
                }
                catch
                {
                    // delete the file!
                    if (MiredexDEF.MIREDEX_IS_VISTA_WIN7)
                    {
                        Environment.SpecialFolder specialFolder = Environment.SpecialFolder.CommonApplicationData;
                        string strFilePath = Path.Combine(Environment.GetFolderPath(specialFolder), "Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk");
                        File.Delete(strFilePath);
                    }

                    // This is the only retry. If the second Open throws as well, the exception
                    // reaches the outer catch, which logs it and closes the form.
                    AllUsersPhoneBook.Open();
                }


                Application.DoEvents();

                // Only the first entry whose name matches is examined. The break after its
                // connection scan ends the loop whether or not a connection was found.
                for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)

                {
                    Application.DoEvents();

                    RasEntry entry = AllUsersPhoneBook.Entries[i];

                    if (strDialerName != entry.Name)
                    {
                        continue;
                    }

                    // The active connections are fetched only after a name match, so entries with
                    // other names cost no RAS query.
                    RasConnection[] connections = Dialer.GetActiveConnections();

                    foreach (RasConnection ActiveConnection in connections)
                    {
                        Application.DoEvents();

                        // Connections are matched by entry id, not by name, which ties the
                        // connection to this exact phone-book entry.
                        if (ActiveConnection.EntryId == entry.Id)
                        {
                            lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusDisconnectingNow");
                            Application.DoEvents();

                            ActiveConnection.HangUp();

                            Application.DoEvents();

                            pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                            lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");

                            this.progressBar1.Visible = false;
                            this.btnCancel.Visible = false;
                            Application.DoEvents();


                            // Close only hides the form, so the return is what keeps the
                            // no-connection path below from running as well.
                            this.Close();
                            return;
                        }
                    }

                    break;
                }

                // This path is reached when no entry has the name or the entry has no active
                // connection. The label and icon are left as they were.
                this.progressBar1.Visible = false;
                this.btnCancel.Visible = false;

                Application.DoEvents();



                this.Close();
            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "DisconnectDialer: " + ex.Message, EventLogEntryType.Error);

                this.progressBar1.Visible = false;
                this.btnCancel.Visible = false;

                this.Close();
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            this.DisconnectDialer();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetStatus();
        }

        /// <summary>
        /// Does a linear scan by name and returns true at the first match. An empty or unknown name
        /// gives false. It needs AllUsersPhoneBook opened by an earlier caller.
        /// </summary>
        private bool IsEntryExist(string strName)
        {
            bool blRet = false;

            for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
            {
                Application.DoEvents();

                RasEntry entry = AllUsersPhoneBook.Entries[i];
                if (strName == entry.Name)
                {
                    // found
                    return true;
                }

            }

            return blRet;// nothing found
        }

        /// <summary>
        /// Unlike GetStatus, this does not stop after the first entry with the name. It checks
        /// every same-named entry's id against the active connections and returns true at the first
        /// match.
        /// </summary>
        public bool IsEntryConnected(string strName)
        {
            bool blRet = false;

            for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
            {
                Application.DoEvents();

                RasEntry entry = AllUsersPhoneBook.Entries[i];

                if (strName == entry.Name)
                {
                    RasConnection[] connections = Dialer.GetActiveConnections();
                    foreach (RasConnection ActiveConnection in connections)
                    {
                        Application.DoEvents();

                        if (ActiveConnection.EntryId == entry.Id)
                        {
                            return true;
                        }
                    }
                }
            }

            return blRet;// nothing found
        }

        /// <summary>
        /// Hangs up every active connection of the first entry with the name. Removing it by index
        /// is sound because the method returns right after, before any later index could shift.
        /// </summary>
        private void RemoveAndHangUpEntry(string strName, bool blRemove)
        {
            for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
            {

                Application.DoEvents();

                RasEntry entry = AllUsersPhoneBook.Entries[i];
                if (strName == entry.Name)
                {
                    RasConnection[] connections = Dialer.GetActiveConnections();
                    foreach (RasConnection ActiveConnection in connections)
                    {

                        Application.DoEvents();

                        if (ActiveConnection.EntryId == entry.Id)
                        {
                            ActiveConnection.HangUp();
                        }
                    }
                    if (blRemove == true)
                    {
                        AllUsersPhoneBook.Entries.RemoveAt(i);
                    }
                    return;//found
                }

            }

        }

        /// <summary>
        /// Returns true only when the configured entry has an active connection. In that case it
        /// sets the IP fields and shows the connected icon. Otherwise it shows the disconnected
        /// icon and returns false, leaving the IP fields as they were.
        /// </summary>
        public bool GetStatus()
        {
            bool blRet = false;

            try
            {
                string strSettingsDialType = "";
                string strDialerName = "";

                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                }
                else
                {
                    strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                }
                if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_PPP_DIALER;
                }
                else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_VPN_DIALER;
                }

                AllUsersPhoneBook = new RasPhoneBook(this.components);
                try
                {
                    AllUsersPhoneBook.Open();
                }
                catch
                {
                    // delete the file!
                    if (MiredexDEF.MIREDEX_IS_VISTA_WIN7)
                    {
                        Environment.SpecialFolder specialFolder = Environment.SpecialFolder.CommonApplicationData;
                        string strFilePath = Path.Combine(Environment.GetFolderPath(specialFolder), "Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk");
                        File.Delete(strFilePath);
                    }

                    AllUsersPhoneBook.Open();
                }

                Application.DoEvents();

                for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
                {
                    Application.DoEvents();

                    RasEntry entry = AllUsersPhoneBook.Entries[i];

                    if (strDialerName != entry.Name)
                    {
                        continue;
                    }

                    RasConnection[] connections = Dialer.GetActiveConnections();

                    foreach (RasConnection ActiveConnection in connections)
                    {
                        Application.DoEvents();

                        if (ActiveConnection.EntryId == entry.Id)
                        {
                            // If no IP projection is returned, the IP fields stay unchanged, but
                            // the entry still counts as connected.
                            RasIPInfo ipinfo = (RasIPInfo)ActiveConnection.GetProjectionInfo(RasProjectionType.IP);
                            if (ipinfo != null)
                            {
                                m_strIpConnectedClient = ipinfo.IPAddress.ToString();
                                m_strIpConnectedServer = ipinfo.ServerIPAddress.ToString();
                            }

                            pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.connect_icon_32;
                            lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionON");
                            Application.DoEvents();
                            blRet = true;

                            return blRet;
                        }
                    }

                    // Only the first entry with the configured name is examined, the same as in
                    // DisconnectDialer.
                    break;
                }

                Application.DoEvents();

                pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                Application.DoEvents();

            }

            catch (Exception ex)
            {
                // When any step throws, the result is false and the icon and label keep their last
                // state.
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "GetStatus: " + ex.Message, EventLogEntryType.Error);

                blRet = false;
            }

            return blRet;
        }

        /// <summary>
        /// Works like GetStatus, but clears the IP fields first and then falls back to any active
        /// connection when the configured entry yields no address.
        /// </summary>
        public bool GetIPStatus()
        {
            bool blRet = false;

            try
            {
                string strSettingsDialType = "";
                string strDialerName = "";

                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                }
                else
                {
                    strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                }
                if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_PPP_DIALER;
                }
                else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_VPN_DIALER;
                }

                AllUsersPhoneBook = new RasPhoneBook(this.components);
                try
                {
                    AllUsersPhoneBook.Open();
                }
                catch
                {
                    // delete the file!
                    if (MiredexDEF.MIREDEX_IS_VISTA_WIN7)
                    {
                        Environment.SpecialFolder specialFolder = Environment.SpecialFolder.CommonApplicationData;
                        string strFilePath = Path.Combine(Environment.GetFolderPath(specialFolder), "Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk");
                        File.Delete(strFilePath);
                    }

                    AllUsersPhoneBook.Open();
                }

                Application.DoEvents();

                // These are cleared so that an empty client address afterwards means the
                // configured entry supplied none.
                m_strIpConnectedClient = ""; 
                m_strIpConnectedServer = "";

                for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
                {
                    Application.DoEvents();

                    RasEntry entry = AllUsersPhoneBook.Entries[i];

                    if (strDialerName != entry.Name)
                    {
                        continue;
                    }

                    RasConnection[] connections = Dialer.GetActiveConnections();

                    foreach (RasConnection ActiveConnection in connections)
                    {
                        Application.DoEvents();

                        if (ActiveConnection.EntryId == entry.Id)
                        {
                            RasIPInfo ipinfo = (RasIPInfo)ActiveConnection.GetProjectionInfo(RasProjectionType.IP);
                            if (ipinfo != null)
                            {
                                m_strIpConnectedClient = ipinfo.IPAddress.ToString();
                                m_strIpConnectedServer = ipinfo.ServerIPAddress.ToString();
                            }

                            pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.connect_icon_32;
                            lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionON");
                            Application.DoEvents();
                            blRet = true;

                            return blRet;
                        }
                    }

                    break;
                }

                // The fallback runs when the entry was not found or was not connected. The first
                // active connection of any entry then counts as connected and supplies the
                // addresses.
                if ("" == m_strIpConnectedClient)
                {
                    // The outer loop only repeats the same query once per phone-book entry. The
                    // first pass returns if any connection exists, and an empty phone book skips
                    // the fallback entirely.
                    for (int i = 0; i < AllUsersPhoneBook.Entries.Count; ++i)
                    {
                        Application.DoEvents();

                        RasConnection[] connections = Dialer.GetActiveConnections();

                        foreach (RasConnection ActiveConnection in connections)
                        {
                            Application.DoEvents();

                            // A connection without an IP projection still returns true, with both
                            // address fields left empty.
                            RasIPInfo ipinfo = (RasIPInfo)ActiveConnection.GetProjectionInfo(RasProjectionType.IP);
                            if (ipinfo != null)
                            {
                                m_strIpConnectedClient = ipinfo.IPAddress.ToString();
                                m_strIpConnectedServer = ipinfo.ServerIPAddress.ToString();
                            }

                            pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.connect_icon_32;
                            lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionON");
                            Application.DoEvents();
                            blRet = true;

                            return blRet;
                        }
                    }
                }

                Application.DoEvents();

                pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                Application.DoEvents();

            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "GetStatus: " + ex.Message, EventLogEntryType.Error);

                blRet = false;
            }
             
            return blRet;
        }

        /// <summary>
        /// Opens the phone book and adds the entry for the current dial type if no entry with that
        /// name exists yet. Failures are only logged, so ConnectDialer goes on to dial anyway.
        /// </summary>
        private void CreateDialers()
        {
            try
            {
                AllUsersPhoneBook = new RasPhoneBook(this.components);
                try
                {
                    AllUsersPhoneBook.Open();
                }
                catch
                {
                    // delete the file!
                    if (MiredexDEF.MIREDEX_IS_VISTA_WIN7)
                    {
                        Environment.SpecialFolder specialFolder = Environment.SpecialFolder.CommonApplicationData;
                        string strFilePath = Path.Combine(Environment.GetFolderPath(specialFolder), "Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk");
                        File.Delete(strFilePath);
                    }

                    AllUsersPhoneBook.Open();
                }

                Application.DoEvents();

                string strSettingsDialType = "";
                string strDialerName = "";

                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                }
                else
                {
                    strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                }

                if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_PPP_DIALER;
                }
                else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                {
                    strDialerName = MiredexDEF.MIREDEX_NAME_VPN_DIALER;
                }

                Application.DoEvents();

                // With an unknown dial type the name is empty. Both entries are then built, but
                // neither branch below adds one.
                if (false == IsEntryExist(strDialerName))
                {
                    RemoveAndHangUpEntry(strDialerName, false);

                    Application.DoEvents();

                    // Create a Rasphone entry.
                    RasEntry entryVPN = RasEntry.CreateVpnEntry(MiredexDEF.MIREDEX_NAME_VPN_DIALER, MiredexDEF.MIREDEX_DIAL_TARGET, RasVpnStrategy.Default, RasDevice.GetDeviceByName("(PPTP)", RasDeviceType.Vpn));
                    // Both entries are built on every pass through this branch, even though at
                    // most one is saved. The PPPoE entry also goes through CreateVpnEntry and gets
                    // its Broadband type set afterwards.
                    RasEntry entryADSL = RasEntry.CreateVpnEntry(MiredexDEF.MIREDEX_NAME_PPP_DIALER, MiredexDEF.MIREDEX_DIAL_TARGET, RasVpnStrategy.Default, RasDevice.GetDeviceByName("(PPPOE)", RasDeviceType.PPPoE));

                    // Update the options of the entry.
                    entryVPN.Options = RasEntryOptions.RemoteDefaultGateway | RasEntryOptions.ModemLights | RasEntryOptions.SoftwareCompression | RasEntryOptions.RequirePap | RasEntryOptions.PreviewUserPassword | RasEntryOptions.ShowDialingProgress;
                    entryVPN.FramingProtocol = RasFramingProtocol.Ppp;
                    entryVPN.NetworkProtocols = RasNetworkProtocols.IP;
                    entryVPN.EncryptionType = RasEncryptionType.Optional;
                    entryVPN.EntryType = RasEntryType.Vpn;
                    // Both entries share the same option set, PPP framing, IP only, optional
                    // encryption and two redials. They differ only in device and entry type.
                    entryVPN.RedialCount = 2;

                    entryADSL.Options = RasEntryOptions.RemoteDefaultGateway | RasEntryOptions.ModemLights | RasEntryOptions.SoftwareCompression | RasEntryOptions.RequirePap | RasEntryOptions.PreviewUserPassword | RasEntryOptions.ShowDialingProgress;
                    entryADSL.FramingProtocol = RasFramingProtocol.Ppp;
                    entryADSL.NetworkProtocols = RasNetworkProtocols.IP;
                    entryADSL.EncryptionType = RasEncryptionType.Optional;
                    entryADSL.EntryType = RasEntryType.Broadband;
                    entryADSL.RedialCount = 2;


                    // Save the entry.
                    if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                    {
                        AllUsersPhoneBook.Entries.Add(entryVPN);
                    }
                    else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                    {
                        AllUsersPhoneBook.Entries.Add(entryADSL);
                    }
                    Application.DoEvents();
                }
            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "CreateDialers: " + ex.Message, EventLogEntryType.Error);

            }
        }

        /// <summary>
        /// Wraps a value in double quotes for a command line, doubling the backslashes that come
        /// before a quote or the end of the string. Trace: a"b becomes "a\"b", x\ becomes "x\\",
        /// and a\" becomes "a\\\"". A null value becomes "".
        /// </summary>
        private static string QuoteArgument(string strValue)
        {
            string strEscaped = Regex.Replace(strValue ?? "", @"(\\*)(""|$)", m => m.Groups[1].Value + m.Groups[1].Value + (m.Groups[2].Value == "\"" ? "\\\"" : ""));
            return "\"" + strEscaped + "\"";
        }

        /// <summary>
        /// Runs rasdial for the VPN entry and blocks the UI thread until it exits. It then
        /// refreshes the icon, label and IP fields through GetStatus.
        /// </summary>
        private void ConnectVPN()
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();

                proc.StartInfo.FileName = "rasdial.exe";
                // The entry name is quoted as it is. Only the username and password go through
                // QuoteArgument.
                proc.StartInfo.Arguments = "\"" + MiredexDEF.MIREDEX_NAME_VPN_DIALER + "\" " + QuoteArgument(m_strUsername) + " " + QuoteArgument(m_strPassword);
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
                proc.WaitForExit();
                proc.Dispose();
                GetStatus();

            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "ConnectVPN: " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// This is the same rasdial sequence for the PPPoE entry. In addition it hides the progress
        /// bar and Cancel afterwards, even when the call throws.
        /// </summary>
        private void ConnectDSL()
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();

                proc.StartInfo.FileName = "rasdial.exe";
                proc.StartInfo.Arguments = "\"" + MiredexDEF.MIREDEX_NAME_PPP_DIALER + "\" " + QuoteArgument(m_strUsername) + " " + QuoteArgument(m_strPassword);
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
                proc.WaitForExit();
                proc.Dispose();
                GetStatus();

            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "ConnectDSL: " + ex.Message, EventLogEntryType.Error);
            }

            this.progressBar1.Visible = false;
            this.btnCancel.Visible = false;
        }

        /// <summary>
        /// Asks rasdial to end the VPN entry's connection and then refreshes the status through
        /// GetStatus.
        /// </summary>
        private void DisConnectVPN()
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();

                proc.StartInfo.FileName = "rasdial.exe";
                proc.StartInfo.Arguments = "\"" + MiredexDEF.MIREDEX_NAME_VPN_DIALER + "\"" + " /DISCONNECT";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
                proc.WaitForExit();
                proc.Dispose();
                GetStatus();

            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "DisConnectVPN: " + ex.Message, EventLogEntryType.Error);

            }

            this.progressBar1.Visible = false;
            this.btnCancel.Visible = false;
        }

        private void DisConnectDSL()
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();

                proc.StartInfo.FileName = "rasdial.exe";
                proc.StartInfo.Arguments = "\"" + MiredexDEF.MIREDEX_NAME_PPP_DIALER + "\"" + " /DISCONNECT";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
                proc.WaitForExit();
                proc.Dispose();
                GetStatus();

            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "DisConnectDSL: " + ex.Message, EventLogEntryType.Error);

            }

            this.progressBar1.Visible = false;
            this.btnCancel.Visible = false;
        }

        /// <summary>
        /// Starts a dial and returns before it finishes. m_blConnectionComplete stays false until
        /// Dialer_DialCompleted or the catch here sets it, while the already-connected case sets
        /// both flags at once.
        /// </summary>
        public void ConnectDialer()
        {
            try
            {
                m_blConnectionSuccess = false;
                m_blConnectionComplete = false;

                btnConnect.Visible = false;
                btnDisconnect.Visible = false;
                btnCancel.Visible = true;
                progressBar1.Visible = true;
                textBoxDialerStatus.Text = XmlApi.GetLangLabel("lblStatusConnectionSTART");
                Application.DoEvents();
                // Credentials must be loaded before the suffix step below. Because the username is
                // re-read from settings on each call, the suffix is appended once per dial and
                // does not pile up.
                GetRegistryValues();
                CreateDialers();

                string strSettingsDialType = "";
                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    strSettingsDialType = MiredexINI.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType);
                }
                else
                {
                    strSettingsDialType = MiredexReg.Read(MiredexDEF.MIREDEX_REG_SETTINGS_DialType, false);
                }
                if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_ADSL)
                {
                    Dialer.EntryName = MiredexDEF.MIREDEX_NAME_PPP_DIALER;
                    // Add the MiredexDEF.MIREDEX_ADSL_END to make sure the username works
                    m_strUsername += MiredexDEF.MIREDEX_ADSL_END;
                }
                else if (strSettingsDialType == MiredexDEF.MIREDEX_REG_SETTINGS_DialType_VPN)
                {
                    Dialer.EntryName = MiredexDEF.MIREDEX_NAME_VPN_DIALER;
                }
                Application.DoEvents();

                // IsEntryConnected relies on the phone book opened by CreateDialers just above. An
                // entry that is already connected counts as success and no dial is made.
                if (IsEntryConnected(Dialer.EntryName))
                {
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.connect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionSuccess");
                    m_blConnectionComplete = true;
                    m_blConnectionSuccess = true;
                    this.Close();
                    return;
                }

                Application.DoEvents();

                // This points the dialer at the all-users phone book, the same book that
                // CreateDialers wrote the entry into.
                Dialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
                NetworkCredential networkCredential = new NetworkCredential(m_strUsername, m_strPassword);
                // The outcome arrives later through Dialer_StateChanged and Dialer_DialCompleted.
                Dialer.DialAsync(networkCredential);

                Application.DoEvents();
            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "btnConnect: " + ex.Message, EventLogEntryType.Error);

                progressBar1.Visible = false;
                btnCancel.Visible = false;

                // Marking the dial complete and failed lets code waiting on these public flags
                // stop.
                m_blConnectionComplete = true;
                m_blConnectionSuccess = false;
            }

        }

        // start dialing!
        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.ConnectDialer();
        }

        /// <summary>
        /// Fills the credential fields from the INI file or the registry. Only the registry
        /// password is decoded, using XOR.Decode with the configured key, while an INI password is
        /// used as read.
        /// </summary>
        private void GetRegistryValues()
        {
            try
            {
                if (MiredexDEF.MIREDEX_USE_INI_FILE == true)
                {
                    m_strUsername = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PUSERNAME);

                    m_strPassword = MiredexINI.Read(MiredexDEF.MIREDEX_REG_PPASSWORD);// not decrypted!
                }
                else
                {
                    m_strUsername = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PUSERNAME, false);

                    m_strPassword = MiredexReg.Read(MiredexDEF.MIREDEX_REG_PPASSWORD, true);// encrypted
                }

                // A null password fails the first test with null != "" and then fails the null
                // test, so it lands in the message branch together with an empty one.
                if ((m_strPassword != "") && (null != m_strPassword))
                {
                    // decrypt it (reverse of encryption)
                    if (false == MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        m_strPassword = XOR.Decode(m_strPassword, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                    }
                }
                else
                {
                    // The username may already have been set when this returns, and ConnectDialer
                    // goes on to dial with the empty password.
                    MessageBox.Show("Unable to retreive user password");
                    return;
                }
            }

            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "GetRegistryValues: " + ex.Message, EventLogEntryType.Error);

            }
        }

        public bool m_blFromMenu = false;
        /// <summary>
        /// Public results of the last dial. ConnectDialer resets both, and completion is set before
        /// success is decided.
        /// </summary>
        public bool m_blConnectionComplete = false;
        public bool m_blConnectionSuccess = false;
        /// <summary>
        /// Sets completion first, then picks exactly one branch in a fixed order: cancelled, timed
        /// out, error, connected, otherwise. Timeout and error leave the form open with Connect and
        /// Close visible, while the other branches close it, which hides it.
        /// </summary>
        private void Dialer_DialCompleted(object sender, DialCompletedEventArgs e)
        {
            try
            {
                m_blConnectionComplete = true;
                if (e.Cancelled)
                {
                    textBoxDialerStatus.AppendText(XmlApi.GetLangLabel("connectionStatusCancelled"));// canceled by user
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                    m_blConnectionSuccess = false;
                    this.Close();
                }
                else if (e.TimedOut)
                {
                    // The form stays open here so the user can read the message and retry or
                    // close.
                    textBoxDialerStatus.AppendText(XmlApi.GetLangLabel("connectionStatusTimeout"));// timeout!
                    btnConnect.Visible = true;
                    btnDisconnect.Visible = false;
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                    btnClose.Visible = true;
                    m_blConnectionSuccess = false;
                }
                else if (e.Error != null)
                {
                    // Reloads the error table on each failure, then appends the message of the
                    // first row whose search text occurs in the exception message. If no row
                    // matches, nothing is appended.
                    Err_Ini.read_error_file();
                    for (int i = 0; i < Err_Ini.m_NumOfErrors; i++)
                    {
                        if ((null != Err_Ini.m_FindText[i]) && (-1 != e.Error.Message.IndexOf(Err_Ini.m_FindText[i])))
                        {
                            textBoxDialerStatus.AppendText(Err_Ini.m_ErrorMsg[i]);
                            break;
                        }
                    }
                    btnConnect.Visible = true;
                    btnDisconnect.Visible = false;
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                    btnClose.Visible = true;
                    m_blConnectionSuccess = false;

                }
                else if (e.Connected)
                {
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.connect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionSuccess");
                    m_blConnectionSuccess = true;

                    this.Close();
                }
                else
                {
                    // This covers a completion that is neither cancelled, timed out, failed nor
                    // connected, and it counts as failure.
                    btnConnect.Visible = true;
                    btnDisconnect.Visible = false;
                    btnCancel.Visible = false;
                    pictureBox1.BackgroundImage = MelnoLia.Properties.Resources.disconnect_icon_32;
                    lblStatusConnection.Text = XmlApi.GetLangLabel("lblStatusConnectionOFF");
                    m_blConnectionSuccess = false;

                    this.Close();
                }

                // These run after every branch, including the ones that have already closed the
                // form.
                progressBar1.Visible = false;
                btnCancel.Visible = false;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "Dialer_DialCompleted: " + ex.Message, EventLogEntryType.Error);
                m_blConnectionSuccess = false;

            }
        }

        /// <summary>
        /// Writes the wait label on every state change, so after the first change the box is reset
        /// to that label. A nonzero error code then adds two lines. Trace with code 5: "\r\n5: " is
        /// appended, then "\r\n" plus the message and ": ". The next wait label differs from the
        /// last text, so it is appended.
        /// </summary>
        private void Dialer_StateChanged(object sender, StateChangedEventArgs e)
        {
            try
            {
                string[] strRet = new string[2];
                strRet[0] = XmlApi.GetLangLabel("lblStatusConnectionWAIT");
                // Invoke runs the callback on the form's thread and waits for it, which makes
                // reusing the same array for the next message safe.
                this.Invoke(m_CB_SetDialerStatus, new object[] { strRet });

                if (e.ErrorCode != 0)
                {
                    strRet[0] = string.Format("\r\n{0}: ", e.ErrorCode.ToString());
                    this.Invoke(m_CB_SetDialerStatus, new object[] { strRet });

                    strRet[0] = string.Format("\r\n{0}: ", e.ErrorMessage);
                    this.Invoke(m_CB_SetDialerStatus, new object[] { strRet });
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFDIALER, true, "Dialer_StateChanged: " + ex.Message, EventLogEntryType.Error);

            }
        }

        /// <summary>
        /// Asks the dialer to stop the pending DialAsync started in ConnectDialer. The outcome is
        /// handled in Dialer_DialCompleted.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Dialer.DialAsyncCancel();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Every dial, hang-up, cancel and the Close button close the dialer; it is hidden instead,
        /// so the tray's Connect and Disconnect find it again. Only the program's exit closes it.
        /// </summary>
        private void NF_Dialer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Because the instance survives, its public flags and IP fields can still be read
                // after the form disappears.
                e.Cancel = true;
                this.Hide();
            }
        }

    }
}
