using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using nfapinet;

public class NF_Blocker
{
    /// <summary>
    /// Static, so every NF_Blocker shares one handler, and the last NF_Init sets redirectTo.
    /// </summary>
    static EventHandler m_eh = new EventHandler();
    NF_RULE rule;

    /// <summary>
    /// Starts the driver with one TCP rule and two UDP rules. Returns false if the redirect
    /// address, host lookup or driver start fails. The statuses of the added rules do not affect
    /// the result.
    /// </summary>
    public bool NF_Init(uint uiPort)
    {
        try
        {
            rule = new NF_RULE();
            rule.protocol = (int)ProtocolType.Tcp;	// watch TCP traffic
            // Every TCP connect is reported to tcpConnectRequest before it is made, so the
            // destination can still be rewritten there.
            rule.filteringFlag = (uint)NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS;	// indicate connect requests

            NF_RULE rule2 = new NF_RULE();
            rule2.protocol = (int)ProtocolType.Udp; // UDP traffic
            rule2.filteringFlag = (uint)NF_FILTERING_FLAG.NF_BLOCK; // block
            // Ports are stored in network byte order. 80 = 0x0050 becomes 0x5000 on a
            // little-endian host, and 443 = 0x01BB becomes 0xBB01.
            rule2.remotePort = (ushort)IPAddress.HostToNetworkOrder((short)80);	// remote port 80
            rule2.ip_family = (ushort)AddressFamily.InterNetwork;

            NF_RULE rule3 = new NF_RULE();
            rule3.protocol = (int)ProtocolType.Udp; // UDP traffic
            rule3.filteringFlag = (uint)NF_FILTERING_FLAG.NF_BLOCK; // block
            rule3.remotePort = (ushort)IPAddress.HostToNetworkOrder((short)443);	// remote port 443
            rule3.ip_family = (ushort)AddressFamily.InterNetwork;

            // 28 bytes, the size of an IPv6 socket address, so the copy in tcpConnectRequest fills
            // the whole remote address buffer. An IPv4 address uses bytes 0-7: family in 0-1, port
            // big-endian in 2-3, address in 4-7.
            SocketAddress addrHTTP = new SocketAddress(AddressFamily.InterNetwork, 28);
            addrHTTP[0] = 2;	// AF_INET
            addrHTTP[1] = 0;
            uint tempHighByte;
            uint tempLowByte;
            // Only the low 16 bits of uiPort are used. 8080 = 0x1F90 gives bytes 0x1F, 0x90;
            // larger values are truncated.
            tempHighByte = (uiPort & 0xFF00) >> 8;
            tempLowByte = uiPort & 0x00FF;
            addrHTTP[2] = (byte)tempHighByte;	// port
            addrHTTP[3] = (byte)tempLowByte;	//
            addrHTTP[4] = MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[0];	// IP
            addrHTTP[5] = MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[1];
            addrHTTP[6] = MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[2];
            addrHTTP[7] = MiredexDEF.MIREDEX_REDIRECT_IP_BYTES[3];
            m_eh.redirectTo = addrHTTP; 

            if (null != m_eh.redirectTo)
            {
                string text = NFUtil.addressToString(m_eh.redirectTo);
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "Redirecting to: " + text, System.Diagnostics.EventLogEntryType.Information);
            }

            string strHostName = System.Net.Dns.GetHostName();
            // A failed lookup or an empty address list throws here, before the driver is started,
            // and Init returns false.
            string clientIP = System.Net.Dns.GetHostEntry(strHostName).AddressList[0].ToString();
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "HostName: " + strHostName + " IP Address: " + clientIP, System.Diagnostics.EventLogEntryType.Information);

            if (null == m_eh.redirectTo)
            {
                return false;
            }

            // The driver must be started with the handler before any rule is added.
            NF_STATUS nf_init = NFAPI.nf_init(MiredexDEF.MIREDEX_NAME_NETFBUP, m_eh);
            if (nf_init != NF_STATUS.NF_STATUS_SUCCESS)
                return false;

