using UnityEngine;

/// <summary>
/// Popup describing each hand rank: InitComponents attaches a HandRankInfo to each child named "1"
/// to "10" and fills its name and description from the hand-rank data. The close sprite hides it.
/// </summary>
public class fcUI_PokerHandsInfo : fcUIPopup
{ 
	public class HandRankInfo : MonoBehaviour
	{		
		public UILabel _lbl_rank_name;
        public UILabel _lbl_rank_desc;

		public UISprite _icon_sprite;

		public void Init ()
		{
			_lbl_rank_name = transform.Find("Lbl_Name").GetComponent<UILabel>();
			_lbl_rank_desc = transform.Find("Lbl_Info").GetComponent<UILabel>();
			_icon_sprite = transform.Find("Spr_Icon").GetComponent<UISprite>();
		}		
	}

    /// <summary>
    /// Slot i holds the HandRankInfo for the child named i+1.
    /// </summary>
    HandRankInfo[] _rank_info = new HandRankInfo[10];

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_PokerHandsInfo;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        SetButtonEvent("Spr_Close", Handler_Btn_Close);

        for (int i = 0; i < 10; ++i)
        {
            _rank_info[i] = GetGameObject((i+1).ToString()).AddComponent<HandRankInfo>();
            _rank_info[i].Init();
        }

        for (fcE_HAND_RANK_TYPE type = fcE_HAND_RANK_TYPE.RoyalFlush; type != fcE_HAND_RANK_TYPE.Count; ++type)
        {
            fcDataInfoHandRank info_data = fcSingleton<fcDataManager>.Instance.GetDataHandRank(type);
            // Type value minus one picks the slot, so a type whose value is 3 fills slot 2, the
            // child named "3".
            HandRankInfo ui_data = _rank_info[(int)type - 1];

            ui_data._lbl_rank_name.text = info_data.p_name;
            ui_data._lbl_rank_desc.text = info_data.p_desc;
        }

        SetLabelText("Lbl_Title", "GT_Hand_Rank_Info_Desc");
    }

    public override void RenderUI ()
	{
		base.RenderUI();
	}

    void Handler_Btn_Close()
    {
        Hide();
    }
}
