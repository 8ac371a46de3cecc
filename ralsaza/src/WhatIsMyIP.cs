using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The external IP and the network checks of the verify code.
/// The IP thread (StartIPThread) fetches the external IP every MIREDEX_WAIT_GET_IP, or at once
/// when m_EventGetIP is set. Each fetch (GetIpNOW) stores the result in GLOBAL.ExternalIP and in
/// the EIP setting, and the time of the last successful fetch in GLOBAL.ExternalIpTimeStamp and in
/// the EIPTS setting (ticks). A failed fetch stores "99.99.99.99" as the IP and leaves the time
/// stamps as they were, so CalculateEIPTimeDiff grows until a fetch succeeds again.
/// Settings go to the INI file when MIREDEX_USE_INI_FILE, else to the registry, as NF_Main reads
/// them.
/// </summary>
public class WhatIsMyIP
{
    /// <summary>
    /// Set to make the IP thread fetch the external IP now rather than at the end of its wait.
    /// </summary>
    public static AutoResetEvent m_EventGetIP = new AutoResetEvent(false);

    private const String m_strNoIP = "99.99.99.99";
    private const String m_strNoGateway = "0.0.0.0";
    private const String m_strHostKeyPrefix = "HOST_";

    private static readonly object m_LockGetIP = new object();
    private static readonly object m_LockThread = new object();
    private static Thread m_IPThread = null;

    /// <summary>
    /// Starts the IP thread (a background thread). Only one IP thread runs in the process: a
    /// second call, from this or another instance, does nothing while the first thread lives.
    /// </summary>
    public void StartIPThread()
    {
        try
        {
            lock (m_LockThread)
            {
                if ((null != m_IPThread) && m_IPThread.IsAlive)
                {
                    return;
                }
                m_IPThread = new Thread(new ThreadStart(IPThreadLoop));
                m_IPThread.Name = "WhatIsMyIP";
                m_IPThread.IsBackground = true;
                m_IPThread.Start();
            }
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP: IP thread started", EventLogEntryType.SuccessAudit);
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.StartIPThread: " + ex.ToString(), EventLogEntryType.Error);
        }
    }

    private void IPThreadLoop()
    {
        for (; ; )
        {
            try
            {
                GetIpNOW();
                // MIREDEX_WAIT_GET_IP may change when the config file is read: take it every round
                int iWait = MiredexDEF.MIREDEX_WAIT_GET_IP;
                if (iWait < 1000)
                {
                    iWait = 1000;
                }
                m_EventGetIP.WaitOne(iWait);
            }
            catch (ThreadAbortException)
            {
                // the process is ending
                return;
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IPThreadLoop: " + ex.ToString(), EventLogEntryType.Error);
                Thread.Sleep(1000);
            }
        }
    }

