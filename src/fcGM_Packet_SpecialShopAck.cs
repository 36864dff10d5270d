/*
 * Reads a special shop key. Update requests the purchase list and passes the key, with true, to
 * fcShopInfo's recommended product check.
 */
using UnityEngine;

public class fcGM_Packet_SpecialShopAck : fcGameMessage {
	
	int _special_shop_Key = 0;
	
	public fcGM_Packet_SpecialShopAck() { }
	
	public override void SetData(byte[] pData) {

		fcPacket_SpecialShopAck rPacket = new fcPacket_SpecialShopAck();
		rPacket.ByteToPacket( pData );
		
		_special_shop_Key = rPacket.shop_key;
		
	}
	public override void Update() {
		
		fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
			
		fcShopInfo.Instance.ExistRecommendProduct(_special_shop_Key,true);
	}
}
