// Stand-in for nfapinet, the .NET binding of the NetFilter traffic-filtering driver: the NFAPI
// entry points. It intercepts no traffic. It records what the application tells the driver
// (the driver name and event handler from nf_init, the rules, the data posted back on
// connections, the connections whose filtering was turned off) in public static properties a
// test can read, and answers NF_STATUS_SUCCESS.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace nfapinet
{
    public static class NFAPI
    {
        /// <summary>Size of the address arrays in the connection structures (a Windows sockaddr_in6).</summary>
        public const int NF_MAX_ADDRESS_LENGTH = 28;

        /// <summary>Windows service state reported for a running driver.</summary>
        private const int ServiceRunning = 4;

        private static readonly object s_lock = new object();
        private static NF_EventHandler s_handler;
        private static string s_driverName;
        private static readonly List<NF_RULE> s_rules = new List<NF_RULE>();
        private static readonly List<KeyValuePair<ulong, byte[]>> s_sent = new List<KeyValuePair<ulong, byte[]>>();
        private static readonly List<KeyValuePair<ulong, byte[]>> s_received = new List<KeyValuePair<ulong, byte[]>>();
        private static readonly List<ulong> s_unfiltered = new List<ulong>();

        /// <summary>The handler given to nf_init; null before it and after nf_free.</summary>
        public static NF_EventHandler Handler
        {
            get { lock (s_lock) { return s_handler; } }
        }

        /// <summary>The driver name given to nf_init; null before it and after nf_free.</summary>
        public static string DriverName
        {
            get { lock (s_lock) { return s_driverName; } }
        }

        /// <summary>The rules added since nf_init, in the driver's order (first matching rule first).</summary>
        public static NF_RULE[] Rules
        {
            get { lock (s_lock) { return s_rules.ToArray(); } }
        }

        /// <summary>Data posted with nf_tcpPostSend: (connection id, bytes).</summary>
        public static KeyValuePair<ulong, byte[]>[] TcpSent
        {
            get { lock (s_lock) { return s_sent.ToArray(); } }
        }

        /// <summary>Data posted with nf_tcpPostReceive: (connection id, bytes).</summary>
        public static KeyValuePair<ulong, byte[]>[] TcpReceived
        {
            get { lock (s_lock) { return s_received.ToArray(); } }
        }

        /// <summary>Connection ids passed to nf_tcpDisableFiltering.</summary>
        public static ulong[] TcpUnfiltered
        {
            get { lock (s_lock) { return s_unfiltered.ToArray(); } }
        }

        /// <summary>Attaches to the driver and sets the handler its callbacks go to.</summary>
        public static NF_STATUS nf_init(string driverName, NF_EventHandler handler)
        {
            if (string.IsNullOrEmpty(driverName) || handler == null)
            {
                return NF_STATUS.NF_STATUS_FAIL;
            }
            lock (s_lock)
            {
                s_driverName = driverName;
                s_handler = handler;
                s_rules.Clear();
                s_sent.Clear();
                s_received.Clear();
                s_unfiltered.Clear();
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>Detaches from the driver; the handler and the rules are dropped.</summary>
        public static void nf_free()
        {
            lock (s_lock)
            {
                s_driverName = null;
                s_handler = null;
                s_rules.Clear();
            }
        }

        /// <summary>Adds a rule at the head of the list (toHead != 0) or at its end.</summary>
        public static NF_STATUS nf_addRule(NF_RULE rule, int toHead)
        {
            lock (s_lock)
            {
                if (toHead != 0)
                {
                    s_rules.Insert(0, rule);
                }
                else
                {
                    s_rules.Add(rule);
                }
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>
        /// Writes the Windows service state of the driver to <paramref name="serviceStatus"/>: it is
        /// always running (4) here.
        /// </summary>
        public static unsafe NF_STATUS nf_getStatusOfDriver(string driverName, int* serviceStatus)
        {
            if (string.IsNullOrEmpty(driverName) || serviceStatus == null)
            {
                return NF_STATUS.NF_STATUS_FAIL;
            }
            *serviceStatus = ServiceRunning;
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>Sends <paramref name="len"/> bytes at <paramref name="buf"/> on connection <paramref name="id"/>.</summary>
        public static NF_STATUS nf_tcpPostSend(ulong id, IntPtr buf, int len)
        {
            byte[] data = Copy(buf, len);
            if (data == null)
            {
                return NF_STATUS.NF_STATUS_FAIL;
            }
            lock (s_lock)
            {
                s_sent.Add(new KeyValuePair<ulong, byte[]>(id, data));
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>Delivers <paramref name="len"/> bytes at <paramref name="buf"/> to the application on connection <paramref name="id"/>.</summary>
        public static NF_STATUS nf_tcpPostReceive(ulong id, IntPtr buf, int len)
        {
            byte[] data = Copy(buf, len);
            if (data == null)
            {
                return NF_STATUS.NF_STATUS_FAIL;
            }
            lock (s_lock)
            {
                s_received.Add(new KeyValuePair<ulong, byte[]>(id, data));
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>Stops filtering connection <paramref name="id"/>: its data no longer reaches the handler.</summary>
        public static NF_STATUS nf_tcpDisableFiltering(ulong id)
        {
            lock (s_lock)
            {
                if (!s_unfiltered.Contains(id))
                {
                    s_unfiltered.Add(id);
                }
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>The bytes at buf, or null when the arguments are invalid. A zero length is an empty buffer.</summary>
        private static byte[] Copy(IntPtr buf, int len)
        {
            if (len < 0 || (len > 0 && buf == IntPtr.Zero))
            {
                return null;
            }
            byte[] data = new byte[len];
            if (len > 0)
            {
                Marshal.Copy(buf, data, 0, len);
            }
            return data;
        }
    }
}
