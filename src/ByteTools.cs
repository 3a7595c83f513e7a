/*
 * Converts between int values and 4-byte arrays in two byte orders. int2Byte and byte2Int put the
 * least significant byte first, while IntToBytes and BytesToInt put the most significant byte
 * first, so bytes must be decoded with the matching pair.
 */
using System;

public class ByteTools
{
    public ByteTools()
    {

    }
    public static byte[] int2Byte(int intValue)
    {
        byte[] b = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            b[i] = (byte)(intValue >> (8 * i) & 0xFF);
        }
        return b;
    }

    /// <summary>
    /// Fills only the low four bytes. With len 2 and 258 the result is {2, 1}, and any bytes past
    /// index 3 stay 0.
    /// </summary>
    public static byte[] int2Byte( int iSource, int len)
    {
        byte[] b = new byte[len];
        for (int i = 0; i < 4 && i < len; i++)
        {
            b[i] = (byte)(iSource >> 8 * i & 0xFF);
        }
        return b;
    }

    public static int byte2Int(byte[] b)
    {
        int intValue = 0;
        for (int i = 0; i < 4; i++)
        {
            byte b1 = b[i];
            intValue += (b1 & 0xFF) << (8 * i);
        }
        return intValue;
    }

	/// <summary>
	/// Reads data[offset] to data[offset + 3] as big-endian, so {0, 0, 1, 2} yields 258.
	/// </summary>
	public static int BytesToInt(byte[] data, int offset)
	{
		int value = 0;
		for (int i = offset; i < (offset + 4); i++)
		{
			value <<= 8;
			value |= data[i] & 0xFF;
		}
		return value;
	}

    public static byte[] IntToBytes(int num)
    {
        byte[] bytes = new byte[4];
        for (int i = 0; i < 4; i++)
        {
             bytes[i] = (byte)(num >> (24 - i * 8));
        }
        return bytes;
    }
    private int getPackageLength(byte[] bytes)
    {
        byte[] len = new byte[4];
        Array.Copy(bytes, 0, len, 0, 4);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(len);
        }
        return ByteTools.byte2Int(len);
    }
}
