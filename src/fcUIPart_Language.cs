/*
 * Shows the selectable languages as a grid in the option screen's left column. SetData positions
 * the part and sizes the grid cells from the background widget. On its first call only, it also
 * clones one item per usable language from the data manager. RenderUI redraws those items and
 * repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 언어 part
/// </summary>
public class fcUIPart_Language : fcUIPart
{
    [SerializeField] private fcUIGridItem_Language _origin_item;
    private UIGrid _grid;
    private List<fcUIGridItem_Language> _language_item_lists = new List<fcUIGridItem_Language>();
    //------------------------------------------------------------------------------
    // base method

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.M_Part_Language; }

    public override void InitComponents()
    {
        base.InitComponents();

        this.SetLabelText("Lbl_Language", "GT_Option_Tab_Language");
        _grid = this.GetGameObject("Grid").GetComponent<UIGrid>();
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if(data is UIWidget)
        {
            UIWidget widget = data as UIWidget;
            float increace_add_y_value = widget.GetComponent<fcUIStretcher>().GetIncreaseScreenSizeForRootSize().y * 0.5f;

            // The part moves to the left third and each cell is a third of the width: a width of
            // 1200 gives x = -400 and 400-wide cells, raised by half the stretcher's extra height.
            this.transform.localPosition = new Vector3((widget.width / -3), increace_add_y_value, 0);
            _grid.cellWidth = widget.width / 3;
        }

        // Items are built only while the list is empty, so repeated SetData calls reuse the
        // existing items instead of cloning them again.
        if (_language_item_lists.Count == 0)
        {
            foreach (fcE_LANGUAGE_TYPE type in fcSingleton<fcDataManager>.Instance.p_other_data.p_usable_langauge_list)
            {
                // 시스템 언어가 한국어가 아니면 한국어는 표시하지 않는다.
                if (type == fcE_LANGUAGE_TYPE.KOR && Application.systemLanguage != SystemLanguage.Korean)
                {
                    continue;
                }
                fcUIGridItem_Language language_item = Object.Instantiate(_origin_item, _grid.transform);
                language_item.InitComponents();
                language_item.SetData(type, null);
                _language_item_lists.Add(language_item);

            }
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        foreach(fcUIGridItem_Language item in _language_item_lists)
        {
            item.RenderUI();
        }
        // Repositioning after the items render lays them out with the cell width set in SetData.
        _grid.Reposition();
    }
    //------------------------------------------------------------------------------


}
