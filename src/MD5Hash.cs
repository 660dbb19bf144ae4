/*
 * Computes MD5 digests of strings, byte arrays or streams as hex text, and checks a value against
 * an expected hash by comparing that text.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
 
public static class MD5Hash
{
    public static string Get(string input)
    {
        // The string is turned into bytes with the platform's default encoding, so the digest of
        // non-ASCII text depends on that encoding.
        return Get(Encoding.Default.GetBytes(input));
    }
 
    public static string Get(byte[] input)
    {
        MD5 md5 = MD5.Create();                                              
        byte[] h = md5.ComputeHash(input);
 
        StringBuilder sb = new StringBuilder();
        foreach (byte b in h)
        {
            // "x2" writes each byte as two lowercase hex digits, so the 16-byte digest becomes 32
            // characters; byte 0x0A becomes "0a".
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
 
    public static string Get(Stream stream)
    {
        MD5 md5 = MD5.Create();                                              
        // Hashes from the stream's current position to its end.
        byte[] h = md5.ComputeHash(stream);
 
        StringBuilder sb = new StringBuilder();
        foreach (byte b in h)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
   
    public static bool Verify(string input, string hash)
    {
        string h = Get(input);
        // The comparison ignores case, so an expected hash in uppercase hex still matches the
        // lowercase text from Get.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        return 0 == comparer.Compare(h, hash);
    }
   
    public static bool Verify(byte[] input, string hash)
    {
        string h = Get(input);
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        return 0 == comparer.Compare(h, hash);
    }
 
    public static bool Verify(Stream input, string hash)
    {
        string h = Get(input);
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        return 0 == comparer.Compare(h, hash);
    }
}
