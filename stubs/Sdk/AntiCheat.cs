// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes namespace: imported by
// src/fcWebPacket_Auth.cs with no type used from it, so the namespace only.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class ObscuredTypesNamespace { }
}
