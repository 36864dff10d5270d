namespace fcPacket
{
	/// <summary>
	/// Marks the namespace of the socket-protocol types imported by fcLoginInfo and fcFriendBattleInfo; those types are global.
	/// </summary>
	internal static class fcPacketNamespace
	{
	}
}
