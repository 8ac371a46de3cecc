using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

/// <summary>
/// The watchdog: single-instance checks, the service/update flags, the time stamps, the product
/// files written back from PACK's copies or removed, and the Run and run-as-administrator values.
/// </summary>
public static class MiredexWD
{
    private static String m_strKeyLayers = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";
    private static String m_strRunAsAdmin = "RUNASADMIN";
    private static Thread m_ThreadRalsaZaTS = null;
    private static Thread m_ThreadSvcHostTS = null;
    private static HashSet<string> m_NoCopyLogged = new HashSet<string>();

    #region single instance

    public static bool IsRalsaZaRunningAndNotMyself()
    {
        return IsRunningAndNotMyself(MiredexDEF.MIREDEX_NAME_RALSAZA);
    }

    public static bool IsObvaZoRunningAndNotMyself()
    {
        return IsRunningAndNotMyself(MiredexDEF.MIREDEX_NAME_OBVAZO);
    }

    private static bool IsRunningAndNotMyself(string strName)
    {
        return 0 < GetProcessesNotMyself(strName, null).Count;
    }

    /// <summary>
    /// The other processes of strName.exe. Under Mono every program's process is mono: another
    /// copy is a process whose command line runs strName.exe (/proc/PID/cmdline); where strFolder
    /// is given, only one that runs it from that folder (its /proc/PID/maps holds the full path).
    /// Without /proc (Windows) the process name tells.
    /// </summary>
    public static List<Process> GetProcessesNotMyself(string strName, string strFolder)
    {
        List<Process> procs = new List<Process>();
        try
        {
            int iMyId = Process.GetCurrentProcess().Id;
            if (!Directory.Exists("/proc/self"))
            {
                foreach (Process p in Process.GetProcessesByName(strName))
                {
                    if (iMyId != p.Id)
                        procs.Add(p);
                }
                return procs;
            }
            foreach (string strDir in Directory.GetDirectories("/proc"))
            {
                int iId;
                if (!Int32.TryParse(Path.GetFileName(strDir), out iId) || iMyId == iId)
                    continue;
                try
                {
                    if (IsProgram(File.ReadAllText(strDir + "/cmdline").Split('\0'), strName + ".exe")
                        && ((null == strFolder) || File.ReadAllText(strDir + "/maps").Contains(" " + strFolder + "/" + strName + ".exe\n")))
                        procs.Add(Process.GetProcessById(iId));
                }
                catch (Exception)
                {
                    continue; // gone meanwhile
                }
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "GetProcessesNotMyself " + strName + ": " + ex.Message, EventLogEntryType.Error);
        }
        return procs;
    }

    /// <summary>
    /// True where the command line runs strExe: as the program itself, or as the first
    /// non-option argument of mono (or of cli, the binfmt runner). A shell or wrapper that only
    /// passes the name on (xvfb-run, timeout) is not the program.
    /// </summary>
    private static bool IsProgram(string[] args, string strExe)
    {
        if (0 == args.Length || "" == args[0])
            return false;
        if (IsFile(args[0], strExe))
            return true;
        string strRunner = FileName(args[0]);
        if (!strRunner.StartsWith("mono") && "cli" != strRunner)
            return false;
        for (int i = 1; i < args.Length; i++)
        {
            if (!args[i].StartsWith("-"))
                return IsFile(args[i], strExe);
        }
        return false;
    }

