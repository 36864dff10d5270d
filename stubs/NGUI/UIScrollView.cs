// Stand-in for NGUI's UIScrollView, UIDragScrollView and SpringPanel: a scroll view moves its content by moving its
// transform while its panel's clip offset moves the other way; the content bounds come from the widgets under it.
// Drags arrive as OnPress/OnDrag messages on a UIDragScrollView; SpringPanel moves a panel to a target over frames.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public float momentumAmount = 35f;
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragFinished;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;

	bool mPressed, mDragging;

	public UIPanel panel { get { Cache(); return mPanel; } }
	public bool isDragging { get { return mPressed && mDragging; } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical; } }

	// Bounds of the widgets under the scroll view, in its own space.
	public virtual Bounds bounds
	{
		get
		{
			Cache();
			mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
			return mBounds;
		}
	}

	void Cache()
	{
		if (mTrans == null) mTrans = transform;
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
	}

	protected void Awake() { Cache(); }

	protected virtual void Start() { Cache(); }

	public void MoveRelative(Vector3 relative)
	{
		Cache();
		mTrans.localPosition += relative;
		if (mPanel == null) return;
		Vector2 co = mPanel.clipOffset;
		mPanel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
	}

	// Puts the content's edge named by contentPivot on the same edge of the visible area.
	public void ResetPosition()
	{
		Cache();
		if (mPanel == null) return;
		Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
		Bounds b = bounds;
		Vector4 clip = mPanel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = clip.x - Mathf.Lerp(b.min.x + hx, b.max.x - hx, po.x);
		if (canMoveVertically) move.y = clip.y - Mathf.Lerp(b.max.y - hy, b.min.y + hy, 1f - po.y);
		MoveRelative(move);
	}

	// Moves the content back inside the visible area (content smaller than the area goes to its top or left edge).
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Cache();
		if (mPanel == null) return false;
		Bounds b = bounds;
		Vector4 c = mPanel.finalClipRegion;
		Vector3 off = Vector3.zero;
		if (horizontal) off.x = Constrain(b.min.x, b.max.x, c.x - c.z * 0.5f, c.x + c.z * 0.5f, false);
		if (vertical) off.y = Constrain(b.min.y, b.max.y, c.y - c.w * 0.5f, c.y + c.w * 0.5f, true);
		if (Mathf.Abs(off.x) < 0.001f && Mathf.Abs(off.y) < 0.001f) return false;
		if (instant) MoveRelative(off);
		else SpringPanel.Begin(gameObject, mTrans.localPosition + off, 13f);
		return true;
	}

	static float Constrain(float min, float max, float cmin, float cmax, bool alignMax)
	{
		if (max - min <= cmax - cmin) return alignMax ? cmax - max : cmin - min;
		if (min > cmin) return cmin - min;
		if (max < cmax) return cmax - max;
		return 0f;
	}

	internal void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) return;
		bool dragged = mDragging;
		mDragging = false;
		RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
		if (dragged && onDragFinished != null) onDragFinished();
	}

	internal void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		mDragging = true;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	public Action<bool> _on_press_cb;

	protected void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	protected void OnPress(bool pressed)
	{
		if (_on_press_cb != null) _on_press_cb(pressed);
		if (enabled && scrollView != null) scrollView.Press(pressed);
	}

	protected void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) scrollView.Drag(delta);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		bool done = Vector3.Distance(after, target) < 0.01f;
		if (done) after = target;
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			p.clipOffset = new Vector2(co.x - (after.x - before.x), co.y - (after.y - before.y));
		}
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