    /// <summary>
    /// GETs MIREDEX_WHATISMYIP_URL and takes the trimmed body as the external IP. On success sets
    /// GLOBAL.ExternalIP and GLOBAL.ExternalIpTimeStamp and writes EIP and EIPTS (ticks); on
    /// failure sets GLOBAL.ExternalIP and EIP to "99.99.99.99" and keeps the time stamps. The
    /// callers read the result from GLOBAL.ExternalIP (or the EIP setting), so nothing is returned.
    /// </summary>
    public static void GetIpNOW()
    {
        // one fetch at a time: the IP thread, the verify loop and the Validate dialog all call this
        lock (m_LockGetIP)
        {
            String strIP = null;
            WebResponse webResp = null;
            StreamReader reader = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(MiredexDEF.MIREDEX_WHATISMYIP_URL);
                req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
                req.ReadWriteTimeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
                req.Method = "GET";
                webResp = req.GetResponse();
                reader = new StreamReader(webResp.GetResponseStream(), System.Text.Encoding.UTF8);
                String strBody = reader.ReadToEnd().Trim();

                IPAddress addr;
                if (IPAddress.TryParse(strBody, out addr) &&
                    ((AddressFamily.InterNetworkV6 == addr.AddressFamily) || (4 == strBody.Split('.').Length)))
                {
                    strIP = addr.ToString();
                }
                else
                {
                    String strShow = (strBody.Length > 64) ? strBody.Substring(0, 64) + "..." : strBody;
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.GetIpNOW: not an IP address: \"" + strShow + "\"", EventLogEntryType.Error);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.GetIpNOW: " + MiredexDEF.MIREDEX_WHATISMYIP_URL + ": " + ex.Message, EventLogEntryType.Error);
            }
            finally
            {
                try
                {
                    if (null != reader)
                        reader.Close();
                    if (null != webResp)
                        webResp.Close();
                }
                catch (Exception)
                {
                }
            }

            try
            {
                if (null != strIP)
                {
                    DateTime dtNow = DateTime.Now;
                    GLOBAL.ExternalIP = strIP;
                    GLOBAL.ExternalIpTimeStamp = dtNow;
                    WriteSetting(MiredexDEF.MIREDEX_REG_EXT_IP, strIP);
                    WriteSetting(MiredexDEF.MIREDEX_REG_EXT_IP_TIMESTAMP, dtNow.Ticks.ToString());
                }
                else
                {
                    GLOBAL.ExternalIP = m_strNoIP;
                    WriteSetting(MiredexDEF.MIREDEX_REG_EXT_IP, m_strNoIP);
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.GetIpNOW: store: " + ex.ToString(), EventLogEntryType.Error);
            }
        }
    }

