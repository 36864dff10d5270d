using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Plays the hand-rank or turn animation child for whichever side is acting.
/// </summary>
public class fcCardRankDirectionMgr : MonoBehaviour
{
	/// <summary>
	/// 승패 연출 매니져 
	/// </summary>
	private static fcCardRankDirectionMgr _instance = null;

	/// <summary>
	/// 연출 종류 및 프리팹 리스트 
	/// key = hand_rank
	/// value = 하위 오브젝트 이름 
	/// </summary>
	private Dictionary<fcE_HAND_RANK_TYPE, string> _direction_dic = new Dictionary<fcE_HAND_RANK_TYPE, string>();

    #region 외부 호출 
    public static fcCardRankDirectionMgr GetInst()
	{
		return _instance;
    } 
    #endregion
	#region 외부 제어 및 내부 제어 
	public void Play(fcE_HAND_RANK_TYPE hand_rank, System.Action end_callback)
	{
		// Ranks with no entry run the callback at once. Mapped ranks also run a given callback at once
		// when loading blocks play, and do not run it when the child is missing.
		if (_direction_dic.ContainsKey(hand_rank))
		{
            // 게임 로딩 중에는 연출을 하지 않는다
            if (fcLoadingScreen.GetInst() != null && fcLoadingScreen.GetInst()._battle_container != null && fcLoadingScreen.GetInst()._battle_container.activeInHierarchy == true)
            {
                if (end_callback != null)
                    end_callback();
                return;
            }

            string go_name = string.Empty;
			go_name = _direction_dic[hand_rank];

            // 내 턴이면 누가했는지 붙여주고
            if (fcBattleManager.Instance.IsMyTurn())
            {
                // Child objects must be named "<base>_P1" or "<base>_P2"; the side comes from
                // whose turn it is.
                go_name = go_name + "_P1";
            }
            else
            {
                go_name = go_name + "_P2";
            }
			Transform direction_go = this.transform.Find(go_name);
			if (direction_go != null)
			{
				fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.Effect_Card_Attack);
				fcAutoAnimationCloser closer = direction_go.GetComponent<fcAutoAnimationCloser>();
				if (closer == null)
					closer = direction_go.gameObject.AddComponent<fcAutoAnimationCloser>();

				// The object is activated before the callback is set. The closer only checks in
				// Update, so it picks up the callback before its next check.
				direction_go.gameObject.SetActive(true);
				closer.SetCloseCallBack(end_callback);
			}
		}
		else
		{
			end_callback();
		}
	}
	#endregion

	#region  Unity 이벤트
	private void Awake()
    {
		// These keys must be unique; Add throws if a rank is mapped twice.
		_instance = this;

		_direction_dic.Add(fcE_HAND_RANK_TYPE.Count, "UIB_Turn"); // Count = '한 턴' 을 의미 
		_direction_dic.Add(fcE_HAND_RANK_TYPE.ThreeOfAKind, "UIB_Triple");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.Straight, "UIB_Straight");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.Flush, "UIB_Flush");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.FullHouse, "UIB_FullHouse");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.FourOfAKind, "UIB_Fourcards");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.StraightFlush, "UIB_StraightFlush");
		_direction_dic.Add(fcE_HAND_RANK_TYPE.RoyalFlush, "UIB_RoyalFlush");
	}
	#endregion
}
