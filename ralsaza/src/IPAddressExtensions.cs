using System.Net;

public static class IPAddressExtensions
{
    /// <summary>
    /// True where both IPv4 addresses fall in the same subnet of the mask.
    /// </summary>
    public static bool IsInSameSubnet(IPAddress address2, IPAddress address, IPAddress subnetMask)
    {
        byte[] bytes1 = address.GetAddressBytes();
        byte[] bytes2 = address2.GetAddressBytes();
        byte[] maskBytes = subnetMask.GetAddressBytes();
        if (bytes1.Length != bytes2.Length || bytes1.Length != maskBytes.Length)
            return false;
        for (int i = 0; i < bytes1.Length; i++)
        {
            if ((bytes1[i] & maskBytes[i]) != (bytes2[i] & maskBytes[i]))
                return false;
        }
        return true;
    }
}
