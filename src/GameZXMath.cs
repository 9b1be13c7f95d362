/*
 * Writes integers into byte arrays least significant byte first, formats those bytes as an address
 * and left-pads strings. Each writer returns false without writing when the array is shorter than
 * the value's width. That check ignores dataIndex, so callers must keep dataIndex plus the width
 * within the array.
 */
using System;

public class GameZXMath
{
    /// <summary>
    /// Writes 0x1234 as 0x34 then 0x12.
    /// </summary>
    public static bool Ushort16ToBytes(ushort value, byte[] data, int dataIndex)
    {
        int len = 2;
        if (data.Length < len) return false;
        for (int i = 0; i < len; i++)
            data[dataIndex++] = (byte)(((value) >> (i * 8)) & 0xff);
        return true;
    }
    public static bool Ushort16ToBytes(ushort value, byte[] data)
    {
        return Ushort16ToBytes(value, data, 0);
    }

    /// <summary>
    /// A negative value is sign-extended by the shift but masked to one byte, so -2 writes 0xFE,
    /// 0xFF.
    /// </summary>
    public static bool Short16ToBytes(Int16 value, byte[] data, int dataIndex)
    {
        int len = 2;
        if (data.Length < len) return false;
        for (int i = 0; i < len; i++)
            data[dataIndex++] = (byte)(((value) >> (i * 8)) & 0xff);
        return true;
    }
    public static bool Short16ToBytes(Int16 value, byte[] data)
    {
        return Short16ToBytes(value, data, 0);
    }

    public static bool Int32ToBytes(int value, byte[] data, int dataIndex)
    {
        int len = 4;
        if (data.Length < len) return false;
        for (int i = 0; i < len; i++)
            data[dataIndex++] = (byte)(((value) >> (i * 8)) & 0xff);
        return true;
    }
    public static bool Int32ToBytes(int value, byte[] data)
    {
        return Int32ToBytes(value, data, 0);
    }

    public static bool LongToBytes(long value, byte[] data, int dataIndex)
    {
        int len = 8;
        if (data.Length < len) return false;
        for (int i = 0; i < len; i++)
            data[dataIndex++] = (byte)(((value) >> (i * 8)) & 0xff);
        return true;
    }
    public static bool LongToBytes(long value, byte[] data)
    {
        return LongToBytes(value, data, 0);
    }

    public static string IP2String(int ip)
    {
        string str;
        byte[] ipdata = new byte[4];
        Int32ToBytes(ip, ipdata);
        str = ipdata[0].ToString();

        for (int i = 1; i < ipdata.Length; i++)
        {
            str += "." + ipdata[i].ToString();
        }
        return str;
    }

    /// <summary>
    /// Left-pads str by repeating fill once per missing character, so ("7", 3, "0") gives "007". A
    /// string already Maxlen long or longer is returned unchanged, and a two-character fill adds
    /// two characters per missing one.
    /// </summary>
    public static string FillString(string str, int Maxlen, string fill)
    {
        string addstr = string.Empty;
        int curlen = str.Length;
        for (int i = 0; i < (Maxlen - curlen); i++)
        {
            addstr += fill;
        }
        return addstr + str;
    }
}
