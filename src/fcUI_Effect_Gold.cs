/*
 * Flies a batch of coin objects from a start point to a target along randomly bent quadratic
 * curves, and counts the main screen gold label up to the player's current gold. One instance is
 * kept in p_instance. SetData takes a Gold_Data, grows the coin pool, stops any running flight,
 * resets the coins and starts Move_Gold. Move_Gold starts the counter and launches the coins with
 * small random gaps. Each coin plays a sound, follows its curve for the same duration, then hides
 * and calls the optional per-coin callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUI_Effect_Gold : fcUI
{
    /// <summary>
    /// Defaults are no start delay and five coins.
    /// </summary>
    public class Gold_Data
    {
        public Vector3 _from_pos;
        public long _gold;
        public float _delay = 0;
        public Vector3 _to_pos;
        public Action _hide_gold_cb;
        public int _gold_obj_count = 5;
    }

    public static fcUI_Effect_Gold p_instance
    {
        get { return _instance; }
    }

    private static fcUI_Effect_Gold _instance;
    
    private Gold_Data _gold_data;
    [SerializeField] private GameObject _gold_prefab;
    private List<GameObject> _gold_obj_list = new List<GameObject>();

    /// <summary>
    /// Also used as the range of the 50/50 roll in GetPos_P1.
    /// </summary>
    private const int MAX_GOLD_OBJ_COUNT = 100;
    private bool _is_playing_update_gold = false;

    /// <summary>
    /// The first instance is kept; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else if(_instance != this)
        {
            DestroyObject(gameObject);
        }
    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.M_UI_Effect_Gold;
    }
    
    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (data is Gold_Data)
        {
            _gold_data = data as Gold_Data;

            if (_gold_data._gold_obj_count > MAX_GOLD_OBJ_COUNT)
                _gold_data._gold_obj_count = MAX_GOLD_OBJ_COUNT;
            
            // The pool only grows, so a later call with fewer coins leaves the extra objects
            // inactive.
            while (_gold_obj_list.Count < _gold_data._gold_obj_count)
            {
                var gold_obj = Instantiate(_gold_prefab);
                gold_obj.transform.SetParent(transform);
                gold_obj.transform.localPosition = Vector3.zero;
                gold_obj.transform.localScale = _gold_prefab.transform.localScale;
                _gold_obj_list.Add(gold_obj);
            }

            // Stopping coroutines cuts off any running counter. If one was mid-run in the main
            // scene, the label is set straight to the player's gold so it does not stay at a
            // partial value.
            StopAllCoroutines();
            Init();

            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
            {
                if (_is_playing_update_gold)
                {
                    fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).SetGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold);
                }
            }

            StartCoroutine(Move_Gold());
        }
    }

    private void Init()
    {
        foreach (var gold_obj in _gold_obj_list)
        {
            gold_obj.transform.position = _gold_data._from_pos;
            gold_obj.SetActive(false);
        }
    }

    private void HideGold(GameObject obj)
    {
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Get_Gold_2);
    
        obj.SetActive(false);
        obj.transform.localPosition = Vector2.zero;
        
        if (_gold_data != null && _gold_data._hide_gold_cb != null)
        {
            // Called once per coin, not once per batch.
            _gold_data._hide_gold_cb();
        }
    }

    /// <summary>
    /// Reflects the point across the line through the origin with slope m = y / x. Example: m = 1
    /// turns the point (1, 0) into (0, 1).
    /// </summary>
    private Vector2 GetSymmetryPoint(Vector2 liner_vec, Vector2 point)
    {
        float m = liner_vec.y / liner_vec.x;
		
        float cos = (m * m - 1) / (m * m + 1);
        float sin = 2f * m / (m * m + 1);
		
        return new Vector2(-cos * point.x + sin * point.y, sin * point.x + cos * point.y);
    }

    private Vector3 GetPos_P1()
    {
        Vector2 liner_vec2 = _gold_data._to_pos - _gold_data._from_pos;
        Vector2 rnd_vec = new Vector2(liner_vec2.x * UnityEngine.Random.Range(-1f, 0.3f),
            liner_vec2.y * UnityEngine.Random.Range(-1f, 0.3f));

        // Keeps only the component on the axis where the path moves less. Example: a path of (1,
        // 3) gives (1, 0).
        var half_point = Mathf.Abs(liner_vec2.normalized.x) < Mathf.Abs(liner_vec2.normalized.y)
            ? new Vector2(liner_vec2.x, 0f)
            : new Vector2(0f, liner_vec2.y);

        // About half the coins use that point and the rest its mirror image, so the curves scatter
        // to both sides. Both then get jitter of -100% to +30% of the path's extent on each axis.
        bool to_left = UnityEngine.Random.Range(0, MAX_GOLD_OBJ_COUNT) < 50 ? true : false;
        if ((liner_vec2.normalized.x < 0f && to_left) ||
            (liner_vec2.normalized.x > 0f && !to_left))
        {
            return half_point + rnd_vec;
        }
        else
        {
            return GetSymmetryPoint(liner_vec2, half_point) + rnd_vec;
        }
    }

    private Vector3 GetPointOnBezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        // Quadratic Bezier built from two rounds of interpolation, so t = 0 gives p0 and t = 1
        // gives p2.
        var a = Vector3.Lerp(p0, p1, t);
        var b = Vector3.Lerp(p1, p2, t);
        return Vector3.Lerp(a, b, t);
    }

    private IEnumerator Move_Gold()
    {
        yield return new WaitForSeconds(_gold_data._delay);
        
        // Duration grows with world distance: a 1.5-unit path takes 0.5 seconds.
        float duration = Vector2.Distance(_gold_data._from_pos, _gold_data._to_pos) / 3f;

        // The counter waits one flight duration, then runs for 0.025 seconds per coin plus half a
        // flight. Example: 10 coins with a 0.5-second flight give a 0.5-second wait and a
        // 0.5-second count.
        StartCoroutine(Update_Gold(duration, _gold_data._gold_obj_count * 0.025f + duration * 0.5f));
            
        for (int i = 0; i < _gold_data._gold_obj_count; i++)
        {
            StartCoroutine(Move_Gold_obj(_gold_obj_list[i].transform, duration));

            // Gaps between launches are 1 to 3 percent of the flight time.
            yield return new WaitForSeconds(UnityEngine.Random.Range(duration * 0.01f, duration * 0.03f));
        }
    }

    private IEnumerator Move_Gold_obj(Transform tr, float duration)
    {
        tr.gameObject.SetActive(true);
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Get_Gold_1);

        var p1 = GetPos_P1();
        
        var start_time = Time.time;

        // The loop ends before t reaches 1, so the coin hides at its last drawn point near the
        // target.
        while (Time.time - start_time < duration)
        {
            tr.position = GetPointOnBezierCurve(_gold_data._from_pos, p1, _gold_data._to_pos, (Time.time - start_time) / duration);
            yield return null;
        }

        HideGold(tr.gameObject);
    }

    private IEnumerator Update_Gold(float delay, float duration)
    {
        _is_playing_update_gold = true;
        yield return new WaitForSeconds(delay);
        
        // Assumes the reward is already included in the player's gold, so the label counts from
        // gold minus reward up to the current total.
        long real_has_gold = fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold;
        long from_gold = real_has_gold - _gold_data._gold;

        var start_time = Time.time;
        while (Time.time - start_time < duration)
        {
            yield return null;

            // Interpolates in float, then truncates to long.
            long cur_gold = (long)Mathf.Lerp(from_gold, real_has_gold,
                (Time.time - start_time) / duration);
            
            // Only the main scene label is updated; in other scenes the counter just runs out its
            // timer.
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
            {
                fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).SetGold(cur_gold);
            }
        }
        _is_playing_update_gold = false;
    }
}
