/*
 * Plays the client-side attack sequence for the battle room's Attack state, then confirms that
 * state to the server. Enter locks input and starts the Proc coroutine. Proc reads the attack info
 * from the battle manager, slides the attacker's hand toward its side and reveals the attacking
 * cards with server data. It then drops and fans the cards around a circle, plays the hand-rank
 * effect and a camera punch, folds the fan and sends every held card to the graveyard.
 * GetSpreadAngle and GetCirclePos supply the circle geometry that both the drop and
 * SpreadDirection use. Both exits of Proc clear card-change data, send the confirm packet and
 * release the input lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class fcBattleAttack : fcBaseState
{
    //---------------------------------------------------------
    public fcBattleAttack()
    {
        //
    }

    //---------------------------------------------------------
    public override System.Enum GetStateType()
    {
       return fcE_BATTLEROOM_STATE.Attack;
    }

    //---------------------------------------------------------
    public override void Enter()
    {
        base.Enter();
        //상태 전환 중 조작 Block
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionLock();
        // Proc runs over many frames, and the lock set above stays until one of Proc's two exits
        // releases it, so the player cannot act during the animation.
        StartCoroutine("Proc");
    }

    //---------------------------------------------------------
    IEnumerator Proc()
    {
        // Everything below is driven by this one attack info: the attacker's battle UID, the
        // target, the hand rank, and the per-card buff and card lists.
        fcBattleAttackData.fcAttackInfo attack_info = fcSingleton<fcBattleManager>.Instance.GetAttackInfo();
        bool is_card_sort_assending = true;
        if (!fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(attack_info._attacker_player.p_battle_uid))
            is_card_sort_assending = false;

        is_card_sort_assending = false;
        List<fcPlayingCard> have_cards = fcCardMgr.GetInst().GetCards(attack_info._attacker_player.p_battle_uid, is_card_sort_assending);
        // With no cards for the attacker there is nothing to animate. After a one second pause the
        // attack UI is hidden and the same clear, confirm and release steps as the normal ending
        // run, so the server still gets the Attack confirmation.
        if (have_cards.Count <= 0)
        {
            yield return new WaitForSeconds(1f);

            //연출로 할것들
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleAttack);
            yield return null;

            fcSingleton<fcBattleManager>.Instance.ClearCardChangeData();
            fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.Attack);


            //연출 종료시 조작 Release
            fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();
            yield break;
        }

        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleBattleWait);

        // none_attack_card collects every held card that GetAttackCards did not pick, in hand
        // order; five held cards with three attacking leave two here.
        List<fcPlayingCard> attack_cards = fcCardMgr.GetInst().GetAttackCards(attack_info, is_card_sort_assending);
        List<fcPlayingCard> none_attack_card = new List<fcPlayingCard>();
        for (int i = 0; i < have_cards.Count; i++)
        {
            if (!attack_cards.Contains(have_cards[i]))
                none_attack_card.Add(have_cards[i]);
        }

        Vector3 top_card_pos = have_cards[0].transform.position;
        Vector3 end_card_pos = have_cards[have_cards.Count - 1].transform.position;

        float collect_duration = .5f;
        float user_pos = -3f;
        // Own attacks pull the hand to z = -3 and the opponent's to z = 3. For the opponent,
        // face-down attacking cards lose their buff before they are revealed below.
        if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(attack_info._attacker_player.p_battle_uid))
            user_pos = -3f;
        else
        {
            user_pos = 3f;
            for (int i = 0; i < attack_cards.Count; i++)
            {
                if (attack_cards[i].p_card_direction == fcPlayingCard.CardDirection.Back)
                    attack_cards[i].SetBuff(0);
            }
        }

        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.Card_Attack);

        for (int i = 0; i < have_cards.Count; i++)
            LeanTween.moveZ(have_cards[i].gameObject, user_pos, collect_duration).setEase(LeanTweenType.easeInCubic).setDelay(i * .05f);

        yield return new WaitForSeconds(1f);
        
        for (int i = 0; i < have_cards.Count; i++)
        {
            have_cards[i].SetFocusEffect(false, true);
            have_cards[i].SetInfoClose();
        }

        for (int i = 0; i < attack_cards.Count; i++)
        {
            // Card i takes the i-th entries of _buff_list and _attack_card_list, so both lists
            // must hold at least as many entries as there are attacking cards, in the order
            // GetAttackCards returned them.
            attack_cards[i].SetCardData(attack_info._attacker_player.p_battle_uid, int.MinValue, false, attack_info._buff_list[i], attack_info._attack_card_list[i]);
            attack_cards[i].SetCardDirection(fcPlayingCard.CardDirection.Front);
        }

        for (int i = 0; i < none_attack_card.Count; i++)
        {
            // Non-attacking cards are appended to attack_cards so the drop and fan below move the
            // whole hand, with these cards face down, buff cleared and at the end of the fan.
            attack_cards.Add(none_attack_card[i]);
            none_attack_card[i].SetCardDirection(fcPlayingCard.CardDirection.Back);
            none_attack_card[i].SetBuff(0);
        }

        for (int i = 0; i < attack_cards.Count; i++)
        {
            Vector3 temp_pos = attack_cards[i].transform.position;
            // Gives each card its own tiny height in list order (0.0001 for the first, 0.0002 for
            // the second and so on), so later cards in the fan lie above earlier ones.
            attack_cards[i].transform.position = new Vector3(temp_pos.x, 0.0001f * (i + 1), temp_pos.z);
        }
        none_attack_card.Clear();

        // 드롭 연출
        float drop_duration = 0.4f;

        float open_circle_radius = 0.62f;
        float open_term_angle = 8f;
        float default_anlge = 90f;

        // Own attacks fan around 90 degrees, with the circle centre shifted by -radius on z and an
        // extra 180 degree turn. The opponent's fan centres on 270 degrees with the centre shifted
        // by +radius.
        float open_circle_sign = 1f;
        float add_drop_rotation_y = 0f;
        if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(attack_info._attacker_player.p_battle_uid))
        {
            default_anlge = 90f;
            open_circle_sign = 1f;
            add_drop_rotation_y = 180f;
        }
        else
        {
            default_anlge = 270f;
            open_circle_sign = -1f;
        }

        // Angle of the first card in the fan, which is also the shared drop point. Five cards 8
        // degrees apart around 90 give 106, and the fan later runs 106, 98, 90, 82, 74.
        float drop_start_angle = GetSpreadAngle(attack_cards.Count, 0, open_term_angle, default_anlge);
        Vector2 drop_circle_pos = GetCirclePos(open_circle_radius, drop_start_angle);
        // Subtracting radius * sign moves the circle so the default angle lands near the origin:
        // at 90 degrees sin gives 0.62 and 0.62 - 0.62 = 0; at 270 degrees -0.62 + 0.62 = 0.
        Vector3 drop_pos = new Vector3(drop_circle_pos.x, 0f, drop_circle_pos.y - open_circle_radius * open_circle_sign);
        for (int c = 0; c < attack_cards.Count; c++)
        {
            fcPlayingCard target_card = attack_cards[c];


            target_card.transform.localEulerAngles = new Vector3(target_card.transform.localEulerAngles.x, target_card.transform.localEulerAngles.y, 180f);

            LeanTween.moveX(attack_cards[c].gameObject, drop_pos.x, drop_duration).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveZ(attack_cards[c].gameObject, drop_pos.z, drop_duration).setEase(LeanTweenType.easeOutCubic);
            // Lifts the card by 0.2 over half the drop time and ping-pongs once back down, so it
            // hops while it slides.
            LeanTween.moveY(attack_cards[c].gameObject, attack_cards[c].transform.position.y + 0.2f, drop_duration / 2).setEase(LeanTweenType.animationCurve).setLoopPingPong(1);
            LeanTween.rotateY(attack_cards[c].gameObject, default_anlge + add_drop_rotation_y - drop_start_angle, drop_duration).setEase(LeanTweenType.easeOutCubic);

            // The drop sound plays once, when the first card's drop ends, not once per card.
            if (c == 0)
                LeanTween.delayedCall(gameObject, drop_duration, () => { attack_cards[0].PlayDropSound(); });
            
        }
        // Waits for the 0.4 s drop plus a 0.3 s pause before fanning.
        yield return new WaitForSeconds(drop_duration + 0.3f);

        // 펼치기
        float spread_duration = 0.06f;
        // All spreads start together, but card i gets 0.06 * i seconds to reach its angle, so card
        // 0 stays at the start angle and each later card takes longer to fan out further.
        for (int i = 0; i < attack_cards.Count; i++)
            SpreadDirection(attack_cards[i].gameObject, open_circle_radius, drop_start_angle, drop_start_angle - i * open_term_angle, spread_duration * i, open_circle_sign);

        // Fires once the slowest card (0.06 * count seconds) has fanned. The rank effect's
        // completion callback then shows the attack UI, refreshes the target's player info panel
        // and shakes the camera.
        LeanTween.delayedCall(gameObject, spread_duration * attack_cards.Count, () =>
        {
            fcCardRankDirectionMgr.GetInst().Play(attack_info._attack_hand_rank_type, ()=> 
            {
                fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Scene_BattleAttack, null, true, false);

                if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(attack_info._target_player.p_battle_uid))
                    fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_01);
                else
                    fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_02);

                //족보 공식(족보 레벨-족보)/10 한게 배율임.
                int total_card_level = 11;
                int rank_number = (int)attack_info._attack_hand_rank_type;
                int level_gap = total_card_level - rank_number;

                // Lower rank numbers shake harder: rank value 1 gives level_gap 10 and power 1.2,
                // and rank value 6 gives 5 and 0.6.
                float shake_power = 1.2f * (level_gap / 10f);

                fcCameraMgr.GetInst().PunchCamera(shake_power);

                // 모든 연출이 끝난 다음 공격 UI Hide 실행
                LeanTween.delayedCall(gameObject, 1.5f, () =>
                {
                    fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleAttack);
                });
            });
        });

        // A fixed two second wait from when the fan starts; it does not wait for the nested rank
        // callbacks.
        yield return new WaitForSeconds(2.0f);

        // 족보카드 다시 중앙으로
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.CardCombine);
        for (int i = 0; i < attack_cards.Count; i++)
            SpreadDirection(attack_cards[i].gameObject, open_circle_radius, drop_start_angle - i * open_term_angle, drop_start_angle, spread_duration * 0.7f * i, open_circle_sign);

        yield return new WaitForSeconds(spread_duration * 0.7f * attack_cards.Count + 0.01f);

        // 정렬
        if (none_attack_card.Count > 0)
        {
            Vector3 new_drop_pos = none_attack_card[none_attack_card.Count - 1].transform.position;
            for (int i = 0; i < attack_cards.Count; i++)
            {
                Vector3 temp = attack_cards[i].transform.position;
                attack_cards[i].transform.position = new Vector3(temp.x, temp.y + new_drop_pos.y, temp.z);

                LeanTween.moveX(attack_cards[i].gameObject, new_drop_pos.x, drop_duration).setEase(LeanTweenType.easeOutCubic);
                LeanTween.moveZ(attack_cards[i].gameObject, new_drop_pos.z, drop_duration).setEase(LeanTweenType.easeOutCubic);
                LeanTween.moveY(attack_cards[i].gameObject, attack_cards[i].transform.position.y + 0.02f, drop_duration / 2).setEase(LeanTweenType.animationCurve).setLoopPingPong(1);
                LeanTween.rotateY(attack_cards[i].gameObject, 0, drop_duration).setEase(LeanTweenType.easeOutCubic);
            }
            yield return new WaitForSeconds(drop_duration + 0.1f);

            float collect_term_duration = 0.04f;
            int total_count = 1 + (none_attack_card.Count - 1 > 0 ? none_attack_card.Count - 1 : 0);

            for (int i = 0; i < attack_cards.Count; i++)
                LeanTween.moveX(attack_cards[i].gameObject, top_card_pos.x, collect_term_duration * total_count).setEase(LeanTweenType.easeInOutQuad);

            if (none_attack_card.Count > 0)
            {
                LeanTween.moveX(none_attack_card[none_attack_card.Count - 1].gameObject, top_card_pos.x, collect_term_duration * total_count).setEase(LeanTweenType.easeInOutQuad);
                for (int i = none_attack_card.Count - 2; i >= 0; i--)
                {
                    LeanTween.moveX(none_attack_card[i].gameObject, top_card_pos.x, collect_term_duration * i).setEase(LeanTweenType.easeInOutQuad).setDelay((total_count - i) * collect_term_duration);
                }
            }
            yield return new WaitForSeconds(collect_term_duration * total_count + 0.05f);
        }

        //족보 무덤으로 보내기
        Vector3 grave_pos = fcCardSlotMgr.GetInst()._graveyard_conatainer.transform.position;
        float new_drop_duration = 0.5f;
        // Every held card, attacking or not, is tweened toward the graveyard container over 0.5 s
        // and switched to the graveyard state at once, without waiting for its tween.
        for (int i = 0; i < have_cards.Count; i++)
        {
            LeanTween.moveX(have_cards[i].gameObject, grave_pos.x, new_drop_duration).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveZ(have_cards[i].gameObject, grave_pos.z, new_drop_duration).setEase(LeanTweenType.easeInCubic);
            LeanTween.moveY(have_cards[i].gameObject, have_cards[i].transform.position.y + 0.02f, new_drop_duration / 2).setEase(LeanTweenType.animationCurve).setLoopPingPong(1);
            LeanTween.rotateY(have_cards[i].gameObject, 0, new_drop_duration).setEase(LeanTweenType.easeOutCubic);

            have_cards[i].ChangeStateGraveYard();
        }

        yield return new WaitForSeconds(1f);

        //연출로 할것들
        yield return null;

        // Same closing steps as the empty-hand path: clear card-change data, confirm Attack to the
        // server, then release the lock taken in Enter.
        fcSingleton<fcBattleManager>.Instance.ClearCardChangeData();
        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.Attack);

        //연출 종료시 조작 Release
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();
    }

    //---------------------------------------------------------
    void SpreadDirection(GameObject target, float open_circle_radius, float start_angle, float end_angle, float duration, float open_circle_sign)
    {
        // Tweens an angle from start_angle to end_angle. On each update it places the target on
        // the circle shifted by radius * sign on z, keeps its height, and sets its yaw to 90 -
        // angle.
        LeanTween.value(target, (float angle) =>
        {
            Vector2 temp_circle_pos = GetCirclePos(open_circle_radius, angle);
            target.transform.position = new Vector3(temp_circle_pos.x, target.transform.position.y, temp_circle_pos.y - (open_circle_radius * open_circle_sign));
            target.transform.localEulerAngles = new Vector3(-90, 90f - angle, 180f);
            
        }, start_angle, end_angle, duration).setEase(LeanTweenType.linear);
    }

    //---------------------------------------------------------
    float GetSpreadAngle(int total_card_count, int card_index, float spread_card_term_angle, float default_angle = 90f)
    {
        float return_anlge = 0;

        // Centres count cards spaced term degrees apart on default_angle and returns the angle of
        // card_index, counted from the high side. Integer division of the count matters: four
        // cards at 8 degrees around 90 give 90 - (-16 + 0 + 4) = 102 for index 0 and 78 for index
        // 3. The half-term offset applies only to even counts.
        if (total_card_count % 2 == 0)
            return_anlge = default_angle - (((total_card_count / 2) * (-spread_card_term_angle)) + (card_index * spread_card_term_angle) + (spread_card_term_angle / 2f));
        else
            return_anlge = default_angle - ((total_card_count / 2) * (-spread_card_term_angle) + (card_index * spread_card_term_angle));

        return return_anlge;
    }

    //---------------------------------------------------------
    Vector2 GetCirclePos(float radius, float angle)
    {
        float r_angle = angle * Mathf.Deg2Rad;

        // Converts degrees to radians and returns the point at that angle on a circle of the given
        // radius around the origin, with x from cosine and y from sine.
        return new Vector2(radius * Mathf.Cos(r_angle), radius * Mathf.Sin(r_angle));
    }
}