    private static string FileName(string strPath)
    {
        return strPath.Substring(strPath.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
    }

    private static bool IsFile(string strPath, string strExe)
    {
        return String.Equals(FileName(strPath), strExe, StringComparison.OrdinalIgnoreCase);
    }

    #endregion

    #region flags and time stamps

    public static bool SetServiceInit(bool blInit)
    {
        return MiredexReg.Write(MiredexDEF.MIREDEX_REG_INIT_SERVICE,
            blInit ? MiredexDEF.MIREDEX_REG_INIT_SERVICE_ON : MiredexDEF.MIREDEX_REG_INIT_SERVICE_OFF, true);
    }

    public static bool SetUpdateInstall(bool blInstall)
    {
        return MiredexReg.Write(MiredexDEF.MIREDEX_REG_UPDATE_INSTALL,
            blInstall ? MiredexDEF.MIREDEX_REG_UPDATE_INSTALL_ON : MiredexDEF.MIREDEX_REG_UPDATE_INSTALL_OFF, true);
    }

    public static bool IsUpdateInstall()
    {
        return MiredexDEF.MIREDEX_REG_UPDATE_INSTALL_ON == MiredexReg.Read(MiredexDEF.MIREDEX_REG_UPDATE_INSTALL, true);
    }

    /// <summary>
    /// Writes ralsaza's time stamp every MIREDEX_WAIT_RALSAZA_TS, except while MIREDEX_DEBUG_NO_RALSAZA_TS.
    /// </summary>
    public static void StartRalsaZaTSThread()
    {
        if (null == m_ThreadRalsaZaTS)
            m_ThreadRalsaZaTS = StartTSThread(false);
    }

    /// <summary>
    /// Writes the svchost time stamp every MIREDEX_WAIT_SVCHOST_TS, except while MIREDEX_DEBUG_NO_SVCHOST_TS.
    /// </summary>
    public static void StartSvcHostThread()
    {
        if (null == m_ThreadSvcHostTS)
            m_ThreadSvcHostTS = StartTSThread(true);
    }

    private static Thread StartTSThread(bool blSvcHost)
    {
        Thread thread = new Thread(delegate()
        {
            for (; ; )
            {
                if (!(blSvcHost ? MiredexDEF.MIREDEX_DEBUG_NO_SVCHOST_TS : MiredexDEF.MIREDEX_DEBUG_NO_RALSAZA_TS))
                    WriteTimeStamp(blSvcHost ? MiredexDEF.MIREDEX_REG_SVCHOST_TS : MiredexDEF.MIREDEX_REG_RALSAZA_TS);
                Thread.Sleep(blSvcHost ? MiredexDEF.MIREDEX_WAIT_SVCHOST_TS : MiredexDEF.MIREDEX_WAIT_RALSAZA_TS);
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    /// <summary>
    /// Where NF_Main keeps and reads the time stamps: the settings file while MIREDEX_USE_INI_FILE.
    /// </summary>
    private static void WriteTimeStamp(string strName)
    {
        if (MiredexDEF.MIREDEX_USE_INI_FILE)
            MiredexINI.Write(strName, DateTime.Now.Ticks.ToString());
        else
            MiredexReg.Write(strName, DateTime.Now.Ticks, true);
    }

    #endregion

    #region autostart

    public static string RalsaZaPath()
    {
        return MiredexDEF.MIREDEX_MAIN_PATH + @"\" + MiredexDEF.MIREDEX_NAME_RALSAZA_EXE;
    }

    /// <summary>
    /// One check (NF_Main repeats it): the Run key starts ralsaza. Left alone while an update or
    /// the uninstall runs.
    /// </summary>
    public static void WatchAutoStart()
    {
        try
        {
            if (MiredexDEF.OBVAZO_PACKAGE || IsUpdateInstall())
                return;
            string strRun = "\"" + RalsaZaPath() + "\"";
            if (strRun != MiredexReg.ReadValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA))
                MiredexReg.WriteValue(MiredexReg.MIREDEX_REG_KEY_RUN, MiredexDEF.MIREDEX_REG_RUN_RALSAZA, strRun);
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "WatchAutoStart: " + ex.Message, EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// One check: the compatibility flag that runs ralsaza as administrator.
    /// </summary>
    public static void WatchRunAsAdmin()
    {
        try
        {
            if (MiredexDEF.OBVAZO_PACKAGE || IsUpdateInstall())
                return;
            string strFlags = MiredexReg.ReadValue(m_strKeyLayers, RalsaZaPath());
            if ((null == strFlags) || !strFlags.Contains(m_strRunAsAdmin))
                MiredexReg.WriteValue(m_strKeyLayers, RalsaZaPath(), m_strRunAsAdmin);
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "WatchRunAsAdmin: " + ex.Message, EventLogEntryType.Error);
        }
    }

    #endregion

    #region product files

    /// <summary>
    /// Writes the file back from PACK's copy where it is missing; false when it stays missing.
    /// </summary>
    private static bool InstallFile(string strRegName)
    {
        string strPath = PACK.FilePath(strRegName);
        try
        {
            if (File.Exists(strPath))
                return true;
            byte[] data = PACK.GetFile(strRegName);
            if (null == data)
            {
                lock (m_NoCopyLogged)
                {
                    if (m_NoCopyLogged.Add(strPath)) // the watchdog asks every round: say it once
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "No copy of " + strPath, EventLogEntryType.Warning);
                }
                return false;
            }
            Directory.CreateDirectory(strPath.Substring(0, strPath.LastIndexOf('\\')));
            File.WriteAllBytes(strPath, data);
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "Written back " + strPath, EventLogEntryType.Warning);
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "Install " + strPath + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    private static bool RemoveFile(string strPath)
    {
        try
        {
            if (File.Exists(strPath))
                File.Delete(strPath);
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "Remove " + strPath + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    private static string MainFile(string strName)
    {
        return MiredexDEF.MIREDEX_MAIN_PATH + @"\" + strName;
    }

    /// <summary>
    /// The driver and the libraries that talk to it, each written back where missing: the driver
    /// is only copied, not registered as a service.
    /// </summary>
    public static bool InstallNETFBUP()
    {
        bool blOK = InstallFile(MiredexDEF.MIREDEX_REG_FILE_NETFBUP);
        blOK &= InstallFile(MiredexDEF.MIREDEX_REG_FILE_NFAPI_DLL);
        blOK &= InstallFile(MiredexDEF.MIREDEX_REG_FILE_NFAPINET);
        return blOK;
    }

    public static bool InstallDOTRAS() { return InstallFile(MiredexDEF.MIREDEX_REG_FILE_DOTRAS); }
    public static bool InstallLANGUAGE() { return InstallFile(MiredexDEF.MIREDEX_REG_FILE_LANGSRV); }
    public static bool InstallRALSAZA_TST() { return InstallFile(MiredexDEF.MIREDEX_REG_FILE_RALSAZA_TST); }
    public static bool InstallRALSAZA_ERR() { return InstallFile(MiredexDEF.MIREDEX_REG_FILE_RALSAZA_ERR); }

    /// <summary>
    /// nfwd.exe: the product does not ship it, so without a stored copy this fails and logs.
    /// </summary>
    public static bool InstallSVCHOST() { return InstallFile(MiredexDEF.MIREDEX_REG_FILE_SVCHOST); }

    public static bool RunSVCHOST()
    {
        string strPath = MainFile(MiredexDEF.MIREDEX_NAME_NFWD_EXE);
        try
        {
            if (MiredexDEF.MIREDEX_DEBUG_NO_SVCHOST)
                return false;
            if (!File.Exists(strPath))
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_SVCHOST, true, "RunSVCHOST: no " + strPath, EventLogEntryType.Warning);
                return false;
            }
            ProcessStartInfo info = new ProcessStartInfo(strPath);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            Process.Start(info);
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_SVCHOST, true, "RunSVCHOST: " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    public static bool RemoveSVCHOST() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_NFWD_EXE)); }
    public static bool RemoveNETFBUP() { return RemoveFile(PACK.FilePath(MiredexDEF.MIREDEX_REG_FILE_NETFBUP)); }
    public static bool RemoveLANGUAGE() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_LANGSRV)); }
    public static bool RemoveRALSAZA_TST() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_RALSAZA_TST)); }
    public static bool RemoveNFAPI_DLL() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_NFAPI_DLL)); }
    public static bool RemoveNFAPI_LIB() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_NFAPI_LIB)); }
    public static bool RemoveNFAPINET_DLL() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_NFAPINET_DLL)); }
    public static bool RemoveDOTRAS() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_DOTRAS)); }
    public static bool RemoveRALSAZA() { return RemoveFile(MainFile(MiredexDEF.MIREDEX_NAME_RALSAZA_EXE)); }

    #endregion
}
