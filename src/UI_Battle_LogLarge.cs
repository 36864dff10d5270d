/*
 * Shows the full battle log as a sliding panel that holds a scroll list of text lines. Show slides
 * the background in from the left, subscribes the panel to text events from the battle log manager
 * and hides the small log. Hide slides it back and, only once that slide ends, hides the panel,
 * unsubscribes and brings the small log back. SetData stores the line list, and RenderUI hands it
 * to the scroll view, jumping to the last line on the first render after each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcGridItem_BattleLogLarge : fcUISimpleBaseGridItem
{
    UILabel _lbl_desc;
    UISprite _spr_turn;
    UILabel _lbl_turn;

    /// <summary>
    /// Starts as an empty string so RenderUI can call Contains before any data arrives.
    /// </summary>
    string _str_desc = string.Empty;

    #region initialize
    public override void InitComponents()
    {
        base.InitComponents();

        _lbl_desc = GetLabel("Lbl_Desc");
        _spr_turn = GetSprite("Spr_Turn");
        _lbl_turn = GetLabel("Lbl_Turn");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Null data keeps the previous text; non-string data sets it to null through the as cast.
        if (data != null)
        {
            _str_desc = data as string;
        }

    }

    public override void RenderUI()
    {
        base.RenderUI();

        // Any line containing "Turn" is shown as a turn marker in the turn label instead of the
        // description label.
        if(_str_desc.Contains("Turn"))
        {
            _spr_turn.gameObject.SetActive(true);
            _lbl_desc.gameObject.SetActive(false);

            _lbl_turn.text = _str_desc;
        }
        else
        {
            _spr_turn.gameObject.SetActive(false);
            _lbl_desc.gameObject.SetActive(true);

            _lbl_desc.text = _str_desc;
        }

    }

    #endregion initialize
}


public class fcUI_BattleLogLarge : fcUI
{
    fcUISimpleScrollView _scroll;
    List<string> _data;

    #region initialize
    /// <summary>
    /// The background slides between these x positions: -800 is the hidden spot and -303 the
    /// visible one.
    /// </summary>
    Vector3 _start_pos = new Vector3(-800f, 0f, 0f);
    Vector3 _end_pos = new Vector3(-303f, 0f, 0f);
    void OnEnable()
    {
        // Set on each enable so the next render with data scrolls to the newest line.
        _need_located_last_pos = true;
    }

    fcUIButton _btn_block;
    bool _need_located_last_pos;
    UISprite _spr_bg;
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_BattleLogLarge;
    }
    public override void InitComponents()
    {
        base.InitComponents();

        _scroll = GetGameObject("ScrollviewLog").GetComponent<fcUISimpleScrollView>();

        _btn_block = GetGameObject("Spr_Block").GetComponent<fcUIButton>();


        {
            EventDelegate del = new EventDelegate(Handler_Btn_Close);
            // Clearing first leaves exactly one close handler on the block sprite even if
            // InitComponents runs again.
            _btn_block.onClick.Clear();
            _btn_block.onClick.Add(del);
        }

        _spr_bg = GetSprite("Spr_BG");

        GetButton("btn_close").SetEventHandler(Handler_Btn_Close);
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        if(_spr_bg == null)
        {
            return;
        }

        // A Show that arrives while the background is still sliding, in or out, is ignored, so the
        // panel cannot restart mid-animation.
        if (LeanTween.isTweening(_spr_bg.gameObject))
        {
            return;
        }

        // Resetting to the hidden position before tweening makes every open start from the same
        // spot.
        _spr_bg.transform.localPosition = _start_pos;

        LeanTween.cancel(_spr_bg.gameObject);
        LeanTween.moveLocal(_spr_bg.gameObject, _end_pos, 0.3f).setEase(LeanTweenType.easeOutQuart);

        base.Show(state, set_data, is_power_show);

        // Paired with CancelTextSubscribe in the completion callback of Hide.
        fcSingleton<fcBattleLogManager>.Instance.SubscribeTextEvent(this);

        if (fcSingleton<fcUIManager>.Instance.IsExistUI(fcUIBase.UIType.B_Static_BattleLogSmall))
        {
            fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleLogSmall>(fcUIBase.UIType.B_Static_BattleLogSmall).Hide();
        }
    }
    public override void Hide()
    {
        if (_spr_bg == null)
        {
            return;
        }

        LeanTween.cancel(_spr_bg.gameObject);
        // Hide has no tweening guard, unlike Show and the close handler, so calling it directly
        // cancels a slide-in and moves the panel back out.
        LeanTween.moveLocal(_spr_bg.gameObject, _start_pos, 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(
            ()=>
            {
                base.Hide();
                fcSingleton<fcBattleLogManager>.Instance.CancelTextSubscribe();
                if (fcSingleton<fcUIManager>.Instance.IsExistUI(fcUIBase.UIType.B_Static_BattleLogSmall))
                {
                    fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleLogSmall>(fcUIBase.UIType.B_Static_BattleLogSmall).Show();
                }
            }
        );
    }
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        // Null data keeps the existing list.
        if (data != null)
        {
            _data = data as List<string>;
            return;
        }
    }
    #endregion initialize

    #region render
    public override void RenderUI()
    {
        base.RenderUI();
        if (_data != null)
        {
            // Only the first render after enable moves to the last index; later renders refresh
            // the data without moving.
            if (_need_located_last_pos)
            {
                _need_located_last_pos = false;
                _scroll.SetData(_data);

                // With 12 lines this moves to index 11.
                _scroll.MovePanelByIndex(_data.Count - 1, true);
                return;
            }

            _scroll.SetData(_data);
        }
    }
    #endregion render

    #region event
    void Handler_Btn_Close()
    {
        // Clicks that arrive during any slide are ignored.
        if (LeanTween.isTweening(_spr_bg.gameObject))
        {
            return;
        }
        Hide();
    }

    List<string> GetLogList()
    {
        // Builds a new list holding the same strings, so changes to the result do not touch _data.
        List<string> result = new List<string>();

        for(int i = 0; i < _data.Count; i++)
        {
            result.Add(_data[i]);
        }

        return result;
    }

    #endregion event
}
