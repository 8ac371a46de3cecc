/*
 * Keeps the program's runtime settings in step with an encoded, INI-style configuration file,
 * fetched over HTTP from a main URL, then from a second URL, and finally from a local copy. Each
 * source's text is XOR-decoded, turned into a line reader and parsed into the string fields, and
 * FillMiredexDEF then copies or converts those fields into the static MiredexDEF settings the rest
 * of the program reads. A fetch counts as successful only when the parse has set m_ini_TEST and
 * FillMiredexDEF finishes without an exception. After every attempt the second URL is saved to the
 * INI file or registry, and the still-encoded text in m_strFile is written to the local file for
 * the next local fallback. The reader, response, raw text and marker fields are shared by all
 * methods, and m_thisObject serializes fetches and file writes.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;


/// <summary>
/// The public m_ini_ fields hold raw values exactly as parsed. They are never cleared between
/// parses, so a key missing from a later file leaves the earlier value in place.
/// </summary>
public class NF_MiredexConfig
{
    public string m_ini_VER;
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


    /// <summary>
    /// FillMiredexDEF copies this into MIREDEX_WEB_CONFIG2_FILE, so a fetched file can move the
    /// second source, and the refresh loop then saves that new location.
    /// </summary>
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

    /// <summary>
    /// Parsed text of the refresh interval that GetConfigFileThread sleeps between passes.
    /// </summary>
    public string m_ini_MiredexWaitConfigFile;

    public string m_ini_MiredexUsernameCRM;
    public string m_ini_MiredexPasswordCRM;
    public string[] m_ini_MiredexPassIP = new string[MiredexDEF.MIREDEX_PASS_IP_NUM_MAX];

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
    /// Success marker: GetConfigFile resets it to null, and only a parsed MiredexMidCrmUrl line
    /// sets it. A file without that key is treated as a failed fetch even if other keys parsed.
    /// </summary>
    private string m_ini_TEST;

    //------------------------------------
    private bool m_InUse = false;
    /// <summary>
    /// Raw, still-encoded text of the last file read from any source. WriteLocalConfigFile saves it
    /// unchanged, so the local copy stays encoded and ReadLocalConfigFile decodes it the same way
    /// as web content. It stays empty until the first read.
    /// </summary>
    private string m_strFile = "";

    //------------------------------------
    private WebResponse m_WebResp;
    /// <summary>
    /// Shared by GetConfigFile and ReadLocalConfigFile and closed again in both finally blocks, so
    /// each method leaves it closed whichever path it takes.
    /// </summary>
    private StreamReader m_Reader;

    //------------------------------------
    private Thread m_ThreadConfigFile;
    /// <summary>
    /// Static, so it guards GetConfigFileThreadRunOnce across every instance of this class, not
    /// only the current one.
    /// </summary>
    private static bool m_blGetConfigFileThreadRunOnceNOW = false;


    //------------------------------------
    private object m_thisObject = new object();
    //------------------------------------
    //------------------------------------
    //------------------------------------
    public void StartConfigFileThread()
    {
        // A background thread, so the endless refresh loop does not keep the process alive once
        // the foreground threads end.
        m_ThreadConfigFile = new Thread(new ThreadStart(GetConfigFileThread));
        m_ThreadConfigFile.IsBackground = true;
        m_ThreadConfigFile.Start();
    }

    //------------------------------------
    //------------------------------------
    //------------------------------------
    public void GetConfigFileThread()
    {
        // Runs forever. The pause between passes is MIREDEX_WAIT_CONFIG_FILE, which FillMiredexDEF
        // overwrites from the file's MiredexWaitConfigFile key, so a fetched file can change how
        // often it is fetched again.
        while (true)
        {
            // Fallback order: the main web URL first. The second URL is tried only if that fails,
            // and the local file is read only if that fails too.
            if (!GetConfigFile(false, false))
            {
                string strMiredexURL = null;
                //Config2 File
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    // Reloads the last saved second URL before the fallback, so the fallback uses
                    // the stored location rather than one that a failed FillMiredexDEF may have
                    // partly written.
                    strMiredexURL = MiredexINI.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                }
                else
                {
                    strMiredexURL = MiredexReg.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                }

                // A null result leaves the current MIREDEX_WEB_CONFIG2_FILE as it is.
                if (strMiredexURL != null)
                {
                    MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strMiredexURL;
                }

                //Local Config File
                if (!GetConfigFile(true, false))
                {
                    // With the second flag true the first is ignored and the local file is read
                    // through ReadLocalConfigFile. An error is logged only when this last source
                    // also fails.
                    if (!GetConfigFile(true, true))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFileThread - Local MiredexConfig Retrieve Error", EventLogEntryType.Error);
                    }
                }
            }

            // Runs after every attempt, whether it succeeded or not. It saves the current second
            // URL, possibly replaced by the fetched file's MiredexConfig2 key. The local file is
            // then overwritten with the last text read, even when every source failed in this
            // pass.
            if (MiredexDEF.MIREDEX_USE_INI_FILE)
            {

                MiredexINI.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE);
            }
            else
            {
                MiredexReg.Write(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, MiredexDEF.MIREDEX_WEB_CONFIG2_FILE, false);
            }

            //******************************
            WriteLocalConfigFile(m_strFile);
            //******************************

            // Wait a bit
            System.Threading.Thread.Sleep(MiredexDEF.MIREDEX_WAIT_CONFIG_FILE);
        }
    }

    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public void GetConfigFileThreadRunOnce()
    {
        try
        {
            // While a run is in progress this call returns at once and leaves the flag alone, so
            // the running call is the one that clears it.
            if (m_blGetConfigFileThreadRunOnceNOW)
            {
                return;
            }

            // Same sequence as one pass of GetConfigFileThread, without the sleep. It is wrapped
            // in a try, so an exception is logged instead of reaching the caller.
            m_blGetConfigFileThreadRunOnceNOW = true;

            if (!GetConfigFile(false, false))
            {
                string strMiredexURL = null;
                //Config2 File
                if (MiredexDEF.MIREDEX_USE_INI_FILE)
                {
                    strMiredexURL = MiredexINI.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION);
                }
                else
                {
                    strMiredexURL = MiredexReg.Read(MiredexDEF.MIREDEX_REG_RIMONCONFIG2_LOCATION, false);
                }

                if (strMiredexURL != null)
                {
                    MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = strMiredexURL;
                }

                //Local Config File
                if (!GetConfigFile(true, false))
                {
                    if (!GetConfigFile(true, true))
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFileThreadRunOnce - Local MiredexConfig Retrieve Error", EventLogEntryType.Error);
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

            //******************************
            WriteLocalConfigFile(m_strFile);
            //******************************
        }
        catch (System.Exception excep)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFileThreadRunOnce - ERROR: " + excep.Message, EventLogEntryType.Error);
        }


        // Cleared after the try/catch, so an exception during the run still releases the guard for
        // the next call.
        m_blGetConfigFileThreadRunOnceNOW = false;
    }


    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public bool WriteLocalConfigFile(string strData)
    {
        // Waits for a write in progress: m_InUse is set inside the lock while the file is open.
        // DoEvents keeps a UI thread's message loop running during the wait.
        while (m_InUse)
        {
            System.Threading.Thread.Sleep(10);
            Application.DoEvents();
        }

        try
        {
            // Only a folder created here gets read and execute rights for the Everyone and Users
            // groups. The rights of an existing folder are left as they are.
            if (!System.IO.Directory.Exists(MiredexDEF.MIREDEX_MAIN_PATH))
            {
                System.IO.Directory.CreateDirectory(MiredexDEF.MIREDEX_MAIN_PATH);
                MiredexINI.SetDirectoryRights(MiredexDEF.MIREDEX_MAIN_PATH, "Everyone", System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
                MiredexINI.SetDirectoryRights(MiredexDEF.MIREDEX_MAIN_PATH, "Users", System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
            }

            lock (m_thisObject)
            {
                m_InUse = true;
                // With append set to false the file is replaced, not extended. WriteLine adds a
                // line break after the text.
                using (StreamWriter SRC = new StreamWriter(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION, false))
                {
                    SRC.WriteLine(strData);
                }
                m_InUse = false;
            }

            return true;
        }
        catch (System.Exception excep)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "WriteLocalConfigFile Error: " + excep.Message, EventLogEntryType.Error);
            // Also reset on failure, so a failed write does not leave later callers spinning in
            // the wait loop.
            m_InUse = false;
            return false;
        }
    }

    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public bool ReadLocalConfigFile()
    {
        bool blRetVal = false;

        try
        {
            // Reads the copy written by WriteLocalConfigFile. Its raw text also replaces
            // m_strFile, so the next write saves this same content back.
            m_Reader = new StreamReader(MiredexDEF.MIREDEX_LOCAL_CONFIG_FILE_LOCATION);
            m_strFile = m_Reader.ReadToEnd();
            m_Reader.Close();

            string strDecodeFile = XOR.Decode(m_strFile, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            ParseMiredexConfig(ConvertStringToStreamReader(strDecodeFile));
            blRetVal = true;
        }
        catch (System.Exception excep)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "ReadLocalConfigFile: " + excep.Message, EventLogEntryType.Error);
            blRetVal = false;
        }

        finally
        {
            // Also closes m_WebResp if an earlier web fetch left one in the field.
            if (m_Reader != null)
            {
                m_Reader.Close();
            }
            if (m_WebResp != null)
            {
                m_WebResp.Close();
            }

            // Unlike GetConfigFile, this method does not reset m_ini_TEST, so when it is called on
            // its own a marker left by an earlier parse also counts. Because this runs in finally,
            // its result replaces the false that the catch set.
            if (m_ini_TEST != null)
            {
                blRetVal = FillMiredexDEF();
            }
            else
            {
                blRetVal = false;
            }
        }

        if (blRetVal)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "ReadLocalConfigFile: SUCCESS", EventLogEntryType.Information);
        }
        else
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "ReadLocalConfigFile: ERROR", EventLogEntryType.Error);
            return blRetVal;
        }

        // The pass override follows the service value from the file: it is on when MIREDEX_SERVICE
        // equals MIREDEX_SERVICE_DOWN and off otherwise. It is updated only after a successful
        // fill.
        if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
        {
            MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
        }
        else
        {
            MiredexDEF.MIREDEX_PASS_OVERRIDE = false;
        }

        return blRetVal;
    }

    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public StreamReader ConvertStringToStreamReader(string str)
    {
        // Encoding.ASCII turns each non-ASCII character of the decoded text into '?', so such
        // characters do not reach the parser.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(str);
        MemoryStream stream = new MemoryStream(bytes);
        StreamReader sr = new StreamReader(stream);
        return sr;
    }

    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public bool GetConfigFile(bool blMiredexConfig2, bool blMiredexConfigLOCAL)
    {
        // Serializes fetches with each other and with WriteLocalConfigFile, which locks the same
        // object. Monitor locks are reentrant, so the nested ReadLocalConfigFile call on this
        // thread runs without blocking.
        lock (m_thisObject)
        {
            bool blRetVal = true;


            try
            {
                // Cleared before each attempt, so success below depends on this parse having found
                // MiredexMidCrmUrl.
                m_ini_TEST = null;
                // The debug switch reads a fixed local path instead, whatever the two flags say.
                if (MiredexDEF.MIREDEX_DEBUG_LOCAL_CONFIG_FILE)
                {
                    m_Reader = new StreamReader(MiredexDEF.MIREDEX_DEBUG_LOCAL_CONFIG_FILE_PATH);
                }
                else
                {
                    // These returns leave from inside the try, but finally still runs. Because the
                    // local parse set m_ini_TEST, FillMiredexDEF is applied once more, and the
                    // value already returned stays as it is.
                    if (blMiredexConfigLOCAL)
                    {
                        if (!ReadLocalConfigFile())
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFile: blMiredexConfigLOCAL ERROR", EventLogEntryType.Error);
                            blRetVal = false;
                            return blRetVal;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    string strConfigFile = "";

                    // false selects the main URL, and true the second URL held in
                    // MIREDEX_WEB_CONFIG2_FILE.
                    if (!blMiredexConfig2)
                    {
                        strConfigFile = MiredexDEF.MIREDEX_WEB_CONFIG_FILE;
                    }
                    else
                    {
                        strConfigFile = MiredexDEF.MIREDEX_WEB_CONFIG2_FILE;
                    }


                    HttpWebRequest HWR = (HttpWebRequest)WebRequest.Create(strConfigFile);
                    // HttpWebRequest.Timeout is in milliseconds. A timeout throws a WebException,
                    // which the catch logs and turns into false.
                    HWR.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
                    HWR.Method = "GET";

                    m_WebResp = HWR.GetResponse();
                    // Web content is read as UTF-8. The local file path uses StreamReader's
                    // default encoding detection.
                    m_Reader = new StreamReader(m_WebResp.GetResponseStream(), System.Text.Encoding.UTF8);
                }

                m_strFile = m_Reader.ReadToEnd();
                m_Reader.Close();

                // Every source is decoded with the same key, and the decoded text reaches the
                // parser through ConvertStringToStreamReader.
                string strDecodeFile = XOR.Decode(m_strFile, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                ParseMiredexConfig(ConvertStringToStreamReader(strDecodeFile));
            }
            catch (System.Exception excep)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFile: " + excep.Message, EventLogEntryType.Error);
                blRetVal = false;
                // The value returned here is fixed at false. The finally below may still call
                // FillMiredexDEF when this parse set the marker, but it cannot change what is
                // returned.
                return blRetVal;
            }

            finally
            {
                if (m_Reader != null)
                {
                    m_Reader.Close();
                }
                if (m_WebResp != null)
                {
                    m_WebResp.Close();
                }

                // On the normal path this decides the result: a missing MiredexMidCrmUrl line or
                // an exception in FillMiredexDEF gives false.
                if (m_ini_TEST != null)
                {
                    blRetVal = FillMiredexDEF();
                }
                else
                {
                    blRetVal = false;
                }
            }




            if (blRetVal)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFile: SUCCESS", EventLogEntryType.Information);
            }
            else
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "GetConfigFile: ERROR", EventLogEntryType.Error);
                return blRetVal;
            }

            if (MiredexDEF.MIREDEX_SERVICE_DOWN == MiredexDEF.MIREDEX_SERVICE)
            {
                MiredexDEF.MIREDEX_PASS_OVERRIDE = true;
            }
            else
            {
                MiredexDEF.MIREDEX_PASS_OVERRIDE = false;
            }

            return blRetVal;
        }
    }

    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    private bool FillMiredexDEF()
    {
        // Copies the parsed strings into MiredexDEF in order. The first exception, such as
        // int.Parse on a missing or non-numeric value, stops the copy and returns false, and the
        // settings assigned before it stay in place.
        try
        {
            // Startup procedures
            if (m_ini_MiredexMidCrmUrl != null) MiredexDEF.MIREDEX_MID_CRM_URL = XOR.Decode(m_ini_MiredexMidCrmUrl, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            // The URLs, CRM credentials and pass IPs are stored XOR-encoded inside the already
            // decoded file and are decoded a second time here. A null field leaves the previous
            // MiredexDEF value.
            if (m_ini_MiredexWhatIsMyIP != null) MiredexDEF.MIREDEX_WHATISMYIP_URL = XOR.Decode(m_ini_MiredexWhatIsMyIP, MiredexDEF.MIREDEX_ENCRYPTION_KEY);

            // Plain values are copied as they are, including null when the key was never parsed.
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

            MiredexDEF.MIREDEX_WEB_CONFIG2_FILE = m_ini_MiredexConfig2;
            MiredexDEF.MIREDEX_WEB_SITE = m_ini_MiredexWebSite;

            MiredexDEF.MIREDEX_DIAL_TARGET = m_ini_MiredexDialTarget;
            // int.Parse throws on null or non-numeric text, for example "MiredexWaitCRM=abc", and
            // that ends the rest of the fill.
            MiredexDEF.MIREDEX_WAIT_VERIFY_USER = int.Parse(m_ini_MiredexWaitVerfiyUser);
            MiredexDEF.MIREDEX_WAIT_GET_IP = int.Parse(m_ini_MiredexWaitGetIP);
            MiredexDEF.MIREDEX_WAIT_CRM = int.Parse(m_ini_MiredexWaitCRM);
            MiredexDEF.MIREDEX_WAIT_KEEP_ALIVE = int.Parse(m_ini_MiredexWaitKeepAlive);

            MiredexDEF.MIREDEX_VERSION_SVC = m_ini_MiredexVersionSVC;
            MiredexDEF.MIREDEX_VERSION_XML = m_ini_MiredexVersionXML;
            MiredexDEF.MIREDEX_VERSION_DRV = m_ini_MiredexVersionDRV;

            MiredexDEF.MIREDEX_SERVICE = m_ini_MiredexService;
            MiredexDEF.MIREDEX_ADSL_END = m_ini_MiredexAdslEND;

            MiredexDEF.MIREDEX_WAIT_TESTMODE_HOUR = int.Parse(m_ini_MiredexTestModeHour);
            MiredexDEF.MIREDEX_WAIT_TESTMODE_MINUTE = int.Parse(m_ini_MiredexTestModeMinute);
            MiredexDEF.MIREDEX_WAIT_TESTMODE_SECOND = int.Parse(m_ini_MiredexTestModeSecond);

            MiredexDEF.MIREDEX_REDIRECT_IP_STRING = m_ini_MiredexRedirectIP;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_HE = m_ini_MiredexRedirectPORT_HE;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_EN = m_ini_MiredexRedirectPORT_EN;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_HE = m_ini_MiredexRedirectPORT_Selmevel_HE;
            MiredexDEF.MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_EN = m_ini_MiredexRedirectPORT_Selmevel_EN;

            // IPAddress.Parse throws on a malformed value. For an IPv4 string the four bytes
            // copied are the whole address, most significant first.
            IPAddress ipaMiredexRedirectIP = IPAddress.Parse(MiredexDEF.MIREDEX_REDIRECT_IP_STRING);
            byte[] arrByte = ipaMiredexRedirectIP.GetAddressBytes();
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[0] = arrByte[0];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[1] = arrByte[1];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[2] = arrByte[2];
            MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[3] = arrByte[3];

            MiredexDEF.MIREDEX_WAIT_CONFIG_FILE = int.Parse(m_ini_MiredexWaitConfigFile);

            if(m_ini_MiredexUsernameCRM != null) MiredexDEF.MIREDEX_USERNAME_CRM = XOR.Decode(m_ini_MiredexUsernameCRM, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
            if (m_ini_MiredexPasswordCRM != null) MiredexDEF.MIREDEX_PASSWORD_CRM = XOR.Decode(m_ini_MiredexPasswordCRM, MiredexDEF.MIREDEX_ENCRYPTION_KEY);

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
            //------------------------------------
        }
        catch (System.Exception excep)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_MIREDEX_CONFIG, true, "FillMiredexDEF: " + excep.Message, EventLogEntryType.Error);
            return false;
        }
        return true;
    }
    //-------------------------------------
    //-------------------------------------
    //------------------------------------
    public void ParseMiredexConfig(StreamReader SR)
    {
        // Starts outside any section, so lines before the first header are ignored.
        string strParsingMode = "[]";
        string temp;

        while ((temp = SR.ReadLine()) != null)
        {
            // A whole-line [name] header switches the section. It is upper-cased, so [startup] and
            // [STARTUP] select the same section, and the header line itself then matches no key.
            if (temp.StartsWith("[") && temp.EndsWith("]"))
            {
                if (temp != strParsingMode)
                {
                    strParsingMode = temp.ToUpper();
                }
            }

            if (strParsingMode == "[STARTUP]")
            {
                // Keys are matched by prefix without regard to case. Each prefix ends with '=', so
                // MiredexUpdateUrlSVC= does not also catch MiredexUpdateUrlSVC_Miredex=. The value
                // is everything after the prefix and is not trimmed.
                if (temp.ToUpper().StartsWith("MiredexMidCrmUrl=".ToUpper()) & temp.Length > 17)
                {
                    m_ini_MiredexMidCrmUrl = temp.Substring(17);
                    // Only this key sets the success marker, so a file must contain a non-empty
                    // MiredexMidCrmUrl to be accepted.
                    m_ini_TEST = m_ini_MiredexMidCrmUrl;
                }

                if (temp.ToUpper().StartsWith("MiredexWhatIsMyIP=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexWhatIsMyIP = temp.Substring(18);
                }

                if (temp.ToUpper().StartsWith("MiredexWebSite=".ToUpper()) & temp.Length > 15)
                {
                    m_ini_MiredexWebSite = temp.Substring(15);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlSVC_Selmevel=".ToUpper()) & temp.Length > 29)
                {
                    m_ini_MiredexUpdateUrlSVC_Selmevel = temp.Substring(29);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlSVC_Miredex=".ToUpper()) & temp.Length > 28)
                {
                    m_ini_MiredexUpdateUrlSVC_Miredex = temp.Substring(28);
                }

                // Just for support old MiredexService for Miredex only.
                if (temp.ToUpper().StartsWith("MiredexUpdateUrlSVC=".ToUpper()) & temp.Length > 20)
                {
                    m_ini_MiredexUpdateUrlSVC = temp.Substring(20);
                }
                
                if (temp.ToUpper().StartsWith("MiredexUpdateUrlXML_Miredex=".ToUpper()) & temp.Length > 28)
                {
                    m_ini_MiredexUpdateUrlXML_Miredex = temp.Substring(28);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlXML_Selmevel=".ToUpper()) & temp.Length > 29)
                {
                    m_ini_MiredexUpdateUrlXML_Selmevel = temp.Substring(29);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlTEST_Miredex=".ToUpper()) & temp.Length > 29)
                {
                    m_ini_MiredexUpdateUrlTEST_Miredex = temp.Substring(29);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlTEST_Selmevel=".ToUpper()) & temp.Length > 30)
                {
                    m_ini_MiredexUpdateUrlTEST_Selmevel = temp.Substring(30);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlERR_Miredex=".ToUpper()) & temp.Length > 28)
                {
                    m_ini_MiredexUpdateUrlERR_Miredex = temp.Substring(28);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlERR_Selmevel=".ToUpper()) & temp.Length > 29)
                {
                    m_ini_MiredexUpdateUrlERR_Selmevel = temp.Substring(29);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlDRV=".ToUpper()) & temp.Length > 20)
                {
                    m_ini_MiredexUpdateUrlDRV = temp.Substring(20);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlDRV_Miredex=".ToUpper()) & temp.Length > 28)
                {
                    m_ini_MiredexUpdateUrlDRV_Miredex = temp.Substring(28);
                }

                if (temp.ToUpper().StartsWith("MiredexUpdateUrlDRV_Selmevel=".ToUpper()) & temp.Length > 29)
                {
                    m_ini_MiredexUpdateUrlDRV_Selmevel = temp.Substring(29);
                }

                if (temp.ToUpper().StartsWith("MiredexConfig2=".ToUpper()) & temp.Length > 15)
                {
                    m_ini_MiredexConfig2 = temp.Substring(15);
                }

                if (temp.ToUpper().StartsWith("MiredexDialTarget=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexDialTarget = temp.Substring(18);
                }

                if (temp.ToUpper().StartsWith("MiredexWaitVerfiyUser=".ToUpper()) & temp.Length > 22)
                {
                    m_ini_MiredexWaitVerfiyUser = temp.Substring(22);
                }

                if (temp.ToUpper().StartsWith("MiredexWaitGetIP=".ToUpper()) & temp.Length > 17)
                {
                    m_ini_MiredexWaitGetIP = temp.Substring(17);
                }

                // Example: "MiredexWaitCRM=30" has length 17, which is more than 15, and
                // Substring(15) gives "30". A line "MiredexWaitCRM=" with nothing after the '='
                // fails the length test and keeps the old value.
                if (temp.ToUpper().StartsWith("MiredexWaitCRM=".ToUpper()) & temp.Length > 15)
                {
                    m_ini_MiredexWaitCRM = temp.Substring(15);
                }

                if (temp.ToUpper().StartsWith("MiredexWaitKeepAlive=".ToUpper()) & temp.Length > 21)
                {
                    m_ini_MiredexWaitKeepAlive = temp.Substring(21);
                }


                if (temp.ToUpper().StartsWith("MiredexTestModeHour=".ToUpper()) & temp.Length > 20)
                {
                    m_ini_MiredexTestModeHour = temp.Substring(20);
                }

                if (temp.ToUpper().StartsWith("MiredexTestModeMinute=".ToUpper()) & temp.Length > 22)
                {
                    m_ini_MiredexTestModeMinute = temp.Substring(22);
                }

                if (temp.ToUpper().StartsWith("MiredexTestModeSecond=".ToUpper()) & temp.Length > 22)
                {
                    m_ini_MiredexTestModeSecond = temp.Substring(22);
                }


                if (temp.ToUpper().StartsWith("MiredexVersionSVC=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexVersionSVC = temp.Substring(18);
                }
                
                if (temp.ToUpper().StartsWith("MiredexVersionXML=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexVersionXML = temp.Substring(18);
                }

                if (temp.ToUpper().StartsWith("MiredexVersionDRV=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexVersionDRV = temp.Substring(18);
                }
                
                if (temp.ToUpper().StartsWith("MiredexService=".ToUpper()) & temp.Length > 15)
                {
                    m_ini_MiredexService = temp.Substring(15);
                }

                if (temp.ToUpper().StartsWith("MiredexAdslEND=".ToUpper()) & temp.Length > 15)
                {
                    m_ini_MiredexAdslEND = temp.Substring(15);
                }

                if (temp.ToUpper().StartsWith("MiredexWaitConfigFile=".ToUpper()) & temp.Length > 22)
                {
                    m_ini_MiredexWaitConfigFile = temp.Substring(22);
                }

                if (temp.ToUpper().StartsWith("MiredexUsernameCRM=".ToUpper()) & temp.Length > 19)
                {
                    m_ini_MiredexUsernameCRM = temp.Substring(19);
                }

                if (temp.ToUpper().StartsWith("MiredexPasswordCRM=".ToUpper()) & temp.Length > 19)
                {
                    m_ini_MiredexPasswordCRM = temp.Substring(19);
                }

                if (temp.ToUpper().StartsWith("MiredexRedirectIP=".ToUpper()) & temp.Length > 18)
                {
                    m_ini_MiredexRedirectIP = temp.Substring(18);
                }

                if (temp.ToUpper().StartsWith("MiredexRedirectPORT_HE=".ToUpper()) & temp.Length > 23)
                {
                    m_ini_MiredexRedirectPORT_HE = temp.Substring(23);
                }

                if (temp.ToUpper().StartsWith("MiredexRedirectPORT_EN=".ToUpper()) & temp.Length > 23)
                {
                    m_ini_MiredexRedirectPORT_EN = temp.Substring(23);
                }

                if (temp.ToUpper().StartsWith("MiredexRedirectPORT_Selmevel_HE=".ToUpper()) & temp.Length > 32)
                {
                    m_ini_MiredexRedirectPORT_Selmevel_HE = temp.Substring(32);
                }

                if (temp.ToUpper().StartsWith("MiredexRedirectPORT_Selmevel_EN=".ToUpper()) & temp.Length > 32)
                {
                    m_ini_MiredexRedirectPORT_Selmevel_EN = temp.Substring(32);
                }
            }

            if (strParsingMode == "[MIREDEX_PASS_IP]")
            {
                int i;
                // Tries each index until one key matches. The offset is the length of "IP_" plus
                // the digits of i plus the '='.
                for (i = 0; i < MiredexDEF.MIREDEX_PASS_IP_NUM_MAX; i++)
                {
                    int nOffset;
                    
                    // Example: "IP_7=" is 5 characters and "IP_12=" is 6, so "IP_12=abc" yields
                    // "abc". Because the '=' is part of the prefix, "IP_1=" does not match an
                    // IP_10 line.
                    if (i < 10)
                    {
                        nOffset = 5;
                    }
                    else if (i >= 10 && i < 100)
                    {
                        nOffset = 6;
                    }
                    else
                    {
                        nOffset = 7;
                    }

                    if (temp.ToUpper().StartsWith("IP_" + i + "=") & temp.Length > nOffset)
                    {
                        m_ini_MiredexPassIP[i] = temp.Substring(nOffset);
                        // Stops at the first match, since one line holds one key.
                        break;
                    }
                }
            }
        }
    }
}
