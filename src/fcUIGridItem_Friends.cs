/*
 * Shows one player as a row in the friends screen, and its buttons act on that player. SetData
 * takes either a full fcFriendData or a bare fcPlayer, which is placed into the fcFriendData
 * already held; RenderUI draws nothing until a player is set. The buttons shown, their positions
 * and their actions all depend on the static current tab of fcUIScene_Friends. That tab is read
 * when rendering and again when a button is pressed, so a tab change needs a re-render for the row
 * to match. The handlers send friend requests to the server, open the user info popup, start a
 * friend battle, or first confirm a delete in a message box.
 */
using System;
using UnityEngine;

public class fcUIGridItem_Friends : fcUISimpleBaseGridItem
{
	private fcUITexture _player_icon_tex;

	private UILabel _id_label;

	private UILabel _nick_code_label;

	private UILabel _connect_state_label;

	private fcUIButton _friendship_btn;

	private GameObject _friendship_btn_lock_obj;

	private fcUIButton _function_btn;

	private UILabel _function_label;

	private GameObject _function_btn_lock_obj;

	private fcUIButton _delete_btn;

	/// <summary>
	/// Starts as an empty object so SetData can store a bare fcPlayer in it; a full fcFriendData
	/// replaces the reference instead.
	/// </summary>
	private fcFriendData _friend_data = new fcFriendData();

	public override void InitComponents()
	{
		base.InitComponents();
		// Clicking the row's own button opens user info for this player.
		base.GetComponent<fcUIButton>().SetEventHandler(new EventDelegate.Callback(this.Handler_Btn_UserInfo));
		this._player_icon_tex = base.GetFCTexture("Tex_Profile");
		this._id_label = base.GetLabel("Lbl_ID");
		this._nick_code_label = base.GetLabel("Lbl_IDnb");
		this._connect_state_label = base.GetLabel("Lbl_Connection");
		base.SetLabelText("Label_Friendship", "GT_Friend_Btn_Friendship", true);
		this._friendship_btn = base.SetButtonEvent("Btn_Friendship", new EventDelegate.Callback(this.Handler_Btn_Friendship));
		// Each button has a child named Lock, which is shown when RenderUI disables that button.
		this._friendship_btn_lock_obj = this._friendship_btn.transform.Find("Lock").gameObject;
		this._function_btn = base.SetButtonEvent("Btn_Function", new EventDelegate.Callback(this.Handler_Btn_Function));
		this._function_label = base.GetLabel("Label_Function");
		this._function_btn_lock_obj = this._function_btn.transform.Find("Lock").gameObject;
		this._delete_btn = base.SetButtonEvent("Btn_Delete", new EventDelegate.Callback(this.Handler_Btn_Delete));
		fcUIStretcher component = base.GetGameObject("Spr_BG").GetComponent<fcUIStretcher>();
		// Widens the row's click collider by as much as the background stretcher grows for the
		// current screen.
		base.GetComponent<BoxCollider>().size += new Vector3(component.GetIncreaseScreenSizeForRootSize().x, 0f, 0f);
	}

	public override void SetData(Enum state = null, object data = null)
	{
		base.SetData(state, data);
		// Data of any other type leaves the current friend data unchanged.
		if (data is fcFriendData)
		{
			this._friend_data = (data as fcFriendData);
		}
		else if (data is fcPlayer)
		{
			// A bare player keeps whatever connect state the fcFriendData already held.
			this._friend_data._player = (data as fcPlayer);
		}
	}

