using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Copies of the product files, kept Base64 in the hidden registry values MIREDEX_REG_FILE_*:
/// the installer stores them (set_reg_files), ralsaza loads them (get_reg_files), and
/// MiredexWD.Install* write a missing file back from them.
/// </summary>
public static class PACK
{
    private static readonly object m_Lock = new object();
    private static Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();

    /// <summary>
    /// The hidden value of each copy and the file name it holds (the driver's path is apart).
    /// </summary>
    private static Dictionary<string, string> FileNames()
    {
        Dictionary<string, string> names = new Dictionary<string, string>();
        names[MiredexDEF.MIREDEX_REG_FILE_NETFBUP] = MiredexDEF.MIREDEX_NAME_NETFBUP + ".sys";
        names[MiredexDEF.MIREDEX_REG_FILE_NFAPI_DLL] = MiredexDEF.MIREDEX_NAME_NFAPI_DLL;
        names[MiredexDEF.MIREDEX_REG_FILE_NFAPI_LIB] = MiredexDEF.MIREDEX_NAME_NFAPI_LIB;
        names[MiredexDEF.MIREDEX_REG_FILE_NFAPINET] = MiredexDEF.MIREDEX_NAME_NFAPINET_DLL;
        names[MiredexDEF.MIREDEX_REG_FILE_SVCHOST] = MiredexDEF.MIREDEX_NAME_NFWD_EXE;
        names[MiredexDEF.MIREDEX_REG_FILE_LANGSRV] = MiredexDEF.MIREDEX_NAME_LANGSRV;
        names[MiredexDEF.MIREDEX_REG_FILE_DOTRAS] = MiredexDEF.MIREDEX_NAME_DOTRAS;
        names[MiredexDEF.MIREDEX_REG_FILE_RALSAZA_TST] = MiredexDEF.MIREDEX_NAME_RALSAZA_TST;
        names[MiredexDEF.MIREDEX_REG_FILE_RALSAZA_ERR] = MiredexDEF.MIREDEX_NAME_RALSAZA_ERR;
        return names;
    }

    /// <summary>
    /// The product file a hidden value holds: the driver under %windir%\system32\drivers, where
    /// ralsaza's watchdog looks for it, every other file in the install folder.
    /// </summary>
    internal static string FilePath(string strRegName)
    {
        string strName = FileNames()[strRegName];
        if (MiredexDEF.MIREDEX_REG_FILE_NETFBUP == strRegName)
            return Environment.GetEnvironmentVariable("windir") + @"\system32\drivers\" + strName;
        return MiredexDEF.MIREDEX_MAIN_PATH + @"\" + strName;
    }

    /// <summary>
    /// Loads every copy the hidden key holds.
    /// </summary>
    public static bool get_reg_files()
    {
        try
        {
            foreach (string strRegName in FileNames().Keys)
            {
                string strData = MiredexReg.Read(strRegName, true);
                if (null == strData)
                    continue;
                lock (m_Lock)
                {
                    m_Files[strRegName] = Convert.FromBase64String(strData);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "get_reg_files: " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    /// <summary>
    /// Stores a copy of every product file present (the installer calls it with the files in its
    /// folder).
    /// </summary>
    public static bool set_reg_files()
    {
        bool blOK = true;
        foreach (string strRegName in FileNames().Keys)
        {
            try
            {
                string strPath = FilePath(strRegName);
                if (!File.Exists(strPath)) // not installed yet: the installer's own copy
                    strPath = MiredexDEF.MIREDEX_MAIN_PATH + @"\" + FileNames()[strRegName];
                if (!File.Exists(strPath))
                    continue;
                byte[] data = File.ReadAllBytes(strPath);
                blOK &= MiredexReg.Write(strRegName, Convert.ToBase64String(data), true);
                lock (m_Lock)
                {
                    m_Files[strRegName] = data;
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_WATCHDOG, true, "set_reg_files " + strRegName + ": " + ex.Message, EventLogEntryType.Error);
                blOK = false;
            }
        }
        return blOK;
    }

    /// <summary>
    /// The copy of one file: the loaded one, else the one in the hidden key; null when none.
    /// </summary>
    internal static byte[] GetFile(string strRegName)
    {
        lock (m_Lock)
        {
            byte[] data;
            if (m_Files.TryGetValue(strRegName, out data))
                return data;
        }
        string strData = MiredexReg.Read(strRegName, true);
        if (null == strData)
            return null;
        lock (m_Lock)
        {
            m_Files[strRegName] = Convert.FromBase64String(strData);
            return m_Files[strRegName];
        }
    }
}
