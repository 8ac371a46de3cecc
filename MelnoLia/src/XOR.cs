using System;
using System.Text;

/// <summary>
/// The data encoding of the config file and of stored values: every byte of the UTF-8 text is
/// XOR-ed with the key's bytes in turn, and the result is kept as Base64 so it stays one line of
/// text. Decode undoes Encode.
/// </summary>
public static class XOR
{
    private static byte[] Apply(byte[] data, string key)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key);
        for (int i = 0; i < data.Length; i++)
            data[i] ^= keyBytes[i % keyBytes.Length];
        return data;
    }

    public static string Encode(string strText, string strKey)
    {
        return Convert.ToBase64String(Apply(Encoding.UTF8.GetBytes(strText), strKey));
    }

    public static string Decode(string strText, string strKey)
    {
        return Encoding.UTF8.GetString(Apply(Convert.FromBase64String(strText.Trim()), strKey));
    }

    /// <summary>
    /// 24 hex digits: the number repeated over 12 bytes, XOR-ed with the key.
    /// </summary>
    public static string EncodeNumber(string strNumber, string strKey)
    {
        byte[] number = Encoding.UTF8.GetBytes(strNumber);
        byte[] data = new byte[12];
        for (int i = 0; i < data.Length; i++)
            data[i] = number[i % number.Length];
        return BitConverter.ToString(Apply(data, strKey)).Replace("-", "");
    }
}
