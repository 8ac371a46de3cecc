using System;

public static class MiredexDEF
{
    //version
    public static String MIREDEX_VERSION_SVC_LOCAL = "0.1"; //version of local service
    public static String MIREDEX_VERSION_XML_LOCAL = "0.1"; //version of local lang file
    /// <summary>
    /// Versions are kept as text, e.g. "0.1", and not as numbers.
    /// </summary>
    public static String MIREDEX_VERSION_DRV_LOCAL = "0.1"; //version of driver

    /// <summary>
    /// These are the server side of the local versions above, kept as the same kind of text.
    /// </summary>
    public static String MIREDEX_VERSION_SVC = "0.1"; //version of service server
    public static String MIREDEX_VERSION_XML = "0.1"; //version of lang file server
    public static String MIREDEX_VERSION_DRV = "0.1"; //version of driver server

    //update (migdar)
    public static String MIREDEX_UPDATE_URL_SVC_SELMEVEL = "http://updates.example/R_UPDATE_SVC.exe";
    public static String MIREDEX_UPDATE_URL_SVC_MIREDEX = "http://updates.example/R_UPDATE_SVC.exe";
    public static String MIREDEX_UPDATE_URL_XML_SELMEVEL = "http://updates.example/LangSRV_selmevel.xml";
    public static String MIREDEX_UPDATE_URL_XML_MIREDEX = "http://updates.example/LangSRV_miredex.xml";
    public static String MIREDEX_UPDATE_URL_TEST_SELMEVEL = "http://updates.example/ralsaza.tst";
    public static String MIREDEX_UPDATE_URL_TEST_MIREDEX = "http://updates.example/ralsaza.tst";
    public static String MIREDEX_UPDATE_URL_ERR_SELMEVEL = "http://updates.example/ralsaza.err";
    public static String MIREDEX_UPDATE_URL_ERR_MIREDEX = "http://updates.example/ralsaza.err";
    public static String MIREDEX_UPDATE_URL_DRV_SELMEVEL = "http://updates.example/R_UPDATE_DRV.exe";
    public static String MIREDEX_UPDATE_URL_DRV_MIREDEX = "http://updates.example/R_UPDATE_DRV.exe";

    //main root folder paths
    public static String MIREDEX_MAIN_PATH = @"C:\InternetMiredex";
    public static String MIREDEX_WEB_CONFIG_FILE = @"http://203.0.113.8/tochnanew/MiredexConfig";
    public static String MIREDEX_WEB_CONFIG2_FILE = @"http://isp.example/tochna2/MiredexConfig";
    /// <summary>
    /// Static initializers run in the order they are written, so MIREDEX_MAIN_PATH must stay
    /// declared above this line. At load time this gives "C:\InternetMiredex\MiredexConfig".
    /// InitPaths replaces it with a path under the program folder.
    /// </summary>
    public static String MIREDEX_LOCAL_CONFIG_FILE_LOCATION = String.Format(@"{0}\MiredexConfig", MiredexDEF.MIREDEX_MAIN_PATH);

    //internet sites
    public static String MIREDEX_WEB_SITE = "www.isp.example";
    public static String MIREDEX_WEB_SITE_YAHOO = "www.yahoo.com";
    public static String MIREDEX_DIAL_TARGET = "cable.isp.example";

    //service
    public static String MIREDEX_MID_CRM_URL = "http://service.isp.example/tochnanew/bup";
    public static String MIREDEX_KEEP_ALIVE_URL = "http://service.isp.example/RS/keep_alive.php";
    public static String MIREDEX_MID_CRM_URL_BACKUP = "http://service.isp.example/tochnanew/bup";
    public static String MIREDEX_KEEP_ALIVE_URL_BACKUP = "http://service.isp.example/RS/keep_alive.php";
    public static String MIREDEX_WHATISMYIP_URL = "http://service.isp.example/tochnanew/ip.php"; 

