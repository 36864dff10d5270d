/*
 * Lets a widget be dragged from a list or from a slot container and dropped onto a container of
 * the same item type. StartDragging puts a copy of the widget on the shared cursor object and
 * gives that copy its own fcUIDragDropItem, and the original stays in place with its button and
 * collider off. On release, the copy on the cursor is measured against every active container, and
 * a slot within 0.5 units is filled, swapped or emptied. The end action then reports each slot
 * change as (slot number, removed, call web API). For emoticons it also handles the icon's depth,
 * its info panel and whether the item is already in the player's deck.
 */
using System;
using UnityEngine;

/// <summary>
/// Handles a draggable widget where the item can be dropped into a UIDragDropContainer.
/// </summary>
public class fcUIDragDropItem : UIDragDropItem
{
    /// <summary>
    /// Slot this item sits in; null while the item lives in a list rather than a slot, which is
    /// what separates the "place into a slot" and "move between slots" paths on release.
    /// </summary>
    private fcUIDragDropContainer _container;

    //===========================================
    //! @brief 처리 완료 시 실행행동

    private Action_i_b_b _end_action;

    private fcE_ITEM_TYPE _item_type;
    private fcUISimpleBaseGridItem _grid_item;

    /// <summary>
    /// End action
    /// </summary>
    public void SetEndAction(Action_i_b_b action)
    {
        _end_action = action;
    }

    public fcE_ITEM_TYPE p_item_type { get { return _item_type; } set { _item_type = value; } }

    protected override void Awake()
    {
        base.Awake();

        // The widget registers itself with the nearest container above it, so items built inside a
        // slot start out owned by that slot.
        SetContainer(NGUITools.FindInParents<fcUIDragDropContainer>(gameObject), true);
        _grid_item = GetComponent<fcUISimpleBaseGridItem>();
    }

    /// <summary>
    /// Specify the new parent container.
    /// </summary>

    public void SetContainer(fcUIDragDropContainer container, bool is_set_tr)
    {
        // With is_set_tr false only the reference changes and the container keeps whatever
        // transform it already holds, which is how the cursor copy can point at the source slot
        // without taking it over.
        _container = container;

        if (_container != null && is_set_tr)
        {
            _container.SetItem(transform);
        }

        // Every UIDragScrollView under the item is detached, so dragging the item moves the item
        // and does not scroll a list.
        UIDragScrollView[] scrollView = GetComponentsInChildren<UIDragScrollView>();
        foreach (UIDragScrollView sv in scrollView)

        {
            sv.scrollView = null;
        }
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();
        DoForItemType_OnDragStart();
    }

