/*
 * Virtualized vertical list whose items can differ in height. SetData measures every data entry
 * with a hidden template item and builds one rect per index. Refresh, which also runs on every
 * clip move of the panel, pools items that left the visible window and binds pooled or newly
 * cloned items to indices that entered it. Only visible items exist as active objects, and bounds
 * reports the computed content extent. SetData must come after Start, which clones the template
 * and hooks onClipMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUIComplexScrollView : UIScrollView
{
    [SerializeField]
    private fcUISimpleBaseGridItem _origin_grid_item = null; // 원본

    /// <summary>
    /// Returns mBounds as set by CalculateItemSize, so the scrolling limits follow the measured
    /// data rather than the few active items.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            return mBounds;
        }
    }
    // 시작시 검색해서 새로 할당
    #region 사용할 오브젝트

    IList _data_list = null;
    List<Node> _grid_items = new List<Node>();
    List<Node> _grid_pool = new List<Node>();

    /// <summary>
    /// One content-space rect per data index, with y at the item's top and a negative height; this
    /// is why Overlaps is called with allowInverse true.
    /// </summary>
    List<Rect> _item_size_list = new List<Rect>();

    Rect _scroll_view_rect = Rect.zero;
    #endregion
    #region 인덱스 계산에 사용하는 값들

    List<Node> _remove_list = new List<Node>();
    List<int> _enter_list = new List<int>();
    #endregion

    #region 유니티 함수들
    protected override void Start()
    {
        base.Start();

        
        // The assignment replaces any other onClipMove handler on the panel.
        this.mPanel.onClipMove = Refresh;

        // The serialized template is replaced by an inactive clone under this view, so measuring
        // in CalculateItemSize changes the clone and not the original.
        _origin_grid_item = GameObject.Instantiate(_origin_grid_item.gameObject).GetComponent<fcUISimpleBaseGridItem>();
        _origin_grid_item.transform.SetParent(this.transform);
        _origin_grid_item.transform.localPosition = Vector3.zero;
        _origin_grid_item.transform.localScale = Vector3.one;
        _origin_grid_item.gameObject.SetActive(false);
        _origin_grid_item.InitComponents();
    }
    #endregion

    #region 내부 처리용 함수들

    // 스크롤뷰의 사각형 범위를 구하는 함수.
    private Rect SetScrollViewRect()
    {
        // Visible window in content coordinates. Scrolling moves this transform, so the window top
        // is minus its local y plus half the view height; for example, view height 400 and local y
        // 100 give a window from 100 down to -300.
        Vector2 panel_size = mPanel.GetViewSize();
        float x = this.transform.localPosition.x - panel_size.x * 0.5f;
        float y = -this.transform.localPosition.y + panel_size.y * 0.5f;
        float width = panel_size.x;
        float height = -panel_size.y;
        return _scroll_view_rect = new Rect(x, y, width, height);
    }

    private void Refresh(UIPanel panel = null)
    {
        // ScrollView의 Rect를 구한다.
        Rect _scroll_view_rect = SetScrollViewRect();


        //1. 현재 스크롤뷰 영역에 없는 GridItem을 골라서 OutList에 넣는다.
        for (int index = 0; index < _grid_items.Count; index++)
        {
            if (_grid_items[index]._rect.Overlaps(_scroll_view_rect, true) == false)
                _remove_list.Add(_grid_items[index]);
        }

        //2. OutList에 들어있는 GridItem들을 GridPool로 넣는다.
        if (_remove_list.Count > 0)
        {
            for (int index = 0; index < _remove_list.Count; index++)
                ReturnPool(_remove_list[index]);
            _remove_list.Clear();
        }

        //3. Data 갯수만큼 루프를 돌면서 GridItem의 Size가 스크롤뷰 영역에 있는지 검사한다.
        for (int index_outer = 0; index_outer < _item_size_list.Count; index_outer++)
        {
            if (_item_size_list[index_outer].Overlaps(_scroll_view_rect, true))
            {
                // 이 index과 관련된 GridItem이 GridItems에 들어있는지 찾고, 없으면
                bool bIsEnter = true;
                for (int index_inner = 0; index_inner < _grid_items.Count; index_inner++)
                {
                    if (_grid_items[index_inner]._index == index_outer)
                    {
                        bIsEnter = false;
                        break;
                    }
                }

                if (bIsEnter)
                {
                    // EnterList에 Index을 담는다.
                    _enter_list.Add(index_outer);
                }
            }
        }

        //4. EnterList가 0보다 크면 GridPool에서 꺼내서 데이터에 맞게 바꾼 후 GridItems에 넣는다.
        if (_enter_list.Count > 0)
        {
            for (int index_enter = 0; index_enter < _enter_list.Count; index_enter++)
            {
                Node temp = GetGridItem();
                temp._index = _enter_list[index_enter];
                temp._rect = _item_size_list[temp._index];
                // Centers the item vertically on its rect at x 0; for example, a rect with y 100
                // and height -150 puts the item at y 25.
                temp._grid_item.transform.localPosition = new Vector3(0, temp._rect.y + temp._rect.height / 2, 0);

                // SetData and RenderUI are called directly instead of Show, so the item is drawn
                // before activation and needs no deferred refresh.
                temp._grid_item.SetData(null, _data_list[temp._index]);
                temp._grid_item.RenderUI();

                temp._grid_item.gameObject.SetActive(true);

                _grid_items.Add(temp);
            }
            _enter_list.Clear();
        }
    }

    /// <summary>
    /// Also accepts a node that is not in _grid_items; the object is deactivated and kept for
    /// reuse, never destroyed.
    /// </summary>
    private void ReturnPool(Node grid_item)
    {
        if (_grid_items.Contains(grid_item))
            _grid_items.Remove(grid_item);
        _grid_pool.Add(grid_item);
        grid_item._grid_item.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses the oldest pooled node first; otherwise it clones the template, and the clone starts
    /// inactive because the template is, until Refresh activates it after binding.
    /// </summary>
    private Node GetGridItem()
    {
        if (_grid_pool.Count > 0)
        {
            Node ret = _grid_pool[0];
            _grid_pool.RemoveAt(0);
            return ret;
        }
        else
        {
            fcUISimpleBaseGridItem simple_grid_item = GameObject.Instantiate(_origin_grid_item);
            simple_grid_item.transform.SetParent(this.transform);
            simple_grid_item.transform.localPosition = Vector3.zero;
            simple_grid_item.transform.localScale = Vector3.one;

            simple_grid_item.InitComponents();

            return new Node()
            {
                _grid_item = simple_grid_item
            };
        }
    }

    // 모든 스크롤뷰에서 지원하는 SetData 용도
    public void SetData<T>(List<T> data_list)
    {
        // Stores the list as IList, rebuilds the rects, returns every active item to the pool and
        // refreshes, so all visible items are rebound even when their index stays the same.
        _data_list = data_list;

        CalculateItemSize();

        ClearGridItems();
        Refresh();
    }

    #endregion

    #region 데이터 계산함수들

    private void ClearGridItems()
    {
        while (_grid_items.Count > 0)
            ReturnPool(_grid_items[0]);
    }

    /// <summary>
    /// Stacks items from the top of the view downwards: with view height 400 and item heights 100
    /// and 150, the rects start at y 200 and 100 and the bounds run from y -50 to 200. The bounds
    /// width comes from the first item only, and with no data mBounds becomes an empty Bounds at
    /// the origin. Only the width and height of GetItemSize are used, and afterwards the template
    /// holds the last entry's data.
    /// </summary>
    private void CalculateItemSize()
    {
        float next_pos_y = mPanel.GetViewSize().y / 2;
        float total_pos_y = 0;

        _item_size_list.Clear();
        for (int index = 0; index < _data_list.Count; index++)
        {
            _origin_grid_item.SetData(null, _data_list[index]);
            Rect item_size = _origin_grid_item.GetItemSize();

            Rect rect = new Rect(-item_size.width / 2, next_pos_y, item_size.width, -item_size.height);
            _item_size_list.Add(rect);

            next_pos_y -= item_size.height;
            total_pos_y += item_size.height;
        }

        if (_item_size_list.Count == 0)
        {
            this.mBounds = new Bounds();
            return;
        }

        // 모든 GridItem의 총 영역을 구했으면 Bounds 영역을 지정한다.
        Vector3 min = new Vector3(_item_size_list[0].width / -2, mPanel.GetViewSize().y / 2 - total_pos_y, 0);
        Vector3 max = new Vector3(_item_size_list[0].width / 2, mPanel.GetViewSize().y / 2, 0);
        this.mBounds = new Bounds();
        this.mBounds.SetMinMax(min, max);
    }
    #endregion

    #region 구조체정의
    /// <summary>
    /// Pairs a pooled item with the data index and rect it currently shows; _index stays
    /// int.MinValue until Refresh assigns one.
    /// </summary>
    private class Node
    {
        public fcUISimpleBaseGridItem _grid_item = null;
        public int _index = int.MinValue;
        public Rect _rect = Rect.zero;
    }
    #endregion
}