    //redirect ip (are obsolete)
    public static String MIREDEX_REDIRECT_IP_STRING = "203.0.113.32";
    public static String MIREDEX_REDIRECT_IP_PORT_STRING_HE = "86";
    public static String MIREDEX_REDIRECT_IP_PORT_STRING_EN = "87";
    public static String MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_HE = "88";
    public static String MIREDEX_REDIRECT_IP_PORT_STRING_SELMEVEL_EN = "89";
    /// <summary>
    /// This is the same address as MIREDEX_REDIRECT_IP_STRING, one byte per octet, in order. A
    /// change to one form is not carried over to the other.
    /// </summary>
    public static byte[] MIREDEX_REDIRECT_IP_BYTES = new byte[] { 203, 0, 113, 32 };

    //release version defines
    public static bool MIREDEX_DIALER_ONLY = false; //if this is on (true) so we will only install the dailer, without the service
    public static bool MIREDEX_DEBUG_NO_SVCHOST = false; //if this is on (true) so we will not run svchost from the service
    public static bool MIREDEX_INTERNAL_IP_CHANGED = false;
    public static bool MIREDEX_DEBUG_NO_RALSAZA_TS = true;
    public static bool MIREDEX_DEBUG_NO_SVCHOST_TS = true;
    public static bool MIREDEX_INI_FILE_ENCRYPTED = true;
    public static bool MIREDEX_USE_INI_FILE = true;// what to use to download the config
    public static bool MIREDEX_DEBUG_LOCAL_CONFIG_FILE = false; //if this is on (true) so the configurization will be taken from local file, and not from web url
    public static String MIREDEX_DEBUG_LOCAL_CONFIG_FILE_PATH = "MiredexConfig"; //for debug only
    public static int MIREDEX_FULL_INSTALL_DEFAULT_LANGUAGE = 0; //0 for english, 1 for hebrew
    public static bool MIREDEX_QUIET_INSTALL = false; //flag for the hpq success in the full install process
    public static bool MIREDEX_FULL_INSTALL_UPDATE = false; //flag for the hpq success in the full install process for update
    public static bool MIREDEX_FULL_INSTALL_NODRIVER = false; //flag for the hpq success in the full install process
    public static bool MIREDEX_DRIVERONLY = false; //full install: install the driver alone (-driver)
    /// <summary>
    /// Set by the -skiprunnfserv switch. When true, ralsaza is not started at the end of the full
    /// install.
    /// </summary>
    public static bool SKIP_RUNNFSERV_EXE = false; //full install: do not start ralsaza at the end (-skiprunnfserv)

    //file names
    public static String MIREDEX_NAME_VPN_DIALER = "Internet Miredex VPN";
    public static String MIREDEX_NAME_PPP_DIALER = "Internet Miredex DSL";
    public static String MIREDEX_NAME_RALSAZA = "ralsaza"; //yes ralsaza.exe!
    public static String MIREDEX_NAME_OBVAZO = "ObvaZo";
    public static String MIREDEX_NAME_RALSAZA_EXE = "ralsaza.exe";
    public static String MIREDEX_NAME_RALSAZA_TST = "ralsaza.tst";
    public static String MIREDEX_NAME_RALSAZA_ERR = "ralsaza.err";
    public static String MIREDEX_NAME_RALSAZA_INI = "ralsaza.ini";
    public static String MIREDEX_NAME_NFWD = "nfwd";
    public static String MIREDEX_NAME_NFWD_EXE = "nfwd.exe"; //this is the exe, for the registery
    public static String MIREDEX_NAME_NETFBUP = "netfbup";
    public static String MIREDEX_NAME_NFAPI_DLL = "nfapi.dll";
    public static String MIREDEX_NAME_NFAPI_LIB = "nfapi.lib";
    public static String MIREDEX_NAME_NFAPINET_DLL = "nfapinet.dll";
    public static String MIREDEX_NAME_DOTRAS = "DotRas.dll";
    public static String MIREDEX_NAME_DOTRAS_WINXP = "DotRas_WINXP.dll";
    public static String MIREDEX_NAME_DOTRAS_WIN2K8 = "DotRas_WIN2K8.dll";
    public static String MIREDEX_NAME_LANGSRV = "LangSRV.xml";
    public static String MIREDEX_NAME_UNINSTALL = "ObvaZo.exe";
    public static String MIREDEX_NAME_SUPPORT = "Support.exe";

