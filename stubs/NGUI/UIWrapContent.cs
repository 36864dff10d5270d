// Stand-in for NGUI's UIWrapContent: keeps a fixed set of children in a line itemSize apart and, as the scroll view
// moves, moves the ones that leave one end to the other end and lets onInitializeItem fill them anew.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool cullContent = true;
	public OnInitializeItem onInitializeItem;

	UIScrollView mScroll;

	bool horizontal { get { return mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal; } }

	protected void Start()
	{
		mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		ResetChildPositions();
	}

	/// <summary>
	/// The stub wraps the children every frame from Update, while NGUI's UIWrapContent wraps them
	/// from the panel's onClipMove callback.
	/// </summary>
	protected void Update() { WrapContent(); }

	public void ResetChildPositions()
	{
		if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		// The stub lays out children in transform order and has no minIndex or maxIndex bounds,
		// unlike NGUI.
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	void WrapContent()
	{
		if (mScroll == null || mScroll.panel == null || itemSize <= 0) return;
		int count = transform.childCount;
		float extents = itemSize * count * 0.5f;
		Vector4 clip = mScroll.panel.finalClipRegion;
		Vector3 origin = NGUIMath.ToSpace(transform, Vector3.zero, mScroll.panel.cachedTransform);
		float center = horizontal ? clip.x - origin.x : clip.y - origin.y;
		float view = (horizontal ? clip.z : clip.w) * 0.5f + itemSize;
		for (int i = 0; i < count; ++i)
		{
			Transform t = transform.GetChild(i);
			Vector3 pos = t.localPosition;
			float d = (horizontal ? pos.x : pos.y) - center;
			float shift = d < -extents ? extents * 2f : d > extents ? -extents * 2f : 0f;
			if (shift != 0f)
			{
				if (horizontal) pos.x += shift; else pos.y += shift;
				t.localPosition = pos;
				d += shift;
				UpdateItem(t, i);
			}
			if (cullContent && t.gameObject.activeSelf != (Mathf.Abs(d) <= view)) t.gameObject.SetActive(Mathf.Abs(d) <= view);
		}
	}

	void UpdateItem(Transform t, int index)
	{
		if (onInitializeItem == null) return;
		Vector3 pos = t.localPosition;
		onInitializeItem(t.gameObject, index, Mathf.RoundToInt((horizontal ? pos.x : pos.y) / itemSize));
	}
}