    /// <summary>
    /// True when an adapter other than loopback and tunnels is up. On Linux a point-to-point
    /// adapter (ppp, tun) reports its state as unknown: such an adapter counts when it holds an
    /// IPv4 address.
    /// </summary>
    public static bool CheckIfAdapterConnected()
    {
        try
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (IsAdapterConnected(adapter))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.CheckIfAdapterConnected: " + ex.ToString(), EventLogEntryType.Error);
        }
        return false;
    }

    private static bool IsAdapterConnected(NetworkInterface adapter)
    {
        try
        {
            if ((NetworkInterfaceType.Loopback == adapter.NetworkInterfaceType) ||
                (NetworkInterfaceType.Tunnel == adapter.NetworkInterfaceType))
            {
                return false;
            }
            if (OperationalStatus.Up == adapter.OperationalStatus)
            {
                return true;
            }
            if (OperationalStatus.Unknown == adapter.OperationalStatus)
            {
                foreach (UnicastIPAddressInformation uipi in adapter.GetIPProperties().UnicastAddresses)
                {
                    if ((AddressFamily.InterNetwork == uipi.Address.AddressFamily) && !IPAddress.IsLoopback(uipi.Address))
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
            // an adapter that cannot be queried does not count
        }
        return false;
    }

    /// <summary>
    /// Pings host (a name, an address or a URL) up to iTries times, MIREDEX_WAIT_PING_TIMEOUT each;
    /// true at the first reply. False when the name does not resolve; never throws.
    /// </summary>
    public static bool PingHost(String strHost, int iTries)
    {
        String strName = GetHostName(strHost);
        if (String.IsNullOrEmpty(strName))
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.PingHost: no host in \"" + strHost + "\"", EventLogEntryType.FailureAudit);
            return false;
        }

        IPAddress addr = null;
        try
        {
            // resolve once: a name that does not resolve fails without trying again
            if (!IPAddress.TryParse(strName, out addr))
            {
                IPAddress[] addrs = Dns.GetHostAddresses(strName);
                addr = null;
                foreach (IPAddress a in addrs)
                {
                    if (AddressFamily.InterNetwork == a.AddressFamily)
                    {
                        addr = a;
                        break;
                    }
                }
                if ((null == addr) && (addrs.Length > 0))
                {
                    addr = addrs[0];
                }
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.PingHost: cannot resolve " + strName + ": " + ex.Message, EventLogEntryType.FailureAudit);
            return false;
        }
        if (null == addr)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.PingHost: no address for " + strName, EventLogEntryType.FailureAudit);
            return false;
        }

        if (iTries < 1)
        {
            iTries = 1;
        }
        for (int i = 0; i < iTries; i++)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(addr, MiredexDEF.MIREDEX_WAIT_PING_TIMEOUT);
                    if ((null != reply) && (IPStatus.Success == reply.Status))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.PingHost " + strName + ": " + ex.Message, EventLogEntryType.Error);
            }
        }
        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.PingHost: no reply from " + strName + " (" + addr.ToString() + ")", EventLogEntryType.FailureAudit);
        return false;
    }

    /// <summary>
    /// The default gateway of a connected adapter (IPv4 first), "0.0.0.0" when there is none.
    /// </summary>
    public static String GetGateway()
    {
        String strOther = null;
        try
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (!IsAdapterConnected(adapter))
                {
                    continue;
                }
                foreach (GatewayIPAddressInformation gw in adapter.GetIPProperties().GatewayAddresses)
                {
                    IPAddress addr = gw.Address;
                    if ((null == addr) || IPAddress.Any.Equals(addr) || IPAddress.IPv6Any.Equals(addr))
                    {
                        continue;
                    }
                    if (AddressFamily.InterNetwork == addr.AddressFamily)
                    {
                        return addr.ToString();
                    }
                    if (null == strOther)
                    {
                        strOther = addr.ToString();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.GetGateway: " + ex.ToString(), EventLogEntryType.Error);
        }
        return (null != strOther) ? strOther : m_strNoGateway;
    }

    /// <summary>
    /// True when a web server answers at the address itself (http://address/, any HTTP reply,
    /// error statuses included), that is, the Internet is reachable without name resolution.
    /// The verify code calls it after the web site did not answer by name, and reads true as a
    /// DNS fault.
    /// </summary>
    public static bool IsInternetConnection(String strIP)
    {
        WebResponse webResp = null;
        try
        {
            IPAddress addr;
            if (!IPAddress.TryParse(GetHostName(strIP), out addr))
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IsInternetConnection: not an address: " + strIP, EventLogEntryType.FailureAudit);
                return false;
            }
            String strHost = (AddressFamily.InterNetworkV6 == addr.AddressFamily) ? "[" + addr.ToString() + "]" : addr.ToString();
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://" + strHost + "/");
            req.Timeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
            req.ReadWriteTimeout = MiredexDEF.MIREDEX_WAIT_WEBREQUEST_TIMEOUT;
            req.Method = "GET";
            req.AllowAutoRedirect = false;
            webResp = req.GetResponse();
            return true;
        }
        catch (WebException wex)
        {
            if ((WebExceptionStatus.ProtocolError == wex.Status) && (null != wex.Response))
            {
                // the server answered, with an error status: it is reachable
                wex.Response.Close();
                return true;
            }
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IsInternetConnection " + strIP + ": " + wex.Message, EventLogEntryType.FailureAudit);
            return false;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IsInternetConnection " + strIP + ": " + ex.Message, EventLogEntryType.Error);
            return false;
        }
        finally
        {
            if (null != webResp)
                webResp.Close();
        }
    }

    /// <summary>
    /// Seconds since the EIPTS time stamp (the last successful GetIpNOW); -99 when it is missing
    /// or cannot be read.
    /// </summary>
    public static double CalculateEIPTimeDiff()
    {
        try
        {
            String strTicks = ReadSetting(MiredexDEF.MIREDEX_REG_EXT_IP_TIMESTAMP);
            long lTicks;
            if ((null == strTicks) || !Int64.TryParse(strTicks.Trim(), out lTicks) ||
                (lTicks < DateTime.MinValue.Ticks) || (lTicks > DateTime.MaxValue.Ticks))
            {
                return -99;
            }
            DateTime last = new DateTime(lTicks);
            return DateTime.Now.Subtract(last).TotalSeconds;
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.CalculateEIPTimeDiff: " + ex.ToString(), EventLogEntryType.Error);
            return -99;
        }
    }

    /// <summary>
    /// True when strIP is among the addresses that the host of strHost (a name, an address or a
    /// URL) resolves to now. The addresses found are recorded in the setting "HOST_" + host,
    /// comma-separated, for IsAddressInConfigSettings when name resolution fails.
    /// </summary>
    public static bool IsAddressInHost(String strIP, String strHost)
    {
        try
        {
            IPAddress ip;
            String strName = GetHostName(strHost);
            if (String.IsNullOrEmpty(strName) || String.IsNullOrEmpty(strIP) || !IPAddress.TryParse(strIP.Trim(), out ip))
            {
                return false;
            }
            IPAddress[] addrs = Dns.GetHostAddresses(strName);
            if (0 == addrs.Length)
            {
                return false;
            }

            List<String> lstAddrs = new List<String>();
            foreach (IPAddress a in addrs)
            {
                String s = a.ToString();
                if (!lstAddrs.Contains(s))
                {
                    lstAddrs.Add(s);
                }
            }
            String strList = String.Join(",", lstAddrs.ToArray());
            String strKey = m_strHostKeyPrefix + strName;
            // called for every connection: write only when the list changed
            if (strList != ReadSetting(strKey))
            {
                WriteSetting(strKey, strList);
            }

            return IsAddressInList(ip, lstAddrs.ToArray());
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IsAddressInHost " + strHost + ": " + ex.Message, EventLogEntryType.FailureAudit);
            return false;
        }
    }

    /// <summary>
    /// True when strIP is among the addresses recorded for the host of strHost by IsAddressInHost.
    /// </summary>
    public static bool IsAddressInConfigSettings(String strIP, String strHost)
    {
        try
        {
            IPAddress ip;
            String strName = GetHostName(strHost);
            if (String.IsNullOrEmpty(strName) || String.IsNullOrEmpty(strIP) || !IPAddress.TryParse(strIP.Trim(), out ip))
            {
                return false;
            }
            String strList = ReadSetting(m_strHostKeyPrefix + strName);
            if (String.IsNullOrEmpty(strList))
            {
                return false;
            }
            return IsAddressInList(ip, strList.Split(','));
        }
        catch (Exception ex)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFVERIFY, true, "WhatIsMyIP.IsAddressInConfigSettings " + strHost + ": " + ex.ToString(), EventLogEntryType.Error);
            return false;
        }
    }

    private static bool IsAddressInList(IPAddress ip, String[] arrAddrs)
    {
        foreach (String s in arrAddrs)
        {
            IPAddress a;
            if (IPAddress.TryParse(s.Trim(), out a))
            {
                if (a.Equals(ip))
                {
                    return true;
                }
                // an IPv4 destination against an IPv4-mapped IPv6 address, or the other way
                if (a.IsIPv4MappedToIPv6 && a.MapToIPv4().Equals(ip))
                {
                    return true;
                }
                if (ip.IsIPv4MappedToIPv6 && ip.MapToIPv4().Equals(a))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The host part of a URL ("http://host:port/path"), or the trimmed text itself when it is a
    /// name or an address. Null when there is nothing.
    /// </summary>
    private static String GetHostName(String strHost)
    {
        if (null == strHost)
        {
            return null;
        }
        String str = strHost.Trim();
        if (0 == str.Length)
        {
            return null;
        }
        if (str.Contains("://"))
        {
            Uri uri;
            if (Uri.TryCreate(str, UriKind.Absolute, out uri))
            {
                // Uri keeps the brackets of an IPv6 host
                return uri.Host.Trim('[', ']');
            }
            return null;
        }
        return str;
    }

    private static String ReadSetting(String strKey)
    {
        String strValue;
        if (MiredexDEF.MIREDEX_USE_INI_FILE)
        {
            strValue = MiredexINI.Read(strKey);
            if ("Err" == strValue)
            {
                strValue = null;
            }
        }
        else
        {
            strValue = MiredexReg.Read(strKey, false);
        }
        return strValue;
    }

    private static void WriteSetting(String strKey, String strValue)
    {
        if (MiredexDEF.MIREDEX_USE_INI_FILE)
        {
            MiredexINI.Write(strKey, strValue);
        }
        else
        {
            MiredexReg.Write(strKey, strValue, false);
        }
    }
}
