// Stand-in for NGUI's UIDragDropItem and UIDragDropContainer: an item that, dragged, switches off its button,
// collider and drag-scroll while it moves and, released, goes under the container it was dropped on (its
// reparentTarget, or itself) or back under its former parent.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's item, which follows the touch while dragged, this one keeps its place until it is
/// released.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None }

	public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

	public Restriction restriction = Restriction.None;
	public bool interactable = true;

	protected UIButton mButton;
	protected Collider mCollider;
	protected UIDragScrollView mDragScrollView;
	protected UICamera.MouseOrTouch mTouch;

	Transform mParent;

	protected virtual void Awake() { Cache(); }

	protected virtual void Start() { Cache(); }

	void Cache()
	{
		mButton = GetComponent<UIButton>();
		mCollider = GetComponent<Collider>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnDragStart()
	{
		if (!interactable || !enabled) return;
		mTouch = UICamera.currentTouch;
		StartDragging();
	}

	public virtual void StartDragging()
	{
		if (!interactable) return;
		OnDragDropStart();
	}

	protected virtual void OnDragDropStart()
	{
		if (!draggedItems.Contains(this)) draggedItems.Add(this);
		mParent = transform.parent;
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		if (mCollider != null) mCollider.enabled = false;
	}

	protected virtual void OnDragEnd()
	{
		if (!interactable || !enabled || UICamera.currentTouch != mTouch) return;
		// NGUI passes the hovered object here; passing null means a drag ended this way never
		// lands in a container.
		OnDragDropRelease(null);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mButton != null) mButton.isEnabled = true;
		if (mCollider != null) mCollider.enabled = true;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		Transform parent = container == null ? mParent : container.reparentTarget != null ? container.reparentTarget : container.transform;
		if (parent != null) transform.SetParent(parent);
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
		draggedItems.Remove(this);
	}
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
