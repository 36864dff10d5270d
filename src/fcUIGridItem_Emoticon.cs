/*
 * Grid cell for one emoticon item in the emoticon popup. SetData replaces any earlier preview with
 * a fresh instance of the item's emoticon prefab under the EmoPos container. It also wires the
 * cell's drag component to that icon's drag-end handler. RenderUI shows whether the item is in the
 * player's deck, shows the lock and disables dragging when the item is not owned, and syncs the
 * selection flag from the shared portrait selection. For timed items, Update rewrites the
 * remaining time every frame and refreshes the popup once the inventory no longer holds the item.
 */
using UnityEngine;

public class fcUIGridItem_Emoticon : fcUISimpleBaseGridItem
{
    Transform _container_tr = null;
    GameObject _in_use_obj = null;
    UILabel _remain_time_label = null;
    UISprite _spr_lock = null;
    
    fcDataInfoItem _item_data = null;
    fcUIDragDropItem _dragDropItem = null;
    /// <summary>
    /// Local mirror of whether this cell's item is the selected one in portrait info. Show resets
    /// it and RenderUI overwrites it, so it only holds between refreshes.
    /// </summary>
    bool _is_selected = false;
    fcUI_EmotionIcon _emoticon = null;

    public fcUI_EmotionIcon p_emoticon { get { return _emoticon; } }

    public override void InitComponents()
    {
        base.InitComponents();

        _in_use_obj = GetGameObject("InUse");
        SetLabelText("Lbl_InUse", "GT_Player_Icon_Using");
        
        _remain_time_label = GetLabel("Lbl_RemainTime");
        
        _container_tr = GetGameObject("EmoPos").transform;
        
        _spr_lock = GetSprite("Spr_Lock");

        GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_Icon);

        _dragDropItem = GetComponent<fcUIDragDropItem>();
        _dragDropItem.p_item_type = fcE_ITEM_TYPE.Emoticon;
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false) 
    {
        base.Show(state, set_data, is_power_show);

        _is_selected = false;
    }
    
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        _item_data = data as fcDataInfoItem;

        // Cells are reused with new data, so the old preview is destroyed before a new one is
        // added; otherwise icons would stack in the container.
        if (_container_tr.childCount > 0)
            NGUITools.DestroyChildren(_container_tr);

        var emoticon_obj = fcSingleton<fcResourceManager>.Instance.Load<GameObject>(fcResourceManager.ResourceFolderType.Emoticon, _item_data.p_emoticon_rsc_name);
        if (emoticon_obj != null)
        {
            _emoticon = Instantiate(emoticon_obj).GetComponent<fcUI_EmotionIcon>();

            // A prefab without the icon component returns here, skipping the drag binding and the
            // label reset below.
            if (_emoticon == null)
                return;

            _emoticon.InitComponents();
            _emoticon.OffPlayAuto();
            _emoticon.transform.SetParent(_container_tr);
            _emoticon.transform.localPosition = Vector3.zero;
            _emoticon.transform.localScale = Vector3.one;
            _emoticon.transform.localEulerAngles = Vector3.zero;
            _emoticon.SetSelfDestruction(false);
            _emoticon.SetData(null, _item_data);
            _emoticon.AddDepth(10);

            // A drop of this cell's drag item is reported to the icon it now holds, so the end
            // action is rebound each time the data changes.
            _dragDropItem.SetEndAction(_emoticon.Handler_DragDropEnd_Icon);
        }

        // Hidden until Update finds a timed item in the inventory and writes its remaining time.
        _remain_time_label.gameObject.SetActive(false);
    }

    public override void RenderUI()
    {
        base.RenderUI();

        if (_item_data == null)
            return;

        _in_use_obj.gameObject.SetActive(fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck.Contains(_item_data.p_key));
        _spr_lock.gameObject.SetActive(!fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(_item_data.p_item_type, _item_data.p_key));
        // Ownership drives both lines: unowned items show the lock sprite and cannot be dragged.
        _dragDropItem.enabled = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(_item_data.p_item_type, _item_data.p_key);
        
        _is_selected = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsSelectedItem(_item_data.p_key);
    }

    protected override void Update()
    {
        base.Update();

        // Items with no duration (p_time zero or less) get no countdown, and nothing runs before
        // SetData.
        if (_item_data == null || _item_data.p_time <= 0)
            return;

        // While the inventory holds the item, the label shows expire time minus now; for example,
        // an item expiring in 90 minutes passes a 90-minute TimeSpan to GetTimeString. Once the
        // item is gone, the whole popup is refreshed instead.
        var item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(_item_data.p_key);
        if(item != null)
        {
            _remain_time_label.text
                = fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time").Replace("{time}"
                    , fcSingleton<fcTimer>.Instance.GetTimeString(fcSingleton<fcTimer>.Instance.MakeTime(item.p_expire_time) - fcSingleton<fcTimer>.Instance.Now(), false));

            if(_remain_time_label.gameObject.activeInHierarchy == false)
                _remain_time_label.gameObject.SetActive(true);
        }
        else
            fcSingleton<fcUIManager>.Instance.RefreshUI(UIType.M_Popup_Emoticon);
    }

    /// <summary>
    /// is_always_select forces selection; otherwise the flag toggles, so a second click on the same
    /// cell clears the shared selection. The popup refresh makes the description and every cell
    /// re-read the shared state.
    /// </summary>
    public void ShowInfo(bool is_always_select)
    {
        if (is_always_select)
            _is_selected = true;
        else
            _is_selected = !_is_selected;

        if (_is_selected)
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.SelectItem(_item_data.p_key);
        else
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.UnSelectItem();

        fcSingleton<fcUIManager>.Instance.RefreshUI(UIType.M_Popup_Emoticon);
    }

    public void Handler_Btn_Icon()
    {
        // Relies on SetData having produced an icon, since _emoticon stays null until then.
        _emoticon.PlayAnimation();
        ShowInfo(false);

        // An unowned item leads to a prompt. If a product with this key is on sale, a yes/no box
        // offers to hide this popup and open the shop at the emoticon entry; otherwise a plain
        // notice is shown.
        if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Emoticon, _item_data.p_key) == false)
        {
            if(fcShopInfo.Instance.IsExistSellProduct(_item_data.p_key))
            {
                fcMsgBox.Show(fcMsgBox.MBType.YES_NO
                    , fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Popup_Not_Have_Go_To_Shop")
                    , (result) =>
                    {
                        if (result == fcMsgBox.MBResult.YES)
                        {
                            fcSingleton<fcUIManager>.Instance.Hide(UIType.M_Popup_Emoticon);
                            fcSingleton<fcUIManager>.Instance.Show(UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Profile_Emoticon"));
                        }
                    });
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY
                    , fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Popup_Not_Have"));
            }
        }
	}
}
