/*
 * Popup listing ten poker hand ranks. InitComponents adds a HandRankInfo2 to each child "1" to
 * "10" and caches its labels. It then walks the rank enum from RoyalFlush up to Count, writing
 * each rank's name and description into slot (int)type - 1. The close button hides the popup.
 */
using UnityEngine;

[fcComponent]
public class fcUI_PokerHandsInfo2 : fcUIPopup
{

    public class HandRankInfo2 : MonoBehaviour
    {
        public UILabel _lbl_rank_name;
        public UILabel _lbl_rank_desc;
        public UILabel _lbl_rank_price;
        public UILabel _lbl_add_gold;

        public void Init()
        {
            _lbl_rank_name = transform.Find("Lbl_Name").GetComponent<UILabel>();
            _lbl_rank_desc = transform.Find("Lbl_Info").GetComponent<UILabel>();
            _lbl_rank_price = transform.Find("Gold").Find("Lbl_Value").GetComponent<UILabel>();

            // The ADD child is optional; without it, _lbl_add_gold stays null.
            if (transform.Find("ADD") != null)
                _lbl_add_gold = transform.Find("ADD").Find("Label").GetComponent<UILabel>();
        }
    }

    HandRankInfo2[] _rank_info = new HandRankInfo2[10];

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.B_PokerHandsInfo2; }

    public override void InitComponents()
    {
        base.InitComponents();

        SetButtonEvent("Spr_Close", Handler_Btn_Close);

        // The count of 10 must match both the array size and the number of child objects named "1"
        // to "10".
        for (int i = 0; i < 10; i++)
        {
            _rank_info[i] = GetGameObject((i+1).ToString()).AddComponent<HandRankInfo2>();
            _rank_info[i].Init();
        }

        for (fcE_HAND_RANK_TYPE type = fcE_HAND_RANK_TYPE.RoyalFlush; type != fcE_HAND_RANK_TYPE.Count; type++)
        {
            fcDataInfoHandRank data = fcSingleton<fcDataManager>.Instance.GetDataHandRank(type);
            // The slot mapping needs the ranks from RoyalFlush to just before Count to have values
            // 1 to 10. A value outside that range throws IndexOutOfRangeException.
            HandRankInfo2 info = _rank_info[(int)type - 1];

            info._lbl_rank_name.text = data.p_name;
            info._lbl_rank_desc.text = data.p_desc;
        }

        SetLabelText("Lbl_Title", "GT_Hand_Rank_Info_Desc");
    }

    public override void RenderUI()
    {
        base.RenderUI();

    }

    void Handler_Btn_Close()
    {
        Hide();
    }
}