    public override void StartDragging()
    {
        if (!interactable) return;

        // The cursor object must be filled first, because the fcUIDragDropItem fetched next lives
        // on it.
        CrateClone();

        fcUICursor cursor = fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor);
        fcUIDragDropItem clone = fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).GetObj().GetComponent<fcUIDragDropItem>();

        // The cursor object is reused between drags, so the component and the emoticon collider
        // are added only the first time; on later drags the existing component is kept and only
        // the steps below run again.
        if (clone == null)
        {
            clone = fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).GetObj().AddComponent<fcUIDragDropItem>();

            clone.p_item_type = _item_type;

            if (_item_type == fcE_ITEM_TYPE.Emoticon)
            {
                // 이모티콘 박스 콜라이더 설정
                clone.gameObject.AddComponent<BoxCollider>().size = GetComponent<BoxCollider>().size;
            }
        }

        clone.Start();
        // The copy follows the pointer on both axes whatever restriction the original has.
        clone.restriction = Restriction.None;
        clone.OnDragDropStart();
        clone.DoForItemType_Drag(_item_type, true);

        if (_container != null)
        {
            // The copy learns the source slot with is_set_tr false, so the slot still holds the
            // original transform until the drop is resolved.
            clone.SetContainer(_container, false);
        }

        OnDragDropStart();
    }

    /// <summary>
    /// Unlike the base version, nothing is reparented here; the item only joins draggedItems and
    /// turns off its own scrolling, button and collider until release.
    /// </summary>
    protected override void OnDragDropStart()
    {
        if (!draggedItems.Contains(this)) draggedItems.Add(this);
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mButton != null) mButton.isEnabled = false;
        if (mCollider != null) mCollider.enabled = false;
    }

    protected override void OnDragEnd()
    {
        if (!interactable) return;

        if (!enabled || UICamera.currentTouch != mTouch)
            return;

        // The cursor object always stands in for the drop surface, so the drop target comes from
        // distance, not from what lies under the pointer.
        OnDragDropRelease(fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).GetObj());
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (mButton != null) mButton.isEnabled = true;
        if (mCollider != null) mCollider.enabled = true;

        // A null surface skips all container logic and only ends the drag.
        fcUIDragDropContainer[] containers = (surface) ? NGUITools.FindActive<fcUIDragDropContainer>() : null;

        if (containers != null)
        {
            fcUIDragDropItem item = fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).GetObj().GetComponent<fcUIDragDropItem>();

            fcUIDragDropContainer closestContainer = null;
            float closestDistance = 0f;

            foreach (fcUIDragDropContainer key in containers)
            {
                float distance = Vector2.Distance(item.transform.position, key.transform.position);

                // A container replaces the current best only if it is nearer and its p_item_type
                // matches this item. Containers of another type never become the target, even when
                // they are closest.
                if (closestContainer == null || closestDistance > distance)
                {
                    if (_item_type == key.p_item_type)
                    {
                        closestContainer = key;
                        closestDistance = distance;
                    }
                }
            }

            // Example: a matching slot 0.3 units away takes the drop; at 0.6 units it is ignored,
            // and the item is treated as dropped outside.
            if (closestContainer != null && closestDistance < 0.5f)
            {
                // 장착 장소를 정하는 경우
                if (_container == null)
                {
                    // Dragged from a list: if this emoticon is already in the deck, its old slot
                    // is found from its deck index, because slot numbers start at 1 (deck index 0
                    // matches p_slot_num 1).
                    if (IsExistDataInDeck())
                    {
                        fcUIDragDropContainer change_container = null;
                        fcUIDragDropItem change_item = null;
                        int idx = GetIdxFromDeck();

                        foreach (var cont in containers)
                        {
                            if (cont.p_slot_num - 1 == idx)
                            {
                                change_container = cont;
                                change_item = cont.GetItem();
                                break;
                            }
                        }

                        // The target slot is empty, so the old slot is cleared and reported as
                        // removed. Otherwise the item in the target slot is moved back into the
                        // old slot, and the two trade places.
                        if (closestContainer.IsEmptyContainer())
                        {
                            change_container.Clear();

                            if (_end_action != null)
                                _end_action(change_container.p_slot_num, true, false);
                        }
                        else 
                        {
                            fcUIDragDropItem swap_item = closestContainer.GetItem();
                            swap_item.SetContainer(change_container, true);
                            swap_item.EndCallback(false, false);
                        }
                    }
                    else
                    {
                        // Not yet in the deck: whatever sits in the target slot is replaced.
                        if (!closestContainer.IsEmptyContainer())
                        {
                            closestContainer.Clear();
                        }
                    }
                    
                    item.SetContainer(closestContainer, true);
                }
                else
                {
                    // 컨테이너 교체
                    if (_container.GetHashCode() != closestContainer.GetHashCode())
                    {
                        if (closestContainer.IsEmptyContainer())
                        {
                            item.SetContainer(closestContainer, true);
                            // The original reports its old slot as removed (is_remove true)
                            // without the web call. The later call on the copy carries the web
                            // call for the new slot.
                            _container.Clear();

                            EndCallback(true, false);
                        }
                        else
                        {
                            fcUIDragDropItem swap_item = closestContainer.GetItem();
                            swap_item.SetContainer(_container, true);
                            item.SetContainer(closestContainer, true);

                            swap_item.EndCallback(false, false);
                        }
                    }
                }
                
                // Every accepted drop ends with the copy's drop effects, and the end action passes
                // to the copy. This is the only call on the accepted path that asks for the web
                // API, reporting the new slot.
                item.DoForItemType_Drag(item.p_item_type, false);
                item.SetEndAction(_end_action);
                item.EndCallback(false, true);
            }
            else if (_container != null && !_container.IsEmptyContainer())
            {
                DoForItemType_Drag(_item_type, false);

                _container.Clear();
                EndCallback(true, true);
            }

            // The copy's components are reached directly because these protected members belong to
            // the same class. They were turned off by OnDragDropStart in StartDragging.
            if (item.mDragScrollView != null) item.mDragScrollView.enabled = true;
            if (item.mButton != null) item.mButton.isEnabled = true;
            if (item.mCollider != null) item.mCollider.enabled = true;
        }

        // Scrolling is turned back on after a short delay rather than right away.
        if (mDragScrollView != null) Invoke("EnableDragScrollView", 0.001f);

        // The cursor is emptied only after the copy has been placed, because the logic above reads
        // the copy from the cursor.
        fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).Clear();
        OnDragDropEnd();
    }

    public delegate void Action_i_b_b(int i, bool is_remove, bool call_web_api);

    /// <summary>
    /// 칸 작동이 모두 끝난 경우 실행되는 함수
    /// </summary>
    public void EndCallback(bool is_remove, bool call_web_api)
    {
        // Nothing is reported unless an end action is set and the item sits in a slot; the slot
        // number comes from the current container.
        if(_end_action != null && _container != null)
            _end_action(_container.p_slot_num, is_remove, call_web_api);
    }

    /// <summary>
    /// 드래그에 사용할 Clone 생성
    /// </summary>
    private void CrateClone()
    {
        // For emoticons only the icon child is copied to the cursor, and self-destruction is
        // turned off on the copy. Its item data is copied from the source icon, so the dropped
        // copy carries the same emoticon.
        if (_item_type == fcE_ITEM_TYPE.Emoticon)
        {
            var origin = GetComponentInChildren<fcUI_EmotionIcon>() as fcUI_EmotionIcon;
            GameObject obj = fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).SetObj(origin.gameObject);
            fcUI_EmotionIcon clone = obj.GetComponent<fcUI_EmotionIcon>();

            if (clone == null)
            {
                clone = obj.AddComponent<fcUI_EmotionIcon>();
            }

            clone.SetSelfDestruction(false);
            clone.p_item_data = origin.p_item_data;
        }
        else
        {
            fcUIManager.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).SetObj(gameObject);
        }
    }

    /// <summary>
    /// 주어진 아이템 타입에 대해서 처리하는 함수(드래그 시)
    /// </summary>
    private void DoForItemType_OnDragStart()
    {
        // Only emoticon list items that have a grid item show their info panel when a drag begins.
        if (_item_type == fcE_ITEM_TYPE.Emoticon && _grid_item != null)
        {
            (_grid_item as fcUIGridItem_Emoticon).ShowInfo(true);
        }
    }

    /// <summary>
    /// 주어진 아이템 타입에 대해서 처리하는 함수(드래그)
    /// </summary>
    private void DoForItemType_Drag(fcE_ITEM_TYPE item_type, bool is_drag_start)
    {
        // Setting the type here also lets the cursor copy take the source's type.
        _item_type = item_type;

        if (_item_type == fcE_ITEM_TYPE.Emoticon)
        {
            var icon = GetComponent<fcUI_EmotionIcon>();

            icon.InitComponents();
            icon.SetSelfDestruction(false);
            icon.OffPlayAuto();

            // Depth goes up by 10 when dragging starts and down by 10 on drop, so a full
            // drag-and-drop leaves the icon at its starting depth.
            if (is_drag_start)
                icon.AddDepth(10);
            else
                icon.AddDepth(-10);
        }

        // The drag and drop sounds play for every item type, not only for emoticons.
        if (is_drag_start)
            fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Emoticon_Drag);
        else
            fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Emoticon_Drop);
    }

    /// <summary>
    /// 덱내에 데이터가 이미 등록되어있는지 확인
    /// </summary>
    private bool IsExistDataInDeck()
    {
        // Only emoticons can be in the deck; for any other type this is false, so a list drop
        // simply replaces the target slot.
        if(_item_type == fcE_ITEM_TYPE.Emoticon &&
            fcPlayerInfo.Instance.p_player.p_emoticon_deck.Contains((_grid_item as fcUIGridItem_Emoticon).p_emoticon.p_item_data.p_key))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 덱내에 저장된 위치 가져오기
    /// </summary>
    private int GetIdxFromDeck()
    {
        // Called only after IsExistDataInDeck returned true, so the key is in the deck; any other
        // item type gets 0.
        if (_item_type == fcE_ITEM_TYPE.Emoticon)
        {
            return fcPlayerInfo.Instance.p_player.p_emoticon_deck.IndexOf
                ((_grid_item as fcUIGridItem_Emoticon).p_emoticon.p_item_data.p_key);
        }

        return 0;
    }

}
