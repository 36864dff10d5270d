namespace qc
{
	/// <summary>
	/// Marks the namespace imported by fcUI_Item and fcUI_ItemIcon; nothing is used from it.
	/// </summary>
	internal static class qcNamespace
	{
	}
}
