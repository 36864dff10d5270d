/*
 * Adds an emoticon button to the first player's panel. ShowEmoticon in the base class checks for
 * this type to choose the first background sprite.
 */
using UnityEngine;

/// <summary>
/// p1 플레이어 정보
/// </summary>
public class fcUI_BattlePlayerInfo_P1 : fcUI_BattlePlayerInfo
{
	private fcUIButton _btn_emoticon;

	public fcUI_BattlePlayerInfo_P1()
	{
	}

	
	public override void InitComponents()
	{
		base.InitComponents();


		_btn_emoticon = GetButton("Emoticon");
		_btn_emoticon.SetEventHandler(Handler_Btn_Emoticon);
	}

	public override fcUIBase.UIType GetUIType()
	{
		return fcUIBase.UIType.B_Static_PlayerInfo_01;
	}


    public override void RenderUI()
    {
        base.RenderUI();

		// When the P1 seat belongs to someone other than the local player, as when observing, the
		// emoticon button is hidden.
		if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1) != null && 
            fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
			_btn_emoticon.gameObject.SetActive(false);
        }
    }


	public void Handler_Btn_Emoticon() 
	{
		// Toggles the emoticon window: it is hidden if its object is active and shown otherwise.
		if (fcSingleton<fcUIManager>.Instance.GetUI<fcUI_Emoticon>(fcUIBase.UIType.B_Static_Emoticon).gameObject.activeSelf)
		{
			fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);
		} else 
		{
			fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Static_Emoticon, null, null);
		}
	}
}