    //log locations/names (should have EN and HE versions)
    public static String MIREDEX_LOG_LOCATION = MIREDEX_MAIN_PATH + @"\MiredexLog.evtx";
    public static String MIREDEX_LOG_CRMAPI = "CRMApi";
    public static String MIREDEX_LOG_XMLAPI = "XmlApi";
    public static String MIREDEX_LOG_CREATEDIALER = "CreateDialers";
    public static String MIREDEX_LOG_NFDIALER = "NF_Dialer";
    public static String MIREDEX_LOG_NFVERIFY = "NF_Verify";
    public static String MIREDEX_LOG_NFBLOCKER = "NF_Blocker";
    public static String MIREDEX_LOG_NFADAPTER = "NF_Adapter";
    public static String MIREDEX_LOG_NFSETTING = "NF_Setting";
    public static String MIREDEX_LOG_NFVALIDATE = "NF_Validate";
    public static String MIREDEX_LANG_CREATEDIALER = @".\LangDialer.xml";//used in CreateMiredexDialer
    public static String MIREDEX_LOG_FULLINSTALL = "FullInstall"; 
    public static String MIREDEX_LANG_FULLINSTALL = @".\LangFull.xml";//used in FullInstall
    public static String MIREDEX_LOG_RALSAZA = "Service";
    public static String MIREDEX_LOG_WATCHDOG = "MiredexWatchDog";
    public static String MIREDEX_LOG_MIREDEX_CONFIG = "MiredexConfig";
    public static String MIREDEX_LOG_SVCHOST = "ServiceHost";
    public static String MIREDEX_LOG_REG = "MiredexReg";
    public static String MIREDEX_LOG_VALIDATEUSER = "ValidateUSER";
    public static String MIREDEX_LOG_PRE_INSTALL = "PreInstall";
    public static String MIREDEX_LOG_INI = "MiredexINI";    
    public static String MIREDEX_LOG_NFMAIN = "NF_Main";
    public static String MIREDEX_LOG_CONTROL = "CONTROL";

    //encryption key
    public static String MIREDEX_ENCRYPTION_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

    //waits timeouts define (millisecond)
    public static int MIREDEX_WAIT_WEBREQUEST_TIMEOUT = 10 * 1000;
    /// <summary>
    /// 5 * 60 * 1000 = 300000 ms, which is five minutes.
    /// </summary>
    public static int MIREDEX_WAIT_CONFIG_FILE = 5 * 60 * 1000;
    public static int MIREDEX_WAIT_GET_IP = 10 * 1000;
    public static int MIREDEX_WAIT_PING_TIMEOUT = 3 * 1000;
    public static int MIREDEX_WAIT_VERIFY_USER = 30 * 1000;
    public static int MIREDEX_WAIT_VERIFY_LOOP_WATCHDOG = 10 * 1000;
    /// <summary>
    /// 5 * 60 * 1000 = 300000 ms, which is five minutes, the same wait as the config file.
    /// </summary>
    public static int MIREDEX_WAIT_CRM = 5 * 60 * 1000;
    public static int MIREDEX_WAIT_RALSAZA_TS = 5 * 1000;
    public static int MIREDEX_WAIT_RALSAZA_START = 20 * 1000;
    public static int MIREDEX_WAIT_RALSAZA_LOOP = 500;
    public static int MIREDEX_WAIT_SVCHOST_TS = 5 * 1000;
    public static int MIREDEX_WAIT_NFWD_TS = 5 * 1000;
    public static int MIREDEX_WAIT_WATCHDOG = 500;
    public static int MIREDEX_WAIT_WATCHDOG_AUTOSTART = 3000;
    public static int MIREDEX_WAIT_WATCHDOG_RUNASADMIN = 3000;
    /// <summary>
    /// These three values are hour, minute and second parts, not milliseconds. Together they give 0
    /// h 15 min 0 s.
    /// </summary>
    public static int MIREDEX_WAIT_TESTMODE_HOUR = 0;
    public static int MIREDEX_WAIT_TESTMODE_MINUTE = 15;
    public static int MIREDEX_WAIT_TESTMODE_SECOND = 0;
    public static int MIREDEX_WAIT_DIALER_TIMEOUT = 20 * 1000;
    public static int MIREDEX_WAIT_VERSION_CHECK = 5 * 60 * 1000; //5 minutes
    public static int MIREDEX_WAIT_KEEP_ALIVE = 60 * 1000; //every 1 minute (temporary)
    public static int MIREDEX_RETRY_KEEP_ALIVE = 3; //every one minute we try up to 3 times to update IP at CRM (temporary)