	public override void RenderUI()
	{
		base.RenderUI();
		// Without a player nothing is drawn, and the widgets keep their earlier contents.
		if (this._friend_data._player == null)
		{
			return;
		}
		// The icon key is looked up in the local player's portrait info. An unknown key makes the
		// texture transparent and clears it.
		fcDataInfoItem iconItem = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, this._friend_data._player.p_icon_key);
		if (iconItem != null)
		{
			this._player_icon_tex.color = Color.white;
			this._player_icon_tex.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, iconItem.p_image);
		}
		else
		{
			this._player_icon_tex.color = new Color(1f, 1f, 1f, 0f);
			this._player_icon_tex.mainTexture = null;
		}
		this._id_label.text = this._friend_data._player.p_name;
		this._nick_code_label.text = fcStringFormat.NickCodeToString(this._friend_data._player.p_nickname_code);
		switch (fcUIScene_Friends._cur_tab)
		{
		case fcUIScene_Friends.fcE_Friend_Tab.MyFriends:
			this._connect_state_label.gameObject.SetActive(true);
			this._connect_state_label.text = this._friend_data.GetConnectStateToString();
			this._connect_state_label.color = this._friend_data.GetColorForConnectState();
			// Only one of the two buttons is shown: friendship when the friend is not in a game,
			// and function when they are. Both are moved to x = -200 and take the function
			// button's y, so they share one spot.
			this._friendship_btn.gameObject.SetActive(this._friend_data._connect_state != fcFriendData.fcE_Connect_State.Game);
			this._friendship_btn.transform.localPosition = new Vector3(-200f, this._function_btn.transform.localPosition.y, 0f);
			this._function_btn.gameObject.SetActive(this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Game);
			this._function_btn.transform.localPosition = new Vector3(-200f, this._function_btn.transform.localPosition.y, 0f);
			// While the friend is in a game, the function label says whether watching them is
			// allowed.
			if (this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Game)
			{
				if (this._friend_data._player.p_is_allow_observer)
				{
					this._function_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Observer", true);
				}
				else
				{
					this._function_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Observer_Not_Allow", true);
				}
			}
			this._delete_btn.gameObject.SetActive(true);
			// A disconnected friend keeps the friendship button visible but disabled, with its
			// lock shown.
			this._friendship_btn.enabled = (this._friend_data._connect_state != fcFriendData.fcE_Connect_State.Disconnect);
			this._friendship_btn_lock_obj.SetActive(this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Disconnect);
			// Disabled when the friend's state is Observer or they don't allow observers. The lock
			// expression below is the exact negation, so the lock is shown exactly when the button
			// is off.
			this._function_btn.enabled = (this._friend_data._connect_state != fcFriendData.fcE_Connect_State.Observer && this._friend_data._player.p_is_allow_observer);
			this._function_btn_lock_obj.SetActive(this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Observer || !this._friend_data._player.p_is_allow_observer);
			break;
		case fcUIScene_Friends.fcE_Friend_Tab.Send_Request:
			this._connect_state_label.gameObject.SetActive(false);
			this._friendship_btn.gameObject.SetActive(false);
			this._function_btn.gameObject.SetActive(false);
			this._delete_btn.gameObject.SetActive(true);
			break;
		case fcUIScene_Friends.fcE_Friend_Tab.Accept_Waiting:
			this._connect_state_label.gameObject.SetActive(false);
			this._friendship_btn.gameObject.SetActive(false);
			this._function_btn.gameObject.SetActive(true);
			this._function_btn.enabled = true;
			this._function_btn.transform.localPosition = new Vector3(-200f, this._function_btn.transform.localPosition.y, 0f);
			this._function_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Accept", true);
			this._delete_btn.gameObject.SetActive(true);
			break;
		case fcUIScene_Friends.fcE_Friend_Tab.Search:
			this._connect_state_label.gameObject.SetActive(false);
			this._friendship_btn.gameObject.SetActive(false);
			this._function_btn.gameObject.SetActive(true);
			this._function_btn.enabled = true;
			// Search places the function button at x = -140, where the other tabs use -200.
			this._function_btn.transform.localPosition = new Vector3(-140f, this._function_btn.transform.localPosition.y, 0f);
			this._function_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Btn_Request", true);
			this._delete_btn.gameObject.SetActive(false);
			break;
		}
	}

	private void Handler_Btn_UserInfo()
	{
		// Opens the popup with a wait count of Two and this player's number before the two
		// requests below are sent. The popup's SetData lowers that count on each call, and
		// IsCanShow is true once it reaches Zero.
		fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Popup_User_Info, fcUIPopup_UserInfo.fcE_Wait_Count.Two, this._friend_data._player.p_player_no, false);
		fcWebPacketHandler_System.WebPacket_ShowUserInfoReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
		fcWebPacketHandler_Rank.WebPacket_ReceiveUserRankingInfo(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no, fcUIBase.UIType.M_Popup_User_Info);
	}

	private void Handler_Btn_Friendship()
	{
		// If the friend is in a game, only a message is shown and no battle request is sent.
		if (this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Game)
		{
			fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Battle_Request_Cancel_For_Not_Main_Scene", true), null, 0, fcMsgBox.fcE_Close_Type.Auto);
		}
		else
		{
			fcWebPacketHandler_Friend.WebPacket_RequestBattleFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
		}
	}

	private void Handler_Btn_Function()
	{
		// The action follows the tab at click time. Send_Request has no case, since its function
		// button is hidden.
		switch (fcUIScene_Friends._cur_tab)
		{
		case fcUIScene_Friends.fcE_Friend_Tab.MyFriends:
			if (this._friend_data._connect_state == fcFriendData.fcE_Connect_State.Game)
			{
				// Starts a battle action built from the Friend mission data and the friend's
				// player number.
				fcDataInfoMission missionDataOne = fcSingleton<fcDataManager>.Instance.GetMissionDataOne(fcE_BATTLE_TYPE.Friend);
				fcAction_Start_Battle startBattle = new fcAction_Start_Battle();
				startBattle.SetParam(missionDataOne, false, this._friend_data._player.p_player_no, true);
				startBattle.Excute();
			}
			break;
		case fcUIScene_Friends.fcE_Friend_Tab.Accept_Waiting:
			fcWebPacketHandler_Friend.WebPacket_RequestAcceptFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
			break;
		case fcUIScene_Friends.fcE_Friend_Tab.Search:
			fcWebPacketHandler_Friend.WebPacket_RequestFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no, this._friend_data._player.p_name);
			break;
		}
	}

	private void Handler_Btn_Delete()
	{
		// The question's {value} placeholder becomes the name, a space, then the formatted nick
		// code.
		string message = fcSingleton<fcGameText>.Instance.GetText("GT_Friend_Delete_Question", true).ToString().Replace("{value}", this._friend_data._player.p_name + " " + fcStringFormat.NickCodeToString(this._friend_data._player.p_nickname_code));
		fcMsgBox.Show(fcMsgBox.MBType.DELETE_NO, message, new Action<fcMsgBox.MBResult>(this.Handler_Btn_Delete_OK), 0, fcMsgBox.fcE_Close_Type.Auto);
	}

	/// <summary>
	/// Only YES acts. The request depends on the tab when the answer comes: delete a friend, cancel
	/// a sent request, or reject an incoming one. The Search tab sends nothing.
	/// </summary>
	private void Handler_Btn_Delete_OK(fcMsgBox.MBResult click_btn)
	{
		if (click_btn == fcMsgBox.MBResult.YES)
		{
			switch (fcUIScene_Friends._cur_tab)
			{
			case fcUIScene_Friends.fcE_Friend_Tab.MyFriends:
				fcWebPacketHandler_Friend.WebPacket_DeleteFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
				break;
			case fcUIScene_Friends.fcE_Friend_Tab.Send_Request:
				fcWebPacketHandler_Friend.WebPacket_RequestCancelFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
				break;
			case fcUIScene_Friends.fcE_Friend_Tab.Accept_Waiting:
				fcWebPacketHandler_Friend.WebPacket_RequestRejectFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, this._friend_data._player.p_player_no);
				break;
			}
		}
	}
}
