/*
 * Re-lays out a left-pivoted grid so that children placed side by side keep a fixed gap even when
 * their scales differ. Each child's width is its measured width times its local x scale, and each
 * child is placed after the right edge of the one before it.
 */
using UnityEngine;

/// <summary>
/// Align the grid's children.
/// </summary>
public class fcUIGrid : UIGrid
{
    Transform _cached_tr;
    /// <summary>
    /// Measured once from the first child and reused afterwards, so every child is assumed to share
    /// the first one's unscaled size.
    /// </summary>
    Vector3 _item_size;

    void Awake()
    {
        _cached_tr = transform;
    }

    public void ResetPosition_ByScale()
    {
        if (pivot == UIWidget.Pivot.Left)
        {
            if (_cached_tr.childCount == 0) return;

            if (_item_size == Vector3.zero)
            {
                _item_size = NGUIMath.CalculateRelativeWidgetBounds(_cached_tr.GetChild(0)).size;
            }

            // Example: width 100, cellWidth 120 → gap 20. If the previous child is at x 0 with
            // scale 1, its right edge is at 50. The next child at scale 0.5 then goes to 50 + 20 +
            // 25 = 95.
            float space = (arrangement == UIGrid.Arrangement.Horizontal) ?
                cellWidth - _item_size.x :
                0;

            // The first child keeps its position and acts as the anchor.
            for (int i = 1; i < _cached_tr.childCount; i++)
            {
                float prev_x = _cached_tr.GetChild(i-1).localPosition.x + _item_size.x * 0.5f * _cached_tr.GetChild(i-1).localScale.x;
                Vector3 pos = _cached_tr.GetChild(i).localPosition;
                pos.x = prev_x + space + _item_size.x * 0.5f * _cached_tr.GetChild(i).localScale.x;
                _cached_tr.GetChild(i).localPosition = pos;
            }
        }
    }
}
