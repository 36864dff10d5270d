/*
 * Wraps an NGUI scroll view whose items live under a child named Grid, or else Table. Awake tunes
 * scrolling, caches the grid and the optional fcUIScrollViewMove, and hooks drag end. SetPivot
 * waits a frame, repositions the grid or table, resets the view and can then jump to an item.
 * Ending a drag near either end of the scroll bar calls overridable hooks for subclasses.
 */
using UnityEngine;
using System.Collections;

public class fcUIScrollView : MonoBehaviour{
	protected UIScrollView _sv;
	private UIPanel _panel;
	protected GameObject _go_grid;
	private fcUIScrollViewMove _sv_move;

	/// <summary>
	/// Searches again when Awake left the grid null, for example when no UIPanel or UIScrollView
	/// was found.
	/// </summary>
	public GameObject p_go_grid
	{
		get{
			if( _go_grid == null ) {
				_go_grid = fcGameObject.FindChild(gameObject, "Grid");
				if( _go_grid == null ) {
					_go_grid = fcGameObject.FindChild(gameObject, "Table");
				}
			}
			return _go_grid;
		}
	}

	void Awake() {
		_panel = gameObject.GetComponent<UIPanel> ();
		if (_panel == null) {
			return;
		}

		_sv = gameObject.GetComponent<UIScrollView> ();
		if (_sv == null) {
			return;
		}

		_sv.momentumAmount = 70.0f;
		_sv.scrollWheelFactor = 5.0f;

		_go_grid = fcGameObject.FindChild(gameObject, "Grid");
		if( _go_grid == null ) {
			_go_grid = fcGameObject.FindChild(gameObject, "Table");
		}

		_sv_move = gameObject.GetComponent<fcUIScrollViewMove> ();
		if (_sv == null) {
			return;
		}

		_sv.onDragFinished = OnDragFindished;
	}

	void Start(){
	}

	public void SetPivot( UIWidget.Pivot pivot, int select_item_index = -1 ) {
		StartCoroutine(ItemPivot(pivot, select_item_index));
	}

	/// <summary>
	/// After the one-frame wait, objects destroyed by DeleteItemAll are gone before the grid lays
	/// out its children.
	/// </summary>
	IEnumerator ItemPivot(UIWidget.Pivot pivot, int select_item_index) {


		yield return null;


		_sv.contentPivot = pivot;

		if( _go_grid != null ) {
			UIGrid grid = _go_grid.GetComponent<UIGrid>();
			if( grid != null ) {
				grid.Reposition();
			}
			else {
				UITable table = _go_grid.GetComponent<UITable>();
				if( table != null ) {
					table.Reposition();
				}
			}
		}


		_sv.ResetPosition ();


		// -1 means there is no item to scroll to.
		if (select_item_index != -1 && _sv_move != null) {
			_sv_move.Move (select_item_index);
		}
	}

	/// <summary>
	/// Sets repositionNow, which the grid applies on its own later, and SetPivot then repositions
	/// again a frame later.
	/// </summary>
	public void AfterDo( UIWidget.Pivot pivot ) {
		if( p_go_grid == null ) {
			return;
		}
		

		Reposition ();
		SetPivot (pivot, -1);
	}

	void OnDragFindished() {
		UIProgressBar progressbar = _sv.verticalScrollBar;
		if (_sv.verticalScrollBar != null) {
			progressbar = _sv.verticalScrollBar;
		} else if (_sv.horizontalScrollBar != null) {
			progressbar = _sv.horizontalScrollBar; 
		}

		if (progressbar == null) {
			return;
		}
		

		// For example, 0.15 calls OnDragStartPos, 0.9 calls OnDragEndPos, and anything from 0.2 to
		// 0.8 calls neither.
		if (progressbar.value < 0.2f) {
			OnDragStartPos ();
		} else if(progressbar.value > 0.8f) {
			OnDragEndPos ();
		}
	}
	
	public int GetChildCount() {
		if( p_go_grid == null ) {
			return 0;
		}

		return p_go_grid.transform.childCount;
	}
	
	public GameObject GetChild(int index) {
		if( p_go_grid == null ) {
			return null;
		}
		
		Transform trans = p_go_grid.transform.GetChild( index );
		if(trans == null) {
			return null;
		}
		
		return trans.gameObject;
	}
	
	public T GetChild<T>(int index) where T : Component {
		GameObject go = GetChild (index);
		if (go == null) {
			return null;
		}
		return go.GetComponent<T> ();
	}
	
	public void DeleteItemAll() {
		if( p_go_grid == null ) {
			return;
		}
		
		// Destroy is deferred to the end of the frame, so childCount stays unchanged until then.
		foreach (Transform child in p_go_grid.transform) {
			Object.DestroyObject (child.gameObject);
		}
	}


	public void Move( int index ) {
		if (_sv_move != null) {
			_sv_move.Move (index);
		}
	}

	public void Reposition() {
		if( p_go_grid == null ) {
			return;
		}

		UIGrid grid = p_go_grid.GetComponent<UIGrid >();
		if( grid != null )
		{
			grid.repositionNow = true;
		}
		else {
			UITable table = _go_grid.GetComponent<UITable>();
			if( table != null ) {
				table.repositionNow = true;
			}
		}
	}

	public virtual void Init() {
	}

	protected virtual void OnDragStartPos() {
	}

	protected virtual void OnDragEndPos() {
	}

	public static GameObject cur_select_item;

}
