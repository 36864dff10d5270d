/*
 * Yes/no box variant that also shows a title, an item icon and a coloured item count, read from an
 * MBData_Item. Its one-time setup turns off panel resizing and adjusts the button grid for the
 * stretcher's extra screen size.
 */
using UnityEngine;
using System;

public class fcMsgBoxYesNo_Item : fcMsgBoxYesNo
{
    public class MBData_Item : MBData
    {
        public Texture _icon_texture;
        public string _item_count;
        public Color _item_count_color = Color.white;
    }

    private fcUITexture _icon_tex;
    private UILabel _item_count_label;

    private bool _is_init = false;

    public override void InitComponents()
    {
        base.InitComponents();

        // The base setup runs on every call, but the grid adjustment below runs only once, so the
        // offset is never applied twice.
        if (_is_init)
        {
            return;
        }
        _is_init = true;

        _is_can_resize_panel_size = false;

        _lbl_title = GetLabel("Lbl_BoxTitle");
        _icon_tex = GetFCTexture("Tex_Icon");
        _item_count_label = GetLabel("Lbl_ItemNumb");

        fcUIStretcher uiStretcher = _spr_panel.GetComponent<fcUIStretcher>();

        // Cell width grows by the extra screen width, and the grid moves down by half the extra
        // height.
        _grid.cellWidth += uiStretcher.GetIncreaseScreenSizeForRootSize().x;
        _grid.transform.localPosition -= new Vector3(0.0f, uiStretcher.GetIncreaseScreenSizeForRootSize().y * 0.5f, 0.0f);
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        MBData_Item msgbox_data = data as MBData_Item;
        _set_data = msgbox_data;
        _lbl_title.text = msgbox_data._title;

        // The description label is hidden when its text is empty.
        _lbl_Desc.gameObject.SetActive(!msgbox_data._desc.Equals(string.Empty));
        
        _icon_tex.mainTexture = msgbox_data._icon_texture;

        _item_count_label.text = msgbox_data._item_count;
        _item_count_label.color = msgbox_data._item_count_color;
    }
}
