// Stand-in for NGUI's UIRect and UIWidget: the base of panels and widgets. Widgets keep the state set on them
// (colour, alpha, size, depth) and draw nothing; their draw call is the plain holder of their panel.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();

	Transform mCachedTrans;

	public Transform cachedTransform { get { if (mCachedTrans == null) mCachedTrans = transform; return mCachedTrans; } }

	// Called by the kit when anchors move the rect; no anchors are resolved here, so nothing calls it.
	protected virtual void OnAnchor() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;

	public int width = 100;
	public int height = 100;
	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	// The panel above the widget; as in the kit, a widget without one gets a panel on its root object.
	public UIDrawCall drawCall
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			if (p == null) p = NGUITools.GetRoot(gameObject).AddComponent<UIPanel>();
			return p.drawCall;
		}
	}

	// Nothing is drawn, so there is no geometry to rebuild.
	public void Invalidate(bool includeChildren) { }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// x and y are the bottom-left corner in the parent's space; the widget's pivot is its centre.
	public void SetRect(float x, float y, float w, float h)
	{
		width = Mathf.RoundToInt(w);
		height = Mathf.RoundToInt(h);
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(x + w * 0.5f, y + h * 0.5f, pos.z);
	}
}
