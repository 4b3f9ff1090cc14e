using System;
using System.Text;

/// <summary>
/// Reversible encoding of the save string: XOR with a key, then Base64. Text that does not decode
/// throws, which SaveManager.ReadSaveFile turns into no save.
/// </summary>
public static class EncryptionScript
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("BJsRunnerSaveKey");

    public static string SimpleEncrypt(string iText)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(iText)));
    }

    public static string SimpleDecrypt(string iText)
    {
        return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(iText)));
    }

    private static byte[] Xor(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] ^= key[i % key.Length];
        return data;
    }
}
