using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The product's log: one line a message (time, type, source, message) appended to
/// MIREDEX_LOG_LOCATION.
/// </summary>
public static class LOG
{
    private static readonly object m_Lock = new object();

    public static void SendLog(string strSource, bool blWrite, object message, EventLogEntryType type)
    {
        if (!blWrite)
            return;
        try
        {
            lock (m_Lock)
            {
                File.AppendAllText(MiredexDEF.MIREDEX_LOG_LOCATION, String.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}",
                    DateTime.Now, type, strSource, message, Environment.NewLine));
            }
        }
        catch (Exception)
        {
            // a log that cannot be written is no reason to stop the caller
        }
    }

    public static void SendLog(object message, string strSource, EventLogEntryType type)
    {
        SendLog(strSource, true, message, type);
    }
}
