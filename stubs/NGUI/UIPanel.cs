// Stand-in for NGUI's UIPanel and UIDrawCall: a panel keeps its depth, alpha, clipping region and offset, and one
// plain draw-call holder for its widgets (render queue 3000 + depth); the draw-call callbacks run after each frame's update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }

	public int renderQueue = 3000;
	public int finalRenderQueue { get { return renderQueue; } }

	// Shader values of the project's own effects, kept for the material that would draw them.
	public float burnningAmount;
	public float graySclaeAmount;
	public Vector4 cropPos;
	public Vector4 rcPos;
	public float rcDistance;
	public float rcGradientStart;
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public int depth;
	public float alpha = 1f;
	public int sortingOrder;
	public bool useSortingOrder;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
	public Vector4 baseClipRegion;
	public OnClippingMoved onClipMove;

	Vector2 mClipOffset;
	readonly UIDrawCall mDrawCall = new UIDrawCall();
	readonly List<KeyValuePair<GameObject, Action>> mDrawCallCallbacks = new List<KeyValuePair<GameObject, Action>>();

	// True once the panel has updated its draw calls.
	public bool p_is_update { get; private set; }

	internal UIDrawCall drawCall { get { mDrawCall.renderQueue = 3000 + depth; return mDrawCall; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public bool hasClipping { get { return clipping == UIDrawCall.Clipping.SoftClip; } }

	// Clipped: the clip region's size. Otherwise the screen in UI units (the root's manual height).
	public Vector2 GetViewSize()
	{
		if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root == null || Screen.height <= 0) return new Vector2(Screen.width, Screen.height);
		return new Vector2((float)root.manualHeight * Screen.width / Screen.height, root.manualHeight);
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	// Centre x, y and size z, w of the visible area in the panel's space.
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			Vector2 c = clipping != UIDrawCall.Clipping.None ? new Vector2(baseClipRegion.x, baseClipRegion.y) : Vector2.zero;
			return new Vector4(c.x + mClipOffset.x, c.y + mClipOffset.y, size.x, size.y);
		}
	}

	// Like finalClipRegion but with half sizes.
	public Vector4 drawCallClipRange
	{
		get
		{
			Vector4 r = finalClipRegion;
			return new Vector4(r.x, r.y, r.z * 0.5f, r.w * 0.5f);
		}
	}

	// Bottom-left, top-left, top-right and bottom-right corners of the visible area in world space.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
			Transform t = cachedTransform;
			return new Vector3[] {
				NGUIMath.ToSpace(t, new Vector3(x0, y0, 0f), null), NGUIMath.ToSpace(t, new Vector3(x0, y1, 0f), null),
				NGUIMath.ToSpace(t, new Vector3(x1, y1, 0f), null), NGUIMath.ToSpace(t, new Vector3(x1, y0, 0f), null) };
		}
	}

	// Registers a callback run after every draw-call update; one per object, a later one replaces it.
	public void AddDrawcallUpdateCallback(GameObject go, Action callback)
	{
		mDrawCallCallbacks.RemoveAll(p => p.Key == go);
		mDrawCallCallbacks.Add(new KeyValuePair<GameObject, Action>(go, callback));
	}

	protected void LateUpdate()
	{
		mDrawCall.renderQueue = 3000 + depth;
		p_is_update = true;
		mDrawCallCallbacks.RemoveAll(p => p.Key == null);
		foreach (KeyValuePair<GameObject, Action> p in mDrawCallCallbacks.ToArray())
			if (p.Value != null) p.Value();
	}
}
