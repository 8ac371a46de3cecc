using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

public class NF_Adapters
{
    private NetworkInterface[] m_AdaptersOLD = new NetworkInterface[0];
    private NetworkInterface[] m_AdaptersNEW;
    private static NetworkInterface[] AdaptersARR;
        
    /// <summary>
    /// Compares the adapter list with the snapshot from the previous call. Returns true on any
    /// added, removed or status-changed adapter; blIpChanged reports only an address change on an
    /// adapter whose status changed. The first call always returns true unless the machine has no
    /// adapters, because the stored snapshot starts empty.
    /// </summary>
    public bool IsStatusChanged(ref bool blIpChanged)
    {
        try
	    {
            blIpChanged = false;
            bool blIsChanged = false;
            bool blFound = false;

            m_AdaptersNEW = NetworkInterface.GetAllNetworkInterfaces();
            
            // A different adapter count is reported as a change without comparing addresses, so
            // blIpChanged stays false.
            if (m_AdaptersOLD.Length != m_AdaptersNEW.Length)
            {
                m_AdaptersOLD = m_AdaptersNEW;
                blIpChanged = false;
                return true;
            }

            // This pass finds adapters that are new or whose status differs. The pass below
            // repeats the check from the old list's side.
            foreach (NetworkInterface adapter in m_AdaptersNEW)
            {
                blFound = false;
                for (int i = 0; i < m_AdaptersOLD.Length; i++ )
                {
                    if (adapter.Id == m_AdaptersOLD[i].Id)
                    {
                        blFound = true;
                        if (m_AdaptersOLD[i].OperationalStatus != adapter.OperationalStatus)
                        {
                            blIsChanged = true;
                            if (adapter.OperationalStatus == OperationalStatus.Up)
                            {
                                IPInterfaceProperties IP_properties1 = adapter.GetIPProperties();
                                IPInterfaceProperties IP_properties2 = m_AdaptersOLD[i].GetIPProperties();
                                if (IP_properties1.UnicastAddresses.Count != IP_properties2.UnicastAddresses.Count)
                                {
                                    blIpChanged = true;
                                }
                                else
                                {
                                    for (int j = 0; j < IP_properties1.UnicastAddresses.Count; j++)
                                    {
                                        if (!IP_properties1.UnicastAddresses[j].Address.Equals(IP_properties2.UnicastAddresses[j].Address))
                                        {
                                            blIpChanged = true;
                                        }
                                    }
                                }
                            }
                            m_AdaptersOLD = m_AdaptersNEW;
                            return true;
                        }
                    }
                }

                if (!blFound)
                {
                    blIsChanged = true;
                }

                if (blIsChanged)
                {
                    m_AdaptersOLD = m_AdaptersNEW;
                    blIpChanged = false;
                    return true;
                }
            }

            // Reverse direction: an adapter in the old snapshot whose id is absent from the new
            // one counts as a change.
            foreach (NetworkInterface adapter in m_AdaptersOLD)
            {
                blFound = false;
                for (int i = 0; i < m_AdaptersNEW.Length; i++ )
                {
                    if (adapter.Id == m_AdaptersNEW[i].Id)
                    {
                        blFound = true;
                        if (m_AdaptersNEW[i].OperationalStatus != adapter.OperationalStatus)
                        {
                            blIsChanged = true;
                            m_AdaptersOLD = m_AdaptersNEW;
                            if (adapter.OperationalStatus == OperationalStatus.Up)
                            {
                                IPInterfaceProperties IP_properties1 = adapter.GetIPProperties();
                                IPInterfaceProperties IP_properties2 = m_AdaptersOLD[i].GetIPProperties();
                                if (IP_properties1.UnicastAddresses.Count != IP_properties2.UnicastAddresses.Count)
                                {
                                    blIpChanged = true;
                                }
                                else
                                {
                                    for (int j = 0; j < IP_properties1.UnicastAddresses.Count; j++)
                                    {
                                        if (!IP_properties1.UnicastAddresses[j].Address.Equals(IP_properties2.UnicastAddresses[j].Address))
                                        {
                                            blIpChanged = true;
                                        }
                                    }
                                }
                            }
                            return true;
                        }
                    }
                }

                if (!blFound)
                {
                    blIsChanged = true;
                }

                if (blIsChanged)
                {
                    m_AdaptersOLD = m_AdaptersNEW;
                    blIpChanged = false;
                    return true;
                }
            }

            // No difference was found, but the snapshot is still refreshed so the next call
            // compares against this one.
            m_AdaptersOLD = m_AdaptersNEW;
            blIpChanged = false;
            return false;
	    }
	    catch (Exception e)
	    {
            // Any failure is reported as a change, so the caller re-reads the adapter state rather
            // than missing an event.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsStatusChanged ERROR: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
            blIpChanged = false;
            return true;
	    }
    }

