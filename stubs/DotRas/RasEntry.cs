// Stand-in for the DotRas library (Windows Remote Access Service): phone book entries, the
// dialing devices they use, and the enumerations the callers set on an entry. Written from the
// way NF_Dialer and NF_Main use them; an entry is plain data that RasPhoneBook saves to its file.
using System;

namespace DotRas
{
    /// <summary>Which phone book file to use.</summary>
    public enum RasPhoneBookType
    {
        AllUsers,
    }

    /// <summary>Kind of device an entry dials through.</summary>
    public enum RasDeviceType
    {
        Vpn,
        PPPoE,
    }

    /// <summary>Tunnel protocol choice of a VPN entry.</summary>
    public enum RasVpnStrategy
    {
        Default,
    }

    /// <summary>Kind of connection an entry describes.</summary>
    public enum RasEntryType
    {
        Vpn,
        Broadband,
    }

    /// <summary>Option flags of an entry.</summary>
    [Flags]
    public enum RasEntryOptions
    {
        RemoteDefaultGateway = 0x01,
        ModemLights = 0x02,
        SoftwareCompression = 0x04,
        RequirePap = 0x08,
        PreviewUserPassword = 0x10,
        ShowDialingProgress = 0x20,
    }

    /// <summary>Link framing of an entry.</summary>
    public enum RasFramingProtocol
    {
        Ppp,
    }

    /// <summary>Network protocols negotiated on the link.</summary>
    [Flags]
    public enum RasNetworkProtocols
    {
        IP = 0x01,
    }

    /// <summary>Data encryption an entry asks for.</summary>
    public enum RasEncryptionType
    {
        Optional,
    }

    /// <summary>
    /// A device that can carry a connection. This stand-in machine has a fixed set of them:
    /// the PPTP tunnel miniport and the PPPoE miniport.
    /// </summary>
    public sealed class RasDevice
    {
        private static readonly RasDevice[] s_devices =
        {
            new RasDevice("WAN Miniport (PPTP)", RasDeviceType.Vpn),
            new RasDevice("WAN Miniport (PPPOE)", RasDeviceType.PPPoE),
        };

        internal RasDevice(string name, RasDeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        internal string Name { get; private set; }

        internal RasDeviceType DeviceType { get; private set; }

        /// <summary>
        /// The first device of the given type whose name contains <paramref name="name"/>
        /// (ignoring case), or null when there is none.
        /// </summary>
        public static RasDevice GetDeviceByName(string name, RasDeviceType deviceType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            foreach (RasDevice device in s_devices)
            {
                if (device.DeviceType == deviceType
                    && device.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return device;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One phone book entry. <see cref="PhoneNumber"/> is the dial target: the host name or
    /// address of the remote access server.
    /// </summary>
    public sealed class RasEntry
    {
        internal RasEntry(string name)
        {
            Name = name;
            Id = Guid.NewGuid();
        }

        public string Name { get; private set; }

        /// <summary>Identifies the entry; kept in the phone book file, so it survives reopening.</summary>
        public Guid Id { get; internal set; }

        internal string PhoneNumber { get; set; }

        internal RasDevice Device { get; set; }

        internal RasVpnStrategy VpnStrategy { get; set; }

        public RasEntryOptions Options { get; set; }

        public RasFramingProtocol FramingProtocol { get; set; }

        public RasNetworkProtocols NetworkProtocols { get; set; }

        public RasEncryptionType EncryptionType { get; set; }

        public RasEntryType EntryType { get; set; }

        public int RedialCount { get; set; }

        /// <summary>
        /// A new VPN entry (not yet in any phone book) that dials <paramref name="phoneNumber"/>
        /// through <paramref name="device"/>.
        /// </summary>
        public static RasEntry CreateVpnEntry(string name, string phoneNumber, RasVpnStrategy strategy, RasDevice device)
        {
            RasPhoneBook.CheckEntryName(name);
            if (string.IsNullOrEmpty(phoneNumber))
            {
                throw new ArgumentException("The phone number (dial target) is empty.", "phoneNumber");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            RasEntry entry = new RasEntry(name);
            entry.PhoneNumber = phoneNumber;
            entry.VpnStrategy = strategy;
            entry.Device = device;
            entry.EntryType = RasEntryType.Vpn;
            entry.FramingProtocol = RasFramingProtocol.Ppp;
            entry.NetworkProtocols = RasNetworkProtocols.IP;
            return entry;
        }
    }
}
