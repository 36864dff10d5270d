/*
 * Slides a row of card GameObjects in and out horizontally with LeanTween and returns how long the
 * tweens take, so callers can wait before acting. AppearAnimation lays the cards out centred on X
 * 0 and slides them in from the start X. DisappearAnimation slides them out to the end X, and
 * first centres and spins the selected card. Both work out each tween's duration as distance in
 * card widths times a speed factor, and both disable the cards' skill buttons while the cards
 * move. AnimationData carries the positions, card size, capacity, speed and selected index that
 * both calls use.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcCardAnimation : fcSingleton<fcCardAnimation>
{
    /// <summary>
    /// Per-call settings. The default _select_index of int.MinValue never equals a list index, so
    /// DisappearAnimation then treats no card as selected.
    /// </summary>
    public class AnimationData
    {
        public Vector3 _init_pos = new Vector3(-1040.0f, 0.0f, 0.0f);    // 이전 위치
        public Vector3 _end_pos = new Vector3(1040.0f, 0.0f, 0.0f);      // 이후 위치
        public Vector2 _item_size = new Vector2(208.0f, 280.0f);       // 아이템 사이즈

        public int _select_index = int.MinValue;
        public int _card_capacity = 5;
        public float _speed = 0.035f;
    }

    /// <summary>
    /// Returns the longest slide time plus 0.1 seconds. With an empty list the result stays near
    /// float.MinValue.
    /// </summary>
    public float AppearAnimation(AnimationData aData, List<GameObject> ani_go_list)
    {
        float totalTime = float.MinValue;
        for (int i = 0; i < ani_go_list.Count; ++i)
        {
            float targetY = GetCardStartPosY(aData._item_size.y, i);

            // Cancels any running tween on the card so an earlier appear or disappear tween cannot
            // keep moving it, then resets depth, position and scale.
            LeanTween.cancel(ani_go_list[i].gameObject);
            ani_go_list[i].GetComponent<fcUIDepthHandler>().ResetDepth(i * 10);
            ani_go_list[i].transform.localPosition = new Vector3(aData._init_pos.x, targetY, 0.0f);
            ani_go_list[i].transform.localScale = Vector3.one;
            float targetX = GetSkillCardSlotPos(aData._item_size.x, ani_go_list.Count, i, aData._card_capacity);
            // Example: with start X -1040, card width 208, speed 0.035 and target 0, the time is
            // |1040 / 208 * 0.035| = 0.175 seconds.
            float time = GetDirectionPlayTime(aData._init_pos.x, targetX, aData._item_size.x, aData._speed);
            fcUI_SkillIcon skill_icon = ani_go_list[i].GetComponent<fcUI_SkillIcon>();
            // The button stays disabled while the card slides and is re-enabled in the tween's
            // completion callback.
            if (skill_icon != null)
                skill_icon.SetBtnDisable();
            totalTime = Mathf.Max(totalTime, time);

            ani_go_list[i].gameObject.SetActive(true);

            LeanTween.moveLocalX(ani_go_list[i].gameObject, targetX, time).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
            {
                if (skill_icon != null)
                    skill_icon.SetBtnEnable();
            });
        }
        return totalTime + 0.1F;
    }

    /// <summary>
    /// Returns the longest exit time plus 0.1 seconds, and the selected card's time includes its
    /// one-second hold.
    /// </summary>
    public float DisappearAnimation(AnimationData aData, List<GameObject> ani_go_list)
    {
        float totalTime = float.MinValue;
        float isSelectDelay = 1.0F;

        bool isSelected = false;

        for (int i = 0; i < ani_go_list.Count; ++i)
        {
            float time = 0F;
            fcUI_SkillIcon skill_icon = ani_go_list[i].GetComponent<fcUI_SkillIcon>();
            if (skill_icon != null)
                skill_icon.SetBtnDisable();

            // The selected card gets depth 200, moves to the centre and spins one full turn around
            // Y in 0.3 s, then slides out after the one-second delay.
            if (i == aData._select_index)
            {
                isSelected = true;

                ani_go_list[i].GetComponent<fcUIDepthHandler>().ResetDepth(200);
                LeanTween.moveLocal(ani_go_list[i].gameObject, Vector3.zero, 0.3F).setEase(LeanTweenType.easeOutQuart);
                LeanTween.rotateAround(ani_go_list[i].gameObject, Vector3.up, 360F, 0.3F).setEase(LeanTweenType.easeOutQuart);

                // Speed is scaled by isSelectDelay, which is 1 here. From X 0 to 1040 this gives 5
                // * 0.035 = 0.175 s, so time becomes 1.175.
                float selectTime = GetDirectionPlayTime(0f, aData._end_pos.x, aData._item_size.x, aData._speed * isSelectDelay);
                LeanTween.moveLocalX(ani_go_list[i].gameObject, aData._end_pos.x, selectTime).setEase(LeanTweenType.easeInQuart).setDelay(isSelectDelay);
                time = selectTime + isSelectDelay;
            }
            else
            {
                ani_go_list[i].GetComponent<fcUIDepthHandler>().ResetDepth(i * 10);
                // The other cards slide from their current X, so cards further right reach the end
                // sooner.
                float _time = GetDirectionPlayTime(ani_go_list[i].transform.localPosition.x, aData._end_pos.x, aData._item_size.x, aData._speed);
                LeanTween.moveLocalX(ani_go_list[i].gameObject, aData._end_pos.x, _time).setEase(LeanTweenType.easeInQuart);
                time = _time;
            }

            totalTime = Mathf.Max(time, totalTime);
        }

        // The sound waits for the one-second hold only when a card was selected; otherwise it
        // plays at once.
        if (isSelected == false)
            isSelectDelay = 0f;

        LeanTween.delayedCall(isSelectDelay, () =>
        {
            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Select_Skill_InOut);
        });

        return totalTime + 0.1F;
    }

    /// <summary>
    /// Always returns 0, so every card sits at local Y 0.
    /// </summary>
    private float GetCardStartPosY(float item_height, int skill_index)
    {
        return 0f;
    }

    /// <summary>
    /// Centres up to card_capacity cards on X 0. Example: 3 cards of width 208 give cardArea 624,
    /// start -208 and positions -208, 0 and 208. Past capacity the area stops growing, so extra
    /// cards extend to the right.
    /// </summary>
    private float GetSkillCardSlotPos(float item_size, int total_card_count, int target_card_index, int card_capacity)
    {
        if (total_card_count <= 1)
            return 0F;

        float cardArea = Mathf.Min(total_card_count, card_capacity) * item_size;
        float startArea = -cardArea * 0.5F + item_size * 0.5F;
        return startArea + target_card_index * item_size;
    }

    private float GetDirectionPlayTime(float start_pos, float dest_pos, float item_size, float speed)
    {
        return Mathf.Abs((dest_pos - start_pos) / item_size * speed);
    }

}
