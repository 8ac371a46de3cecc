// Stand-in for nfapinet, the .NET binding of the NetFilter traffic-filtering driver: the rule and
// connection structures, the flag/status/direction enumerations and NF_EventHandler, the
// callbacks the driver makes into the application (NF_Blocker's EventHandler implements them).
// Written from the way NF_Blocker and NF_Main use them. Addresses are byte arrays in the Windows
// socket address layout: family (2 bytes, little-endian), port (2 bytes, network order), then
// the IPv4 address (4 bytes) or, for IPv6, flow info (4), address (16) and scope id (4);
// NFAPI.NF_MAX_ADDRESS_LENGTH (28) bytes in all, unused bytes zero.
using System;

namespace nfapinet
{
    /// <summary>Result of an NFAPI call.</summary>
    public enum NF_STATUS : int
    {
        NF_STATUS_SUCCESS = 0,
        NF_STATUS_FAIL = -1,
    }

    /// <summary>What the driver does with traffic matching a rule (bit flags).</summary>
    [Flags]
    public enum NF_FILTERING_FLAG : uint
    {
        /// <summary>Block the traffic.</summary>
        NF_BLOCK = 1,
        /// <summary>Pass the connection's data through the handler's send/receive callbacks.</summary>
        NF_FILTER = 2,
        /// <summary>Report each connect request to tcpConnectRequest before it is made.</summary>
        NF_INDICATE_CONNECT_REQUESTS = 4,
    }

    /// <summary>Direction of a connection.</summary>
    public enum NF_DIRECTION : uint
    {
        NF_D_IN = 1,
        NF_D_OUT = 2,
    }

    /// <summary>A filtering rule. Zero fields match anything; ports are in network byte order.</summary>
    public struct NF_RULE
    {
        /// <summary>IP protocol number (ProtocolType), 0 for any.</summary>
        public int protocol;
        /// <summary>Remote port in network byte order, 0 for any.</summary>
        public ushort remotePort;
        /// <summary>Address family (AddressFamily), 0 for any.</summary>
        public ushort ip_family;
        /// <summary>NF_FILTERING_FLAG bits.</summary>
        public uint filteringFlag;
    }

    /// <summary>
    /// A TCP connection as the driver reports it. The address arrays hold
    /// NFAPI.NF_MAX_ADDRESS_LENGTH bytes; in tcpConnectRequest, rewriting remoteAddress changes
    /// where the connection goes.
    /// </summary>
    public struct NF_TCP_CONN_INFO
    {
        /// <summary>NF_FILTERING_FLAG bits for this connection.</summary>
        public uint filteringFlag;
        /// <summary>Id of the process that owns the connection.</summary>
        public uint processId;
        /// <summary>NF_DIRECTION value.</summary>
        public uint direction;
        public byte[] localAddress;
        public byte[] remoteAddress;
    }

    /// <summary>A UDP socket as the driver reports it (no member is read by the callers).</summary>
    public struct NF_UDP_CONN_INFO
    {
    }

    /// <summary>A UDP connect request (no member is read by the callers).</summary>
    public struct NF_UDP_CONN_REQUEST
    {
    }

    /// <summary>Options of a UDP datagram (no member is read by the callers).</summary>
    public struct NF_UDP_OPTIONS
    {
    }

    /// <summary>
    /// The callbacks the driver makes after NFAPI.nf_init. In this stand-in no traffic is
    /// intercepted, so whoever plays the driver (a test or a run) calls them directly.
    /// </summary>
    public interface NF_EventHandler
    {
        void threadStart();

        void threadEnd();

        /// <summary>An outgoing TCP connect is about to be made; connInfo may be changed.</summary>
        void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO connInfo);

        void tcpConnected(ulong id, NF_TCP_CONN_INFO connInfo);

        void tcpClosed(ulong id, NF_TCP_CONN_INFO connInfo);

        /// <summary>Data arrived on a filtered connection; pass it on with NFAPI.nf_tcpPostReceive.</summary>
        void tcpReceive(ulong id, IntPtr buf, int len);

        /// <summary>Data is being sent on a filtered connection; pass it on with NFAPI.nf_tcpPostSend.</summary>
        void tcpSend(ulong id, IntPtr buf, int len);

        void tcpCanReceive(ulong id);

        void tcpCanSend(ulong id);

        void udpCreated(ulong id, NF_UDP_CONN_INFO connInfo);

        void udpConnectRequest(ulong id, ref NF_UDP_CONN_REQUEST connReq);

        void udpClosed(ulong id, NF_UDP_CONN_INFO connInfo);

        void udpReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);

        void udpSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);

        void udpCanReceive(ulong id);

        void udpCanSend(ulong id);
    }
}
