/*
 * Grid cell showing one country: its icon, its name, a marker when it is the selected country and
 * a marker when it matches the player's nation key. SetData stores the row and RenderUI reads it,
 * so SetData must run first. Pressing the cell records the selection in player info and refreshes
 * the icon-select popup, so every cell redraws its markers.
 */
using UnityEngine;

public class fcUIGridItem_Country : fcUISimpleBaseGridItem
{
    fcDataInfoCountry _country_data = null;
    fcUITexture _tex_icon = null;
    fcUIButton _btn;
    UILabel _country_label = null;
    GameObject _select_spr_obj = null;
    GameObject _use_spr_obj = null;

    public override void InitComponents()
    {
        base.InitComponents();

        _tex_icon = GetFCTexture("Tex_Image");

        _btn = GetComponent<fcUIButton>();
        _btn.SetEventHandler(Handler_Btn_Country);

        _country_label = GetLabel("Lbl_Value");
        _select_spr_obj = GetGameObject("Spr_Select");
        _use_spr_obj = GetGameObject("Spr_InUse");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        _country_data = data as fcDataInfoCountry;
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _tex_icon.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, _country_data.p_icon);

        _country_label.text = _country_data.p_country_name;

        // Selected and in use are separate states: a country can be selected without being the
        // player's current nation, and both markers can show at once.
        _select_spr_obj.SetActive(fcSingleton<fcPlayerInfo>.Instance.p_country_info.IsSelectedCountry(_country_data.p_key));
        _use_spr_obj.gameObject.SetActive(fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key == _country_data.p_key);
    }

    void Handler_Btn_Country()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_country_info.SelectCountry(_country_data.p_key);
        fcSingleton<fcUIManager>.Instance.RefreshUI(UIType.M_Popup_PlayerInfo_IconSelect, null, null, false);
    }
}
