using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll view holding one grid item per data row. Items are copies of the template (the
/// serialized one, else the first grid item found under the view), made under the child UIGrid or
/// UITable as needed and hidden, not destroyed, when the list shrinks. Positions are kept in the
/// view's local space, measured from where the view stood on first use.
/// </summary>
public class fcUISimpleScrollView : UIScrollView
{
	[SerializeField]
	private fcUISimpleBaseGridItem _origin_grid_item = null;

	private bool _is_init = false;
	private Vector3 _start_pos = Vector3.zero;
	private UIGrid _grid = null;
	private UITable _table = null;
	private bool _use_base_bounds = true;

	private List<fcUISimpleBaseGridItem> _grid_item_list = new List<fcUISimpleBaseGridItem>();
	private int _show_count = 0;

	/// <summary>
	/// After UnuseBaseBounds the bounds are those of the shown items instead of NGUI's widget
	/// bounds.
	/// </summary>
	public override Bounds bounds
	{
		get
		{
			if (_use_base_bounds)
				return base.bounds;
			return GetItemBounds();
		}
	}

	public void UnuseBaseBounds()
	{
		_use_base_bounds = false;
	}

	/// <summary>
	/// Shows one item per row through its Show (SetData, then RenderUI at once with is_power_show,
	/// else on its next update). The view goes back to its start unless is_keep_pos.
	/// </summary>
	public void SetData<T>(List<T> data_list, bool is_power_show = false, bool is_keep_pos = false)
	{
		Init();

		int count = data_list == null ? 0 : data_list.Count;
		while (_origin_grid_item != null && _grid_item_list.Count < count)
			CreateGridItem();

		_show_count = Mathf.Min(count, _grid_item_list.Count);
		for (int index = 0; index < _grid_item_list.Count; index++)
		{
			if (index < _show_count)
				_grid_item_list[index].Show(null, data_list[index], is_power_show);
			else
				_grid_item_list[index].gameObject.SetActive(false);
		}

		if (_grid != null)
			_grid.Reposition();
		else if (_table != null)
			_table.Reposition();

		if (is_keep_pos == false)
			MovePanel(_start_pos, false);
	}

	public void ClearData()
	{
		SetData<object>(null);
	}

	public void RenderUI_GridItems()
	{
		for (int index = 0; index < _show_count; index++)
			_grid_item_list[index].RenderUI();
	}

	public int GetGridItemCount()
	{
		return _show_count;
	}

	/// <summary>
	/// Scrolls so the item of that row comes where the first row starts, as far as the list
	/// allows. An index outside the list is ignored.
	/// </summary>
	public void MovePanelByIndex(int index, bool is_spring)
	{
		Init();
		if (index < 0 || index >= _show_count)
			return;

		Vector3 offset = GetLocalPos(_grid_item_list[index].transform) - GetLocalPos(_grid_item_list[0].transform);
		Vector3 last_pos = GetLastPos();
		Vector3 target_pos = _start_pos;
		if (movement == Movement.Horizontal)
			target_pos.x = Mathf.Clamp(_start_pos.x - offset.x, last_pos.x, _start_pos.x);
		else
			target_pos.y = Mathf.Clamp(_start_pos.y - offset.y, _start_pos.y, last_pos.y);

		MovePanel(target_pos, is_spring);
	}

	/// <summary>
	/// Position of the view when scrolled to the end of the shown items.
	/// </summary>
	public Vector3 GetLastPos()
	{
		Init();
		Bounds item_bounds = GetItemBounds();
		Vector2 view_size = panel.GetViewSize();
		if (movement == Movement.Horizontal)
			return _start_pos + Vector3.left * Mathf.Max(0f, item_bounds.size.x - view_size.x);
		return _start_pos + Vector3.up * Mathf.Max(0f, item_bounds.size.y - view_size.y);
	}

	public bool IsLocatedLastPos()
	{
		Vector3 last_pos = GetLastPos();
		if (movement == Movement.Horizontal)
			return transform.localPosition.x <= last_pos.x + 1f;
		return transform.localPosition.y >= last_pos.y - 1f;
	}

	private void Init()
	{
		if (_is_init)
			return;
		_is_init = true;

		_start_pos = transform.localPosition;
		_grid = GetComponentInChildren<UIGrid>(true);
		_table = GetComponentInChildren<UITable>(true);

		if (_origin_grid_item == null)
		{
			_origin_grid_item = GetComponentInChildren<fcUISimpleBaseGridItem>(true);
			if (_origin_grid_item != null)
				_origin_grid_item.gameObject.SetActive(false);
		}
	}

	private void CreateGridItem()
	{
		Transform parent = transform;
		if (_grid != null)
			parent = _grid.transform;
		else if (_table != null)
			parent = _table.transform;

		fcUISimpleBaseGridItem item = Instantiate(_origin_grid_item, parent);
		item.name = _origin_grid_item.name + _grid_item_list.Count;
		item.transform.localScale = _origin_grid_item.transform.localScale;
		item.transform.localPosition = Vector3.zero;
		item.InitComponents();

		_grid_item_list.Add(item);
	}

	private void MovePanel(Vector3 target_pos, bool is_spring)
	{
		SpringPanel spring_panel = GetComponent<SpringPanel>();
		if (spring_panel != null)
			spring_panel.enabled = false;

		if (is_spring)
			SpringPanel.Begin(gameObject, target_pos, 8f);
		else
			MoveRelative(target_pos - transform.localPosition);
	}

	private Vector3 GetLocalPos(Transform target)
	{
		Vector3 pos = Vector3.zero;
		while (target != null && target != transform)
		{
			pos += target.localPosition;
			target = target.parent;
		}
		return pos;
	}

	/// <summary>
	/// Area of the shown items in the view's space, each item taken as one grid cell.
	/// </summary>
	private Bounds GetItemBounds()
	{
		Bounds item_bounds = new Bounds();
		if (_show_count == 0)
			return item_bounds;

		Vector3 half_cell = Vector3.zero;
		if (_grid != null)
			half_cell = new Vector3(_grid.cellWidth * 0.5f, _grid.cellHeight * 0.5f, 0f);

		Vector3 min = GetLocalPos(_grid_item_list[0].transform);
		Vector3 max = min;
		for (int index = 1; index < _show_count; index++)
		{
			Vector3 pos = GetLocalPos(_grid_item_list[index].transform);
			min = new Vector3(Mathf.Min(min.x, pos.x), Mathf.Min(min.y, pos.y), Mathf.Min(min.z, pos.z));
			max = new Vector3(Mathf.Max(max.x, pos.x), Mathf.Max(max.y, pos.y), Mathf.Max(max.z, pos.z));
		}
		item_bounds.SetMinMax(min - half_cell, max + half_cell);
		return item_bounds;
	}
}
