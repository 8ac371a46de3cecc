// Stand-in for nfapinet, the .NET binding of the NetFilter traffic-filtering driver: the NFAPI
// entry points. It intercepts no traffic. It records the event handler that nf_init is given in
// a public static property (a test plays the driver through it), and answers NF_STATUS_SUCCESS.
using System;

namespace nfapinet
{
    public static class NFAPI
    {
        /// <summary>Size of the address arrays in the connection structures (a Windows sockaddr_in6).</summary>
        internal const int NF_MAX_ADDRESS_LENGTH = 28;

        /// <summary>Windows service state reported for a running driver.</summary>
        private const int ServiceRunning = 4;

        private static readonly object s_lock = new object();
        private static NF_EventHandler s_handler;

        /// <summary>The handler given to nf_init; null before it and after nf_free.</summary>
        public static NF_EventHandler Handler
        {
            get { lock (s_lock) { return s_handler; } }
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
                s_handler = handler;
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>Detaches from the driver; the handler is dropped.</summary>
        public static void nf_free()
        {
            lock (s_lock)
            {
                s_handler = null;
            }
        }

        /// <summary>Adds a rule at the head of the list (toHead != 0) or at its end.</summary>
        public static NF_STATUS nf_addRule(NF_RULE rule, int toHead)
        {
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
            return IsBuffer(buf, len) ? NF_STATUS.NF_STATUS_SUCCESS : NF_STATUS.NF_STATUS_FAIL;
        }

        /// <summary>Delivers <paramref name="len"/> bytes at <paramref name="buf"/> to the application on connection <paramref name="id"/>.</summary>
        public static NF_STATUS nf_tcpPostReceive(ulong id, IntPtr buf, int len)
        {
            return IsBuffer(buf, len) ? NF_STATUS.NF_STATUS_SUCCESS : NF_STATUS.NF_STATUS_FAIL;
        }

        /// <summary>Stops filtering connection <paramref name="id"/>: its data no longer reaches the handler.</summary>
        public static NF_STATUS nf_tcpDisableFiltering(ulong id)
        {
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        /// <summary>False where the arguments are invalid. A zero length is an empty buffer.</summary>
        private static bool IsBuffer(IntPtr buf, int len)
        {
            return len == 0 || (len > 0 && buf != IntPtr.Zero);
        }
    }
}
