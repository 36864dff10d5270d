// Stand-in for NGUI's NGUITools and NGUIMath: helpers over the object tree (children, layers, parents, colliders,
// cameras) and the math on widget rectangles and colours.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate<GameObject>(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localEulerAngles = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	// Children leave the parent at once, so the parent counts none even before they are destroyed.
	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; --i)
		{
			Transform child = t.GetChild(i);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	// Enabled components of the type on active objects.
	public static T[] FindActive<T>() where T : Component
	{
		List<T> list = new List<T>();
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			T c = o as T;
			if (c == null || !c.gameObject.activeInHierarchy) continue;
			Behaviour b = c as Behaviour;
			if (b == null || b.enabled) list.Add(c);
		}
		return list.ToArray();
	}

	// The active camera on the given layer, else the first active camera.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera first = null;
		foreach (Camera cam in FindActive<Camera>())
		{
			if (cam.gameObject.layer == layer) return cam;
			if (first == null) first = cam;
		}
		return first;
	}

	// A box collider around the object's widgets.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		box.center = (b.min + b.max) * 0.5f;
		box.size = b.size;
		return box;
	}

	internal static List<Transform> ActiveChildren(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
		return list;
	}
}

public static class NGUIMath
{
	// 0xRRGGBBAA.
	public static Color HexToColor(uint val)
	{
		return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
	}

	// Bounds of the active widgets at and under t, in t's space (each widget a width x height rectangle around its position).
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		Bounds b = new Bounds();
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector3 a = ToSpace(w.transform, new Vector3(-w.width * 0.5f, -w.height * 0.5f, 0f), t);
			Vector3 c = ToSpace(w.transform, new Vector3(w.width * 0.5f, w.height * 0.5f, 0f), t);
			Vector3 lo = new Vector3(Mathf.Min(a.x, c.x), Mathf.Min(a.y, c.y), Mathf.Min(a.z, c.z));
			Vector3 hi = new Vector3(Mathf.Max(a.x, c.x), Mathf.Max(a.y, c.y), Mathf.Max(a.z, c.z));
			if (!any) { min = lo; max = hi; any = true; continue; }
			min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
			max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
		}
		if (any) b.SetMinMax(min, max);
		return b;
	}

	// Puts trans at target's place.
	public static void OverlayPosition(Transform trans, Transform target)
	{
		trans.position = target.position;
	}

	// A point in t's space carried up through t and its parents, stopping below space (null: world space). Rotation is ignored.
	internal static Vector3 ToSpace(Transform t, Vector3 p, Transform space)
	{
		for (; t != null && t != space; t = t.parent)
		{
			Vector3 s = t.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
		}
		return p;
	}

	// 0 at the left or bottom, 1 at the right or top.
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		float x = pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft ? 0f
			: pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight ? 1f : 0.5f;
		float y = pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight ? 0f
			: pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight ? 1f : 0.5f;
		return new Vector2(x, y);
	}
}
