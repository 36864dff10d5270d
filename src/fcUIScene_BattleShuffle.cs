/*
 * Battle shuffle banner: Show hides the shuffle label after the base show. Direction plays the
 * banner: the background grows from zero height while the label slides in from x = -640 and fades
 * in, both over 0.2 s. It then holds 0.5 s, reverses the tweens with the label leaving toward x =
 * 640, and deactivates the shuffle container 0.2 s later.
 */
using System;
using System.Collections;
using UnityEngine;

public class fcUIScene_BattleShuffle : fcUIScene
{
    private GameObject      _transform_shuffle;
    private UISprite        _spr_shuffle_back;
    private UILabel         _lbl_shuffle;

    public fcUIScene_BattleShuffle() { }

    public override void InitComponents()
    {
        base.InitComponents();
        _lbl_shuffle = GetLabel("Lbl_BattleShuffle");
    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Scene_BattleShuffle;
    }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        
        _lbl_shuffle.gameObject.SetActive(false);
    }

    private IEnumerator Direction()
    {
        // Starts the background flat on Y and the label off to the left and transparent, so the
        // tweens below grow and slide them in.
        _spr_shuffle_back.transform.localScale = new Vector3(1, 0, 1);
        _lbl_shuffle.transform.localPosition = new Vector3(-640, 0, 0);
        _lbl_shuffle.alpha = 0;

        LeanTween.scaleY(_spr_shuffle_back.gameObject, 1f, 0.2f).setEase(LeanTweenType.easeOutBack);

        // LeanTween feeds the interpolated alpha from 0 to 1 into SetShuffleAlpha on each update.
        LeanTween.value(_lbl_shuffle.gameObject, SetShuffleAlpha, 0f, 1f, 0.2f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.moveLocalX(_lbl_shuffle.gameObject, 0, 0.2f).setEase(LeanTweenType.easeOutCirc);

        _transform_shuffle.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        LeanTween.scaleY(_spr_shuffle_back.gameObject, 0f, 0.2f).setEase(LeanTweenType.easeInBack);
                    
        LeanTween.value(_lbl_shuffle.gameObject, SetShuffleAlpha, 1f, 0f, 0.2f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalX(_lbl_shuffle.gameObject, 640, 0.2f).setEase(LeanTweenType.easeInCirc);

        // Waits for the 0.2 s exit tweens to finish before hiding the container.
        yield return new WaitForSeconds(0.2f);
        _transform_shuffle.gameObject.SetActive(false);
        
        yield return null;
    }

    private void SetShuffleAlpha(float arg)
    {
        _lbl_shuffle.alpha = arg;
    }
}
