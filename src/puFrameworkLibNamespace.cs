namespace puFramework.Lib
{
	/// <summary>
	/// Marks the namespace imported by fcUIScene_BattleWait; nothing is used from it.
	/// </summary>
	internal static class puFrameworkLibNamespace
	{
	}
}