    //service
    public static String MIREDEX_SERVICE = "100";
    /// <summary>
    /// This suffix is kept as text, with the "@" included.
    /// </summary>
    public static String MIREDEX_ADSL_END = "@Ineto"; //from crm

    //service 
    public static String MIREDEX_SERVICE_UP = "100";
    public static String MIREDEX_SERVICE_DOWN = "911";

    //crm enter
    public static String MIREDEX_USERNAME_CRM = "adminapi";
    public static String MIREDEX_PASSWORD_CRM = "CRM_PASSWORD_PLACEHOLDER";

    //security ips
    public static int MIREDEX_PASS_IP_NUM_MAX = 100;
    /// <summary>
    /// The length is taken from MIREDEX_PASS_IP_NUM_MAX once, when the class loads. Changing the
    /// max later does not resize the array, and slots that are never filled stay null.
    /// </summary>
    public static String[] MIREDEX_PASS_IP = new String[MIREDEX_PASS_IP_NUM_MAX];

    public static int MIREDEX_MENU_LINKS_NUM_MAX = 20;
    /// <summary>
    /// This array and MIREDEX_MENU_LINK_NAME are read by the same index, one entry per menu link.
    /// Both are sized from MIREDEX_MENU_LINKS_NUM_MAX, which is 20, so indexes run from 0 to 19.
    /// </summary>
    public static String[] MIREDEX_MENU_LINK_URL = new String[MIREDEX_MENU_LINKS_NUM_MAX];
    public static String[] MIREDEX_MENU_LINK_NAME = new String[MIREDEX_MENU_LINKS_NUM_MAX];

    //general parameters
    public static bool MIREDEX_RUN_AS_APPLICATION = false;
    public static bool MIREDEX_IS_VISTA_WIN7 = false;
    public static bool MIREDEX_IS_OS_64_BIT = false; 
    public static bool MIREDEX_IS_DIALING_NOW = false;
    public static bool MIREDEX_AUTOMATIC_CONNECT = false;
    public static bool MIREDEX_BLOCK_NOW = false;
    public static int MIREDEX_RECONNECT = 3; //how many times ConnectAgain dials before it gives up
    public static int MIREDEX_COUNTER_RECONNECT = 0;
    public static bool MIREDEX_DIALER_DISCONNECT_CLICKED = false;
    public static bool MIREDEX_DIALER_DONE = false;
    public static String MIREDEX_CURRENT_PROFILE_USER_NAME = "";

    //ini file definition
    public static String MIREDEX_INI_FILE_LOCATION = String.Format(@"{0}\RalsaZa.ini", MiredexDEF.MIREDEX_MAIN_PATH);
    
