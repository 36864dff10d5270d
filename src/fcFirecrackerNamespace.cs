namespace fcFirecracker
{
	/// <summary>
	/// Marks the namespace the web-packet request files import; the types they use from it are global.
	/// </summary>
	internal static class fcFirecrackerNamespace
	{
	}
}
