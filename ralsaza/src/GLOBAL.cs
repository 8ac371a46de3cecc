using System;
using System.Security;
using Microsoft.Win32;

/// <summary>
/// Process-wide state shared through static properties, with no locking around reads or writes.
/// </summary>
class GLOBAL
{
    /// <summary>
    /// Defaults to DateTime.MinValue until an external IP has been recorded.
    /// </summary>
    private static System.DateTime _ExternalIpTimeStamp = new DateTime(); // Time stamp of last ExternalIP
    /// <summary>
    /// Holds this placeholder until the first real value is stored.
    /// </summary>
    private static string _ExternalIP = "99.99.99.99";  // External IP
    private static bool _blConnectedToInternet = false;
    private static bool _blShowBaloon = false;
    /// <summary>
    /// Defaults to language 1.
    /// </summary>
    private static int _LangID = 1;

    public static int LangID
    {
        get { return _LangID; }
        set { _LangID = value; }
    }

    public static bool blShowBaloon
    {
        get { return _blShowBaloon; }
        set { _blShowBaloon = value; }
    }

    public static bool blConnectedToInternet
    {
        get { return _blConnectedToInternet; }
        set { _blConnectedToInternet = value; }
    }

    public static string ExternalIP
    {
        get { return _ExternalIP; }
        set { _ExternalIP = value; }
    }

    public static DateTime ExternalIpTimeStamp
    {
        get { return _ExternalIpTimeStamp; }
        set { _ExternalIpTimeStamp = value; }
    }
}
