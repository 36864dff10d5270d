namespace Manager
{
	/// <summary>
	/// Marks the namespace imported by fcMsgBox; nothing is used from it.
	/// </summary>
	internal static class ManagerNamespace
	{
	}
}