    //registery key
    public static String MIREDEX_REG_KEY = @"SOFTWARE\InternetMiredex";
    /// <summary>
    /// This is a key name on its own. It is not a path below MIREDEX_REG_KEY.
    /// </summary>
    public static String MIREDEX_REG_KEY_HIDDEN = @"Microsoft.Netfbup";
        //values:
        public static String MIREDEX_REG_MID_CRM_URL = "MCU"; //the url of the service to connect to
        /// <summary>
        /// PID holds the same CRM customer id described for CustomerID below, under a different
        /// value name.
        /// </summary>
        public static String MIREDEX_REG_SWID = "PID";//the ADSL customer id, acquired from the CRM
        public static String MIREDEX_REG_PUSERNAME = "PUN"; //the ADSL username
        public static String MIREDEX_REG_PPASSWORD = "PPW"; //the ADSL password
        public static String MIREDEX_REG_BLOCKER = "IRP"; //the path which the blocker works under
        public static String MIREDEX_REG_BLOCKER_VALUE_PASS = "InternetMiredexPass"; 
        public static String MIREDEX_REG_BLOCKER_VALUE_BLOCK = "InternetMiredexBlock";
        public static String MIREDEX_REG_CUSTOMER_ID = "CustomerID"; //the ADSL customer id, acquired from the CRM
        public static String MIREDEX_REG_PROFILE_ID = "ProfileID"; //the ADSL profile id, acquired from the CRM        
        public static String MIREDEX_REG_EXT_IP = "EIP"; //the real external IP of the gateway
        public static String MIREDEX_REG_EXT_IP_CRM = "EIPC"; //the current IP which the CRM release to us, this means the IP which events go through
        public static String MIREDEX_REG_EXT_IP_TIMESTAMP = "EIPTS"; //the daily timestamp of changing external IP
        /// <summary>
        /// The name says Miredex, while the constant says RIMONCONFIG. The registry value name used
        /// is the string on the right.
        /// </summary>
        public static String MIREDEX_REG_RIMONCONFIG_LOCATION = "MiredexConfigLocation"; //the local location of the "MiredexConfig" XML file
        public static String MIREDEX_REG_RIMONCONFIG2_LOCATION = "MiredexConfig2Location"; //the local location of the "MiredexConfig" XML file
        public static String MIREDEX_REG_WEB_RIMONCONFIG = "MiredexConfigWebLocation"; //the web location of the "MiredexConfig" XML file

        public static String MIREDEX_REG_UPDATE_INSTALL = "RUI"; //is the update is in progress?
        /// <summary>
        /// The RUI value holds one of these two strings.
        /// </summary>
        public static String MIREDEX_REG_UPDATE_INSTALL_ON = "UpdateIsInProgress";
        public static String MIREDEX_REG_UPDATE_INSTALL_OFF = "UpdateIsNotInProgress";

        public static String MIREDEX_REG_INIT_SERVICE = "INS"; //is the service initializing?
        /// <summary>
        /// The INS value holds one of these two strings. The off state is the text
        /// "ServiceInitializingEND".
        /// </summary>
        public static String MIREDEX_REG_INIT_SERVICE_ON = "ServiceInitializing";
        public static String MIREDEX_REG_INIT_SERVICE_OFF = "ServiceInitializingEND";

        public static String MIREDEX_REG_SVCHOST_TS = "SVCTS";
        public static String MIREDEX_REG_RALSAZA_TS = "NFSTS";       

        //installation validation
        public static String MIREDEX_REG_FILE_NETFBUP = "RF1";
        public static String MIREDEX_REG_FILE_NFAPI_DLL = "RF2";
        public static String MIREDEX_REG_FILE_NFAPI_LIB = "RF3";
        public static String MIREDEX_REG_FILE_NFAPINET = "RF4";
        public static String MIREDEX_REG_FILE_SVCHOST = "RF5";
        public static String MIREDEX_REG_FILE_COMADMIN = "RF6";
        public static String MIREDEX_REG_FILE_SENS = "RF7";
        public static String MIREDEX_REG_FILE_RALSAZA = "RF8";
        public static String MIREDEX_REG_FILE_LANGSRV = "RF9";
        public static String MIREDEX_REG_FILE_DOTRAS = "RF10";
        public static String MIREDEX_REG_FILE_RALSAZA_TST = "RF11";
        public static String MIREDEX_REG_FILE_UNINSTALL = "RF12";
        public static String MIREDEX_REG_FILE_RALSAZA_INI = "RF13";
        public static String MIREDEX_REG_FILE_RALSAZA_ERR = "RF14";
        public static String MIREDEX_REG_FILE_SUPPORT = "RF15";
        
        public static String MIREDEX_REG_PID_SVCHOST = "SVCPID";
        public static String MIREDEX_REG_RUN_SVCHOST = "RUNSVCHOST";
        public static String MIREDEX_REG_RUN_RALSAZA = "RUNNFSERV";
        public static String MIREDEX_REG_RUNASADMIN_RALSAZA = @"C:\Windows\ralsaza.exe";
        public static String MIREDEX_REG_RUNASADMIN_NFWD = @"C:\Windows\nfwd.exe";

