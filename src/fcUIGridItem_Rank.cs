/*
 * Displays one row of a ranking list. InitComponents caches the row's widgets and widens its
 * collider, SetData stores an fcUserRankingData, and RenderUI fills the row from that entry. Which
 * score label is visible depends on the static fcUIScene_Rank._current_showing_rank_type, read at
 * render time, so rows need RenderUI again after that type changes. Clicking the row opens the
 * user-info popup and sends two web requests for the row's player.
 */
using UnityEngine;

public class fcUIGridItem_Rank : fcUISimpleBaseGridItem {
    /// <summary>
    /// Entry given to the last SetData that carried ranking data; while it is null, RenderUI draws
    /// nothing.
    /// </summary>
    private fcUserRankingData _ranking_data;

    private fcUITexture _icon_texture;      // 프로필 텍스쳐
    private fcUITexture _flag_texture;      // 국기 텍스쳐
    private UILabel _exp_label;             // exp 라벨
    private UILabel _gold_label;            // 골드 라벨
    private UILabel _win_label;             // 승리 라벨
    private UILabel _rank_label;            // 순위 라벨
    private UILabel _nickname_label;        // 닉네임 라벨
    private UILabel _nickcode_label;        // 닉코드 라벨
    private UILabel _lv_label;              // 레벨 라벨
    private UISprite _rank_icon_sprite;     // 순위 아이콘
    private UISprite _line_sprite;          // 각 순위별 왼쪽의 세로선
    private UISprite _bg_sprite;            // 각 순위별 배경 스프라이트

    public override void InitComponents() {
        base.InitComponents();
        _is_want_show_effect = false;
        // The whole row is the button, so an fcUIButton must sit on the same GameObject.
        this.GetComponent<fcUIButton>().SetEventHandler(this.Handler_Btn_UserInfo);
        _icon_texture = GetFCTexture("Texture_Icon");
        _flag_texture = GetFCTexture("Texture_Flag");
        _exp_label = GetLabel( "Lbl_Exp" );
        _gold_label = GetLabel( "Lbl_Gold" );
        _win_label = GetLabel( "Lbl_Win" );
        _rank_label = GetLabel("Lbl_Rank");
        _nickname_label = GetLabel("Lbl_NickName");
        _nickcode_label = GetLabel("Lbl_Number");
        _lv_label = GetLabel( "Lbl_Lv" );
        _rank_icon_sprite = GetSprite("Spr_RankIcon");
        _line_sprite = GetSprite( "Spr_Line" );
        _bg_sprite = GetSprite( "Spr_BG" );

        // 클릭시 애니메이션 incr x 값만큼 늘려 주기
        fcUIStretcher stretcher = _line_sprite.GetComponent<fcUIStretcher>();
        // The collider grows only along x, by the extra screen width the line sprite's stretcher
        // reports. Because this is an addition, each further InitComponents call widens it again.
        BoxCollider col = this.GetComponent<BoxCollider>();
        col.size += new Vector3(stretcher.GetIncreaseScreenSizeForRootSize().x, 0f, 0f);
    }

    public override void SetData(System.Enum state = null, object data = null) {
        base.SetData(state, data);
        if( data is fcUserRankingData ) {
            // Other data, or null, is ignored, so a state-only SetData keeps the row's current
            // entry.
            _ranking_data = data as fcUserRankingData;
        }
    }

