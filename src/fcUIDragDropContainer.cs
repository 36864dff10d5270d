/*
 * Drop slot that holds its item as a child of reparentTarget, or of itself when that is unset.
 * IsEmptyContainer, SetItem, GetItem and Clear all use the same parent choice, and the slot number
 * and item type are plain stored values.
 */
using UnityEngine;


public class fcUIDragDropContainer : UIDragDropContainer
{
    int _slot_num;
    fcE_ITEM_TYPE _item_type;

    public int p_slot_num
    {
        get { return _slot_num; }
        set { _slot_num = value; }
    }

    public fcE_ITEM_TYPE p_item_type
    {
        get { return _item_type; }
        set { _item_type = value; }
    }

    /// <summary>
    /// 현재 obj가 빈 상태인지 체크
    /// </summary>
    /// <returns></returns>
    public bool IsEmptyContainer()
    {
        if (reparentTarget == null)
            return transform.childCount == 0;
        else
            return reparentTarget.childCount == 0;
    }



    public void SetItem(Transform tr)
    {
        // Every other existing child is destroyed before the new item is added, so the slot never holds
        // two items.
        if (tr.parent == (reparentTarget != null ? reparentTarget : transform)) tr.parent = null;
        Clear();

        tr.parent = reparentTarget != null ? reparentTarget : transform;
        tr.localPosition = Vector3.one;
        tr.localScale = Vector3.one;
    }
    /// <summary>
    /// Returns the fcUIDragDropItem on the first child, or null when the slot is empty or that
    /// child has none.
    /// </summary>
    public fcUIDragDropItem GetItem()
    {
        if (IsEmptyContainer())
            return null;

        if (reparentTarget == null)
        {
            return transform.GetChild(0).GetComponent<fcUIDragDropItem>();
        }
        else
        {
            return reparentTarget.GetChild(0).GetComponent<fcUIDragDropItem>();
        }
    }


    public void Clear()
    {
        if (reparentTarget == null)
        {
            NGUITools.DestroyChildren(transform);
        }
        else
        {
            NGUITools.DestroyChildren(reparentTarget);
        }
    }
}
