namespace WebCommon
{
	/// <summary>
	/// Marks the namespace of the web types imported by fcPlayerInfo; those types are global.
	/// </summary>
	internal static class WebCommonNamespace
	{
	}
}
