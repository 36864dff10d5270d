/*
 * Popup base built on fcUIAnibox: LockDirection and ReleaseDirection fade the inherited
 * input-block sprite in and out to hold back input during a transition, and closing goes through
 * the UI manager's escape handling.
 */
using UnityEngine;

public class fcUIPopup : fcUIAnibox
{
    protected bool _is_can_hide = true;

    #region 입력 제한 및 복구
    public void LockDirection()
    {
        // Cancelling first lets a lock interrupt a running release fade; the sprite fades to alpha
        // 0.5 over 0.1 seconds.
        _spr_input_block.gameObject.SetActive(true);
        // 입력을 차단한다.
        LeanTween.cancel(_spr_input_block.gameObject);
        LeanTween.value(_spr_input_block.gameObject, SetInputBlockAlpha, _spr_input_block.alpha, 0.5f, 0.1f);
    }

    public void ReleaseDirection()
    {
        // 입력을 복구한다.
        LeanTween.cancel(_spr_input_block.gameObject);
        LeanTween.value(_spr_input_block.gameObject, SetInputBlockAlpha
            , _spr_input_block.alpha, 0.01f, 0.1f).setOnComplete(ReleaseDone);
        ReleaseDone();
    }

    void ReleaseDone()
    {
        _spr_input_block.gameObject.SetActive(false);
    }

    void SetInputBlockAlpha(float arg)
    {
        _spr_input_block.alpha = arg;
    }
    #endregion

    #region 기본 고정이벤트 함수들


    protected virtual void Handler_Btn_Close()
    {
        fcSingleton<fcUIManager>.Instance.KeyUpEscape();
    }
    #endregion



    #region get, set
    /// <summary>
    /// Overridable so subclasses can refuse hiding; by default it returns _is_can_hide, which
    /// starts as true.
    /// </summary>
    public virtual bool IsCanHide()
    {
        return _is_can_hide;
    }
    #endregion
}