    public override void RenderUI() {
        base.RenderUI();

        if( _ranking_data == null )
            return;

        _rank_label.text = _ranking_data.GetRankToString();
        // The icon shows only for ranks 1 to 3: rank 2 shows it, while rank 0 and rank 4 hide it.
        _rank_icon_sprite.enabled = _ranking_data._rank != 0 && _ranking_data._rank <= 3;

        // Ranks 1 to 3 each get their own icon, line and background colors.
        if( _ranking_data._rank == 1 ) {
            _rank_icon_sprite.color = NGUIMath.HexToColor( 0xFFE176FF );
            _line_sprite.color = NGUIMath.HexToColor( 0xD6B54AB8 );
            _bg_sprite.color = NGUIMath.HexToColor( 0xFFE176FF );
        } else if( _ranking_data._rank == 2 ) {
            _rank_icon_sprite.color = NGUIMath.HexToColor( 0xBFD9F8FF );
            _line_sprite.color = NGUIMath.HexToColor( 0x86A5C9B8 );
            _bg_sprite.color = NGUIMath.HexToColor( 0xA9C3E2FF );
        } else if( _ranking_data._rank == 3 ) {
            _rank_icon_sprite.color = NGUIMath.HexToColor( 0xF8A378FF );
            _line_sprite.color = NGUIMath.HexToColor( 0xC17F5EB8 );
            _bg_sprite.color = NGUIMath.HexToColor( 0xE79B75FF );
        } else {
            // The icon color is left untouched here because the icon is already disabled for these
            // ranks.
            _line_sprite.color = NGUIMath.HexToColor( 0x3B3E69FF );
            _bg_sprite.color = NGUIMath.HexToColor( 0xA3AAFFB8 );
        }

        _nickname_label.text = _ranking_data.GetNickname();
        _nickcode_label.text = _ranking_data.GetNickCode();
        _lv_label.text = _ranking_data.GetLevelToString();

        // Only one of the three score labels stays active. Level shows GetExp, SeasonWin shows
        // _score, and every other type shows _score formatted as gold.
        if( fcUIScene_Rank._current_showing_rank_type == fcE_RANKING_TYPE.Level ) {
            _exp_label.gameObject.SetActive( true );
            _gold_label.gameObject.SetActive( false );
            _win_label.gameObject.SetActive( false );
            _exp_label.text = "EXP " + fcStringFormat.NumberWithComma(_ranking_data.GetExp());
        } else if( fcUIScene_Rank._current_showing_rank_type == fcE_RANKING_TYPE.SeasonWin ) {
            _exp_label.gameObject.SetActive( false );
            _gold_label.gameObject.SetActive( false );
            _win_label.gameObject.SetActive( true );
            _win_label.text = "WIN " + fcStringFormat.NumberWithComma(_ranking_data._score);
        } else {
            _exp_label.gameObject.SetActive( false );
            _gold_label.gameObject.SetActive( true );
            _win_label.gameObject.SetActive( false );
            _gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(_ranking_data._score));
        }


        // The portrait lookup may return null, in which case ShowIcon hides the texture instead of
        // loading one.
        ShowIcon(fcResourceManager.ResourceFolderType.PlayerIcon, _icon_texture, 
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, _ranking_data.GetIconKey()));

        // 국가 정보 출력
        ShowCountry();

    }

    /// <summary>
    /// With an item, the texture is made opaque white and its image is loaded from the given
    /// folder. Without one, it is made fully transparent and cleared, so the previous entry's icon
    /// does not stay visible.
    /// </summary>
    private void ShowIcon(fcResourceManager.ResourceFolderType root, fcUITexture uiTexture, fcDataInfoItem data_info_item) {
        if( data_info_item != null ) {
            uiTexture.color = Color.white;
            uiTexture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(root, data_info_item.p_image);
        } else {
            uiTexture.color = new Color(1f, 1f, 1f, 0f);
            uiTexture.mainTexture = null;
        }
    }

    private void ShowCountry() {
        fcDataInfoCountry country_data = fcSingleton<fcPlayerInfo>.Instance.p_country_info.GetCountry(_ranking_data.GetNationKey());

        // There is no else branch, so when the country is not found the flag keeps whatever
        // texture it already had.
        if( country_data != null )
            _flag_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, country_data.p_icon);
    }

    /// <summary>
    /// The popup is refreshed with fcE_Wait_Count.Two before the two requests below are sent. Both
    /// requests pass the local player number as the requester and the row's player number as the
    /// target.
    /// </summary>
    private void Handler_Btn_UserInfo() {
        // 랭킹 유저 정보 보기 UI 출력
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Popup_User_Info, fcUIPopup_UserInfo.fcE_Wait_Count.Two, _ranking_data.GetPlayerNo());
        
        // 상대 유저 정보 가져오기
        fcWebPacketHandler_System.WebPacket_ShowUserInfoReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, _ranking_data.GetPlayerNo());

        // 상대 유저 전적(리그,이벤트) 정보 가져오기
        fcWebPacketHandler_Rank.WebPacket_ReceiveUserRankingInfo(
            fcSingleton<fcPlayerInfo>.Instance.p_player_no, _ranking_data.GetPlayerNo(), fcUIBase.UIType.M_Popup_User_Info);
    }
}
