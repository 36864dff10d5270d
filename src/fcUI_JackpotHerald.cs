/*
 * Scrolling banner for jackpot announcements. SetData queues a message and starts Waiting, which
 * waits for any running scroll to finish, then shows the message and makes sure the herald has an
 * expire time. It then either starts the scroll or drops the herald if it has already expired.
 * MoveEffect moves the label left from off the right edge to past the left edge, looping until the
 * herald expires or a new message is queued. Both flags survive disabling, so OnEnable resumes a
 * pending message or a running scroll.
 */
using System.Collections;
using UnityEngine;

public class fcUI_JackpotHerald : fcUI
{
    string _wait_herald_message = string.Empty;
    bool _is_playing_effect = false;

    UIPanel _panel;
    GameObject _container = null;
    UILabel _herald_label = null;

    private void OnEnable()
    {
        if(_wait_herald_message.Equals(string.Empty) == false)
            StartCoroutine(this.Waiting());

        if(_is_playing_effect == true)
            StartCoroutine(this.MoveEffect(false));
    }

    private void OnDisable()
    {
        StopCoroutine(this.Waiting());
        StopCoroutine(this.MoveEffect(false));
    }

    public override fcUIBase.UIType GetUIType()
    {
        return UIType.M_UI_Jackpot_Herald;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _panel = GetComponent<UIPanel>();
        _container = GetGameObject("Container");
        _herald_label = GetLabel("Label_Notice");

        _container.SetActive(false);
        _herald_label.text = string.Empty;
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if(data is string)
        {
            _wait_herald_message = data as string;

            // Each background half takes half the panel width; for example, a width of 800 gives
            // 400 each.
            GetSprite("Spr_BG_Left").width = (int)_panel.width/2;
            GetSprite("Spr_BG_Right").width = (int)_panel.width/2;

            if (gameObject.activeInHierarchy == true)
                StartCoroutine(this.Waiting());
        }
    }

    IEnumerator Waiting()
    {
        // Only one scroll runs at a time, so a new message waits here until the current loop
        // breaks.
        while (_is_playing_effect == true)
            yield return null;

        _herald_label.text = _wait_herald_message;
        _wait_herald_message = string.Empty;

        // 시간이 설정 되어 있지 않다면, 불려 질때 시간을 설정해줌.
        if(fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.IsSetExpireTime() == false)
            fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.SetExpireTime();

        if(fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.IsEndTime() == false)
            StartCoroutine(this.MoveEffect(true));
        else
            fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald = null;
    }

    IEnumerator MoveEffect(bool is_init)
    {
        _is_playing_effect = true;

        float move_speed = 0.5f;
        // The point where the label has fully left the left edge: a panel of 800 and a label of
        // 200 give -500, and the start position is +500.
        float to_pos_x = -(_panel.width + _herald_label.width) * 0.5f;

        // When called from OnEnable with false, the scroll continues from the label's current
        // position.
        if(is_init == true)
        {
            _herald_label.transform.localPosition = new Vector3(-to_pos_x, 0, 0);
            _container.SetActive(true);
        }

        while(true)
        {
            yield return null;

            if(_herald_label.transform.localPosition.x < to_pos_x)
            {
                // Once the label passes the left edge, the loop stops if the herald has expired or
                // a new message is waiting; otherwise the label wraps to the start.
                if(fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.IsEndTime() == true 
                || _wait_herald_message.Equals(string.Empty) == false)
                    break;
                else
                    _herald_label.transform.localPosition = new Vector3(-to_pos_x, 0, 0);
            }
            else
            {
                // Moves 0.5 units per second scaled by frame time, while the checks above compare
                // local position.
                _herald_label.transform.Translate(Vector2.left * move_speed * Time.deltaTime);
            }
        }

        _container.SetActive(false);
        _is_playing_effect = false;

        if(fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.IsEndTime() == true)
            fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald = null;
    }
}