        public static String MIREDEX_REG_SETTINGS_LANGUAGE = "LangID"; 
        public static String MIREDEX_REG_SETTINGS_AutoDial = "AutoDial"; 
        /// <summary>
        /// AutoDial is stored as the text "1" or "0", not as a bool or a number, so a reader must
        /// compare it as a string.
        /// </summary>
        public static String MIREDEX_REG_SETTINGS_AutoDial_ON = "1"; 
        public static String MIREDEX_REG_SETTINGS_AutoDial_OFF = "0"; 
        public static String MIREDEX_REG_SETTINGS_DialType = "DialType";
        public static String MIREDEX_REG_SETTINGS_DialTypeWIFI = "DialTypeWIFI";
        public static String MIREDEX_REG_SETTINGS_DialType_VPN = "VPN";
        public static String MIREDEX_REG_SETTINGS_DialType_WIFI_ON = "WIFI_ON";
        public static String MIREDEX_REG_SETTINGS_DialType_WIFI_OFF = "WIFI_OFF";
        public static String MIREDEX_REG_SETTINGS_DialType_ADSL = "ADSL";
        public static String MIREDEX_REG_SETTINGS_Version = "Version";
        //migdar
        public static String MIREDEX_REG_SETTINGS_Migdar = "Migdar";
        public static String MIREDEX_REG_SETTINGS_Migdar_MIREDEX = "MIREDEX";   
        /// <summary>
        /// The bool beside each Migdar string marks which one is active. As written, MIREDEX is
        /// true and SELMEVEL is false.
        /// </summary>
        public static bool MIREDEX_REG_SETTINGS_Migdar_MIREDEX_BOOL = true;   
        public static String MIREDEX_REG_SETTINGS_Migdar_SELMEVEL = "SELMEVEL";   
        public static bool MIREDEX_REG_SETTINGS_Migdar_SELMEVEL_BOOL = false;   
        public static String MIREDEX_REG_SETTINGS_DialerOnly = "DialerOnly"; // MIREDEX_DIALER_ONLY, as the installer was told
        public static String MIREDEX_REG_CERTIFICATE = "";        
    
    //not in the registery - in the memory only!:        
    public static bool MIREDEX_PASS_OVERRIDE = false;
    public static bool OBVAZO_PACKAGE = false;
    public static bool MIREDEX_SERVICE_SHOW_BALOON = false;    
    public static bool MIREDEX_KEEPALIVE_STOP = true;

    /// <summary>
    /// The install folder is the folder of the running program; the paths built from it follow.
    /// The setting MIREDEX_REG_WEB_RIMONCONFIG, where the environment holds it, gives the web
    /// location of the config file.
    /// </summary>
    public static void InitPaths()
    {
        // BaseDirectory usually ends with a separator, and each path below adds its own backslash.
        // Trimming first avoids a doubled one: "C:\App\" becomes "C:\App", and the config path
        // becomes "C:\App\MiredexConfig". All trailing separators are removed, so a root folder
        // "C:\" becomes "C:", and the joined path is still "C:\MiredexConfig".
        MIREDEX_MAIN_PATH = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        // These three paths were already built from the default main path when the class was first
        // loaded. They do not follow a later change to MIREDEX_MAIN_PATH, so they are rebuilt
        // here, after the line above.
        MIREDEX_LOCAL_CONFIG_FILE_LOCATION = String.Format(@"{0}\MiredexConfig", MIREDEX_MAIN_PATH);
        MIREDEX_INI_FILE_LOCATION = String.Format(@"{0}\RalsaZa.ini", MIREDEX_MAIN_PATH);
        MIREDEX_LOG_LOCATION = MIREDEX_MAIN_PATH + @"\MiredexLog.evtx";
        // The environment variable read here has the same name as the registry value,
        // "MiredexConfigWebLocation". When the variable is missing (null) or empty, the default
        // web config location is kept.
        String strWebConfig = Environment.GetEnvironmentVariable(MIREDEX_REG_WEB_RIMONCONFIG);
        if (!String.IsNullOrEmpty(strWebConfig))
            MIREDEX_WEB_CONFIG_FILE = strWebConfig;
    }
}
