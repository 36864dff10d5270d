/*
 * Renders one row of the season rank table from an fcSeasonRankClassInfo entry. The row shows the
 * rank name in its own colour, the score description, the rank number, and an icon loaded by image
 * name from the rank icon folder.
 */
using UnityEngine;

public class fcUIGridItem_RankInfo : fcUISimpleBaseGridItem
{
    UILabel _rank_num_label;
    UILabel _rank_name_label;
    UILabel _rank_desc_label;
    fcUITexture _rank_icon_texture;

    fcSeasonRankClassInfo _data;

    // Init
    public override void InitComponents()
    {
        base.InitComponents();

        _rank_num_label = GetLabel("Lbl_RankNumb");
        _rank_name_label = GetLabel("Lbl_RankName");
        _rank_desc_label = GetLabel("Lbl_RankDesc");
        _rank_icon_texture = GetFCTexture("Tex_RankIcon");

    } //InitComponents()

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Data of any other type is ignored, and the previous entry is kept.
        if(data is fcSeasonRankClassInfo) _data = data as fcSeasonRankClassInfo;
    } //SetData()

    public override void RenderUI()
    {
        base.RenderUI();

        // RenderUI expects SetData to have stored an entry first.
        _rank_name_label.color = _data._name_label_color;
        _rank_name_label.text = _data.GetRankName();
        _rank_desc_label.text = _data.GetRankScoreDesc();
        _rank_num_label.text = _data.GetRankNum();
        _rank_icon_texture.mainTexture = fcResourceManager.Instance.Load<Texture>(
           fcResourceManager.ResourceFolderType.RankIcon, _data._image_name);
    } //RenderUI()

} //class fcUIGridItem_RankInfo
