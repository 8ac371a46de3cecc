// Stand-in for nfapinet, the .NET binding of the NetFilter traffic-filtering driver: NFUtil,
// helpers that turn the driver's address byte arrays (Windows socket address layout: family 2
// bytes little-endian, port 2 bytes network order, IPv4 address 4 bytes / IPv6 flow info 4,
// address 16, scope id 4) into SocketAddress objects and text, and strings into byte buffers.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace nfapinet
{
    public static class NFUtil
    {
        private const int IPv4Size = 16;
        private const int IPv6Size = 28;

        /// <summary>
        /// The SocketAddress held in a driver address array (the byte for byte copy of the
        /// array, sized 16 for IPv4 and 28 for IPv6).
        /// </summary>
        public static SocketAddress convertAddress(byte[] buf)
        {
            if (buf == null)
            {
                throw new ArgumentNullException("buf");
            }
            if (buf.Length < 2)
            {
                throw new ArgumentException("An address needs at least the 2 bytes of its family.", "buf");
            }

            AddressFamily family = (AddressFamily)(buf[0] | (buf[1] << 8));
            int size;
            switch (family)
            {
                case AddressFamily.InterNetwork: size = IPv4Size; break;
                case AddressFamily.InterNetworkV6: size = IPv6Size; break;
                default: size = Math.Min(buf.Length, NFAPI.NF_MAX_ADDRESS_LENGTH); break;
            }
            if (buf.Length < size)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "A {0} address needs {1} bytes, the array has {2}.", family, size, buf.Length), "buf");
            }

            SocketAddress address = new SocketAddress(family, size);
            for (int i = 2; i < size; i++)
            {
                address[i] = buf[i];
            }
            return address;
        }

        /// <summary>
        /// "a.b.c.d:port" for an IPv4 address, "[v6 address]:port" for IPv6, and
        /// "(family N)" for anything else.
        /// </summary>
        public static string addressToString(SocketAddress addr)
        {
            if (addr == null)
            {
                throw new ArgumentNullException("addr");
            }

            switch (addr.Family)
            {
                case AddressFamily.InterNetwork:
                    {
                        Need(addr, 8);
                        return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}:{4}",
                            addr[4], addr[5], addr[6], addr[7], Port(addr));
                    }
                case AddressFamily.InterNetworkV6:
                    {
                        Need(addr, IPv6Size);
                        byte[] bytes = new byte[16];
                        for (int i = 0; i < 16; i++)
                        {
                            bytes[i] = addr[8 + i];
                        }
                        long scope = (long)((uint)addr[24] | ((uint)addr[25] << 8) | ((uint)addr[26] << 16) | ((uint)addr[27] << 24));
                        IPAddress ip = new IPAddress(bytes, scope);
                        return "[" + ip + "]:" + Port(addr).ToString(CultureInfo.InvariantCulture);
                    }
                default:
                    return "(family " + ((int)addr.Family).ToString(CultureInfo.InvariantCulture) + ")";
            }
        }

        /// <summary>The characters of <paramref name="str"/> as one byte each (characters above 0xFF become '?').</summary>
        public static byte[] stringToBuffer(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }
            byte[] buffer = new byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                buffer[i] = c <= '\u00FF' ? (byte)c : (byte)'?';
            }
            return buffer;
        }

        private static int Port(SocketAddress addr)
        {
            return (addr[2] << 8) | addr[3];
        }

        private static void Need(SocketAddress addr, int size)
        {
            if (addr.Size < size)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "A {0} address needs {1} bytes, this one has {2}.", addr.Family, size, addr.Size), "addr");
            }
        }
    }
}
