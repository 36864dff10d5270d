/*
 * Friend-system and friend-battle request packets. Each constructor posts the player number, and
 * usually a friend number, to its endpoint. Some packets act inside Deserialize, either by
 * refreshing the friend scene or by sending a follow-up list request through
 * fcWebPacketHandler_Friend. Others only store a reply value there and act in Update, which checks
 * that value against the running UI scene and the tab held in fcUIScene_Friends._cur_tab. The
 * battle packets share waiting state through fcFriendBattleInfo: a request starts a wait with a
 * cancel box, and a cancel's reason changes what Update shows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 친구 검색
/// </summary>
public class fcWebPacket_SearchFriendReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Kept so the not-found message can name the nickname that was searched for.
    /// </summary>
    private string _serach_nick = null;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_SearchFriendReq(ulong playerNo, string search_nick)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/search"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("searchnick", search_nick);
        this._serach_nick = search_nick;
    }

    /// <summary>
    /// If the search data reads, a non-empty result list is passed to the friend scene. An empty
    /// list shows an auto-closing OK box instead. When the read itself fails, neither happens.
    /// </summary>
    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcPlayer> _plist = new List<fcPlayer>();
        if (this.GetDataFriendsSearchData(data_info, ref _plist))
        {
            if( _plist.Count > 0)
            {
                //친구 검색 결과 출력
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, _plist);
            }
            else
            {
                // The {value} placeholder in the localized text is replaced with the searched
                // nickname; a search for "abc" puts "abc" into the message.
                string title_text = fcSingleton<fcGameText>.Instance.GetText("GT_Fail_Serach_Friend").Replace("{value}", this._serach_nick);

                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, title_text, null, 0, fcMsgBox.fcE_Close_Type.Auto);
            }
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청
/// </summary>
public class fcWebPacket_RequestFriendReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Handed to the friend scene's refresh on success when the Search tab is open.
    /// </summary>
    private ulong _want_friend_no = 0;
    /// <summary>
    /// Used only to fill {value} in the success message.
    /// </summary>
    private string _player_name = null;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_RequestFriendReq(ulong playerNo, ulong want_friend_no, string player_name)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/request"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
        this._want_friend_no = want_friend_no;
        this._player_name = player_name;
    }

    /// <summary>
    /// Stays null if the response has no "result", and Update then treats it as a failure.
    /// </summary>
    string _is_success_value;
    public override void Deserialize(Dictionary<string, object> data_info)
    {
        this.GetData(data_info, "result", ref _is_success_value);
    }

    /// <summary>
    /// The literal is written first, so a null value compares false instead of throwing. On
    /// success, the friend scene's Search tab is refreshed with the requested friend number if that
    /// scene is running, and the success message is shown whatever the scene.
    /// </summary>
    public override void Update()
    {
        if ("True".Equals(this._is_success_value) == true)
        {
            // Requires a running UI scene, since its type is read directly.
            if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Friend)
            {
                fcUIScene_Friends.fcE_Friend_Tab eTabType = fcUIScene_Friends._cur_tab;
                // Only the Search tab reacts; any other tab falls through the switch with no
                // refresh.
                switch (eTabType)
                {
                    case fcUIScene_Friends.fcE_Friend_Tab.Search:
                        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, this._want_friend_no);
                        break;
                }
            }
            string title_text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Success_Request").Replace("{value}", this._player_name);
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, title_text, null, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청 수락
/// </summary>
public class fcWebPacket_RequestAcceptFriendReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_RequestAcceptFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/request/accept"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
    }

    /// <summary>
    /// Filled from the reply's "result" and checked right away in Deserialize, not in Update.
    /// </summary>
    string _is_success_value;
    public override void Deserialize(Dictionary<string, object> data_info)
    {
        // GetData must succeed before Equals runs, so a missing "result" never reaches the Equals
        // call. On success the received-request list is requested again from the server.
        if (this.GetData(data_info, "result", ref this._is_success_value) && this._is_success_value.Equals("True"))
        {
            fcWebPacketHandler_Friend.WebPacket_RequestReceiveFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청 보낸 유저 -> 취소
/// </summary>
public class fcWebPacket_RequestCancelFriendReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_RequestCancelFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/request/cancel"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string responseStr = string.Empty;
        if (this.GetData(data_info, "result", ref responseStr) && responseStr.Equals("True"))
        {
            // On success this cancel refreshes through WebPacket_RequestFriendList, while the
            // accept and reject packets use WebPacket_RequestReceiveFriendList.
            fcWebPacketHandler_Friend.WebPacket_RequestFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청 보낸 유저로 부터 요청 거절 받음
/// </summary>
public class fcWebPacket_RequestRejectFriendReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_RequestRejectFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/request/reject"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string responseStr = string.Empty;
        // Same check as the cancel packet: only an exact "True" sends the follow-up list request.
        if (this.GetData(data_info, "result", ref responseStr) && responseStr.Equals("True"))
        {
            fcWebPacketHandler_Friend.WebPacket_RequestReceiveFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        }
    }
    #endregion
}

/// <summary>
/// 친구 목록 가져오기
/// </summary>
public class fcWebPacket_FriendListReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_FriendListReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/list"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    /// <summary>
    /// The three list packets share one shape: read the list, sort it with
    /// fcFriendInfo.Sort_For_UpdateTime, and hand the sorted list to the friend scene. A failed
    /// read leaves the scene as it was.
    /// </summary>
    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcFriendData> _friend_data_list = new List<fcFriendData>();
        if (this.GetDataFriendsList(data_info, ref _friend_data_list))
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, fcFriendInfo.Sort_For_UpdateTime(ref _friend_data_list));
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청 보낸 리스트 가져오기
/// </summary>
public class fcWebPacket_RequestFriendListReq : fcWebPacket_Game
{
    #region Override Function
    /// <summary>
    /// The endpoint ends in list/ack here, while the received-request packet uses list/req; each
    /// pairs with its own GetData reader.
    /// </summary>
    public fcWebPacket_RequestFriendListReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/list/ack"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcFriendData> _friend_data_list = new List<fcFriendData>();
        // GetDataRequestFriendList is the reader used for this reply; mixing it with the
        // received-list reader would parse the wrong shape.
        if (this.GetDataRequestFriendList(data_info, ref _friend_data_list))
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, fcFriendInfo.Sort_For_UpdateTime(ref _friend_data_list));
        }
    }
    #endregion
}

/// <summary>
/// 친구 요청을 받은 리스트 가져오기
/// </summary>
public class fcWebPacket_RequestReceiveFriendListReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_RequestReceiveFriendListReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/list/req"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcFriendData> _friend_data_list = new List<fcFriendData>();
        if (this.GetDataRequestReceiveFriendList(data_info, ref _friend_data_list))
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, fcFriendInfo.Sort_For_UpdateTime(ref _friend_data_list));
        }
    }
    #endregion
}

/// <summary>
/// 친구 삭제
/// </summary>
public class fcWebPacket_DeleteFriendReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Friend number of the deletion, given to the Search tab's refresh.
    /// </summary>
    private ulong _want_friend_no = 0;
    /// <summary>
    /// Stays null if "result" is missing, and Update then treats that as failure.
    /// </summary>
    string _is_success_value;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_DeleteFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/friend/delete"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
        this._want_friend_no = want_friend_no;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        this.GetData(data_info, "result", ref this._is_success_value);
    }

    public override void Update()
    {
        // Success alone is not enough: the friend scene must also be the running scene, or nothing
        // is refreshed.
        if ("True".Equals(this._is_success_value) == true && fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Friend )
        {
            // MyFriends reloads the whole friend list from the server. Search refreshes the scene
            // with the deleted friend number. Other tabs do nothing.
            switch(fcUIScene_Friends._cur_tab)
            {
                case fcUIScene_Friends.fcE_Friend_Tab.MyFriends:
                    fcWebPacketHandler_Friend.WebPacket_ShowFriendList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                    break;
                case fcUIScene_Friends.fcE_Friend_Tab.Search:
                    fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Friend, null, this._want_friend_no);
                    break;
            }
        }
    }
    #endregion
}

/// <summary>
/// 특정 친구에게 전투 요청
/// </summary>
public class fcWebPacket_RequestBattleFriendReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Stays zero unless the reply carries a readable "friendno"; while zero, Update does nothing.
    /// </summary>
    private ulong _friend_no = 0;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_RequestBattleFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/battle/friend/request"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        // The friend number comes from the reply, not from the constructor argument, which is only
        // sent.
        this.GetData(data_info, "friendno", ref this._friend_no);
    }

    public override void Update()
    {
        // Starts the wait: the battle info records the friend, the loading indicator shows, and a
        // cancel-only box stays up. When the box closes with NO, a Normal cancel is sent for this
        // friend. Whatever the result, the indicator is hidden and the wait state returns to none.
        if ( this._friend_no != 0)
        {
            //친구 대전 요청 대기중
            fcFriendBattleInfo.Instance.WaitBattleRequest(this._friend_no);

            //상대방 수락 기다림
            fcUI_Loading_Indicator.GetInst().Show(0, false);
            fcMsgBox.Show(fcMsgBox.MBType.CANCEL_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Wait"), (fcMsgBox.MBResult result) =>
            {
                if (result == fcMsgBox.MBResult.NO)
                {
                    fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_no, fcE_Battle_Cancel_Reason_State.Normal);
                }
                fcUI_Loading_Indicator.GetInst().Hide();
                fcFriendBattleInfo.Instance.ChangeBattleWaitStateToNone();
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
    }
    #endregion
}

/// <summary>
/// 특정 친구 전투 요청 수락
/// </summary>
public class fcWebPacket_AcceptBattleFriendReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Set from the reply's "friendno"; zero means the battle is not started.
    /// </summary>
    private ulong _friend_no = 0;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_AcceptBattleFriendReq(ulong playerNo, ulong want_friend_no)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/battle/friend/accept"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        this.GetData(data_info, "friendno", ref this._friend_no);
    }

    public override void Update()
    {
        // The battle starts only when the reply names a friend and mission data exists for the
        // Friend battle type; otherwise Update does nothing.
        if (this._friend_no != 0)
        {
            //친구대전 시작
            fcDataInfoMission _fcDataInfoMission = fcSingleton<fcDataManager>.Instance.GetMissionDataOne(fcE_BATTLE_TYPE.Friend);
            if (_fcDataInfoMission != null)
            {
                fcAction_Start_Battle rAction = new fcAction_Start_Battle();
                // SetParam runs before Excute, so the action carries the mission and the
                // opponent's friend number when it starts.
                rAction.SetParam(_fcDataInfoMission, false, _friend_no, false);
                rAction.Excute();
            }
        }
    }
    #endregion
}

/// <summary>
/// 특정 친구 전투 요청 거절
/// </summary>
public class fcWebPacket_CancelBattleFriendReq : fcWebPacket_Game
{
    #region Value
    private ulong _friend_no = 0;
    /// <summary>
    /// Stored so Update can tell an expiry cancel from a normal one.
    /// </summary>
    private fcE_Battle_Cancel_Reason_State _reason_state = fcE_Battle_Cancel_Reason_State.Normal;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_CancelBattleFriendReq(ulong playerNo, ulong want_friend_no, fcE_Battle_Cancel_Reason_State reason_state)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/battle/friend/cancel"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("friendno", want_friend_no);
        // The reason is sent to the server as the enum's integer value.
        this._parameters.Add("reason", (int)reason_state);

        this._reason_state = reason_state;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        this.GetData(data_info, "friendno", ref this._friend_no);
    }

    /// <summary>
    /// An expiry cancel that the server acknowledged with a friend number shows the expiry message.
    /// Otherwise, if the client is still in Wait_Request, the loading indicator is shown again. In
    /// any other case nothing is shown.
    /// </summary>
    public override void Update()
    {
        //자동으로 만료되어버린 경우
        if (this._friend_no != 0 && this._reason_state == fcE_Battle_Cancel_Reason_State.Wait_Expiration_time)
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel_For_Wait_Expiration_Time"), null, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
        else if (fcFriendBattleInfo.Instance.IsEqualBattleWaitState(fcE_Battle_Wait_State.Wait_Request) == true)
        {
            //상대방 수락 기다림
            fcUI_Loading_Indicator.GetInst().Show(0, false);
        }
    }
    #endregion
}
