using System;
using System.Text;

/// <summary>
/// Writes and reads values in BitConverter's native byte order, so a stream only round-trips
/// between hosts of the same endianness. Each Deserialize must be called in the same order and with
/// the same types as the Serialize calls that built the stream.
/// </summary>
public class fcSerializedObject
{

    public fcSerializedObject() { }

    /// <summary>
    /// bool Serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">bool</param>
    public void Serialize(fcByteStream buffer, bool obj)
    {
        // GetBytes(bool) returns one byte, 1 for true and 0 for false, so each bool takes exactly
        // one byte in the stream.
        buffer.Write(BitConverter.GetBytes(obj), sizeof(byte));
    }

    /// <summary>
    /// bool배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">bool 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, bool[] obj, int array_count = -1)
    {
        // A count of zero writes nothing and returns early, so obj may be null in that case.
        if (array_count == 0)
            return;

        // Any negative count means the whole array. A positive count larger than obj.Length throws
        // IndexOutOfRangeException partway through, after some elements have already been written.
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(byte));
    }

    /// <summary>
    /// C# char serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">char</param>
    public void Serialize(fcByteStream buffer, char obj)
    {
        // A char is written as two bytes of its UTF-16 code unit, not as an encoded text byte.
        buffer.Write(BitConverter.GetBytes(obj), sizeof(char));
    }

    /// <summary>
    /// char배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">char 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, char[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(char));
    }

    /// <summary>
    /// C# Byte serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">byte</param>
    public void Serialize(fcByteStream buffer, byte obj)
    {
        // The byte is widened to short so GetBytes returns two bytes. Only the first sizeof(byte)
        // is written, which holds the value only when the host is little-endian.
        buffer.Write(BitConverter.GetBytes((short)obj), sizeof(byte));
    }

    /// <summary>
    /// Byte배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">byte 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, byte[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes((short)obj[i]), sizeof(byte));
    }

    /// <summary>
    /// C# UShort serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ushort</param>
    public void Serialize(fcByteStream buffer, ushort obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(ushort));
    }

    /// <summary>
    /// UShort배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ushort 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, ushort[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(ushort));
    }

    /// <summary>
    /// C# short serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">short</param>
    public void Serialize(fcByteStream buffer, short obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(short));
    }

    /// <summary>
    /// short배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">short 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, short[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(short));
    }

    /// <summary>
    /// C# UInt serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">uint</param>
    public void Serialize(fcByteStream buffer, uint obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(uint));
    }

    /// <summary>
    /// uint배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">uint 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, uint[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(uint));
    }

    /// <summary>
    /// C# int serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">int</param>
    public void Serialize(fcByteStream buffer, int obj)
    {
        // Each int costs 4 bytes. For example, an int[3] written with the default count adds 12
        // bytes.
        buffer.Write(BitConverter.GetBytes(obj), sizeof(int));
    }

    /// <summary>
    /// int배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">int 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, int[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(int));
    }

    /// <summary>
    /// C# ulong serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ulong</param>
    public void Serialize(fcByteStream buffer, ulong obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(ulong));
    }

    /// <summary>
    /// ulong배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ulong 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, ulong[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(ulong));
    }

    /// <summary>
    /// C# long serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">long</param>
    public void Serialize(fcByteStream buffer, long obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(long));
    }

    /// <summary>
    /// long배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">long 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, long[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(ulong));
    }

    /// <summary>
    /// C# float serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">float</param>
    public void Serialize(fcByteStream buffer, float obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(float));
    }

    /// <summary>
    /// float배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">float 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, float[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(float));
    }

    /// <summary>
    /// C# double serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">double</param>
    public void Serialize(fcByteStream buffer, double obj)
    {
        buffer.Write(BitConverter.GetBytes(obj), sizeof(double));
    }

    /// <summary>
    /// double배열 직렬화 serializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">double 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public void Serialize(fcByteStream buffer, double[] obj, int array_count = -1)
    {
        if (array_count == 0)
            return;

        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            buffer.Write(System.BitConverter.GetBytes(obj[i]), sizeof(double));
    }

    /// <summary>
    /// bool Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">bool</param>
    public bool Deserialize(fcByteStream buffer, bool obj)
    {
        // The obj parameter is unused and only selects the overload. Callers pass a dummy value of
        // the wanted type.
        return BitConverter.ToBoolean(buffer.Read(sizeof(byte)), 0);
    }

    /// <summary>
    /// bool배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">bool 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public bool[] Deserialize(fcByteStream buffer, bool[] obj, int array_count = -1)
    {
        // Fills and returns the caller's array rather than allocating one, so obj must already
        // have at least array_count elements. A count of zero reads nothing.
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = BitConverter.ToBoolean(buffer.Read(sizeof(byte)), 0);

        return obj;
    }

    /// <summary>
    /// C# char Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">char</param>
    public char Deserialize(fcByteStream buffer, char obj)
    {
        return BitConverter.ToChar(buffer.Read(sizeof(char)), 0);
    }

    /// <summary>
    /// char배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">char 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public char[] Deserialize(fcByteStream buffer, char[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToChar(buffer.Read(sizeof(char)), 0);

        return obj;
    }

    /// <summary>
    /// C# byte Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">byte</param>
    public byte Deserialize(fcByteStream buffer, byte obj)
    {
        // Reads one byte and takes index 0, which matches the single byte that Serialize(byte)
        // writes.
        return buffer.Read(sizeof(byte))[0];
    }

    /// <summary>
    /// byte배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">byte 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public byte[] Deserialize(fcByteStream buffer, byte[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = buffer.Read(sizeof(byte))[0];

        return obj;
    }

    /// <summary>
    /// C# UShort Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ushort</param>
    public ushort Deserialize(fcByteStream buffer, ushort obj)
    {
        return BitConverter.ToUInt16(buffer.Read(sizeof(ushort)), 0);
    }

    /// <summary>
    /// ushort배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ushort 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public ushort[] Deserialize(fcByteStream buffer, ushort[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToUInt16(buffer.Read(sizeof(ushort)), 0);

        return obj;
    }

    /// <summary>
    /// C# short Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">short</param>
    public short Deserialize(fcByteStream buffer, short obj)
    {
        return BitConverter.ToInt16(buffer.Read(sizeof(short)), 0);
    }

    /// <summary>
    /// short배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">short 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public short[] Deserialize(fcByteStream buffer, short[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToInt16(buffer.Read(sizeof(short)), 0);

        return obj;
    }

    /// <summary>
    /// C# UInt Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">uint</param>
    public uint Deserialize(fcByteStream buffer, uint obj)
    {
        return BitConverter.ToUInt32(buffer.Read(sizeof(uint)), 0);
    }

    /// <summary>
    /// uint배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">uint 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public uint[] Deserialize(fcByteStream buffer, uint[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToUInt32(buffer.Read(sizeof(uint)), 0);

        return obj;
    }

    /// <summary>
    /// C# int Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">int</param>
    public int Deserialize(fcByteStream buffer, int obj)
    {
        return BitConverter.ToInt32(buffer.Read(sizeof(int)), 0);
    }

    /// <summary>
    /// int배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">int 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public int[] Deserialize(fcByteStream buffer, int[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToInt32(buffer.Read(sizeof(int)), 0);

        return obj;
    }

    /// <summary>
    /// C# ulong Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ulong</param>
    public ulong Deserialize(fcByteStream buffer, ulong obj)
    {
        return BitConverter.ToUInt64(buffer.Read(sizeof(ulong)), 0);
    }

    /// <summary>
    /// ulong배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">ulong 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public ulong[] Deserialize(fcByteStream buffer, ulong[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToUInt64(buffer.Read(sizeof(ulong)), 0);

        return obj;
    }

    /// <summary>
    /// C# long Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">long</param>
    public long Deserialize(fcByteStream buffer, long obj)
    {
        return BitConverter.ToInt64(buffer.Read(sizeof(long)), 0);
    }

    /// <summary>
    /// long배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">long 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public long[] Deserialize(fcByteStream buffer, long[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToInt64(buffer.Read(sizeof(long)), 0);
        return obj;
    }

    /// <summary>
    /// C# float Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">float</param>
    public float Deserialize(fcByteStream buffer, float obj)
    {
        return BitConverter.ToSingle(buffer.Read(sizeof(float)), 0);
    }

    /// <summary>
    /// float배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">float 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public float[] Deserialize(fcByteStream buffer, float[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToSingle(buffer.Read(sizeof(float)), 0);

        return obj;
    }

    /// <summary>
    /// C# double Deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">double</param>
    public double Deserialize(fcByteStream buffer, double obj)
    {
        return BitConverter.ToDouble(buffer.Read(sizeof(double)), 0);
    }

    /// <summary>
    /// double배열 역직렬화 deserializer
    /// </summary>
    /// <param name="buffer">byteStream</param>
    /// <param name="obj">double 배열</param>
    /// <param name="array_count">-1은 배열의 전체길이</param>
    public double[] Deserialize(fcByteStream buffer, double[] obj, int array_count = -1)
    {
        if (array_count < 0)
            array_count = obj.Length;

        for (int i = 0; i < array_count; ++i)
            obj[i] = System.BitConverter.ToDouble(buffer.Read(sizeof(double)), 0);

        return obj;
    }
}
