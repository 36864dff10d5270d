/*
 * Holds the header that every packet carries: body_size, type and encrypted, serialized in that
 * fixed order. PacketToByte writes the header first and then lets a subclass append its body
 * through _PacketToByte. ByteToPacket passes raw bytes to the subclass's _ByteToPacket.
 */
using UnityEngine;

public class fcPacketBase : fcSerializedObject
{
	public ushort	body_size;
	public ushort	type;
	public byte		encrypted;

	public fcPacketBase()
	{
	}

	public void Serialize(fcByteStream buff)
	{
		Serialize(buff, this.body_size);
		Serialize(buff, this.type);
		Serialize(buff, this.encrypted);
	}

	public void Deserialize(fcByteStream buff)
	{
		// The field's own type selects the matching Deserialize overload, and the result is
		// assigned back to the field.
		this.body_size	= Deserialize(buff, this.body_size);
		this.type		= Deserialize(buff, this.type);
		this.encrypted	= Deserialize(buff, this.encrypted);
	}

	public void Deserialize(byte[] data)
	{
		fcByteStream buff	= new fcByteStream(data);
		this.body_size		= Deserialize(buff, this.body_size);
		this.type			= Deserialize(buff, this.type);
		this.encrypted		= Deserialize(buff, this.encrypted);
	}

	/// <summary>
	/// One buffer is shared by every packet instance and reset at the start of each PacketToByte
	/// call. The returned array comes from List.ToArray, so it is a separate copy that later calls
	/// do not change.
	/// </summary>
	static protected fcByteStream _stream = new fcByteStream();

	protected virtual void _PacketToByte(fcByteStream stream) {}

	public byte[] PacketToByte()
	{
		_stream.Reset();

		Serialize(_stream);

		_PacketToByte(_stream);

		return _stream.p_data;
	}

	protected virtual int _ByteToPacket(byte[] data) { return 0; }

	public void ByteToPacket(byte[] data)
	{
		// The unread-byte count returned by _ByteToPacket is not used here.
		_ByteToPacket(data);
	}
}
