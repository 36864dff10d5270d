/*
 * Scroll list that creates one copy of a template grid item for each data entry, so the number of
 * items always matches the data. InitComponent must run first: it finds the panel, grid or table
 * and centering helper, and it makes the parent area draggable. SetData adds or removes copies to
 * match the list, fills and renders each one, repositions the layout, and resets the scroll only
 * when the count changed. MoveToItemPos and the CenterOn methods then scroll to an item by index,
 * using the item sizes and the drag range of the clip region.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIScrollView_NonWrap : UIScrollView
{
    fcUICenterOnChild _center;
    UIGrid _ui_grid;
    UITable _ui_table;

    [SerializeField] fcUISimpleBaseGridItem _origin_grid_item;

    List<fcUISimpleBaseGridItem> _grid_item_list = new List<fcUISimpleBaseGridItem>();
    /// <summary>
    /// Kept only to detect a change in item count and to clamp scroll targets; it is replaced only
    /// when the count differs.
    /// </summary>
    System.Collections.IList _data_list;
    int _last_show_grid_item_idx;


    public fcUICenterOnChild p_center { get { return _center; } }
    public fcUISimpleBaseGridItem p_origin_grid_item { get { return _origin_grid_item; } }

    public fcUISimpleBaseGridItem GetGridItem(int index)
    {
        return _grid_item_list[index];
    }

    public void InitComponent()
    {
        mPanel = GetComponent<UIPanel>();

        // The parent gets a widget and a collider the size of the view that forward drags to this
        // scroll view, so dragging anywhere in the visible area scrolls it.
        transform.parent.gameObject.AddComponent<UIWidget>();
        transform.parent.gameObject.AddComponent<BoxCollider>().size = mPanel.GetViewSize();
        transform.parent.gameObject.AddComponent<UIDragScrollView>().scrollView = this;

        _ui_grid = GetComponentInChildren<UIGrid>();
        _center = GetComponentInChildren<fcUICenterOnChild>();
        _ui_table = GetComponentInChildren<UITable>();
    }

    /// <summary>
    /// 목록 내 Local 좌표 이동
    /// </summary>
    public void SetLocalPos(Vector3 pos)
    {
        transform.localPosition = pos;

        // The clip offset moves opposite to the content, so the visible window stays fixed on
        // screen while the content slides under it.
        mPanel.clipOffset = -transform.localPosition;
    }

    /// <summary>
    /// 목록 데이터 설정 함수
    /// </summary>
    public void SetData<T>(List<T> data_list, bool show_last_item_center_on = false)
    {
        bool re_position = false;

        // A refresh with the same number of entries keeps the current scroll position. Only the
        // first call, or a change in count, rewinds it.
        if (_data_list == null || _data_list.Count != data_list.Count)
        {
            re_position = true;

            _data_list = data_list;
        }

        // 목록 데이터 갯수 만큼 생성
        while (_grid_item_list.Count < data_list.Count) CreateGridItem();

        // 목록 데이터가 더 적으면 생성된 그리드 제거
        while (data_list.Count < _grid_item_list.Count) DestroyGridItem();

        for (int i = 0; i < _grid_item_list.Count; i++)
        {
            _grid_item_list[i].gameObject.SetActive(true);
            _grid_item_list[i].InitComponents();
            _grid_item_list[i].SetData(null, data_list[i]);
            _grid_item_list[i].RenderUI();
        }

        if (_ui_grid != null)
        {
            // If both a grid and a table exist, only the grid is repositioned.
            _ui_grid.Reposition();
        }
        else if (_ui_table != null)
        {
            _ui_table.Reposition();
        }

        if (re_position)
        {
            ResetPosition();
        }

        if (show_last_item_center_on && _center != null)
        {
            CenterOn_LastShowItem();
        }
    }

    /// <summary>
    /// 그리드 생성
    /// </summary>
    private void CreateGridItem()
    {
        // The copy is created under the template and then moved, without keeping its world
        // position, to the grid or table. Its name gets the list index as a suffix, so the fourth
        // copy of "Item" is "Item3".
        fcUISimpleBaseGridItem item = Instantiate(_origin_grid_item, _origin_grid_item.transform);
        item.name += _grid_item_list.Count;

        if (_ui_grid != null)
        {
            item.transform.SetParent(_ui_grid.transform, false);
        }
        else if (_ui_table != null)
        {
            item.transform.SetParent(_ui_table.transform, false);
        }

        item.transform.localScale = _origin_grid_item.transform.localScale;
        // The position is zeroed, and the grid or table sets the real position on the next
        // reposition.
        item.transform.localPosition = Vector3.zero;

        _grid_item_list.Add(item);
    }

    private void DestroyGridItem()
    {
        if (_grid_item_list.Count <= 0) return;

        // Items are always removed from the end, so the surviving copies keep their indices and
        // names.
        fcUISimpleBaseGridItem obj = _grid_item_list[_grid_item_list.Count - 1];
        NGUITools.Destroy(obj.gameObject);

        _grid_item_list.RemoveAt(_grid_item_list.Count - 1);
    }

    /// <summary>
    /// _grid_item_list에 존재하는 모든 Item에 대해서 렌더링
    /// </summary>
    public void AllRenderGridItem()
    {
        for (int i = 0; i < _grid_item_list.Count; i++)
        {
            _grid_item_list[i].RenderUI();
        }
    }

    /// <summary>
    /// 인덱스 번호로 이동
    /// </summary>
    /// <param name="idx"></param>
    public void CenterOn(int idx)
    {
        _center.CenterOn(_grid_item_list[idx].transform);
    }

    /// <summary>
    /// 마지막 보여준 컨텐츠로 이동
    /// </summary>
    private void CenterOn_LastShowItem()
    {
        if (_grid_item_list.Count <= 0) return;
        // The saved index is clamped when the list has shrunk: index 7 with 5 items centers on
        // item 4.
        if (_last_show_grid_item_idx >= _grid_item_list.Count) _last_show_grid_item_idx = _grid_item_list.Count - 1;
        _center.CenterOn(_grid_item_list[_last_show_grid_item_idx].transform);
    }

    /// <summary>
    /// 인덱스 번호를 추적해서 마지막 보여준 컨텐츠 설정
    /// </summary>
    public void SetLastShowItem(int obj_hashCode)
    {
        for (int i = 0; i < _grid_item_list.Count; i++)
        {
            // Items are matched by their GameObject hash code; if no item matches, the saved index
            // stays as it was.
            if (_grid_item_list[i].gameObject.GetHashCode() == obj_hashCode)
            {
                _last_show_grid_item_idx = i;
                break;
            }
        }
    }

    /// <summary>
    /// Computes the position the content would have at drag amounts x and y (0 to 1) without moving
    /// it, using the same bounds-and-clip calculation that UIScrollView uses to apply a drag
    /// amount. (0, 0) is the left and top end; content that is flat on either axis returns zero.
    /// </summary>
    private Vector3 GetPosForDragAmount(float x, float y)
    {
        Bounds b = bounds;

        if (b.min.x == b.max.x || b.min.y == b.max.y)
            return Vector3.zero;

        Vector4 clip = mPanel.finalClipRegion;

        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;

        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;

        // Soft clipping widens the reachable range by the softness on each side.
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= mPanel.clipSoftness.x;
            right += mPanel.clipSoftness.x;
            bottom -= mPanel.clipSoftness.y;
            top += mPanel.clipSoftness.y;
        }

        Vector3 pos = mTrans.localPosition;
        if (canMoveHorizontally) pos.x += clip.x - Mathf.Lerp(left, right, x);
        if (canMoveVertically) pos.y += clip.y - Mathf.Lerp(top, bottom, y);
        return pos;
    }

    /// <summary>
    /// idx번째 아이템 까지 이동
    /// </summary>
    public void MoveToItemPos(int idx, bool is_spring = true)
    {
        Vector3 target_pos = Vector3.zero;

        if (idx == 0)
        {
            // Set to local zero
            target_pos = GetPosForDragAmount(0, 0);
        }
        else
        {
            // Indices past the end are clamped to the last item.
            if(idx >= _data_list.Count - 1)
            {
                idx = _data_list.Count - 1;
            }

            // Adds up the sizes of all items before idx on both axes; the axis that does not
            // scroll is zeroed below. Example: three items 100 high and idx 2 give y 200 before
            // padding.
            for (int i = 0; i < idx; i++)
            {
                Vector3 gridItem_size = NGUIMath.CalculateRelativeWidgetBounds(_grid_item_list[i].transform).size;
                target_pos += gridItem_size;
            }

            if(_ui_table != null)
            {
                // Table padding is added idx + 1 times, once more than the number of items summed.
                target_pos += (Vector3)_ui_table.padding * (idx + 1);
            }

            fcUIStretcher strechter = GetComponent<fcUIStretcher>();

            if (strechter != null)
            {
                target_pos += strechter.GetIncreaseScreenSizeForRootSize() * 0.5f;
            }

            if (movement != Movement.Horizontal)
                target_pos.x = 0;
            else
                target_pos.y = 0;

            // 마지막에 걸리는경우
            if (idx == _data_list.Count - 1)
            {
                Vector3 bottom_pos = (movement == Movement.Horizontal) ? 
                    GetPosForDragAmount(1, 0) :
                    GetPosForDragAmount(0, 1);

                if (contentPivot == UIWidget.Pivot.Top && bottom_pos.y <= target_pos.y)
                {
                    target_pos = bottom_pos;
                }
            }
        }
        
        if (is_spring)
        {
            SpringPanel sp = GetComponent<SpringPanel>(); 
            // Any running spring is stopped first, and a new one is then started toward the target
            // at strength 8.
            if (sp != null) sp.enabled = false;

            SpringPanel.Begin(gameObject, target_pos, 8f);
        }
        else 
        {
            // Without a spring, the content jumps to the target by moving it relative to where it
            // is now.
            MoveRelative( target_pos - mTrans.localPosition );
        }
    }

}
