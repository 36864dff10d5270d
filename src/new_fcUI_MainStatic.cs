/*
 * Drives the header bar shared by the scenes: it shows the player's name, level, currencies, icon,
 * flag and rank, and switches between a profile mode and a back-button mode. ShowUserProfile and
 * ShowUIScene each toggle the profile group against the back button and swap the option button
 * sprite. Handler_Btn_Option later reads that same toggle to choose between the options scene and
 * the lobby. The currency buttons open the shop with an identifier looked up under a fixed key.
 */
using UnityEngine;

public class new_fcUI_MainStatic : fcUI
{
    private GameObject _go_user_profile;

    private fcUIButton _btn_back;
    private UILabel _lbl_contents_name;

    private UILabel _lv_label;
    private UILabel _userName_label;
    private UILabel _gold_label;
    private UILabel _chip_label;
    private UILabel _carat_label;

    private fcUITexture _user_icon_tex;
    private fcUITexture _country_texture;
    private fcUITexture _rank_texture;

    private UISprite _option_btn_sprite;

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.new_M_Scene_Static;
    }

    public override void InitComponents()
    {
        base.InitComponents();

		// Every widget is found by its child name through the base class lookups.
		_lv_label = GetLabel("LevelValue");
        _user_icon_tex = GetFCTexture("Texture_UserIcon");

        _go_user_profile = GetGameObject("Profile");

        _btn_back = GetButton("Return");

        _lbl_contents_name = GetLabel("Lbl_return");

        _userName_label = GetLabel("UserName");
        _gold_label = GetLabel("Gold_Number");
        _chip_label = GetLabel("Chip_Number");
        _carat_label = GetLabel("Carat_Number");

        _country_texture = GetFCTexture("Tex_Flag");
        _rank_texture = GetFCTexture("Texture_Rank");

        // Only the Return button keeps the default click sound; the others are given
        // UI_Click_Menu_2.
        SetButtonEvent("Return", Handler_Btn_Back);
        SetButtonEvent("Profile", Handler_Btn_Profile).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        SetButtonEvent("Gold", Handler_Btn_Gold).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        SetButtonEvent("Chip", Handler_Btn_Chip).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        SetButtonEvent("Carat", Handler_Btn_Carat).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);
        SetButtonEvent("Option", Handler_Btn_Option).SetEnableClickSound(fcE_SOUND_TYPE.UI_Click_Menu_2);

        _option_btn_sprite = GetSprite("Option");
    }

    public override void RenderUI()
    {
        base.RenderUI();
        _userName_label.text = fcSingleton<fcPlayerInfo>.Instance.p_name;
        // Gold goes through SetGold, which other callers can use to refresh gold on its own.
        SetGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold);
        _chip_label.text = fcStringFormat.NumberWithComma(fcSingleton<fcPlayerInfo>.Instance.p_player.p_chip);
        _carat_label.text = fcStringFormat.NumberWithComma(fcSingleton<fcPlayerInfo>.Instance.p_player.p_carat);

        _lv_label.text = fcSingleton<fcPlayerInfo>.Instance.p_player.GetLevelToString(false);

        // The icon texture changes only when the portrait item is found, otherwise the previous
        // texture stays; the flag below works the same way.
        fcDataInfoItem populartyItem = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, fcSingleton<fcPlayerInfo>.Instance.p_player.p_icon_key);
        if (populartyItem != null)
        {
            _user_icon_tex.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, populartyItem.p_image);
        }
        fcDataInfoCountry countryinfo = fcSingleton<fcPlayerInfo>.Instance.p_country_info.GetCountry(fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key);
        if (countryinfo != null)
        {
            _country_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, countryinfo.p_icon);
        }

        RenderRankIcon();
    }

    public void SetGold(long gold)
    {
        _gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(gold));
    }

    public void RenderRankIcon()
    {
        fcSeasonRankClassInfo info = fcSingleton<fcPlayerInfo>.Instance.p_ranking_info.GetMyRankClassInfo();

        _rank_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.RankIcon, info._image_name);
    }

    /// <summary>
    /// Back-button mode hides the profile group, and that is the state Handler_Btn_Option checks.
    /// </summary>
    void ShowBackButton(string contents_string_index)
    {
        _lbl_contents_name.text = fcSingleton<fcGameText>.Instance.GetText(contents_string_index);
        _btn_back.gameObject.SetActive(true);

        _go_user_profile.gameObject.SetActive(false);
    }

    public void ShowUIScene(string contents_string_index)
    {
        ShowBackButton(contents_string_index);

        // The home sprite goes with back-button mode, where the option button leads to the lobby.
        _option_btn_sprite.spriteName = "UIM_Home";
    }

    public void ShowUserProfile()
    {
        _go_user_profile.gameObject.SetActive(true);
        _btn_back.gameObject.SetActive(false);

        _option_btn_sprite.spriteName = "UIM_Option";
        // The rank icon is reloaded each time the profile mode returns.
        RenderRankIcon();
    }

    void Handler_Btn_Back()
    {
        fcSingleton<fcUIManager>.Instance.KeyUpEscape();
    }
    void Handler_Btn_Profile()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Profile);
        // Opens the profile scene and requests the player's own info, passing the player number as
        // both arguments.
        fcWebPacketHandler_System.WebPacket_ShowUserInfoReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, fcSingleton<fcPlayerInfo>.Instance.p_player_no);
    }
    void Handler_Btn_Gold()
    {
        // Opens the shop with the identifier configured under "M_Static_Gold" as its state; the
        // chip and carat buttons do the same with their own keys.
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Static_Gold"));
    }

    void Handler_Btn_Chip()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Static_Chip"));
    }

    void Handler_Btn_Carat()
    {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcSingleton<fcDataManager>.Instance.p_other_data.GetShopIdentifierInfo("M_Static_Carat"));
    }

    void Handler_Btn_Option()
    {
        // An active profile group means profile mode, so the button opens the options; in
        // back-button mode it goes to the lobby.
        if (_go_user_profile.gameObject.activeInHierarchy)
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Option);
        }
        else
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Lobby);
        }
    }
}
