/*
 * Manages the battle's return and OK buttons, each of which runs a callback supplied from outside.
 * The return callback comes through SetData and the OK callback through SetVisibleOkBtn. Show
 * works out whether the return button appears. SetVisibleOkBtn repositions both buttons so OK
 * takes the return button's spot and pushes it left. Both buttons are hidden after InitComponents.
 */
using UnityEngine;


/// <summary>
/// 배틀에 사용되는 시스템 버튼
/// 
/// 취소 버튼, 확인 버튼들이 있다
/// </summary>
public class fcUI_BattleStaticSystemButton : fcUI
{
    System.Action _return_callback;
    System.Action _ok_callback;

    fcUIButton _btn_return;
    fcUIButton _btn_ok;
    UILabel _lbl_btn_return_desc;
    UILabel _lbl_btn_ok_desc;

    public fcUI_BattleStaticSystemButton()
    {
    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_SystemButton;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _btn_return = GetButton("Btn_Return");
        _btn_return.SetEventHandler(Handler_Btn_Return);
        _btn_return.gameObject.SetActive(false);

        _btn_ok = GetButton("Btn_OK");
        _btn_ok.SetEventHandler(Handler_Btn_OK);
        _btn_ok.gameObject.SetActive(false);

        _lbl_btn_return_desc = GetLabel("Lbl_BtnReturnDesc");
        _lbl_btn_ok_desc = GetLabel("Lbl_BtnOKDesc");

		_btn_return.transform.localPosition = new Vector3(-110, 170, 0);
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // Each Show starts from a hidden, unscaled return button with its scale tween off. It then
        // shows the button only on the local player's turn, and only when the P1 seat is theirs.
        if (_btn_return != null)
        {
            _btn_return.gameObject.SetActive(false);
            _btn_return.GetComponent<TweenScale>().enabled = false;
            _btn_return.transform.localScale = Vector3.one;

            if (fcSingleton<fcBattleManager>.Instance.IsMyTurn())
            {
                if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
                {
                    _btn_return.gameObject.SetActive(true);

                    // 스킬을 더이상 사용할 수 없으면 취소 버튼 애니로 호출
                    if (fcSingleton<fcBattleManager>.Instance.GetUseAbleSkillCount() == 0
                        && fcBattleStateHandler.GetInst().GetCurrentState() is fcBattleSelectSkill)
                    {
                        // The pulse restarts from its first frame on each Show, so it plays fully
                        // even if it ran before.
                        TweenScale tween = _btn_return.GetComponent<TweenScale>();
                        tween.enabled = true;
                        tween.ResetToBeginning();
                        tween.PlayForward();
                    }
                } else 
                {
                    _btn_return.gameObject.SetActive(false);
                }
            }else 
            {
                _btn_return.gameObject.SetActive(false);
            }
        }
    }


    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (data != null)
        {
            // A null data keeps the previous callback. A non-null value that is not a
            // System.Action clears it, since the cast yields null.
            _return_callback = data as System.Action;

        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _lbl_btn_return_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_Cancel");
        _lbl_btn_ok_desc.text = fcSingleton<fcGameText>.Instance.GetText("GT_OK");
    }

    /// <summary>
    /// Outside the local player's turn the OK button is hidden, and neither its callback nor any
    /// position changes. On the local turn, showing OK puts it at x = -110 and moves return to x =
    /// -320; hiding OK moves return back to -110.
    /// </summary>
    public void SetVisibleOkBtn(bool arg, System.Action ok_callback)
    {
        if (fcSingleton<fcBattleManager>.Instance.IsMyTurn())
        {
            _btn_ok.gameObject.SetActive(arg);
            _ok_callback = ok_callback;

            if (arg == true)
            {
                _btn_ok.transform.localPosition = new Vector3(-110, 170, 0);
                _btn_return.transform.localPosition = new Vector3(-320, 170, 0);
            }else 
            {
                _btn_return.transform.localPosition = new Vector3(-110, 170, 0);
            }
        } else
        {
            _btn_ok.gameObject.SetActive(false);
        }
    }

    private void Handler_Btn_Return()
    {
        if (_return_callback != null)
            _return_callback();
    }

    private void Handler_Btn_OK()
    {
        if (_ok_callback != null)
            _ok_callback();
    }
}
