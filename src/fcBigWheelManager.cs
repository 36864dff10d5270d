/*
 * Drives a 24-panel 3D big wheel. Init clones one rank-colored template panel for each data slot
 * around the wheel. StartSpin stores the result it is given and starts the SpinProc coroutine,
 * which turns the wheel one 15-degree panel at a time through Move before showing the reward. Init
 * must run first, because every other method uses the objects it looks up by name. The win rank
 * and amounts pass from StartSpin to the coroutine through shared fields, and RefreshBettingPanel
 * puts the UI back into its betting state once the result is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 빅휠을 관리한다.
/// - 씬에서 다루기 곤란한 3D 빅휠을 조작한다.
/// - 회전, 정지 등...
/// </summary>
public class fcBigWheelManager : fcSingleton<fcBigWheelManager>
{
    /// <summary>
    /// 슬롯머신에의 Rank에 해당함. 바뀌면 안된다.
    /// </summary>
    public enum Rank
    {
        None,
        Yellow, //꽝 (미니게임 4회 제공)
        Blue, //1개 (슬롯 20 포인트 제공)
        Green, //2개 (미니게임 1회 제공)
        Purple, //3개 (황금 슬롯머신1회 제공)
        Red, //4개(트리플잭팟 10개)
        Black, //5개 (빅잭팟 10개)
    }

    /// <summary>
    /// One template panel per rank, found by name in Init, hidden there and used only as the source
    /// for clones.
    /// </summary>
    private Dictionary<Rank, GameObject> _bw_panels = new Dictionary<Rank, GameObject>();
    private List<Rank> _bw_rank_list = new List<Rank>();

    /// <summary>
    /// 24 panels × 15° = 360°, so 24 Move steps make exactly one full turn of the wheel.
    /// </summary>
    readonly float _panel_degrees = 15f; //24면체인데 15도씩...

    GameObject _ani_wheel_z;
    GameObject _wheel_z;
    GameObject _wheel_x;
    Animation _animation;

    Camera _cam_bigwheel;
    Animation _cam_ani;

    int _cur_slot_index = 1; //회전체의 Index가 12시방향에 위치한 슬롯index
    long _win_gold = 0; //따야 할...
    long _win_chip = 0; //따야 할...
    long _start_gold = 0; //시작
    long _start_chip = 0; //시작

    public bool _is_speen_now = false;

    Rank _win_rank = Rank.None;

    public void Init()
    {
        _is_speen_now = false;

        _bw_panels.Clear();

        _bw_panels.Add(Rank.Yellow, GameObject.Find("BigWheel_Yellow001"));
        _bw_panels.Add(Rank.Blue, GameObject.Find("BigWheel_Blue001"));
        _bw_panels.Add(Rank.Green, GameObject.Find("BigWheel_Green001"));
        _bw_panels.Add(Rank.Purple, GameObject.Find("BigWheel_Purple001"));
        _bw_panels.Add(Rank.Red, GameObject.Find("BigWheel_Red001"));
        _bw_panels.Add(Rank.Black, GameObject.Find("BigWheel_Black001"));

        // The templates are hidden so that only the clones placed under Wheel_X are visible.
        foreach (GameObject item in _bw_panels.Values)
        {
            item.gameObject.SetActive(false);
        }

        _bw_rank_list.Clear();
        // Slots are 1-based in the data, so list index i holds slot i+1. Each value must cast to a
        // Rank from Yellow to Black, because the dictionary has no None key and the lookup below
        // would throw.
        for (int i = 1; i <= 24; i++)
            _bw_rank_list.Add((Rank)fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelPanelInfo(i));

        _wheel_x = GameObject.Find("Wheel_X");

        for (int i = 0; i < _bw_rank_list.Count; i++)
        {
            GameObject _temp_bw_panel = GameObject.Instantiate(_bw_panels[(_bw_rank_list[i])]);
            _temp_bw_panel.transform.SetParent(_wheel_x.transform);
            _temp_bw_panel.transform.localPosition = Vector3.zero;
            _temp_bw_panel.transform.localScale = Vector3.one;
            // Adds half a step so each panel is centered in its sector: index 0 sits at 7.5°,
            // index 23 at 352.5°.
            _temp_bw_panel.transform.localEulerAngles = new Vector3(0, i * _panel_degrees + (_panel_degrees / 2), 0);
            // Names are 1-based so they match the slot numbers passed to GetBigWheelPanelInfo and
            // used as target_index.
            _temp_bw_panel.gameObject.name = (i+1).ToString();
            _temp_bw_panel.gameObject.SetActive(true);
        }

		_wheel_z = GameObject.Find("Wheel_Z");

        // The arrow loop and ending animations live on Wheel_Z's grandparent, not on the wheel
        // object itself.
        _animation = _wheel_z.transform.parent.parent.GetComponent<Animation>();

        _cam_bigwheel = GameObject.Find("Camera_Perspective").GetComponent<Camera>();
        _cam_ani = _cam_bigwheel.GetComponent<Animation>();

        _ani_wheel_z = GameObject.Find("Ani_Wheel_Z");
    }

    public void EnterGame()
    {
        // Either requests the record data first or queues the enter message directly.
        if (fcBigWheelDataMgr.IsNeedDownLoadRecordData())
        {
            fcWebPacketHandler_MiniGame.WebPakcet_BigWheelRecordReq();
        }
        else
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_BigWheelEnter());
        }
    }

    /// <summary>
    /// 회전 체크
    /// </summary>
    public void StartSpin(Rank win_rank, int target_index, long win_gold, long win_chip, long start_gold, long start_chip)
    {
        _win_rank = win_rank;
        _win_gold = win_gold;
        _win_chip = win_chip;

        _start_gold = start_gold;
        _start_chip = start_chip;

        // Rewinds the camera clip to its start and plays it forward; SpinProc later plays the same
        // clip backward.
        _cam_ani["BigWheel01_Camera_Ani01"].speed = 1f;
        _cam_ani["BigWheel01_Camera_Ani01"].time = 0f;
        _cam_ani.Play("BigWheel01_Camera_Ani01");

        Animation bw_back_ani = GameObject.Find("BigWheel01_Background").GetComponent<Animation>();
        // Speeds the background clip up from 1x to 22x over 1.5 seconds; SpinProc tweens it back
        // down from 22 to 1.
        LeanTween.value(bw_back_ani.gameObject, (arg) =>
        {
            bw_back_ani["BigWheel01_Background_Ani01"].speed = arg;
        }, 1f, 22f, 1.5f).setEase(LeanTweenType.easeInQuart);
        fcGlobalObject.p_GlobalObject.StartCoroutine(SpinProc(target_index));
    }

    System.Collections.IEnumerator SpinProc(int target_index)
    {
        // Every spin starts from slot 1 with both rotations zeroed, so the step counts are
        // measured from a known pose.
        _cur_slot_index = 1;

        //초기화
        _wheel_z.transform.localEulerAngles = Vector3.zero;
        _ani_wheel_z.transform.localEulerAngles = Vector3.zero;

        bool wait_flag = false;
        bool isPanelOver = false;

        // The integer Range excludes its maximum, giving 1–99, so values 51–99 (49 of 99) choose
        // the panel-over ending.
        if (UnityEngine.Random.Range(1, 100) > 50)
            isPanelOver = true;

        int revision_move_count = 0;
        // Clockwise step distance from slot 1: target 5 gives 4, and target 1 gives 0.
        if (_cur_slot_index < target_index) //실제로 도는 숫자다. 우리가 연출하고자 하는 숫자도 포함해야 한다.
            revision_move_count = (target_index - _cur_slot_index);
        else if (_cur_slot_index > target_index)
            revision_move_count = (24 - _cur_slot_index) + target_index;
        else
            revision_move_count = 0;

        // These 12 steps plus the 12 slowing steps below add 24 steps, one full turn, so target 5
        // lands on slot 5 after 28 steps.
        revision_move_count = revision_move_count + 12; //넉넉하게 보이게 하기 위해. 실제로는 12에 move완료해도 된다. 


        float revision_spin_speed = 0.1f;
        for (int i = 0; i < revision_move_count; i++)
        {
            wait_flag = true;
            Move(revision_spin_speed, () =>
            {
                wait_flag = false;
            });

            while (wait_flag == true)
                yield return null;
        }

        float last_speed = 0.8f;
        int stop_count = 12;
        // The panel-over case takes one fewer step, stopping one panel short of the target, and
        // plays End02 instead of End01.
        if (isPanelOver)
        {
            stop_count = 11;
        }
        for (int i = 0; i < stop_count; i++)
        {
            wait_flag = true;
            // Step time rises linearly from 0.1 s toward 0.8 s. With 12 steps the last one takes
            // 0.1 + 0.7 × 11/12 ≈ 0.74 s, so it never reaches 0.8.
            Move(Mathf.Lerp(revision_spin_speed, last_speed, (float)i / (float)stop_count), () =>
            {
                wait_flag = false;
            });

            while (wait_flag == true)
                yield return null;
        }

        if (isPanelOver)
        {
            _animation.Play("BigWheel01_End02");
        }
        else
        {
            _animation.Play("BigWheel01_End01");
        }

        // Waits for the ending animation to finish before the result is recorded and the reward is
        // shown.
        while (_animation.isPlaying == true)
        {
            yield return null;
        }
        
        // The record stores the panel info value of the target slot, not _win_rank.
        fcBigWheelDataMgr.AddBigWheelRecord(fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelPanelInfo(target_index));

        fcUI_BettingPanel bp = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel);
        Dictionary<int, long> bet_info = bp.GetBetInfo();
        long bet_count = 0;
        foreach (long item in bet_info.Values)
        {
            bet_count += item;
        }

        // Rank.None means no win: a message box is shown, and the betting panel is reset only when
        // that box is closed.
        if (_win_rank == Rank.None)
        {
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Bigwheel_Reward_Fail"), (result) =>
            {
                RefreshBettingPanel();
            }, 0);
        }
        else
        {
            fcUI_MiniGameReward.SetParam param = new fcUI_MiniGameReward.SetParam();
            int reward_type = 0;
            // A config value of 0 selects the gold amounts and gold effect; any other value
            // selects the chip ones.
            fcGameConfig.Get(fcUIScene_BigWheelMain.BIGWHEEL_REWARD_TYPE, ref reward_type);
            string reward_effect_name = string.Empty;
            if (reward_type == 0)
            {
                param._reward_value = _win_gold;
                param._have_money = _start_gold;
                
                param._reward_type = fcUIScene_BigWheelMain.BWRewardType.GOLD;
                reward_effect_name = "bigwheelGold";
            }
            else
            {
                param._reward_value = _win_chip;
                param._have_money = _start_chip;
                param._reward_type = fcUIScene_BigWheelMain.BWRewardType.CHIP;
                reward_effect_name = "bigwheelChip";
            }

            GameObject reward_effect = fcSingleton<fcEffectManager>.Instance.GetEffect(reward_effect_name);
            GameObject dummy_obj = GameObject.Find("Reward_Effect_Dummy");
            reward_effect.transform.SetParent(dummy_obj.transform);
            reward_effect.transform.localPosition = Vector3.zero;
            reward_effect.transform.localEulerAngles = Vector3.zero;
            NGUITools.SetLayer(reward_effect.gameObject, 0);
            // The effect is destroyed after 2 seconds, while the reward UI opens after a
            // 1.5-second wait.
            UnityEngine.Object.Destroy(reward_effect.gameObject, 2f);
            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.BigWheel_Goldpop);

            yield return new WaitForSeconds(1.5f);

            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.BW_MiniGameReward, null, param);

            RefreshBettingPanel();
        }

        // Plays the camera clip backward from its end. In the no-win branch this runs at once,
        // while the message box is still open.
        _cam_ani["BigWheel01_Camera_Ani01"].speed = -1f;
        _cam_ani["BigWheel01_Camera_Ani01"].time = _cam_ani["BigWheel01_Camera_Ani01"].length;
        _cam_ani.Play("BigWheel01_Camera_Ani01");

        Animation bw_back_ani = GameObject.Find("BigWheel01_Background").GetComponent<Animation>();
        LeanTween.value(bw_back_ani.gameObject, (arg) =>
        {
            bw_back_ani["BigWheel01_Background_Ani01"].speed = arg;
        }, 22f, 1f, 1.5f).setEase(LeanTweenType.easeInQuart);
    }
    
    /// <summary>
    /// Unblocks input on the main scene, clears the bets and refreshes the record panel; the first
    /// two UI lookups are null-checked.
    /// </summary>
    private void RefreshBettingPanel()
    {
        fcUIScene_BigWheelMain uiObj = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BigWheelMain>(fcUIBase.UIType.BW_Scene_Main);
        if (uiObj != null)
        {
            uiObj.SetBlock(false);
        }

        fcUI_BettingPanel bettingPanel = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel);
        if (bettingPanel != null)
            bettingPanel.ResetBetting();

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.BW_RecordPanel);
    }

    /// <summary>
    /// Turns the wheel by one panel over `speed` seconds and calls endCb when done; SpinProc waits
    /// for that callback before starting the next step.
    /// </summary>
    private void Move(float speed, Action endCb)
    {
        LeanTween.rotateAroundLocal(_wheel_z.gameObject, Vector3.forward, _panel_degrees, speed).setOnComplete(endCb);

        LeanTween.delayedCall(_wheel_z.gameObject, speed / 3f, () =>
        {
            if(_animation != null)
            {
                _animation.Stop();
                _animation.Rewind("BigWheel01_Arrow_Loop01");

                // Scales the arrow loop so that one cycle lasts one step: for example, a
                // 0.5-second clip with a 0.1-second step plays at 5x.
                _animation["BigWheel01_Arrow_Loop01"].speed = _animation["BigWheel01_Arrow_Loop01"].length / speed;

                _animation.Play("BigWheel01_Arrow_Loop01");
            }
        });

        // The tick sound plays at 70% of each step's duration.
        LeanTween.delayedCall(_wheel_z.gameObject, speed * 0.7f, () =>
        {
            fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.BigWheel_Tick);
        });
    }
}
