/*
 * Shows an incoming friend-battle request as a yes/no popup and sends the player's answer. SetData
 * stores the request and moves the shared battle wait state toward accept, and RenderUI then fills
 * in and shows the text. Either button sends a packet with both player numbers, then Hide closes
 * the popup and resets the wait state to none.
 */
using UnityEngine;

public class fcUI_FriendsBattleNotice : fcUI {
    private static fcUI_FriendsBattleNotice _instance;

    private GameObject _container_obj;
    private UILabel _desc_label;

    private fcFriendBattle _friend_battle = null;

    public static fcUI_FriendsBattleNotice Instance {
        get
        {
            // The popup is looked up in the scene on first access and then cached; the result
            // stays null if no such object exists.
            if (_instance == null) _instance = GameObject.FindObjectOfType<fcUI_FriendsBattleNotice>();
            return _instance;
        }
    }

    public override fcUIBase.UIType GetUIType() {
        return fcUIBase.UIType.M_UI_Friend_Battle_Notice;
    }

    public override void InitComponents() {
        base.InitComponents();

        _container_obj = transform.GetChild(0).gameObject;
        _desc_label = GetLabel("Lbl_Desc");

        SetLabelText("Lbl_BtnYesDesc", "GT_Friend_Battle_Notice_Btn_Yes");
        SetLabelText("Lbl_BtnNoDesc", "GT_Friend_Battle_Notice_Btn_No");

        SetButtonEvent("Btn_Yes", Handler_Btn_Yes);
        SetButtonEvent("Btn_No", Handler_Btn_No);

        // The popup starts hidden and is shown only by RenderUI once a request has been set.
        _container_obj.SetActive(false);
    }

    public override void SetData(System.Enum state = null, object data = null) {
        base.SetData(state, data);

        // Data of any other type leaves the previously stored request unchanged.
        if(data is fcFriendBattle) {
            _friend_battle = data as fcFriendBattle;
            fcFriendBattleInfo.Instance.ChangeBattleWaitStateToAccept(_friend_battle._player_no);
        }
    }

    public override void RenderUI() {
        if(_friend_battle == null) return;
        base.RenderUI();

        _container_obj.SetActive(true);

        // The second Replace appears to continue on the text left by the first, and the result is
        // read from p_temp_text, so these three lines must stay in this order.
        fcGameText.Replace( "GT_Friend_Battle_Request_Notice", "{nickname}", _friend_battle._nickname );
        fcGameText.Replace( "{nickcode}", fcStringFormat.NickCodeToString( _friend_battle._nickcode ) );
        _desc_label.text = fcGameText.p_temp_text;
    }

    public override void Hide() {
        _container_obj.SetActive(false);

        fcFriendBattleInfo.Instance.ChangeBattleWaitStateToNone();
    }

    void Handler_Btn_Yes() {
        if(_friend_battle == null) return;
        fcWebPacketHandler_Friend.WebPacket_AcceptBattleFriend( fcPlayerInfo.Instance.p_player_no, (ulong)_friend_battle._player_no );

        Hide();
    }

    void Handler_Btn_No() {
        if(_friend_battle == null) return;
        fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend( fcPlayerInfo.Instance.p_player_no, (ulong)_friend_battle._player_no, fcE_Battle_Cancel_Reason_State.Normal );

        Hide();
    }

    public void Handler_Btn_No_For_Change_Scene() {
        // A request is declined here only when the instance was found and the wait state is still
        // Wait_Accept.
        if( ( _instance != null ) && fcFriendBattleInfo.Instance.IsEqualBattleWaitState( fcE_Battle_Wait_State.Wait_Accept ) ) {
            Handler_Btn_No();
        }
    }
}
