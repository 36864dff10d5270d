/*
 * Shows the observers of the local player's room as a count, a sorted name list and an
 * allow/forbid button for observing. RenderUI rebuilds everything each time from fcPlayerInfo
 * flags and the battle manager's player list. Name labels are clones of a template label placed
 * under a grid. The allow button only sends a request with the flipped flag, and the screen
 * changes only when RenderUI runs again. A local player who is an observer gets no on/off button
 * and is treated as allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcUI_ObserverList : fcUI
{
	UIPanel _observer_container;

	fcUIButton _btn_observer;
	fcUIButton _btn_observerOnOff;

	UILabel _lbl_observer_count,
            _lbl_observer_count_detail,
            _lbl_ovserver_name,
            _lbl_btn_desc;

	UIGrid _grd_observers;

	UISprite _spr_eye_icon, 
             _spr_allow_bg, 
             _spr_observer_list_bg,
             _spr_list_bg;

	/// <summary>
	/// Clones made by the last RenderUI; each render destroys and recreates them.
	/// </summary>
	List<UILabel> _name_list = new List<UILabel>();

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_ObserverList;   
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_observer_container = GetGameObject("ObserverContainer").GetComponent<UIPanel>();
		_spr_observer_list_bg = _observer_container.transform.Find("Spr_BG").GetComponent<UISprite>();
		_btn_observer = GetButton("Btn_ObserverList"); _btn_observer.SetEventHandler(Handler_Btn_Observer);
		_btn_observerOnOff = GetButton("Btn_ObserverOnOff"); _btn_observerOnOff.SetEventHandler(Handler_Btn_AllowObserver);

		_lbl_observer_count = GetLabel("Lbl_Numb");
		_lbl_ovserver_name = GetLabel("Lbl_NickName");
		_grd_observers = GetGameObject("Grid_NickName").GetComponent<UIGrid>();
       
		_spr_eye_icon = GetSprite("Spr_Icon");
		_spr_allow_bg = GetSprite("Spr_AllowBG");

		_lbl_btn_desc = GetLabel("Lbl_Button");

		_spr_list_bg = GetSprite("Spr_ListBG");

		_lbl_observer_count_detail = GetLabel("Lbl_ObserverCount");
	}

	public void Handler_Btn_Observer()
	{
		_observer_container.gameObject.SetActive(!_observer_container.gameObject.activeSelf);
	}
  
	public void Handler_Btn_AllowObserver()
	{
		// p_is_allow_observe isn't changed here; the request carries its negation, and RenderUI
		// reads the flag later.
		fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_ActiveObserveReq(!fcSingleton<fcPlayerInfo>.Instance.p_is_allow_observe);
	}

	public override void RenderUI()
	{
		base.RenderUI();

        bool is_allow_observe = fcSingleton<fcPlayerInfo>.Instance.p_is_allow_observe;

		// Observers get the other anchor offset together with the hidden on/off button. Forcing
		// is_allow_observe to true means their list is never emptied below.
		int bootom_anchor = -67;
        if (fcSingleton<fcPlayerInfo>.Instance.p_is_observer == true)
        {
            _btn_observerOnOff.gameObject.SetActive(false);
			is_allow_observe = true;
			bootom_anchor = -14;
        }
        else
        {
            _btn_observerOnOff.gameObject.SetActive(true);
        }

		_spr_observer_list_bg.bottomAnchor.absolute = bootom_anchor;

		if (is_allow_observe == true)
        {
            _spr_eye_icon.color = NGUIMath.HexToColor(0x62FF00DB);
            _spr_allow_bg.color = NGUIMath.HexToColor(0xA7FF00FF);
        }
        else
        {
            _spr_eye_icon.color = NGUIMath.HexToColor(0xFFFFFF9B);
            _spr_allow_bg.color = NGUIMath.HexToColor(0x4FACBBFF);
        }
            

		Dictionary<ulong, fcPlayer > player_list = fcSingleton<fcBattleManager>.Instance.GetPlayerList();

        // 실제 옵저버중 우리 방에 유저들만 추려낸다.
        List<fcPlayer> observer_list = new List<fcPlayer>();
        // Keeps only players flagged as observers whose status is not Disconnect, Exit or None.
        foreach (fcPlayer player in player_list.Values)
        {
            if (player.p_is_observer == false) continue;

            if (player.p_battle_status == fcE_PLAYER_STATUS_TYPE.Disconnect) continue;
            if (player.p_battle_status == fcE_PLAYER_STATUS_TYPE.Exit) continue;
            if (player.p_battle_status == fcE_PLAYER_STATUS_TYPE.None) continue;

            observer_list.Add(player);
        	
        }

		// Observers watching a different target player number than the local player are collected
		// first and removed afterwards, because removing from observer_list inside its own foreach
		// would throw.
		if(observer_list.Count > 0)
		{
			List<fcPlayer> al_my_region_player_list = new List<fcPlayer>();

			foreach(fcPlayer observer in observer_list)
			{
				if(observer.p_target_player_no != fcSingleton<fcPlayerInfo>.Instance.p_target_player_no)
				{
					al_my_region_player_list.Add(observer);
				}
			}

			foreach(fcPlayer remove_observerp in al_my_region_player_list)
			{
				observer_list.Remove(remove_observerp);
			}
		}
		
        // The count is set before the list may be cleared below, so it shows the real number even
        // when names are hidden.
        _lbl_observer_count.text = observer_list.Count.ToString();
		
        observer_list.Sort(delegate (fcPlayer x, fcPlayer y) {
            return x.p_name.CompareTo(y.p_name);
        });

        _btn_observer.gameObject.SetActive(true);

        // Destroy takes effect at end of frame, so DetachChildren unparents the old clones at once
        // and keeps them out of the Reposition below.
        for (int i = 0; i < _name_list.Count; ++i)
        {
        	GameObject.Destroy(_name_list[i].gameObject);
        	_name_list[i] = null;
        }

		_grd_observers.transform.DetachChildren();

        _name_list.Clear();
		if(is_allow_observe == false)
			observer_list.Clear();

        // This checks the stored flag, not is_allow_observe: an observer with the flag off and no
        // observers falls to the loop, which adds nothing. A non-observer with the flag off has an
        // empty list, so no labels are built.
        if (observer_list.Count == 0 && fcSingleton<fcPlayerInfo>.Instance.p_is_allow_observe == true)
        {
            UILabel label = GameObject.Instantiate(_lbl_ovserver_name.gameObject).GetComponent<UILabel>();
            label.transform.SetParent(_grd_observers.transform);
            label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Nothing");
            label.transform.localScale = Vector3.one;
            label.gameObject.SetActive(true);
            _name_list.Add(label);
        }
        else
        {
            for (int i = 0; i < observer_list.Count; ++i)
            {
                UILabel label = GameObject.Instantiate(_lbl_ovserver_name.gameObject).GetComponent<UILabel>();
                label.transform.SetParent(_grd_observers.transform);
                label.text = observer_list[i].p_name;
                label.transform.localScale = Vector3.one;
                label.gameObject.SetActive(true);
                _name_list.Add(label);
            }
        }

    	if(fcSingleton<fcPlayerInfo>.Instance.p_is_allow_observe)
    	{
			_lbl_btn_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Forbid");
			_lbl_observer_count_detail.gameObject.SetActive(true);
            _spr_list_bg.gameObject.SetActive(true);
    	}
    	else
    	{
			_lbl_btn_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Allow");
			_lbl_observer_count_detail.gameObject.SetActive(false);
    		_spr_list_bg.gameObject.SetActive(false);
    	}

		// When observing is not allowed the list was cleared, so the detail count reads zero, but
		// that label is also hidden then.
		int max_observer_count = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.ObserverCount);
		_lbl_observer_count_detail.text = fcSingleton<fcGameText>.Instance.GetText("GT_Observer_Count").Replace("{value1}", observer_list.Count.ToString()).Replace("{value2}", max_observer_count.ToString());

    	_grd_observers.Reposition();

		// Example: three labels of height 30 give 30 * 3 + 10 = 100.
		_grd_observers.GetComponent<UIWidget>().height = (int)_lbl_ovserver_name.height*_name_list.Count + 10;
	}
}
