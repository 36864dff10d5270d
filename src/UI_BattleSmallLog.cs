/*
 * Renders the compact battle log. Grid items each show a colored indicator with left and right
 * icons taken from a log entry, and clicking the small log panel opens the large log. The large
 * log's Show hides the small panel and its Hide shows it again, so the two panels swap places. The
 * icon panel only forwards its data to the base class.
 */
using UnityEngine;

public class fcUIGridItem_BattleLogSmall : fcUISimpleBaseGridItem
{
    fcBattleLogManager.SmallLogConatainer.SmallLogData _log_data;

    UISprite _spr_indicator;
    UISprite _spr_left_icon;
    UISprite _spr_right_icon;

    #region initialize
    public override void InitComponents()
    {
        base.InitComponents();

        _spr_indicator = GetSprite("Spr_Color");
        _spr_left_icon = GetSprite("Spr_Skill");
        _spr_right_icon = GetSprite("Spr_EndTurn");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Null data clears the entry so RenderUI hides the row; data of any other type also ends
        // up null through the as cast.
        if (data == null)
        {
            _log_data = null;
        }
        else
        {
            _log_data = data as fcBattleLogManager.SmallLogConatainer.SmallLogData;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        if (_log_data == null)
        {
            _spr_indicator.gameObject.SetActive(false);
            _spr_left_icon.gameObject.SetActive(false);
            _spr_right_icon.gameObject.SetActive(false);
            return;
        }

        // A white log color is treated like an empty entry and hides all three sprites.
        if(_log_data._log_color.Equals(Color.white))
        {
            _spr_indicator.gameObject.SetActive(false);
            _spr_left_icon.gameObject.SetActive(false);
            _spr_right_icon.gameObject.SetActive(false);
            return;
        }

        // The sprites are reactivated here because an earlier render with empty data may have
        // hidden them.
        _spr_indicator.gameObject.SetActive(true);
        _spr_left_icon.gameObject.SetActive(true);
        _spr_right_icon.gameObject.SetActive(true);

        _spr_indicator.color = _log_data._log_color;
        _spr_left_icon.spriteName = _log_data._left_img_name;
        _spr_right_icon.spriteName = _log_data._right_img_name;
    }

    #endregion initialize
}

public class fcUI_BattleLogSmall : fcUI
{
    UIButton _btn_this;
    #region initialize

    void Awake()
    {
    }
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_BattleLogSmall;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        // The button sits on this panel's own GameObject, so a click anywhere on the panel opens
        // the large log.
        _btn_this = GetComponent<UIButton>();

        _btn_this.onClick.Add(new EventDelegate(Handler_Btn_ShowLargeLog));
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
    }
    #endregion initialize

    #region render
    public override void RenderUI()
    {
        base.RenderUI();
    }
    #endregion render

    #region event
    // 대형 로그창을 오픈합니다.
    public void Handler_Btn_ShowLargeLog()
    {
        // Only asks the manager to show the large log; the large log's Show then hides this panel.
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Static_BattleLogLarge);
    }

    #endregion event
}

public class fcUI_BattleLogSmallIcon : fcUI
{
    fcBattleLog _log_data;

    #region initialize
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
    }
    #endregion initialize
}
