/*
 * Deals four suit cards for a skill that lets the player pick a card type, and animates them out
 * around the chosen one. Card i gets type value i + 1, and DisapperSuitCard reverses that mapping
 * from the first client skill parameter to find the card to highlight. A block sprite covers the
 * cards while either animation runs and is lifted when the deal finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class fcUIScene_BattleSuitSelect : fcUIScene
{
  public GameObject _suit_card_prefab;
  private Transform _parent_transform;
  /// <summary>
  /// Indices 0 to 3 carry card type values 1 to 4.
  /// </summary>
  private fcUI_CardSuit[] _suit_cards = new fcUI_CardSuit[4];
  private GameObject _spr_lock;

  public override fcUIBase.UIType GetUIType()
  {
    return fcUIBase.UIType.B_Scene_BattleSuitSelect;
  }

  public override void InitComponents()
  {
    base.InitComponents();

    _spr_lock = GetGameObject("Spr_Block");
    _parent_transform = GetGameObject("Scroll_SkillCardSuit").transform;
    
    for (int i = 0; i < _suit_cards.Length; ++i)
    {
      // Cards are created once here; AppearSuitCard only resets their data.
      _suit_cards[i] = UnityEngine.Object.Instantiate(_suit_card_prefab).GetComponent<fcUI_CardSuit>();
      _suit_cards[i].transform.SetParent(_parent_transform);
      _suit_cards[i].transform.localScale = Vector3.one;
      _suit_cards[i].transform.localPosition = Vector3.zero;
      _suit_cards[i].InitComponents();
    }

    SetLabelText("Lbl_SkillSelectTitle", "GT_SelectChangeCardType", true);
  }

  public override void Show( System.Enum state = null , object set_data = null , bool is_power_show = false )
  {
    base.Show(state ,set_data, is_power_show);

    AppearSuitCard(set_data as Action);
  }

  public void AppearSuitCard(Action end_callback)
  {
    // The block stays up until the deal finishes, then end_callback runs, so end_callback must not
    // be null.
    _spr_lock.gameObject.SetActive(true);

    List<GameObject> _target_list_for_animation = new List<GameObject>();
    for (int i = 0; i < _suit_cards.Length; ++i)
    {
      // The boxed int is read by fcUI_CardSuit.SetData as the card type.
      _suit_cards[i].SetData(null, i + 1);
      _suit_cards[i].RenderUI();
      _target_list_for_animation.Add(_suit_cards[i].gameObject);
    }

    fcCardAnimation.AnimationData anim_data = new fcCardAnimation.AnimationData();
    float anim_time = fcSingleton<fcCardAnimation>.Instance.AppearAnimation(anim_data, _target_list_for_animation);

    LeanTween.delayedCall(this.gameObject, anim_time, ()=> 
      { 
        _spr_lock.gameObject.SetActive(false);
        end_callback(); 
      });
  }

  public void DisapperSuitCard(Action end_callback)
  {
    _spr_lock.gameObject.SetActive(true);

    List<GameObject> _target_list_for_animation = new List<GameObject>(); 
    foreach (var item in _suit_cards)
    {
      _target_list_for_animation.Add(item.gameObject);
    }

    fcCardAnimation.AnimationData anim_data = new fcCardAnimation.AnimationData();

    if (fcSingleton<fcBattleManager>.Instance.GetClientSkillParamList().Count != 0)
    {
      // Example: the card created with value 3 stores parameter 3, which gives index 2. With no
      // parameters the AnimationData default is kept.
      anim_data._select_index = (int)fcSingleton<fcBattleManager>.Instance.GetClientSkillParamList()[0] - 1; //파라미터는 카드별로 정해진 enum값을 서버로 넘김.
    }

    float anim_time = fcSingleton<fcCardAnimation>.Instance.DisappearAnimation(anim_data, _target_list_for_animation);

    LeanTween.delayedCall(this.gameObject, anim_time, end_callback);
  }

  /// <summary>
  /// Left empty: the cards are drawn in AppearSuitCard and the title is set once in InitComponents.
  /// </summary>
  public override void RenderUI()
  {

  }
}
