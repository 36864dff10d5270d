/*
 * Shows up to five lit markers for one player's full-card turn count, with a color chosen by how
 * many remain. SetData stores the player passed in, and RenderUI reads that player's count on each
 * render, so a player must be set before anything is drawn. The two subclasses differ only in the
 * UI type they register under, one per player.
 */
using UnityEngine;
using System;

public class fcUI_AttackTurnLimit : fcUI
{
    private UnityEngine.GameObject _light;
    private fcPlayer _player;
    /// <summary>
    /// Index 0 holds child "5" and index 4 holds child "1", so the lights fill from the "5" end as
    /// the count rises.
    /// </summary>
    private UISprite[] _spr_lights = new UISprite[5];

    #region initialze
    public override void InitComponents()
    {
        base.InitComponents();

        _light = GetGameObject("Light");

        _spr_lights[0] = _light.transform.Find("5").GetComponent<UISprite>();
        _spr_lights[1] = _light.transform.Find("4").GetComponent<UISprite>();
        _spr_lights[2] = _light.transform.Find("3").GetComponent<UISprite>();
        _spr_lights[3] = _light.transform.Find("2").GetComponent<UISprite>();
        _spr_lights[4] = _light.transform.Find("1").GetComponent<UISprite>();

        // Starts hidden until the panel is shown through the UI manager.
        Hide();
    }
    #endregion initialze

    #region set-renderUI
    //입력받는 데이터는 플레이어 정보이다
    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);
        // Null data keeps the previously stored player instead of clearing it.
        if (data == null)
        {
            return;
        }
        _player = data as fcPlayer;
    }
    public override void RenderUI()
    {
        base.RenderUI();
        if (_player == null)
        {
            return;
        }

        // A count of zero or less hides the whole light group and leaves the individual sprites as
        // they were.
        if (_player.p_full_card_turn_count <= 0)
        {
            _light.gameObject.SetActive(false);
            return;
        }

        _light.gameObject.SetActive(true);

        Color light_color = Color.white;
        // A count of 4 or more picks the first color, 2 or 3 the second, and 1 the third.
        if (_player.p_full_card_turn_count >= 4)
        {
            light_color = NGUIMath.HexToColor(0x25EE47FF);
        }
        else if (_player.p_full_card_turn_count >= 2)
        {
            light_color = NGUIMath.HexToColor(0xFFE300FF);
        }
        else
        {
            light_color = NGUIMath.HexToColor(0xEE3125FF);
        }
        for (int i = 0; i < _spr_lights.Length; i++)
        {
            // Lights the first count entries: a count of 3 lights indices 0 to 2 (children "5",
            // "4", "3") and hides 3 and 4, while any count above 5 lights all five.
            if (i <= (_player.p_full_card_turn_count - 1))
            {
                _spr_lights[i].gameObject.SetActive(true);
                _spr_lights[i].color = light_color;
            }
            else
            {
                _spr_lights[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion set-renderUI
}
public class fcUI_AttackTurnLimit1 : fcUI_AttackTurnLimit
{
    #region UIType
    //첫번째 플레이어
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_AttackTurnLimit1;
    }
    #endregion UIType
}
public class fcUI_AttackTurnLimit2 : fcUI_AttackTurnLimit
{
    #region UIType
    //두번째 플레이어
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_AttackTurnLimit2;
    }
    #endregion UIType
}
