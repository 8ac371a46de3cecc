using System;
using System.Diagnostics;
using Microsoft.Win32;

/// <summary>
/// The product's registry values: HKLM\MIREDEX_REG_KEY, or the hidden key
/// HKLM\SOFTWARE\MIREDEX_REG_KEY_HIDDEN where the flag is true. Autostart values live under the
/// Windows Run key. Read gives null where the value is missing.
/// </summary>
public static class MiredexReg
{
    public static String MIREDEX_REG_KEY_RUN = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
    public static String MIREDEX_REG_KEY_TCPIP6 = @"SYSTEM\CurrentControlSet\Services\Tcpip6\Parameters";

    private static string KeyPath(bool blHidden)
    {
        return blHidden ? @"SOFTWARE\" + MiredexDEF.MIREDEX_REG_KEY_HIDDEN : MiredexDEF.MIREDEX_REG_KEY;
    }

    public static string Read(string strName, bool blHidden)
    {
        return ReadValue(KeyPath(blHidden), strName);
    }

    public static string ReadValue(string strKeyPath, string strName)
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(strKeyPath))
            {
                if (null == key)
                    return null;
                object value = key.GetValue(strName);
                return (null == value) ? null : value.ToString();
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_REG, true, "Read " + strName + ": " + ex.Message, EventLogEntryType.Error);
            return null;
        }
    }

    public static bool Write(string strName, string strValue, bool blHidden)
    {
        return WriteValue(KeyPath(blHidden), strName, strValue);
    }

    public static bool Write(string strName, long lTicks, bool blHidden)
    {
        return WriteValue(KeyPath(blHidden), strName, lTicks.ToString());
    }

    public static bool WriteValue(string strKeyPath, string strName, object value)
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strKeyPath))
            {
                key.SetValue(strName, value);
            }
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_REG, true, "Write " + strName + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    public static bool DeleteSubKeyTree(bool blHidden)
    {
        try
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath(blHidden), false);
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_REG, true, "DeleteSubKeyTree: " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    public static bool DeleteAutoStart(string strName)
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MIREDEX_REG_KEY_RUN, true))
            {
                if (null != key)
                    key.DeleteValue(strName, false);
            }
            return true;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_REG, true, "DeleteAutoStart " + strName + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
    }

    /// <summary>
    /// The IPv6 setting: Tcpip6 DisabledComponents.
    /// </summary>
    public static bool WriteIPv6(int iDisabledComponents)
    {
        return WriteValue(MIREDEX_REG_KEY_TCPIP6, "DisabledComponents", iDisabledComponents);
    }
}
