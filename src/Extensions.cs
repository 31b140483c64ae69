/*
 * Converts between strings and byte arrays by copying raw UTF-16 code units, two bytes per char,
 * with no encoding step. GetString's integer division drops a trailing odd byte.
 */
using System;
using System.IO.Compression;

public static class Extensions
{
    public static byte[] GetBytes(this string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public static string GetString(this byte[] bytes)
    {
        char[] chars = new char[bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(bytes, 0, chars, 0, chars.Length * sizeof(char));
        return new string(chars);
    }
}
