using UnityEngine;

/// <summary>
/// Finds a descendant by name, depth first; null when there is none.
/// </summary>
public static class fcGameObject
{
	public static GameObject FindChild(GameObject parent, string name)
	{
		return FindChild(parent, name, true);
	}

	/// <summary>
	/// include_inactive false skips inactive objects and everything below them.
	/// </summary>
	public static T FindComponent<T>(GameObject parent, string name, bool include_inactive = true) where T : Component
	{
		GameObject child = FindChild(parent, name, include_inactive);
		if (child == null)
			return null;
		return child.GetComponent<T>();
	}

	private static GameObject FindChild(GameObject parent, string name, bool include_inactive)
	{
		if (parent == null)
			return null;

		Transform parent_tr = parent.transform;
		for (int index = 0; index < parent_tr.childCount; index++)
		{
			GameObject child = parent_tr.GetChild(index).gameObject;
			if (include_inactive == false && child.activeSelf == false)
				continue;

			if (child.name == name)
				return child;

			GameObject found = FindChild(child, name, include_inactive);
			if (found != null)
				return found;
		}
		return null;
	}
}