    /// <summary>
    /// Returns true when the destination may be reached unchanged; false sends the connection to
    /// the block page. The adapters are enumerated again on every call. If no adapter has a unicast
    /// address, no check runs and the result is false.
    /// </summary>
    public static bool IsIPLegal(string strIPdst, string strPortdst, string strIPsrc, string strPortsrc)
    {
        try
        {
            AdaptersARR = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in AdaptersARR)
            {
                foreach (UnicastIPAddressInformation uipi in adapter.GetIPProperties().UnicastAddresses)
                {
                    // Only reached once an adapter address exists. An empty destination is allowed
                    // rather than parsed.
                    if ("" == strIPdst)
                    {
                        LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst is NULL", System.Diagnostics.EventLogEntryType.Information);
                        return true;
                    }
                    if (AddressFamily.InterNetwork == uipi.Address.AddressFamily)
                    {
                        if (null != uipi.IPv4Mask)
                        {
                            // IPAddress.Parse throws on a malformed destination. The catch below
                            // then returns false, so the connection is redirected.
                            if (IPAddressExtensions.IsInSameSubnet(IPAddress.Parse(strIPdst), uipi.Address, uipi.IPv4Mask))
                            {
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst is same subnet", System.Diagnostics.EventLogEntryType.Information);
                                return true;
                            }
                        }
                        for (int i = 0; i < MiredexDEF.MIREDEX_PASS_IP_NUM_MAX; i++)
                        {
                            if (strIPdst == MiredexDEF.MIREDEX_PASS_IP[i])
                            {
                                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst PASS", System.Diagnostics.EventLogEntryType.Information);
                                return true;
                            }
                        }
                        // Each service host is matched by name resolution or by the settings file.
                        // Either match is enough.
                        if (WhatIsMyIP.IsAddressInHost(strIPdst, MiredexDEF.MIREDEX_WEB_SITE) || WhatIsMyIP.IsAddressInConfigSettings(strIPdst, MiredexDEF.MIREDEX_WEB_SITE))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst in host " + MiredexDEF.MIREDEX_WEB_SITE, System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if (WhatIsMyIP.IsAddressInHost(strIPdst, MiredexDEF.MIREDEX_DIAL_TARGET) || WhatIsMyIP.IsAddressInConfigSettings(strIPdst, MiredexDEF.MIREDEX_DIAL_TARGET))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst in host " + MiredexDEF.MIREDEX_DIAL_TARGET, System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if (WhatIsMyIP.IsAddressInHost(strIPdst, MiredexDEF.MIREDEX_MID_CRM_URL) || WhatIsMyIP.IsAddressInConfigSettings(strIPdst, MiredexDEF.MIREDEX_MID_CRM_URL))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst in host " + MiredexDEF.MIREDEX_MID_CRM_URL, System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if (WhatIsMyIP.IsAddressInHost(strIPdst, MiredexDEF.MIREDEX_WHATISMYIP_URL) || WhatIsMyIP.IsAddressInConfigSettings(strIPdst, MiredexDEF.MIREDEX_WHATISMYIP_URL))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst in host " + MiredexDEF.MIREDEX_WHATISMYIP_URL, System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if (("0.0.0.0" == strIPsrc) && ("127.0.0.1" == strIPdst))
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: antivirus - returning FALSE", System.Diagnostics.EventLogEntryType.Information);
                            return false;
                        }
                        if (strIPdst == uipi.Address.ToString())
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: strIPdst == uipi.Address", System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if ("127.0.0.1" == strIPdst)
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: 127.0.0.1 == dst ONLY returning TRUE", System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                    }
                    else if (AddressFamily.InterNetworkV6 == uipi.Address.AddressFamily)
                    {
                        if (IPAddress.Parse(strIPdst).IsIPv6SiteLocal)
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: iPv6", System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                        if (IPAddress.Parse(strIPdst).IsIPv6Multicast)
                        {
                            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal: iPv6Multicast", System.Diagnostics.EventLogEntryType.Information);
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any error falls through to false, so an unchecked connection is redirected rather
            // than let through.
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFADAPTER, true, "IsIPLegal ERROR: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
        }
        return false;
    }
}
