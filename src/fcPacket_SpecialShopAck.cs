/*
 * Acknowledgement that carries one shop key. It reads the common header, then shop_key, and
 * returns how many bytes were left unread.
 */
using UnityEngine;

public class fcPacket_SpecialShopAck : fcPacketBase
{
	public int	shop_key;

	public fcPacket_SpecialShopAck()
	{
		// The packet type is fixed in the constructor, so every instance carries this header type.
		type = 17005;
	}

	protected override int _ByteToPacket(byte[] data)
	{
		fcByteStream stream = new fcByteStream(data);
		
		Deserialize(stream);
		
		shop_key = Deserialize(stream, shop_key);
		
		return stream.p_readable_size;
	}
}
