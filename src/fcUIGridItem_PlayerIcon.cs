/*
 * Displays one selectable player icon, card image or emoticon in the icon-selection grid. SetData
 * stores the item, and RenderUI draws its texture, in-use marker, lock and selection highlight. It
 * reads the current selection from the shared portrait info rather than keeping it here. A click
 * toggles that shared selection and refreshes the icon-select popup so the other items and the
 * select button redraw. Update keeps a countdown label current for timed items.
 */
using UnityEngine;

public class fcUIGridItem_PlayerIcon : fcUISimpleBaseGridItem
{
    // 아이템 데이타들 정보
    private fcDataInfoItem _item_data;

    // 아이콘 텍스쳐
    private fcUITexture _tex_icon;
    private fcUIButton _btn;

    // 선택 스프라이트
    private GameObject _select_spr_obj;

    // 사용 오브젝트
    private GameObject _in_use_obj;

    // 만료 시간 중일시
    private UILabel _remain_time_label;

    // 구매시 잠김 아이콘
    private UISprite _spr_lock;
    /// <summary>
    /// Local copy of whether this item is the shared selection; it is reset on Show and resynced on
    /// every RenderUI, so a click toggles from the last rendered state.
    /// </summary>
    private bool _is_selected;

    public override void InitComponents()
    {
        base.InitComponents();
        _tex_icon = GetFCTexture("Tex_Image");
        _btn = gameObject.GetComponent<fcUIButton>();
        _btn.SetEventHandler(Handler_Btn_Icon);

        _select_spr_obj = GetGameObject("Spr_Select");

        _in_use_obj = GetGameObject("InUse");
        SetLabelText("Lbl_InUse", "GT_Player_Icon_Using");

        _remain_time_label = GetLabel("Lbl_RemainTime");
        _spr_lock = GetSprite("Spr_Lock");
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

        // The remaining-time label stays hidden until Update finds a timed item in the inventory
        // and fills it in.
        _remain_time_label.gameObject.SetActive(false);
    }

    public override void RenderUI()
    {
        base.RenderUI();
        // Data that is not an fcDataInfoItem leaves _item_data null, and then nothing below is
        // drawn.
        if(_item_data == null) return;

        // Card images are scaled to 0.56 by 0.8 to show in a card shape; every other type uses
        // unit scale.
        _tex_icon.transform.localScale = _item_data.p_item_type == fcE_ITEM_TYPE.CardImage ? new Vector3(0.56f, 0.8f, 1f) : Vector3.one;
        if(_item_data.p_item_type == fcE_ITEM_TYPE.Emoticon)
        {
            // Emoticons get no texture here and never show the in-use marker.
            _tex_icon.mainTexture = null;
            _in_use_obj.gameObject.SetActive(false);
        }
        else
        {
            if(_item_data.p_item_type == fcE_ITEM_TYPE.PlayerIcon)
            {
                _tex_icon.mainTexture = fcResourceManager.Instance.Load<Texture>(
                    fcResourceManager.ResourceFolderType.PlayerIcon, _item_data.p_image);
            }
            else if(_item_data.p_item_type == fcE_ITEM_TYPE.CardImage)
            {
                _tex_icon.mainTexture = fcResourceManager.Instance.Load<Texture>(
                    fcResourceManager.ResourceFolderType.CardBack, _item_data.p_image);
            }

            // 지금 사용중인 아이콘인지 확인
            if(_item_data.p_item_type == fcE_ITEM_TYPE.PlayerIcon
                && fcPlayerInfo.Instance.p_player.p_icon_key == _item_data.p_key
                || (_item_data.p_item_type == fcE_ITEM_TYPE.CardImage
                && fcPlayerInfo.Instance.p_player.p_card_image_key == _item_data.p_key))
            {
                // && binds tighter than ||, so the marker shows for a player icon matching the
                // player's icon key or for a card image matching the card image key.
                _in_use_obj.gameObject.SetActive(true);
            }
            else
            {
                _in_use_obj.gameObject.SetActive(false);
            } //if: else
        } //if: else

        _is_selected = fcPlayerInfo.Instance.p_portrait_info.IsSelectedItem(_item_data.p_key);
        _select_spr_obj.SetActive(_is_selected);

        // The lock appears whenever the inventory lacks this item, whatever its type.
        _spr_lock.gameObject.SetActive(!fcPlayerInfo.Instance.p_player.p_inventory.IsHaveItem(_item_data.p_item_type, _item_data.p_key));
    } //RenderUI()

    protected override void Update()
    {
        base.Update();

        // A p_time above zero marks a timed item; this runs every frame and writes the inventory
        // item's expire time minus now into the label.
        if(_item_data != null && _item_data.p_time > 0)
        {
#pragma warning disable 618
            fcItem item = fcPlayerInfo.Instance.p_player.p_inventory.GetItem(_item_data.p_key);

            // If the item is no longer in the inventory, the popup is refreshed instead of
            // updating the label.
            if(item != null)
            {
                _remain_time_label.text = fcGameText.Instance.GetText("GT_Remain_Time")
                    .Replace("{time}", fcTimer.Instance.GetTimeString(fcTimer.Instance.MakeTime(item.p_expire_time, true) - fcTimer.Instance.Now(), false));

                // Activation is only toggled when needed, so SetActive is not called on every
                // frame.
                if(!_remain_time_label.gameObject.activeInHierarchy)
                    _remain_time_label.gameObject.SetActive(true);
            }
            else
            {
                // 아이콘 선택 팝업을 갱신한다
                fcUIManager.Instance.RefreshUI(fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect);
            } //if: else
#pragma warning restore 618
        } //if: else
    } //Update()

    // 버튼 핸들러
    void Handler_Btn_Icon() 
    {
        // Flipping the local flag decides between storing this key as the shared selection and
        // clearing it. For example, if another item was selected, this flag was false after the
        // last render, so the click selects this key.
        _is_selected = !_is_selected;
        if(_is_selected)
        {
            fcPlayerInfo.Instance.p_portrait_info.SelectItem(_item_data.p_key);
        }
        else
        {
            fcPlayerInfo.Instance.p_portrait_info.UnSelectItem();
        }
        // A refresh is needed because a change here alters what the other grid items and the
        // popup's select button show.
        fcUIManager.Instance.RefreshUI(fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect);
    }
}