            NFAPI.nf_addRule(rule, 1);
            NFAPI.nf_addRule(rule2, 1);
            NFAPI.nf_addRule(rule3, 1);
        }
        catch (Exception e)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "NF_Blocker::NF_Init() " + e.Message, System.Diagnostics.EventLogEntryType.Error);
            return false;
        }
        return true;
    }

    public void NF_Free()
    {
        NFAPI.nf_free();
    }
}


public class EventHandler : NF_EventHandler
{
    // Keeps original connection info by connection id
    private Hashtable connInfoMap = new Hashtable();

    /// <summary>
    /// Destination saved before it is overwritten, for use by the proxy handshake in tcpConnected.
    /// </summary>
    public class ORIGINAL_CONN_INFO
    {
        public byte[] remoteAddress;
    }

    // Redirect IP
    public SocketAddress redirectTo;
    // Proxy type
    public PROXY_TYPE m_proxyType;

    public enum PROXY_TYPE
    {
        PT_NONE = 0,
        PT_HTTPS = 1,
        PT_SOCKS = 2,
    }

    /// <summary>
    /// threadStart
    /// </summary>
    public void threadStart()
    {
    }

    /// <summary>
    /// threadEnd
    /// </summary>
    public void threadEnd()
    {
    }

    /// <summary>
    /// tcpConnectRequest
    /// </summary>
    public void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO connInfo)
    {
        // Any exception leaves the connection unchanged, so it proceeds to its original
        // destination.
        try
        {
            if (MiredexDEF.MIREDEX_PASS_OVERRIDE)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest: MIREDEX_PASS_OVERRIDE", System.Diagnostics.EventLogEntryType.Information);
                return;
            }

            SocketAddress remoteAddress = NFUtil.convertAddress(connInfo.remoteAddress);
            SocketAddress localAddress = NFUtil.convertAddress(connInfo.localAddress);
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest: " + NFUtil.addressToString(localAddress) + " <-> " + NFUtil.addressToString(remoteAddress), System.Diagnostics.EventLogEntryType.Information);

            // Must run before the address is overwritten below. Otherwise the saved copy would
            // hold the redirect address.
            if (m_proxyType != PROXY_TYPE.PT_NONE)
            {
                ORIGINAL_CONN_INFO ci = new ORIGINAL_CONN_INFO();
                // Keep a copy of the original remoteAddress
                ci.remoteAddress = (byte[])connInfo.remoteAddress.Clone();
                connInfoMap[id] = ci;
            }

            string str = NFUtil.addressToString(NFUtil.convertAddress(connInfo.remoteAddress));
            // Non-IPv4 connections return unchanged. This check must also stay before the split on
            // ':' below, which assumes an "a.b.c.d:port" string.
            if (AddressFamily.InterNetwork != remoteAddress.Family)
            {
                LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest - IPv4 ONLY: " + str, System.Diagnostics.EventLogEntryType.Information);
                return;
            }

            if ((MiredexDEF.MIREDEX_BLOCK_NOW) && (!MiredexDEF.OBVAZO_PACKAGE))
            {
                string strRemote = NFUtil.addressToString(NFUtil.convertAddress(connInfo.remoteAddress));
                string strLocal = NFUtil.addressToString(NFUtil.convertAddress(connInfo.localAddress));
                string[] strRemoteSplit = strRemote.Split(new Char[] { ':' });
                string[] strLocalSplit = strLocal.Split(new Char[] { ':' });
                if (NF_Adapters.IsIPLegal(strRemoteSplit[0], strRemoteSplit[1], strLocalSplit[0], strLocalSplit[1]))
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest(IpIsLegal " + strLocalSplit[0] + ":" + strLocalSplit[1] + "->" + strRemoteSplit[0] + ":" + strRemoteSplit[1], System.Diagnostics.EventLogEntryType.Information);
                    return;
                }

                // A logging failure is caught here so the redirect below still happens.
                try
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest: Redirecting from " + NFUtil.addressToString(NFUtil.convertAddress(connInfo.remoteAddress)) + " to " + NFUtil.addressToString(redirectTo), System.Diagnostics.EventLogEntryType.Information);
                }
                catch (Exception e)
                {
                    LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "NF_Blocker::tcpConnectRequest() " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                }

                // Rewriting the bytes in the ref connInfo changes where the driver connects. Here
                // that is the local block page instead of the requested host.
                for (int i = 0; i < redirectTo.Size; i++)
                {
                    connInfo.remoteAddress[i] = redirectTo[i];
                }

                if (m_proxyType != PROXY_TYPE.PT_NONE)
                {
                    // Filter the proxied connection
                    connInfo.filteringFlag = (uint)NF_FILTERING_FLAG.NF_FILTER;
                }
            }
        }
        catch (Exception e)
        {
            LOG.SendLog(MiredexDEF.MIREDEX_LOG_NFBLOCKER, true, "tcpConnectRequest ERROR: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// tcpConnected
    /// </summary>
    public void tcpConnected(ulong id, NF_TCP_CONN_INFO connInfo)
    {
        string strLog = "TCP id=" + id + " ";
        strLog += (connInfo.direction == (uint)NF_DIRECTION.NF_D_IN) ? "[in]" : "[out]";
        strLog += " process: ";

        //Print out path to the process that owns the connection
        try
        {
            Process p = Process.GetProcessById((int)connInfo.processId);
            if (p != null) strLog += p.MainModule.FileName;
        }
        catch { }

        strLog += "\n";
        //Show the local and remote addresses
        try
        {
            SocketAddress local = NFUtil.convertAddress(connInfo.localAddress);
            strLog += NFUtil.addressToString(local);
            strLog += "<->";

            SocketAddress remote = NFUtil.convertAddress(connInfo.remoteAddress);
            strLog += NFUtil.addressToString(remote);
        }
        catch { }
        strLog += " ";

        //Outbound connection being redirected into the proxy (PROXY_TYPE.PT_HTTPS or PROXY_TYPE.PT_SOCKS)
        if (((connInfo.filteringFlag & (uint)NF_FILTERING_FLAG.NF_FILTER) > 0) && (connInfo.direction == (uint)NF_DIRECTION.NF_D_OUT))
        {
            switch (m_proxyType)
            {
                case PROXY_TYPE.PT_HTTPS:
                    {
                        if (!connInfoMap.ContainsKey(id))
                            break;

                        SocketAddress remote = NFUtil.convertAddress(((ORIGINAL_CONN_INFO)connInfoMap[id]).remoteAddress);

                        // CONNECT request
                        string strConn = "CONNECT " + NFUtil.addressToString(remote) + " HTTP/1.0\r\n\r\n";
                        unsafe
                        {
                            fixed (byte* pConn = NFUtil.stringToBuffer(strConn))
                            {
                                NFAPI.nf_tcpPostSend(id, (IntPtr)pConn, strConn.Length);
                            }
                        }
                        break;
                    }
                case PROXY_TYPE.PT_SOCKS:
                    {
                        if (!connInfoMap.ContainsKey(id))
                            break;

                        SocketAddress remote = NFUtil.convertAddress(((ORIGINAL_CONN_INFO)connInfoMap[id]).remoteAddress);
                        // SOCKS4 carries only an IPv4 address, so IPv6 destinations get no
                        // request.
                        if (remote.Family == AddressFamily.InterNetworkV6)  // SOCKS4 !!!!
                            break;

                        IPEndPoint rhost = new IPEndPoint(0, 0);
                        rhost = (IPEndPoint)rhost.Create(remote);

                        //Create the IPv4 request for the SOCKS4 connection
                        SOCKS4_REQUEST s4r;
                        s4r.version = (byte)eSOCKS_VERSION.SOCKS_4;
                        s4r.command = (byte)eSOCKS4_COMMAND.S4C_CONNECT;
                        s4r.port = IPAddress.HostToNetworkOrder((short)rhost.Port);
                        // GetAddressBytes is in network order. ToInt32 on a little-endian host
                        // keeps those bytes in the same memory order.
                        s4r.ip = BitConverter.ToInt32(rhost.Address.GetAddressBytes(), 0);
                        s4r.userid = 0;	// empty

                        // Send SOCKS request
                        unsafe
                        {
                            // 9 bytes: version 1, command 1, port 2, address 4, and a zero
                            // terminator for the empty user id.
                            NFAPI.nf_tcpPostSend(id, (IntPtr)(&s4r), 0x9);
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// tcpClosed
    /// </summary>
    public void tcpClosed(ulong id, NF_TCP_CONN_INFO connInfo)
    {
        string strLog = "TCP id=" + id + " ";
        strLog += (connInfo.direction == (uint)NF_DIRECTION.NF_D_IN) ? "[in]" : "[out]";
        strLog += " closed ";

        if (m_proxyType == PROXY_TYPE.PT_NONE)
        {
            return;
        }

        // The saved destination is only kept when a proxy type is set, so there is nothing to
        // remove otherwise.
        connInfoMap.Remove(id);
    }

    /// <summary>
    /// tcpReceive
    /// </summary>
    public unsafe void tcpReceive(ulong id, byte[] buf)
    {
        // Pins the managed buffer so its address stays valid during the native call.
        fixed (byte* pBuf = buf)
        {
            NFAPI.nf_tcpPostReceive(id, (IntPtr)pBuf, buf.Length); 
        }
    }

    /// <summary>
    /// tcpReceive
    /// </summary>
    public void tcpReceive(ulong id, IntPtr buf, int len)
    {
        string strLog = "TCP id=" + id + " receive len=" + len;

        if (m_proxyType != PROXY_TYPE.PT_NONE)
        {
            // Forget the stored connection info on the first receive
            if (connInfoMap.ContainsKey(id))
            {
                connInfoMap.Remove(id);
                return;
            }
        }

        byte[] Bytes = new byte[len];
        Marshal.Copy(buf, Bytes, 0, len);
        tcpReceive(id, Bytes);
        // After the first pass-through receive, the driver stops filtering this connection, so
        // later data bypasses these callbacks.
        NFAPI.nf_tcpDisableFiltering(id);
    }

    /// <summary>
    /// tcpSend
    /// </summary>
    public unsafe void tcpSend(ulong id, byte[] buf)
    {
        fixed (byte* pBuf = buf)
        {
            NFAPI.nf_tcpPostSend(id, (IntPtr)pBuf, buf.Length);
        }
    }

    /// <summary>
    /// tcpSend
    /// </summary>
    public void tcpSend(ulong id, IntPtr buf, int len)
    {
        string strLog = "TCP id=" + id + " send len=" + len;

        byte[] Bytes = new byte[len];
        Marshal.Copy(buf, Bytes, 0, len);
        // Outgoing data is forwarded unchanged.
        tcpSend(id, Bytes);
    }

    /// <summary>
    /// tcpCanReceive
    /// </summary>
    public void tcpCanReceive(ulong id)
    {
    }

    /// <summary>
    /// tcpCanSend
    /// </summary>
    public void tcpCanSend(ulong id)
    {
    }

    /// <summary>
    /// udpCreated
    /// </summary>
    public void udpCreated(ulong id, NF_UDP_CONN_INFO connInfo)
    {
    }

    /// <summary>
    /// udpConnectRequest
    /// </summary>
    public void udpConnectRequest(ulong id, ref NF_UDP_CONN_REQUEST connReq)
    {
    }

    /// <summary>
    /// udpClosed
    /// </summary>
    public void udpClosed(ulong id, NF_UDP_CONN_INFO connInfo)
    {
    }

    /// <summary>
    /// udpReceive
    /// </summary>
    public unsafe void udpReceive(ulong id, byte[] remoteAddress, byte* buf, int len, NF_UDP_OPTIONS options)
    {
    }

    /// <summary>
    /// udpReceive
    /// </summary>
    public void udpReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
    {
    }

    /// <summary>
    /// udpSend
    /// </summary>
    public unsafe void udpSend(ulong id, byte[] remoteAddress, byte* buf, int len, NF_UDP_OPTIONS options)
    {
    }

    /// <summary>
    /// udpSend
    /// </summary>
    public void udpSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
    {
    }

    /// <summary>
    /// udpCanReceive
    /// </summary>
    public void udpCanReceive(ulong id)
    {
    }

    /// <summary>
    /// udpCanSend
    /// </summary>
    public void udpCanSend(ulong id)
    {
    }
}
