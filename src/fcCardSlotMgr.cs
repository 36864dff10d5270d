/*
 * Holds the scene's card slot containers and camera anchor points, and moves cards between
 * layouts. The per-player getters choose the player 1 or player 2 container by checking a battle
 * UID with fcBattleManager. Start sets the singleton and initialises the containers, so each
 * container's slot array must already be filled. During card picking, ExpendP1DeckSlot fans the
 * hand out and darkens cards, recording particle colours in _color_dic. DownSizeP1DeckSlot then
 * moves the hand back and restores colours from that same dictionary, so the two work as a pair.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
/// <summary>
/// 카드의 이동을 제어한다. 
/// </summary>
public class fcCardSlotMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Start; GetInst returns null before then.
    /// </summary>
    private static fcCardSlotMgr _instance = null;

    [Header("카메라 사이)")]
    /// <summary>
    /// 배틀모드(카메라가 정면을 향하도록) 돌아가기 위한 자신의 카메라위치
    /// </summary>
    public Transform _cam_target_p1_view_pos;
    /// <summary>
    /// 배틀모드(카메라가 정면을 향하도록) 돌아가기 위한 상대의 카메라위치
    /// </summary>
    public Transform _cam_target_p2_view_pos;
    /// <summary>
    /// 배틀모드(카메라가 정면을 향하도록) 내 턴 카메라
    /// </summary>
    public Transform _cam_normal_view_pos;

    [Header("사이)")]
    /// <summary>
    /// 덱 슬롯(왼쪽) (플레이어01_사이)
    /// </summary>
	public fcCardSlotContainer _p1_deck_container;
	/// <summary>
	/// 확장된 덱슬롯(왼쪽) (플레이어01_사이)
	/// </summary>
	public fcCardSlotContainer _p1_expend_deck_container;
	/// <summary>
	/// 저장 슬롯(아래) (플레이어01_사이)
	/// </summary>
	public fcCardSlotContainer _p1_bank_container;
    /// <summary>
    /// 연출상 카드를 획득했을때 이동시킬 저장 슬롯
    /// </summary>
    public fcCardSlotContainer _p1_get_container;
    /// <summary>
    /// 연출상 카드를 획득했을때 일정시간 보여주는 슬롯
    /// </summary>
    public fcCardSlotContainer _p1_view_container;

    public fcCardSlotContainer _p1_view_enemy_card_container;

    public Transform _p1_coin_drop_pos;

    [Header("사이드)")]
    public Transform _p2_card_drop_pos;
    /// <summary>
    /// 덱 슬롯(오른쪽)(플레이어02_사이드)
    /// </summary>
    public fcCardSlotContainer _p2_deck_container;
    /// <summary>
    /// 저장 슬롯(오른쪽) (대전자_사이드)
    /// </summary>
    public fcCardSlotContainer _p2_bank_container;
    /// <summary>
    /// 연출상 카드를 획득했을때 이동시킬 저장 슬롯
    /// </summary>
    public fcCardSlotContainer _p2_get_container;
    /// <summary>
    /// 연출상 카드를 획득했을때 일정시간 보여주는 슬롯
    /// </summary>
    public fcCardSlotContainer _p2_view_container;

    public fcCardSlotContainer _p2_view_enemy_card_container;

    public Transform _p2_coin_drop_pos;

    [Header("그 외")]
    /// <summary>
    /// 카드를 강화 또는 회수할때 이동하는 Slot 컨테이너
    /// </summary>
    public fcCardSlotContainer _graveyard_conatainer;
	/// <summary>
    /// 드로우덱 (딜러)
    /// </summary>
    public fcCardSlotContainer _dealer_deck_container;
    /// <summary>
    /// 실제 생성된? 카드의 본체를 담아둘 슬롯 컨테이너
    /// </summary>
    public fcCardSlotContainer _card_pool_conatiner;

    /// <summary>
    /// Maps each particle system to its start colour before darkening. BlackInCard fills it,
    /// BlackOutCard reads it, and each ExpendP1DeckSlot resets it.
    /// </summary>
    private Dictionary<ParticleSystem,Color> _color_dic;
    /// <summary>
    /// Tween length used by ExpendP1DeckSlot and by both colour tweens. DownSizeP1DeckSlot uses its
    /// own 0.6 s delay instead of the delay below.
    /// </summary>
    private float duration = 0.3f;
    private float delay = 0.2f;
    private LeanTweenType tweenType = LeanTweenType.easeOutQuart;
    /// <summary>
    /// Dark grey that particle start colours fade toward.
    /// </summary>
    private Color color_effect_black = new Color(0.2f, 0.2f, 0.2f, 1.0f);
    #region 외부 호출 
    public static fcCardSlotMgr GetInst()
    {
        return _instance;
    }
	public Transform GetNormalCamView()
	{
		return _cam_normal_view_pos;
	}

	#region 인 게임 슬롯 컨테이너 캐싱
	/// <summary>
	/// Returns player 1's container when the UID is the local player's and player 2's otherwise.
	/// The getters below follow the same rule.
	/// </summary>
	public fcCardSlotContainer GetViewContainer(int user_battle_uid)
    {
        if(fcBattleManager.Instance.IsMyBattleUID(user_battle_uid))
        {
            return _p1_view_container;
        }
        else
        {
            return _p2_view_container;
        }
    }

    public fcCardSlotContainer GetGetContainer(int user_battle_uid)
    {
        if (fcBattleManager.Instance.IsMyBattleUID(user_battle_uid))
        {
            return _p1_get_container;
        }
        else
        {
            return _p2_get_container;
        }
    }

    /// <summary>
    /// 손패 컨테이너를 얻어온다.
    /// </summary>
    /// <param name="user_battle_uid"></param>
    /// <returns></returns>
	public fcCardSlotContainer GetHandSlotContainer(int user_battle_uid)
    {
        if(fcBattleManager.Instance.IsMyBattleUID(user_battle_uid))
        {
            return _p1_deck_container;
        }
        else
        {
            return _p2_deck_container;
        }
    }
    /// <summary>
    /// 저장 컨테이너를 얻어온다
    /// </summary>
    /// <param name="user_battle_uid"></param>
    /// <returns></returns>
	public fcCardSlotContainer GetBankSlotConatainer(int user_battle_uid)
    {
        if(fcBattleManager.Instance.IsMyBattleUID(user_battle_uid))
        {
            return _p1_bank_container;
        }
        else
        {
            return _p2_bank_container;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// 손패 및 저장 슬롯 컨테이너의 빈 공간을 제거한다.
    /// </summary>
    /// <returns>빈 공간이 있었는지</returns>
    public bool RemoveEmptySpace(float delay = 0.0f)
    {
        // Checks each of the four hand and bank containers on its own, so one call compacts every
        // one that has gaps. The delay is passed on to each card's move.
        bool is_removed = false;
        if (_p1_bank_container.IsExistBlankSlot())
        {
            is_removed = true;
            _p1_bank_container.RemoveEmptySlot(delay);
        }
        if (_p1_deck_container.IsExistBlankSlot())
        {
            is_removed = true;
            _p1_deck_container.RemoveEmptySlot(delay);
        }
        if (_p2_bank_container.IsExistBlankSlot())
        {
            is_removed = true;
            _p2_bank_container.RemoveEmptySlot(delay);
        }
        if (_p2_deck_container.IsExistBlankSlot())
        {
            is_removed = true;
            _p2_deck_container.RemoveEmptySlot(delay);
        }
        return is_removed;
    }

    private void Start()
    {
        _instance = this;
        ResetContainer();
    }

    /// <summary>
    /// Calls Init on every container except the card pool, which drops all card registrations and
    /// hides the first child of each slot.
    /// </summary>
    public void ResetContainer()
    {
        _p1_deck_container.Init();
        _p1_expend_deck_container.Init();
        _p1_bank_container.Init();
        _p1_get_container.Init();
        _p1_view_container.Init();
        _p1_view_enemy_card_container.Init();

        _p2_deck_container.Init();
        _p2_bank_container.Init();
        _p2_get_container.Init();
        _p2_view_container.Init();
        _p2_view_enemy_card_container.Init();

        _graveyard_conatainer.Init();
        _dealer_deck_container.Init();
    }


	/// <summary>
	/// Excluded cards stay in the fanned row and are darkened, not removed.
	/// </summary>
	public void ExpendP1DeckSlot(List<fcPlayingCard> no_expand_list)
    {
        if (_color_dic == null)
        {
            _color_dic = new Dictionary<ParticleSystem, Color>();
        }
        else
        {
            _color_dic.Clear();
        }
        // Cards are gathered in slot order, skipping empty slots, so the i-th card goes to
        // expanded slot i even when the hand has gaps. The expanded container therefore needs at
        // least as many slots as the hand holds cards.
        List<fcPlayingCard> p1_over_slot_cards = new List<fcPlayingCard>();

        for (int i = 0; i < _p1_deck_container._slots.Length; i++)
        {
            fcPlayingCard card = _p1_deck_container.GetCard(i);
            if (card != null)
            {
                p1_over_slot_cards.Add(card);
            }
        }

        var target_pos = _p1_expend_deck_container._slots[3].position;

        float start_pivot = 0f;
        float gap_card = 0.1f;

        // Centres the row on world x = 0 with 0.1 between cards. For 5 cards, start_pivot is -(4 ×
        // 0.1 / 2) = -0.2, which gives -0.2, -0.1, 0, 0.1 and 0.2. A single card sits at 0.
        if (p1_over_slot_cards.Count > 1)
            start_pivot = -((p1_over_slot_cards.Count - 1) * gap_card / 2);

        for (int i = 0; i < p1_over_slot_cards.Count; i++)
        {
            Transform set_drop_position = _p1_expend_deck_container._slots[i];
            // Only x is computed; y and z come from the matching expanded slot. The move starts
            // after the 0.2 s delay.
            LeanTween.move(p1_over_slot_cards[i].gameObject,
                       new Vector3(start_pivot + (i * gap_card), 
                       set_drop_position.position.y, 
                       set_drop_position.position.z), 
                       duration).setEase(tweenType).setDelay(delay);
            if (no_expand_list.Contains(p1_over_slot_cards[i]))
            {
                BlackInCard(p1_over_slot_cards[i], duration, tweenType);
            }
        }


        // Every player 1 bank card is darkened as well, whatever the picking type.
        var bank_list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK, true);
        for (int i = 0; i < bank_list.Count; i++)
        {
            BlackInCard(bank_list[i], duration, tweenType);
        }

    }

	/// <summary>
	/// Each hand card tweens back to its own deck slot after a 0.6 s delay. Every hand and bank
	/// card gets the restore tween, whether or not it was darkened.
	/// </summary>
	public void DownSizeP1DeckSlot()
    {
        for(int i =0; i < _p1_deck_container._slots.Length; i++)
        {
            fcPlayingCard card = _p1_deck_container.GetCard(i);
            if (card != null)
            {
                Transform target_transform = _p1_deck_container._slots[i];
                LeanTween.move(card.gameObject, target_transform.transform.position, 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.6f);
                BlackOutCard(card, duration, tweenType);
            }
        }
        var bank_list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK, true);
        for (int i = 0; i < bank_list.Count; i++)
        {
            BlackOutCard(bank_list[i], duration, tweenType);
        }
    }

    private void BlackInCard(fcPlayingCard target,float duration, LeanTweenType ease_type)
    {
        // One property block per renderer overrides _SpecColor on that renderer only and leaves
        // the shared material unchanged.
        var meshrenderers = target.GetComponentsInChildren<MeshRenderer>(true);

        var mesh_mpbs = new MaterialPropertyBlock[meshrenderers.Length];
        for (int i = 0; i < mesh_mpbs.Length; i++)
        {
            mesh_mpbs[i] = new MaterialPropertyBlock();
        }

        var effects = target.GetComponentsInChildren<ParticleSystem>(true);

        for (int i = 0; i < effects.Length; i++)
        {
            var main = effects[i].main;
            // Dictionary.Add throws on a key that is already present, so each card's particles may
            // be darkened only once between clears.
            _color_dic.Add(effects[i], main.startColor.color);
        }

        // Tweens from 0 to 1. At 0.5, the spec colour is halfway from white to gray, and each
        // particle start colour is halfway from its recorded colour to color_effect_black.
        LeanTween.value(target.gameObject, (float arg) =>
        {
            for (int i = 0; i < mesh_mpbs.Length; i++)
            {
                mesh_mpbs[i].SetColor("_SpecColor", Color.Lerp(Color.white, Color.gray, arg));
                meshrenderers[i].SetPropertyBlock(mesh_mpbs[i]);
            }
            for (int i = 0; i < effects.Length; i++)
            {
                var main = effects[i].main;
                main.startColor = Color.Lerp(_color_dic[effects[i]], color_effect_black, arg);
            }
        },
        0f, 1f, duration).setOnComplete(() =>
        {
            for (int i = 0; i < meshrenderers.Length; i++)
            {
            }
        });
    }


    private void BlackOutCard(fcPlayingCard target, float duration, LeanTweenType ease_type)
    {
        var meshrenderers = target.GetComponentsInChildren<MeshRenderer>(true);

        var mesh_mpbs = new MaterialPropertyBlock[meshrenderers.Length];
        for (int i = 0; i < mesh_mpbs.Length; i++)
        {
            mesh_mpbs[i] = new MaterialPropertyBlock();
        }

        var effects = target.GetComponentsInChildren<ParticleSystem>(true);

        // Reads the spec colour of each renderer's first material, or white when the shader lacks
        // that property. This keeps the list aligned index by index with the renderers.
        List<Color> color_list = new List<Color>();
        for (int i = 0; i < meshrenderers.Length; i++)
        {
            if (meshrenderers[i].materials[0].HasProperty("_SpecColor"))
            {
                color_list.Add(meshrenderers[i].materials[0].GetColor("_SpecColor"));
            }
            else
            {
                color_list.Add(Color.white);
            }
        }

        // Runs from 1 to 0. The spec colour starts at the material's own value and ends at white,
        // and particle start colours go from dark back to the values BlackInCard recorded.
        LeanTween.value(target.gameObject, (float arg) =>
        {
            for (int i = 0; i < mesh_mpbs.Length; i++)
            {
                mesh_mpbs[i].SetColor("_SpecColor", Color.Lerp(Color.white, color_list[i], arg));
                meshrenderers[i].SetPropertyBlock(mesh_mpbs[i]);
            }
            for (int i = 0; i < effects.Length; i++)
            {
                // Particles that BlackInCard never recorded are left unchanged.
                if (_color_dic.ContainsKey(effects[i]))
                {
                    var main = effects[i].main;
                    main.startColor = Color.Lerp(_color_dic[effects[i]], color_effect_black, arg);
                }
             }
        },
        1f, 0f, duration);
    }
}
