/*
 * Shows a localized, scrolling list of season rank classes with a close button.
 */
using UnityEngine;

public class fcUIPopup_RankInfo : fcUIPopup
{
    fcUISimpleScrollView _scroll;

    public override fcUIBase.UIType GetUIType()
        { return fcUIBase.UIType.M_Popup_RankInfo; } //GetUIType()

    // Init
    public override void InitComponents()
    {
        base.InitComponents();

        SetLabelText("Lbl_Title", "GT_Season_Rank_Info_Popup_Title");
        SetButtonEvent("Btn_Close", Handler_Btn_Close);

        _scroll = GetScroll("ScrollView_UserRankInfo");

    } //InitComponents()

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Each SetData hands the scroll the full rank class list from the data manager, so the
        // list is rebuilt every time.
        _scroll.SetData(fcSingleton<fcDataManager>.Instance.p_other_data.GetSeasonRankClassInfo());
    } //SetData()

    public override void RenderUI()
    {
        base.RenderUI();
    } //RenderUI()

} //class fcUIPopup_RankInfo
