// Stand-in for NGUI's UICenterOnChild: springs the scroll view above it so that a child of this object (the one
// asked for, or the one nearest the centre) sits in the middle of the visible area.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void Start() { Recenter(); }

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null) return;
		Transform best = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = Offset(sv, t).magnitude;
			if (d < min) { min = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || sv.panel == null || target == null) return;
		Vector2 off = Offset(sv, target);
		Transform pt = sv.panel.cachedTransform;
		SpringPanel sp = SpringPanel.Begin(sv.panel.gameObject, pt.localPosition - new Vector3(off.x, off.y, 0f), 8f);
		sp.onFinished = onFinished;
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}

	// Distance of the target from the centre of the visible area, in the panel's space, on the axes it scrolls.
	static Vector2 Offset(UIScrollView sv, Transform t)
	{
		Vector3 p = NGUIMath.ToSpace(t, Vector3.zero, sv.panel.cachedTransform);
		Vector4 clip = sv.panel.finalClipRegion;
		return new Vector2(sv.canMoveHorizontally ? p.x - clip.x : 0f, sv.canMoveVertically ? p.y - clip.y : 0f);
	}
}
