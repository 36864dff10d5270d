/*
 * Plays the sudden-death announcement: a pulsing vignette, a sound and an effect, then after a
 * fixed delay it shows the bonus-damage UI, runs the caller's Action and hides itself.
 */
using System;
using UnityEngine;

/// <summary>
/// 서든데스 결과 UI
/// </summary>
public class fcUIScene_BattleSuddenDeath : fcUIScene
{
  private Action show_end_cb = null;

  private GameObject _show_effect;
  private fcUITexture _txt_vignette;

  public override fcUIBase.UIType GetUIType()
  {
    return fcUIBase.UIType.B_Scene_BattleSuddenDeath;
  }

  public override void InitComponents()
  {
    base.InitComponents();

    _txt_vignette = GetGameObject("txt_vignette").GetComponent<fcUITexture>();
  }

  public override void Show(System.Enum state = null , object set_data = null , bool is_power_show = false )
  {
    base.Show(state ,set_data, is_power_show);

    // Nothing plays unless set_data is given, and it must be an Action.
    if( set_data != null )
    {
      fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.UI_Sudden_Death );

      // The vignette alpha ping-pongs between 0.8 and 1 in 0.3 s legs, then fades from 0.8 to 0
      // over 0.3 s.
      LeanTween.value(gameObject, (float arg) => { _txt_vignette.alpha = arg; } , 0.8f , 1f , 0.3f).setEase(LeanTweenType.easeInOutQuart).setLoopPingPong( 2 ).setOnComplete(()=>
      {
        LeanTween.value(gameObject, (float arg) => { _txt_vignette.alpha = arg;},0.8f , 0f , 0.3f);
      });

      this.show_end_cb = (Action)set_data;
      _show_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("suddenDeath");
      if( _show_effect != null )
      {
        fcUtil.SetRenderQueue( _show_effect.gameObject , 3020 );
        _show_effect.transform.SetParent( this.transform );
        _show_effect.transform.localScale = Vector3.one;
        NGUITools.SetLayer( _show_effect.gameObject , this.gameObject.layer);
      }

      // Bonus damage appears at 2.57 s, 0.3 s before the callback and Hide, which are both
      // scheduled at 2.87 s.
      LeanTween.delayedCall(this.gameObject, 2.57f, ()=>
      {
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Static_BonusDamage);
      });

      LeanTween.delayedCall(this.gameObject, 2.87f, this.show_end_cb);
      LeanTween.delayedCall(this.gameObject, 2.87f, this.Hide);
    }

  }

  /// <summary>
  /// Destroys the effect on Hide because each Show fetches a new one.
  /// </summary>
  public override void Hide()
  {
    base.Hide();

    if( _show_effect != null )
    {
      Destroy( _show_effect.gameObject );
    }
  }
}
