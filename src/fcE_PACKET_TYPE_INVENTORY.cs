// 인벤토리 패킷 번호 (17001~, 17005 는 fcPacket_SpecialShopAck)
public enum fcE_PACKET_TYPE_INVENTORY
{
	GOLD_ACK = 17001,
	EXP_ACK,
	ITEM_LIST_ACK,
	QUEST_LIST_ACK,
}
