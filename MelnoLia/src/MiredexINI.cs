using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;

/// <summary>
/// The settings file at MIREDEX_INI_FILE_LOCATION: key=value lines, the whole file kept
/// XOR-encoded while MIREDEX_INI_FILE_ENCRYPTED. Read gives "Err" where the file or key is missing.
/// </summary>
public static class MiredexINI
{
    private static readonly object m_Lock = new object();

    private static List<string> ReadLines()
    {
        List<string> lines = new List<string>();
        if (!File.Exists(MiredexDEF.MIREDEX_INI_FILE_LOCATION))
            return lines;
        string strText = File.ReadAllText(MiredexDEF.MIREDEX_INI_FILE_LOCATION);
        if (MiredexDEF.MIREDEX_INI_FILE_ENCRYPTED && "" != strText)
            strText = XOR.Decode(strText, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
        lines.AddRange(strText.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries));
        return lines;
    }

    public static string Read(string strKey)
    {
        try
        {
            lock (m_Lock)
            {
                foreach (string strLine in ReadLines())
                {
                    if (strLine.StartsWith(strKey + "="))
                        return strLine.Substring(strKey.Length + 1);
                }
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_INI, true, "Read " + strKey + ": " + ex.Message, EventLogEntryType.Error);
        }
        return "Err";
    }

    public static bool Write(string strKey, string strValue)
    {
        try
        {
            lock (m_Lock)
            {
                List<string> lines = ReadLines();
                lines.RemoveAll(delegate(string strLine) { return strLine.StartsWith(strKey + "="); });
                lines.Add(strKey + "=" + strValue);
                string strText = String.Join("\n", lines.ToArray());
                if (MiredexDEF.MIREDEX_INI_FILE_ENCRYPTED)
                    strText = XOR.Encode(strText, MiredexDEF.MIREDEX_ENCRYPTION_KEY);
                File.WriteAllText(MiredexDEF.MIREDEX_INI_FILE_LOCATION, strText);
            }
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_INI, true, "Write " + strKey + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    public static bool SetDirectoryRights(string strPath, string strAccount, FileSystemRights rights, AccessControlType controlType)
    {
        try
        {
            DirectoryInfo dirInfo = new DirectoryInfo(strPath);
            DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
            dirSecurity.AddAccessRule(new FileSystemAccessRule(strAccount, rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
            dirInfo.SetAccessControl(dirSecurity);
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_INI, true, "SetDirectoryRights " + strPath + ": " + ex.Message, EventLogEntryType.Warning);
            return false;
        }
    }
}
