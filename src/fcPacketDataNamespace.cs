namespace fcPacket.Data
{
	/// <summary>
	/// Marks the namespace of the packet payload types imported by the *Info files; those types are global.
	/// </summary>
	internal static class fcPacketDataNamespace
	{
	}
}
