/*
 * Loads the program's settings from a text file, decodes it with XOR.Decode and
 * MiredexDEF.MIREDEX_ENCRYPTION_KEY, and copies the values into static fields of MiredexDEF.
 * GetConfigFile reads the text from the primary web address, the MiredexConfig2 address or the
 * local copy. ParseMiredexConfig stores the known keys of the [STARTUP] and [MIREDEX_PASS_IP]
 * sections in the m_ini_ fields, and FillMiredexDEF converts and publishes those fields. A
 * BackgroundWorker repeats the chain primary, then MiredexConfig2, then local. After every pass it
 * saves the MiredexConfig2 location and rewrites the local copy with the still-encoded text, so
 * the next fallback has something to read. GetConfigFile and WriteLocalConfigFile share m_strFile,
 * m_Reader, m_WebResp and m_ini_TEST, and they serialize on the same lock object.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;

using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices; // for DllImport
using System.Windows.Forms;
using System.Net;
using DotRas;
using System.Threading;
using System.Timers;

/// <summary>
/// Results go to static members of MiredexDEF, so every instance of this class publishes to the
/// same place, even though each instance has its own parsed fields and worker.
/// </summary>
public class CONFIG
{
    // MIREDEX CONFIG.ini:
    public string m_ini_VER;
    /// <summary>
    /// Raw text values from the [STARTUP] section, set only by ParseMiredexConfig. MidCrmUrl,
    /// WhatIsMyIP, UsernameCRM and PasswordCRM stay encoded here and are decoded in FillMiredexDEF.
    /// Fields are not cleared between parses, so a key missing from a new file keeps its earlier
    /// value.
    /// </summary>
    public string m_ini_MiredexMidCrmUrl;
    public string m_ini_MiredexWhatIsMyIP;
    public string m_ini_MiredexUpdateUrlSVC;
    public string m_ini_MiredexUpdateUrlSVC_Miredex;
    public string m_ini_MiredexUpdateUrlSVC_Selmevel;
    public string m_ini_MiredexUpdateUrlXML_Miredex;
    public string m_ini_MiredexUpdateUrlXML_Selmevel;
    public string m_ini_MiredexUpdateUrlTEST_Miredex;
    public string m_ini_MiredexUpdateUrlTEST_Selmevel;
    public string m_ini_MiredexUpdateUrlDRV;
    public string m_ini_MiredexUpdateUrlDRV_Miredex;
    public string m_ini_MiredexUpdateUrlDRV_Selmevel;
    public string m_ini_MiredexUpdateUrlERR_Miredex;
    public string m_ini_MiredexUpdateUrlERR_Selmevel;
    public string m_ini_MiredexConfig2;
    public string m_ini_MiredexWebSite;
    public string m_ini_MiredexDialTarget;
    public string m_ini_MiredexWaitVerfiyUser;
    public string m_ini_MiredexWaitGetIP;
    public string m_ini_MiredexWaitCRM;
    public string m_ini_MiredexWaitKeepAlive;
    public string m_ini_MiredexVersionSVC;
    public string m_ini_MiredexVersionXML;
    public string m_ini_MiredexVersionDRV;
    public string m_ini_MiredexWaitConfigFile;
    public string m_ini_MiredexUsernameCRM;
    public string m_ini_MiredexPasswordCRM;
    public string m_ini_MiredexService;
    public string m_ini_MiredexAdslEND;
    public string m_ini_MiredexTestModeHour;
    public string m_ini_MiredexTestModeMinute;
    public string m_ini_MiredexTestModeSecond;
    public string m_ini_MiredexRedirectIP;
    public string m_ini_MiredexRedirectPORT_EN;
    public string m_ini_MiredexRedirectPORT_Selmevel_EN;
    public string m_ini_MiredexRedirectPORT_HE;
    public string m_ini_MiredexRedirectPORT_Selmevel_HE;
    /// <summary>
    /// Slot i receives the still-encoded value of key IP_i from the [MIREDEX_PASS_IP] section.
    /// FillMiredexDEF decodes each slot into MiredexDEF.MIREDEX_PASS_IP at the same index.
    /// </summary>
    public string[] m_ini_MiredexPassIP = new string[MiredexDEF.MIREDEX_PASS_IP_NUM_MAX];

    // Debug Variables:
    string m_ini_TEST;

    // Internal Variables
    string m_strFile = "";
    /// <summary>
    /// Set while WriteLocalConfigFile holds the file open. Other callers of that method poll this
    /// flag before they try to take the lock.
    /// </summary>
    private bool m_InUse = false;
    /// <summary>
    /// Lock shared by GetConfigFile and WriteLocalConfigFile, so the local file is never rewritten
    /// while a fetch and parse is in progress. GetConfigFile calls ReadLocalConfigFile while
    /// holding it, which works because Monitor locks are reentrant on the same thread.
    /// </summary>
    System.Object m_thisObject = new System.Object();
    /// <summary>
    /// Kept as fields so that the finally blocks of GetConfigFile and ReadLocalConfigFile can close
    /// whatever was opened, even after an exception.
    /// </summary>
    System.Net.WebResponse m_WebResp;
    StreamReader m_Reader;

    // REG
    private static bool m_blGetConfigFileThreadRunOnceNOW = false;

    /// <summary>
    /// Replaced by StartConfigFileThread on every start. bgGetConfigFile_DoWork reads this field,
    /// not its sender, to check for cancellation.
    /// </summary>
    public System.ComponentModel.BackgroundWorker bgGetConfigFile;

    /// <summary>
    /// Builds a worker that is wired up but not started. Only StartConfigFileThread calls
    /// RunWorkerAsync.
    /// </summary>
    public CONFIG()
    {
        bgGetConfigFile = new System.ComponentModel.BackgroundWorker();
        bgGetConfigFile.WorkerSupportsCancellation = true;
        bgGetConfigFile.DoWork +=
            new System.ComponentModel.DoWorkEventHandler(bgGetConfigFile_DoWork);
    }

    /// <summary>
    /// Stops any running worker and starts a new one. The caller blocks until the old worker has
    /// actually ended, so at most one refresh loop runs for this instance.
    /// </summary>
    public void StartConfigFileThread()
    {
        try
        {
            if(bgGetConfigFile != null)
            {
                // CancelAsync only sets CancellationPending. The loop then polls every 100 ms
                // until the DoWork loop notices the flag and returns. A worker that is stuck in a
                // web request delays this return by up to the request timeout.
                bgGetConfigFile.CancelAsync();
                while (bgGetConfigFile.IsBusy)
                    Thread.Sleep(100);
                bgGetConfigFile.Dispose();
            }


            // A fresh worker is needed because the old one was disposed, and the handler must be
            // attached again.
            bgGetConfigFile = new System.ComponentModel.BackgroundWorker();
            bgGetConfigFile.WorkerSupportsCancellation = true;
            bgGetConfigFile.DoWork +=
                new System.ComponentModel.DoWorkEventHandler(bgGetConfigFile_DoWork);
            bgGetConfigFile.RunWorkerAsync();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true,
                "ConfigFileThread started", EventLogEntryType.SuccessAudit);
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true,
                ex.ToString(), EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// Endless refresh loop run on a thread-pool thread. Each pass tries the primary address, then
    /// the MiredexConfig2 address, then the local file, and stops at the first that loads. It then
    /// persists the results and sleeps for MIREDEX_WAIT_CONFIG_FILE milliseconds.
    /// CancellationPending is checked between every step, so a stop request takes effect within one
    /// fetch or one 100 ms sleep.
    /// </summary>
    private void bgGetConfigFile_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {        
        try
        {
            while (true)
            {
                if (bgGetConfigFile.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // First attempt: MIREDEX_WEB_CONFIG_FILE over the web, not the local file.
                if (!GetConfigFile(false, false))
                {
                    if (bgGetConfigFile.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Read MiredexConfig2 (From Registry/MiredexConfig.ini)
                    string strMiredexConfig2 = "";
                    // Restores the MiredexConfig2 address saved by an earlier pass, so the
                    // fallback can work even when this run has never loaded the primary file.
                    // MIREDEX_USE_INI_FILE selects whether it comes from the INI file or the
                    // registry.
                    if (MiredexDEF.MIREDEX_USE_INI_FILE)
                    {
                        strMiredexConfig2 = MiredexINI.Read(
                            MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                    }
                    else
                    {
                        strMiredexConfig2 = MiredexReg.Read(
                            MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                    }

                    // A null read leaves the current MIREDEX_WEB_CONFIG2_FILE unchanged, and that
                    // address is then used.
                    if (strMiredexConfig2 != null)
                    {
                        MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strMiredexConfig2;
                    }                    

                    // Second attempt: the address held in MIREDEX_WEB_CONFIG2_FILE.
                    if (!GetConfigFile(true, false))
                    {
                        if (bgGetConfigFile.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Last attempt: the local copy written by earlier passes. If this also
                        // fails, only a log entry is made. The loop still continues, persists the
                        // current state and waits for the next pass.
                        if (!GetConfigFile(true, true))
                        {
                            if (bgGetConfigFile.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, 
                                true,
                                "GetConfigFileThread - Local MiredexConfig Retrieve Error",
                                EventLogEntryType.Error);
                        }
                    }
                }

                if (bgGetConfigFile.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Save MiredexConfig2 (Registry/MiredexConfig.ini)
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    // Saves MIREDEX_WEB_CONFIG2_FILE on every pass. After a successful load,
                    // FillMiredexDEF has just set it from the MiredexConfig2 key, so the next
                    // fallback uses the newest address.
                    MiredexINI.Write(
                     MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, 
                     MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
                }
                else
                {
                    MiredexReg.Write(
                        MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION,
                        MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
                }

                // m_strFile holds the raw, still-encoded text that the most recent attempt read.
                // Writing it out lets ReadLocalConfigFile decode it the same way later. If every
                // attempt failed, the file is rewritten with whatever text was read last.
                WriteLocalConfigFile(m_strFile);

                if (bgGetConfigFile.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                // Sleeps in 100 ms slices so cancellation is seen quickly. For example,
                // MIREDEX_WAIT_CONFIG_FILE = 60000 gives 600 slices, about 60 s. A value below 100
                // gives no slices, and the next pass starts at once.
                for (int i = 0; i < MiredexDEF.MIREDEX_WAIT_CONFIG_FILE / 100 && !bgGetConfigFile.CancellationPending; i++)
                    Thread.Sleep(100);
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the loop and the worker for good. Only another call to
            // StartConfigFileThread starts refreshing again.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true,
                ex.ToString(), EventLogEntryType.Error);            
        }
    }

    /// <summary>
    /// Runs one refresh pass on the caller's thread, with the same fallback chain and persistence
    /// as the worker, but with no cancellation checks and no wait.
    /// </summary>
    public void GetConfigFileThreadRunOnce()
    {
        try
        {
            // The flag is static, so a pass started from any instance makes every overlapping call
            // return at once without loading anything.
            if (m_blGetConfigFileThreadRunOnceNOW)
                return;

            m_blGetConfigFileThreadRunOnceNOW = true;

            if (!GetConfigFile(false, false))
            {
                // Read MiredexConfig2 (From Registry/MiredexConfig.ini)
                string strMiredexConfig2 = "";
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    strMiredexConfig2 = MiredexINI.Read(
                        MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                }
                else
                {
                    strMiredexConfig2 = MiredexReg.Read(
                        MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                }

                if (strMiredexConfig2 != null)
                {
                    MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strMiredexConfig2;
                }

                // Same fallback order as the worker: the MiredexConfig2 address first, then the
                // local file.
                if (!GetConfigFile(true, false))
                {
                    if (!GetConfigFile(true, true))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, 
                            true,
                            "GetConfigFileThreadRunOnce - Local MiredexConfig Retrieve Error",
                            EventLogEntryType.Error);
                    }
                }
            }

            // Save MiredexConfig2 (Registry/MiredexConfig.ini)
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {
                MiredexINI.Write(
                 MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION,
                 MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
            }
            else
            {
                MiredexReg.Write(
                    MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION,
                    MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
            }

            // Rewrites the local copy even if every attempt failed, using the last text read into
            // m_strFile.
            WriteLocalConfigFile(m_strFile);
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, 
                true,
                "GetConfigFileThreadRunOnce - ERROR: " + ex.Message,
                EventLogEntryType.Error);            
        }

        // Placed after the try/catch so that the flag is cleared even when the pass threw, and
        // later calls are not locked out.
        m_blGetConfigFileThreadRunOnceNOW = false;
    }

    /// <summary>
    /// Overwrites MIREDEX_LOCAL_CONFIG_FILE_LOCATION with strData plus a line break. Returns false
    /// only if creating the directory, setting its rights or writing the file threw.
    /// </summary>
    public bool WriteLocalConfigFile(string strData)
    {
        // Check input Lock
        while (m_InUse)
        {
            // Polls every 500 ms. Application.DoEvents keeps a calling UI thread processing
            // messages while it waits for another writer to finish.
            Thread.Sleep(500);
            Application.DoEvents();
        }

        try
        {
            // Runs only when the folder is first created. Rights are not added again to a folder
            // that already exists.
            if (!Directory.Exists(MiredexDEF.MIREDEX_MAIN_PATH))
            {
                Directory.CreateDirectory(MiredexDEF.MIREDEX_MAIN_PATH);

                // Turns the well-known Everyone and built-in Users SIDs into account names. Using
                // SIDs instead of fixed names means the translation also works on systems where
                // these account names are localized.
                string worldSid = (new SecurityIdentifier(
                    WellKnownSidType.WorldSid, null).Translate(
                    typeof(NTAccount))).Value;

                string strUsersSid = (new SecurityIdentifier(
                    WellKnownSidType.BuiltinUsersSid, null).Translate(
                    typeof(NTAccount))).Value;

                // Grants both groups read-and-execute on the new folder.
                MiredexINI.SetDirectoryRights(MiredexDEF.MIREDEX_MAIN_PATH,
                    worldSid, FileSystemRights.ReadAndExecute, AccessControlType.Allow);
                MiredexINI.SetDirectoryRights(MiredexDEF.MIREDEX_MAIN_PATH,
                    strUsersSid, FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            }

            // Takes the same lock as GetConfigFile, so the file is not replaced while a fetch and
            // parse is running. m_InUse tells other writers to wait outside the lock.
            lock (m_thisObject)
            {
                m_InUse = true;
                // append is false, so the file is truncated and replaced, never extended.
                using (StreamWriter FileWriter = new StreamWriter(
                    MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION, false))
                {
                    FileWriter.WriteLine(strData);
                }
                m_InUse = false;
            }
            return true;
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, 
                true,
                "WriteLocalConfigFile Error: " + ex.Message,
                EventLogEntryType.Error);
            // Clears the flag on failure too. Otherwise every later call would spin in the wait
            // loop forever.
            m_InUse = false;
            return false;
        }
    }

    /// <summary>
    /// Loads the local copy, decodes and parses it, and publishes the values through
    /// FillMiredexDEF. It takes no lock of its own. GetConfigFile calls it while holding
    /// m_thisObject.
    /// </summary>
    public bool ReadLocalConfigFile()
    {
        bool rvSuccess = false;
        try
        {
            // m_strFile takes the raw, still-encoded file text, so a later WriteLocalConfigFile
            // writes back exactly what was read.
            m_Reader = new System.IO.StreamReader(
                MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION);
            m_strFile = m_Reader.ReadToEnd();
            m_Reader.Close();            

            string strDecode = XOR.Decode(m_strFile, MiredexDEF.MIREDEX_ENCRYPTION_KEY);

            ParseMiredexConfig(ConvertStringToStreamReader(strDecode));
            
            rvSuccess = true;

        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, 
                true,
                "ReadLocalConfigFile: " + ex.Message,
                EventLogEntryType.Error);
            rvSuccess = false;
        }
        finally
        {
            // m_WebResp may still refer to a response from an earlier web fetch. It is closed here
            // as well.
            if (m_Reader != null)
                m_Reader.Close();
            if (m_WebResp != null)
                m_WebResp.Close();

            // Success is decided here, even after an exception: the parse must have produced a
            // MiredexMidCrmUrl value, and FillMiredexDEF must succeed. m_ini_TEST is cleared only
            // by GetConfigFile, so when this method is called directly, a value left from an
            // earlier parse also counts.
            if (m_ini_TEST != null)
            {
                // All is Good fill MIREDEX_DEF
                rvSuccess = FillMiredexDEF();
            }
            else
            {
                rvSuccess = false;
            }
        }
        if (rvSuccess)
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                true,
                "ReadLocalConfigFile: SUCCESS", EventLogEntryType.Information);
        else
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                true,
                "ReadLocalConfigFile: ERROR", EventLogEntryType.Error);
            return rvSuccess;
        }


        // Recomputed after each successful load. PASS_OVERRIDE becomes true only when the
        // MiredexService value just loaded equals MIREDEX_SERVICE_DOWN.
        if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
        {
            MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
        }
        else
        {
            MiredexDEF.MIREDEX_PASS_OVERRIDE = false;
        }

        return rvSuccess;
    }

    /// <summary>
    /// Wraps the decoded text so ParseMiredexConfig can read it line by line. Encoding.ASCII turns
    /// any non-ASCII character into '?', so such values do not survive. A null str makes GetBytes
    /// throw, and the method then returns null.
    /// </summary>
    public StreamReader ConvertStringToStreamReader(string str)
    {
        try
        {
            return new StreamReader(
                new MemoryStream(System.Text.Encoding.ASCII.GetBytes(str)));
        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                true,
                "ConvertStringToStreamReader: " + ex.Message,
                EventLogEntryType.Error);
            return null;
        }
    }

    /// <summary>
    /// Reads one config source, decodes and parses it, and publishes the result. The source is
    /// chosen by the flags: blMiredexConfigLOCAL reads the local file, otherwise blMiredexConfig2
    /// chooses between MIREDEX_WEB_CONFIG2_FILE and MIREDEX_WEB_CONFIG_FILE. Returns true only when
    /// the parse produced a MiredexMidCrmUrl value and FillMiredexDEF succeeded.
    /// </summary>
    public bool GetConfigFile(bool blMiredexConfig2, bool blMiredexConfigLOCAL)
    {
    	lock(m_thisObject)
    	{
            bool retSUCCESS = true;

            try
            {
                // Cleared so that the success test in finally reflects only this parse.
                // ParseMiredexConfig sets it again when it finds a non-empty MiredexMidCrmUrl.
                m_ini_TEST = null;

                // In debug mode, the debug file path replaces whatever source the flags ask for.
                if (MiredexDEF.MIREDEX_DEBUG_LOCAL_CONFIG_FILE)
                {
                    m_Reader = new System.IO.StreamReader(
                        MiredexDEF.MIREDEX_DEBUG_LOCAL_CONFIG_FILE_PATH);
                }
                else
                {
                    // The whole local read, including FillMiredexDEF and the PASS_OVERRIDE update,
                    // is done by ReadLocalConfigFile.
                    if (blMiredexConfigLOCAL)
                    {                        
                        if (!ReadLocalConfigFile())
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                            true,
                            "GetConfigFile: blMiredexConfigLOCAL ERROR",
                            EventLogEntryType.Error);

                            retSUCCESS = false;

                            return retSUCCESS;
                        }
                        // The return value is fixed before finally runs. finally still closes the
                        // readers, and if m_ini_TEST was set, it calls FillMiredexDEF a second
                        // time, but its retSUCCESS assignment does not change this result.
                        return true;
                    }
                    else
                    {
                        string strMiredexConfigFile = "";
                        if (!blMiredexConfig2)
                        {
                            strMiredexConfigFile = MiredexDEF.MIREDEX_WEB_CONFIG_FILE;                            
                        }
                        else
                        {
                            strMiredexConfigFile = MiredexDEF.MIREDEX_WEB_CONFIG2_FILE;                            
                        }
                        // GET with MIREDEX_WAIT_WEBREQUEST_TIMEOUT in milliseconds. A timeout or
                        // an HTTP error status throws and lands in the catch below.
                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strMiredexConfigFile);
                        req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
                        req.Method = "GET";
                        m_WebResp = req.GetResponse();
                        m_Reader = new System.IO.StreamReader(
                            m_WebResp.GetResponseStream(), System.Text.Encoding.UTF8);
                    }

                }

                // Stores the raw, still-encoded text for WriteLocalConfigFile, then decodes a copy
                // for parsing.
                m_strFile = m_Reader.ReadToEnd();
                m_Reader.Close();

                string strDecode = XOR.Decode(m_strFile, MiredexDEF.MIREDEX_ENCRYPTION_KEY);

                ParseMiredexConfig(ConvertStringToStreamReader(strDecode));
            }
            catch (System.Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                    true,
                    "GetConfigFile: " + ex.Message,
                    EventLogEntryType.Error);

                retSUCCESS = false;

                // The false is returned even though finally runs afterwards. finally may still
                // publish values through FillMiredexDEF if m_ini_TEST was set before the
                // exception.
                return retSUCCESS;
            }
            finally
            {
                if (m_Reader != null)
                    m_Reader.Close();
                if (m_WebResp != null)
                    m_WebResp.Close();

                // Reached with retSUCCESS unchanged when the try completed normally. In that case,
                // this test alone decides the result.
                if (m_ini_TEST != null)
                {
                    // All is Good fill MIREDEX_DEF
                    retSUCCESS = FillMiredexDEF();
                }
                else
                {
                    retSUCCESS = false;
                }
            }
            if (retSUCCESS)
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                    true,
                    "GetConfigFile: SUCCESS", EventLogEntryType.Information);
            else
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                    true,
                    "GetConfigFile: ERROR", EventLogEntryType.Error);
                return retSUCCESS;
            }


            // Only reached after a successful web or debug load. The local path has already
            // returned, and ReadLocalConfigFile applied the same rule itself.
            if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
            {
                MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
            }
            else
            {
                MiredexDEF.MIREDEX_PASS_OVERRIDE = false;
            }
        }        
        return true;
    }

    /// <summary>
    /// Copies the parsed fields into MiredexDEF. Encoded fields are decoded, and numeric fields are
    /// converted with int.Parse. Assignments are made in order, so when a later step throws and the
    /// method returns false, the earlier values have already been published.
    /// </summary>
    private bool FillMiredexDEF()
    {
        try
        {
            // Only these encoded values are skipped when absent, so MiredexDEF keeps its previous
            // value for them.
            if (m_ini_MiredexMidCrmUrl != null)
            {
                MiredexDEF.MIREDEX_MID_CRM_URL = XOR.Decode(m_ini_MiredexMidCrmUrl, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }
            if (m_ini_MiredexWhatIsMyIP != null)
            {
                MiredexDEF.MIREDEX_WHATISMYIP_URL = XOR.Decode(m_ini_MiredexWhatIsMyIP, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }
            MiredexDEF.MIREDEX_UPDATE_URL_SVC_MIREDEX = m_ini_MiredexUpdateUrlSVC_Miredex;
            MiredexDEF.MIREDEX_UPDATE_URL_SVC_SELMEVEL = m_ini_MiredexUpdateUrlSVC_Selmevel;
            MiredexDEF.MIREDEX_UPDATE_URL_XML_MIREDEX = m_ini_MiredexUpdateUrlXML_Miredex;
            MiredexDEF.MIREDEX_UPDATE_URL_XML_SELMEVEL = m_ini_MiredexUpdateUrlXML_Selmevel;
            MiredexDEF.MIREDEX_UPDATE_URL_TEST_MIREDEX = m_ini_MiredexUpdateUrlTEST_Miredex;
            MiredexDEF.MIREDEX_UPDATE_URL_TEST_SELMEVEL = m_ini_MiredexUpdateUrlTEST_Selmevel;
            MiredexDEF.MIREDEX_UPDATE_URL_ERR_MIREDEX = m_ini_MiredexUpdateUrlERR_Miredex;
            MiredexDEF.MIREDEX_UPDATE_URL_ERR_SELMEVEL = m_ini_MiredexUpdateUrlERR_Selmevel;
            MiredexDEF.MIREDEX_UPDATE_URL_DRV_MIREDEX = m_ini_MiredexUpdateUrlDRV_Miredex;
            MiredexDEF.MIREDEX_UPDATE_URL_DRV_SELMEVEL = m_ini_MiredexUpdateUrlDRV_Selmevel;
            // Copied even when null. The null is then saved by the refresh pass as the
            // MiredexConfig2 location.
            MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = m_ini_MiredexConfig2;
            MiredexDEF.MIREDEX_WEB_SITE = m_ini_MiredexWebSite;
            MiredexDEF.MIREDEX_DIAL_TARGET = m_ini_MiredexDialTarget;
            // int.Parse throws on a null, empty or non-numeric value. A missing wait or test-mode
            // key therefore makes the whole fill fail.
            MiredexDEF.MIREDEX_WAIT_VERIFY_USER = int.Parse(m_ini_MiredexWaitVerfiyUser);
            MiredexDEF.MIREDEX_WAIT_GET_IP = int.Parse(m_ini_MiredexWaitGetIP);
            MiredexDEF.MIREDEX_WAIT_CRM = int.Parse(m_ini_MiredexWaitCRM);
            MiredexDEF.MIREDEX_WAIT_KEEP_ALIVE = int.Parse(m_ini_MiredexWaitKeepAlive);
            MiredexDEF.MIREDEX_VERSION_SVC = m_ini_MiredexVersionSVC;
            MiredexDEF.MIREDEX_VERSION_XML = m_ini_MiredexVersionXML;
            MiredexDEF.MIREDEX_VERSION_DRV = m_ini_MiredexVersionDRV;
            MiredexDEF.MIREDEX_SERVICE = m_ini_MiredexService;
            MiredexDEF.MIREDEX_ADSL_END = m_ini_MiredexAdslEND;
            MiredexDEF.MIREDEX_WAIT_TESTMODE_HOUR  = int.Parse(m_ini_MiredexTestModeHour);
            MiredexDEF.MIREDEX_WAIT_TESTMODE_MINUTE = int.Parse(m_ini_MiredexTestModeMinute);
            MiredexDEF.MIREDEX_WAIT_TESTMODE_SECOND = int.Parse(m_ini_MiredexTestModeSecond);
            MiredexDEF.MIREDEX_REDIRECT_IP_STRING = m_ini_MiredexRedirectIP;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_HE = m_ini_MiredexRedirectPORT_HE;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_EN = m_ini_MiredexRedirectPORT_EN;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_HE = m_ini_MiredexRedirectPORT_Selmevel_HE;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_EN = m_ini_MiredexRedirectPORT_Selmevel_EN;
            // Parse throws on a null or malformed address, which also fails the fill. Only the
            // first four address bytes are copied.
            Byte[] bIP = System.Net.IPAddress.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_STRING).GetAddressBytes();
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[0] = bIP[0];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[1] = bIP[1];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[2] = bIP[2];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[3] = bIP[3];
            // This value sets the pause between refresh passes in bgGetConfigFile_DoWork, in
            // milliseconds.
            MiredexDEF.MIREDEX_WAIT_CONFIG_FILE = int.Parse(m_ini_MiredexWaitConfigFile);


            if (m_ini_MiredexUsernameCRM != null)
            {
                MiredexDEF.MIREDEX_USERNAME_CRM = XOR.Decode(m_ini_MiredexUsernameCRM, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }

            if (m_ini_MiredexPasswordCRM != null)
            {
                MiredexDEF.MIREDEX_PASSWORD_CRM = XOR.Decode(m_ini_MiredexPasswordCRM, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            }


            // Walks every slot, so MIREDEX_PASS_IP is fully rewritten on each successful fill.
            for (int i = 0; i < m_ini_MiredexPassIP.Length; i++)
            {
                if (m_ini_MiredexPassIP[i] != null)
                {
                    MiredexDEF.MIREDEX_PASS_IP[i] = XOR.Decode(m_ini_MiredexPassIP[i], MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                }
                else
                {
                    MiredexDEF.MIREDEX_PASS_IP[i] = "0.0.0.0";
                }
            }

        }
        catch (System.Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                    true,
                    "FillMiredexDEF: " + ex.Message,
                    EventLogEntryType.Error);
            // Returning false makes GetConfigFile and ReadLocalConfigFile report failure, even
            // though some MiredexDEF values may already have changed.
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads INI-style lines and fills the m_ini_ fields from the [STARTUP] and [MIREDEX_PASS_IP]
    /// sections. Section names and keys are matched without regard to case, and other sections are
    /// ignored. A key line with nothing after the '=' leaves its field unchanged. Exceptions,
    /// including a null SR, are logged and end the parse early, with the fields read so far kept.
    /// </summary>
    public void ParseMiredexConfig(StreamReader SR)
    {
        try
        {
            // Starts with a name that matches no section, so lines before the first header are
            // ignored.
            string strSECTION = "[]";
            string str = "";
            while ((str = SR.ReadLine()) != null)
            {

                // Header lines are upper-cased, so [startup] and [STARTUP] both select the startup
                // section. The header line itself then runs through the key checks below, but it
                // matches none.
                if (str.StartsWith("[") && str.EndsWith("]"))
                {
                    if (str != strSECTION)
                        strSECTION = str.ToUpper();
                }
                // Each key is compared as an upper-cased prefix including its '='. For that
                // reason, MiredexUpdateUrlSVC= does not also match MiredexUpdateUrlSVC_Miredex=.
                if (strSECTION == "[STARTUP]")
                {
                    if (str.ToUpper().StartsWith("MiredexMidCrmUrl=".ToUpper()))
                    {
                        // 17 is the length of "MiredexMidCrmUrl=". For example,
                        // "MiredexMidCrmUrl=abc" has length 20 and yields "abc". Every key below
                        // uses its own key length in the same way.
                        if (str.Length > 17)
                        {
                            m_ini_MiredexMidCrmUrl = str.Substring(17);
                            // Marks that the parse found the one value GetConfigFile and
                            // ReadLocalConfigFile require before treating the load as successful.
                            m_ini_TEST = m_ini_MiredexMidCrmUrl;
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWhatIsMyIP=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexWhatIsMyIP = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWebSite=".ToUpper()))
                    {
                        if (str.Length > 15)
                        {
                            m_ini_MiredexWebSite = str.Substring(15);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexUpdateUrlSVC_Selmevel=".ToUpper()))
                    {
                        if (str.Length > 29)
                        {
                            m_ini_MiredexUpdateUrlSVC_Selmevel = str.Substring(29);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlSVC_Miredex=".ToUpper()))
                    {
                        if (str.Length > 28)
                        {
                            m_ini_MiredexUpdateUrlSVC_Miredex = str.Substring(28);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlSVC=".ToUpper()))
                    {
                        if (str.Length > 20)
                        {
                            m_ini_MiredexUpdateUrlSVC = str.Substring(20);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexUpdateUrlXML_Miredex=".ToUpper()))
                    {
                        if (str.Length > 28)
                        {
                            m_ini_MiredexUpdateUrlXML_Miredex = str.Substring(28);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlXML_Selmevel=".ToUpper()))
                    {
                        if (str.Length > 29)
                        {
                            m_ini_MiredexUpdateUrlXML_Selmevel = str.Substring(29);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexUpdateUrlTEST_Miredex=".ToUpper()))
                    {
                        if (str.Length > 29)
                        {
                            m_ini_MiredexUpdateUrlTEST_Miredex = str.Substring(29);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlTEST_Selmevel=".ToUpper()))
                    {
                        if (str.Length > 30)
                        {
                            m_ini_MiredexUpdateUrlTEST_Selmevel = str.Substring(30);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexUpdateUrlERR_Miredex=".ToUpper()))
                    {
                        if (str.Length > 28)
                        {
                            m_ini_MiredexUpdateUrlERR_Miredex = str.Substring(28);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlERR_Selmevel=".ToUpper()))
                    {
                        if (str.Length > 29)
                        {
                            m_ini_MiredexUpdateUrlERR_Selmevel = str.Substring(29);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexUpdateUrlDRV=".ToUpper()))
                    {
                        if (str.Length > 20)
                        {
                            m_ini_MiredexUpdateUrlDRV = str.Substring(20);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlDRV_Miredex=".ToUpper()))
                    {
                        if (str.Length > 28)
                        {
                            m_ini_MiredexUpdateUrlDRV_Miredex = str.Substring(28);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexUpdateUrlDRV_Selmevel=".ToUpper()))
                    {
                        if (str.Length > 29)
                        {
                            m_ini_MiredexUpdateUrlDRV_Selmevel = str.Substring(29);
                        }
                    }

                    if (str.ToUpper().StartsWith("MiredexConfig2=".ToUpper()))
                    {
                        if (str.Length > 15)
                        {
                            m_ini_MiredexConfig2 = str.Substring(15);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexDialTarget=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexDialTarget = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWaitVerfiyUser=".ToUpper()))
                    {
                        if (str.Length > 22)
                        {
                            m_ini_MiredexWaitVerfiyUser = str.Substring(22);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWaitGetIP=".ToUpper()))
                    {
                        if (str.Length > 17)
                        {
                            m_ini_MiredexWaitGetIP = str.Substring(17);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWaitCRM=".ToUpper()))
                    {
                        if (str.Length > 15)
                        {
                            m_ini_MiredexWaitCRM = str.Substring(15);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWaitKeepAlive=".ToUpper()))
                    {
                        if (str.Length > 21)
                        {
                            m_ini_MiredexWaitKeepAlive = str.Substring(21);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexTestModeHour=".ToUpper()))
                    {
                        if (str.Length > 20)
                        {
                            m_ini_MiredexTestModeHour = str.Substring(20);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexTestModeMinute=".ToUpper()))
                    {
                        if (str.Length > 22)
                        {
                            m_ini_MiredexTestModeMinute = str.Substring(22);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexTestModeSecond=".ToUpper()))
                    {
                        if (str.Length > 22)
                        {
                            m_ini_MiredexTestModeSecond = str.Substring(22);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexVersionSVC=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexVersionSVC = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexVersionXML=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexVersionXML = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexVersionDRV=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexVersionDRV = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexService=".ToUpper()))
                    {
                        if (str.Length > 15)
                        {
                            m_ini_MiredexService = str.Substring(15);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexAdslEND=".ToUpper()))
                    {
                        if (str.Length > 15)
                        {
                            m_ini_MiredexAdslEND = str.Substring(15);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexWaitConfigFile=".ToUpper()))
                    {
                        if (str.Length > 22)
                        {
                            m_ini_MiredexWaitConfigFile = str.Substring(22);
                        }
                    }                    
                    if (str.ToUpper().StartsWith("MiredexUsernameCRM=".ToUpper()))
                    {
                        if (str.Length > 19)
                        {
                            m_ini_MiredexUsernameCRM = str.Substring(19);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexPasswordCRM=".ToUpper()))
                    {
                        if (str.Length > 19)
                        {
                            m_ini_MiredexPasswordCRM = str.Substring(19);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexRedirectIP=".ToUpper()))
                    {
                        if (str.Length > 18)
                        {
                            m_ini_MiredexRedirectIP = str.Substring(18);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexRedirectPORT_HE=".ToUpper()))
                    {
                        if (str.Length > 23)
                        {
                            m_ini_MiredexRedirectPORT_HE = str.Substring(23);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexRedirectPORT_EN=".ToUpper()))
                    {
                        if (str.Length > 23)
                        {
                            m_ini_MiredexRedirectPORT_EN = str.Substring(23);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexRedirectPORT_Selmevel_HE=".ToUpper()))
                    {
                        if (str.Length > 32)
                        {
                            m_ini_MiredexRedirectPORT_Selmevel_HE = str.Substring(32);
                        }
                    }
                    if (str.ToUpper().StartsWith("MiredexRedirectPORT_Selmevel_EN=".ToUpper()))
                    {
                        if (str.Length > 32)
                        {
                            m_ini_MiredexRedirectPORT_Selmevel_EN = str.Substring(32);
                        }
                    }
                }                

                // Keys here have the form IP_n=value with n from 0 up to MIREDEX_PASS_IP_NUM_MAX -
                // 1. The value is stored still encoded.
                if (strSECTION == "[MIREDEX_PASS_IP]")
                {
                    for (int i = 0; i < MiredexDEF.MIREDEX_PASS_IP_NUM_MAX; i++)
                    {
                        int stringStart;

                        // stringStart is the length of the key prefix "IP_n=": 5 for one digit, 6
                        // for two, 7 for three. For example, "IP_12=value" has i = 12 and
                        // stringStart = 6, which yields "value".
                        if (i < 10)
                        {
                            stringStart = 5;
                        }
                        else if (i >= 10 && i < 100)
                        {
                            stringStart = 6;
                        }
                        else
                        {
                            stringStart = 7;
                        }
                        
                        // The '=' in the prefix keeps IP_1= from matching a line that starts with
                        // IP_10=.
                        if (str.ToUpper().StartsWith(("IP_" + i + "=")))
                        {
                            if (str.Length > stringStart)
                            {
                                m_ini_MiredexPassIP[i] = str.Substring(stringStart);
                                // Each line can fill only one slot, so the search stops at the
                                // first index that matches.
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // Logged with its full stack trace. Fields filled before the failing line keep their
            // new values.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG,
                true,
                ex.ToString(),
                EventLogEntryType.Error);
        }
    }
}
