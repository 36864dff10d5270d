using TMPro;
using UnityEngine;

/// <summary>
/// 배틀 내에서의 Gold 를 제어한다.
/// - 베팅한 골드량을 보여준다.
/// - 획득한 골드량을 보여준다.
/// </summary>
public class fcStageGold : MonoBehaviour
{
    /// <summary>
    /// 연출에 필요한 시간 
    /// </summary>
    private const float DIRECTION_TIME = 1.0f;
    /// <summary>
    /// 베팅한 골드를 보여줄 텍스트
    /// </summary>
    public TextMeshPro _txt_betting_gold;
    /// <summary>
    /// 갱신때 증가한 골드를 보여줄 텍스트
    /// </summary>
    public TextMeshPro _txt_betting_add_gold;
    /// <summary>
    /// 연출중인 long tween 의 id 
    /// </summary>
    private int _betting_tween_id;
    /// <summary>
    /// 현재 UI 상 표시되어야 하는 골드의 량 
    /// </summary>
    private long _ui_gold;
    /// <summary>
    /// 골드의 표시 여부
    /// </summary>
    private bool _is_show_betting_gold;

    /// <summary>
    /// Length of the "+ gold" clip. The popup is hidden after this long.
    /// </summary>
    private float _gold_add_ani_time;

    #region unity 이벤트
    void Start()
    {
        _is_show_betting_gold = true;
        _txt_betting_gold.gameObject.SetActive(_is_show_betting_gold);

        // The add-gold text needs an Animation with a clip named "BettingPlusGold", or Start
        // throws.
        _gold_add_ani_time = _txt_betting_add_gold.GetComponent<Animation>()["BettingPlusGold"].length;
    }
    #endregion
    /// <summary>
    /// 베팅 정보에 대한 UI 를 갱신한다.
    /// 현재 표시중인 골드 와 실제 서버에 저장된 골드의 값이 다른 경우 연출과 함께 변한다.
    /// </summary>
    public void SetGold()
    {
        // Also returns while hidden, so _ui_gold keeps the last shown value and the next call
        // animates the whole difference.
        if (_is_show_betting_gold == false)
            return;

        if (_ui_gold != fcBattleManager.Instance.GetBattleGold())
        {
            var add_gold = fcBattleManager.Instance.GetBattleGold() - _ui_gold;

            // Only increases show the popup. Decreases just count down.
            if (add_gold > 0)
            {
                _txt_betting_add_gold.text = "+ " + fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(add_gold));
                _txt_betting_add_gold.gameObject.SetActive(true);
                LeanTween.delayedCall(gameObject, _gold_add_ani_time, () =>
                {
                    _txt_betting_add_gold.gameObject.SetActive(false);
                });
            }
            // A running count-up is cancelled first so two tweens do not write the text. The new
            // one starts from the last target, not from the value on screen.
            fcLongTween.GetInst().Cancel(_betting_tween_id);
            _betting_tween_id = fcLongTween.GetInst().Value(gameObject,
                                                            _ui_gold,
                                                            fcBattleManager.Instance.GetBattleGold(),
                                                            DIRECTION_TIME,
                                                            ChangeGold);
            // The target is stored right away, so a repeat call during the count-up starts no new
            // tween.
            _ui_gold = fcBattleManager.Instance.GetBattleGold();
        }
    }
    /// <summary>
    /// long tween 의 연출 콜백
    /// </summary>
    /// <param name="arg"></param>
    private void ChangeGold(long arg)
    {
        _txt_betting_gold.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(arg));
    }
}
