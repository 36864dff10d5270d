/*
 * Runs the one-time tutorial steps as coroutines over a shared overlay: a dimming block, a tooltip
 * box with typed text, focus sprites and a pointer. PlayTutorial starts the coroutine whose method
 * name equals the step's enum name. Each step drives the same cycle: show the box, type text, wait
 * for a touch, hide the box. It waits on the shared _flag_01, which callbacks from tweens, scroll
 * centering or an intercepted button click set to true. Highlighted UI is reparented under this
 * manager so it sits above the block, and it must be moved back before Clear, which destroys every
 * child not on its keep-list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fcTutorialManager : MonoBehaviour {
    /// <summary>
    /// Enabled only between TouchWait and the end of a text page, so touches on the tip box only
    /// count while a prompt is waiting.
    /// </summary>
    public UIButton _btn_tip_back;
    public UISprite _spr_tip_back;

    public fcTutorialBlock _tutorial_block;
    public UISprite _spr_focus;
    public UISprite _spr_focus01;
    public UISprite _spr_focus02;
    public UISprite _spr_effect;
    public UISprite _spr_pointer;

    public UILabel _lbl_tip;
    public UILabel _lbl_touch;

    private bool _is_play_tutorial = false;

    /// <summary>
    /// Shared handshake for every wait in the coroutines: an enter callback sets it to false
    /// synchronously, and a completion callback sets it to true later. Only one step should run at
    /// a time, or they overwrite each other's waits.
    /// </summary>
    private bool _flag_01 = false;
    /// <summary>
    /// Set by Handler_Btn_Touch and reset by TouchWait, so each page needs a fresh touch.
    /// </summary>
    private bool _touch_check = false;

    /// <summary>
    /// Marks which steps have already started. Reset fills it with every step set to false, and
    /// PlayTutorial's indexer throws if that has not happened yet.
    /// </summary>
    private Dictionary<TutorialStep, bool> _tutorial_state = new Dictionary<TutorialStep, bool>();

    /// <summary>
    /// Each value except Count must match the name of a coroutine method, because PlayTutorial
    /// starts it by string. Renaming one side without the other makes StartCoroutine find nothing.
    /// </summary>
    public enum TutorialStep
    {
        ENTER,
        SKILLCARD,
        COMMAND_BUTTON,
        ATTACKABLE,
        HIT,

        /// <summary>
        /// Sentinel for the loop in Reset; it has no coroutine.
        /// </summary>
        Count,
    }

    /// <summary>
    /// Set in Start, so GetInst returns null until this component has started.
    /// </summary>
    static fcTutorialManager _instance = null;
    public static fcTutorialManager GetInst()
    {
        return _instance;
    }

    public void PlayTutorial(TutorialStep step)
    {
        // Once the player's tutorial is complete, no step plays. HIT sets this flag.
        if (fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete)
            return;

        if (_tutorial_state[step])
            return;

        // The step is marked before its coroutine starts, so a repeated call for the same step is
        // ignored until Reset.
        _tutorial_state[step] = true;

        // Alpha starts at 0 so the coroutine's FadeIn can raise it from near zero without a flash.
        _tutorial_block.SetAlpha(0.0f);
        _tutorial_block.gameObject.SetActive(true);

        _is_play_tutorial = true;

        StartCoroutine(step.ToString());
    }

    public bool IsPlaying()
    {
        return _is_play_tutorial;
    }

    public void Handler_Btn_Touch()
    {
        _touch_check = true;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same while the index
    /// loop runs. Any object still reparented here by ObjectFocusing or SKILLCARD is destroyed
    /// unless its name is on the list below.
    /// </summary>
    public void Clear()
    {
        FadeOut();
        TutorialClear();

        for(int i = 0; i < transform.childCount; ++i)
        {
            var obj = transform.GetChild(i);

            if (obj.name.Equals("Spr_Focus"))
                continue;

            if (obj.name.Equals("Spr_Focus01"))
                continue;

            if (obj.name.Equals("Spr_Focus02"))
                continue;

            if (obj.name.Equals("Spr_Pointer"))
                continue;

            if (obj.name.Equals("Spr_Dummy"))
                continue;

            if (obj.name.Equals("Spr_Effect"))
                continue;

            if (obj.name.Equals("Quad_Block"))
                continue;

            if (obj.name.Equals("TutorialMgr"))
                continue;

            if (obj.name.Equals("Spr_Tip"))
                continue;

            Destroy(obj.gameObject);
        }
    }


    IEnumerator ENTER()
    {
        // false anchors the tip box to the bottom edge of the screen.
        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        }, false);

        while (_flag_01 == false) yield return null;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_01", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        // TouchWait clears _touch_check, so the next loop blocks until Handler_Btn_Touch runs.
        TouchWait();

        while (_touch_check == false) yield return null;

        // Disabled again right after the touch, so extra taps during the hide animation don't
        // count.
        _btn_tip_back.enabled = false;

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        FadeIn();

        // Cleared before registering the callback, so the wait below only ends when centering on
        // item 0 finishes.
        _flag_01 = false;

        fcUIScene_Lobby ui_lobby = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Lobby>(fcUIBase.UIType.M_Scene_Lobby);
        ui_lobby._scroll_league.p_center.SetOnFinished(() =>
        {
            _flag_01 = true;
        });

        ui_lobby._scroll_league.CenterOn(0);

        while (_flag_01 == false) yield return null;

        // The item is read after centering completes, so its position is final when it is
        // reparented.
        fcUISimpleBaseGridItem target_go = ui_lobby._scroll_league.GetGridItem(0);
        target_go.enabled = false;

        target_go.transform.Find("Black").gameObject.SetActive(false);

        // Once the item is under this manager, a later Clear destroys it. This step itself ends
        // without calling Clear or TutorialClear.
        ObjectFocusing(target_go.gameObject);

        target_go.transform.Find("TutorialFocus").gameObject.SetActive(true);
    }

    IEnumerator SKILLCARD()
    {
        FadeIn();

        fcUIScene_BattleSkillSelect ui_skill_select = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BattleSkillSelect>(fcUIBase.UIType.B_Scene_BattleSkillSelect);

        GameObject target_go = ui_skill_select.transform.Find("Con_Skill").Find("Spr_BackBoard").gameObject;

        Transform skill_con = target_go.transform.parent;
        Transform target_go_parent = skill_con.transform.parent;

        // Moves the whole skill container under the manager so it is drawn with the overlay. Its
        // original parent is kept so it can be restored before Clear.
        skill_con.transform.SetParent(transform);

        UIPanel[] skill_scene_panels = skill_con.transform.GetComponentsInChildren<UIPanel>();

        foreach (var pannel in skill_scene_panels)
        {
            // Raising every panel by 70 places the container above the block. The same amount is
            // subtracted at the end, so the two numbers must stay equal.
            pannel.depth += 70;
        }

        // Toggling active status makes the moved hierarchy rerun its disable and enable logic
        // under the new parent.
        skill_con.gameObject.SetActive(false);
        skill_con.gameObject.SetActive(true);

        // Passing true includes inactive children, so none of the container's buttons can be
        // pressed during the explanation.
        BoxCollider[] colliders = skill_con.transform.GetComponentsInChildren<BoxCollider>(true);

        foreach (var collider in colliders)
        {
            collider.enabled = false;
        }

        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_02", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        _btn_tip_back.enabled = false;

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
            _spr_focus.gameObject.SetActive(false);
        });

        while (_flag_01 == false) yield return null;

        // The container is restored before Clear; otherwise Clear would destroy it as an unlisted
        // child.
        skill_con.transform.SetParent(target_go_parent);

        foreach (var collider in colliders)
        {
            collider.enabled = true;
        }

        // The panels are queried again rather than reusing the earlier array, which picks up the
        // current children after the move back.
        skill_scene_panels = skill_con.transform.GetComponentsInChildren<UIPanel>();

        foreach (var pannel in skill_scene_panels)
        {
            pannel.depth -= 70;
        }

        Clear();
    }

    IEnumerator COMMAND_BUTTON()
    {
        FadeIn();

        fcUIScene_BattleBattleWait uiscene_battlewait = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BattleBattleWait>(fcUIBase.UIType.B_Scene_BattleBattleWait);

        Transform btn_endturn = uiscene_battlewait.transform.Find("Con_Command").Find("Btn_EndTurn");
        Transform btn_endturn_parent = btn_endturn.parent;

        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        }, true);

        while (_flag_01 == false) yield return null;

        // The end-turn collider stays off while the text types and until the touch, so the real
        // button can't be pressed early.
        btn_endturn.GetComponent<BoxCollider>().enabled = false;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_04", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        btn_endturn.GetComponent<BoxCollider>().enabled = true;
        btn_endturn.parent = btn_endturn_parent;

        btn_endturn.gameObject.SetActive(false);
        btn_endturn.gameObject.SetActive(true);

        _spr_focus.gameObject.SetActive(false);

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        // After reparenting, the button sits above the block with its own focus marker shown.
        ObjectFocusing(btn_endturn.gameObject);
        btn_endturn.transform.Find("TutorialFocus").gameObject.SetActive(true);


        var btn_end = btn_endturn.GetComponent<fcUIButton>();

        // The button's existing onClick delegates are copied out, and the list is then replaced
        // with Clear_COMMAND_BUTTON. The player's click therefore only ends the wait below.
        List<EventDelegate> original_cb = new List<EventDelegate>();

        for (int i = 0; i < btn_end.onClick.Count; ++i)
        {
            original_cb.Add(btn_end.onClick[i]);
        }

        btn_end.onClick.Clear();

        btn_end.onClick.Add(new EventDelegate(Clear_COMMAND_BUTTON));

        _flag_01 = false;

        while (_flag_01 == false) yield return null;

        // The button is moved back before Clear, or Clear would destroy it.
        btn_endturn.SetParent(btn_endturn_parent);

        btn_end.onClick.Clear();
        btn_end.onClick = original_cb;

        // The saved handlers run once by hand so the click that ended the tutorial still has its
        // normal effect.
        for (int i = 0; i < original_cb.Count; ++i)
        {
            original_cb[i].Execute();
        }

        btn_endturn.transform.Find("TutorialFocus").gameObject.SetActive(false);

        Clear();
    }

    /// <summary>
    /// Click handler used in place of a button's own handlers by COMMAND_BUTTON and ATTACKABLE.
    /// Setting the flag ends their click wait.
    /// </summary>
    void Clear_COMMAND_BUTTON()
    {
        _flag_01 = true;
    }

    IEnumerator ATTACKABLE()
    {
        fcUIScene_BattleBattleWait uiscene_battlewait = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BattleBattleWait>(fcUIBase.UIType.B_Scene_BattleBattleWait);

        Transform btn_attack = uiscene_battlewait.transform.Find("Con_Command").Find("Btn_Attack");
        Transform btn_attack_parent = btn_attack.parent;

        FadeIn();

        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        }, true);

        while (_flag_01 == false) yield return null;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_06", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        // A second page reuses the box that is already shown. TouchWait resets _touch_check again,
        // so a fresh touch is needed.
        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Turorial_Text_AttackTurnLimit", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        {
            // Looks up scene objects by name, so these names must exist in the battle scene when
            // this step runs.
            Transform turn_limit_parent = GameObject.Find("Turnlimit1").transform;
            Transform turn_limit_target = turn_limit_parent.Find("Lv3");

            ZoomFocusing(turn_limit_target.gameObject, fcCameraMgr.GetInst()._battle_camera);

            var p1 = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);

            // Counts the player's turn value down from 5 to 0 and redraws it each time. There are
            // five 0.6 s pauses and one final 1.5 s pause, 4.5 s in total.
            for (int i = 5; i >= 0; --i)
            {
                p1.p_full_card_turn_count = i;

                fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();

                if(i == 0)
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    yield return new WaitForSeconds(0.6f);
                }
            }
        }

        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        }, true);

        while (_flag_01 == false) yield return null;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Turorial_Text_AttackTurnLimit2", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        // The block's focusing view is hidden before the attack button is highlighted.
        _tutorial_block.HideFocusing();

        ObjectFocusing(btn_attack.gameObject);

        // Places the pointer 160 units left of the button background. The x scale is mirrored to
        // -1 and it is tilted -40 degrees on z.
        PointerFocusing(btn_attack.transform.Find("BG").Find("Spr_BG").gameObject, new Vector2(-160.0f, 0.0f), new Vector3(-1.0f, 1.0f, 1.0f), new Vector3(0.0f, 0.0f, -40.0f));

        // Uses the same click interception as COMMAND_BUTTON, and Clear_COMMAND_BUTTON again ends
        // the wait.
        var btn_end = btn_attack.GetComponent<fcUIButton>();

        List<EventDelegate> original_cb = new List<EventDelegate>();

        for (int i = 0; i < btn_end.onClick.Count; ++i)
        {
            original_cb.Add(btn_end.onClick[i]);
        }

        btn_end.onClick.Clear();

        btn_end.onClick.Add(new EventDelegate(Clear_COMMAND_BUTTON));

        _flag_01 = false;

        while (_flag_01 == false) yield return null;

        btn_attack.SetParent(btn_attack_parent);

        btn_end.onClick.Clear();
        btn_end.onClick = original_cb;

        for (int i = 0; i < original_cb.Count; ++i)
        {
            original_cb[i].Execute();
        }

        // The battle-camera zoom is released before Clear hides the block.
        ReleaseZoomFousing();

        Clear();
    }

    IEnumerator HIT()
    {
        FadeIn();

        GameObject info_dummy = GameObject.Find("TutorialDummy_PlayerInfo");

        // The zoom uses the UI camera here, because the target is a UI dummy object rather than a
        // battle object.
        ZoomFocusing(info_dummy.gameObject, fcGlobalObject.p_GlobalObject._ui_camera);

        ShowToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_07", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        // Before the second page, the focus sprite is hidden and the zoom moves to a second dummy
        // object.
        _spr_focus.gameObject.SetActive(false);

        ZoomFocusing(GameObject.Find("TutorialDummy_BettingGold"), fcGlobalObject.p_GlobalObject._ui_camera);

        PlayText(fcSingleton<fcGameText>.Instance.GetText("GT_Tutorial_Text_08", true), () =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        TouchWait();

        while (_touch_check == false) yield return null;

        FadeOut();

        HideToolTipBox(() =>
        {
            _flag_01 = false;
        },
        () =>
        {
            _flag_01 = true;
        });

        while (_flag_01 == false) yield return null;

        // Both answers finish the tutorial the same way: clear the overlay, show the exit button,
        // send the completion request and set p_tutorial_complete. After that PlayTutorial always
        // returns early. NO then ends the battle, and YES confirms the attack state and keeps
        // playing. Any other result does nothing.
        fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Turorial_Text_Exit", true), (result) =>
        {
            if(result == fcMsgBox.MBResult.NO)
            {
                // 아니오 후기대를 선택했을 경우 튜토리얼 최종 처리

                TutorialClear();
                fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleStatic>(fcUIBase.UIType.B_Static).SetExitButtonVisible(true);
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_TutorialCompleteReq();

                fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete = true;

                fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_FinishBattleReq(true);
            }
            else if(result == fcMsgBox.MBResult.YES)
            {
                // 예 후기대를 선택했을 경우 
                TutorialClear();
                fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattleStatic>(fcUIBase.UIType.B_Static).SetExitButtonVisible(true);
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_TutorialCompleteReq();

                fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete = true;

                fcSingleton<fcBattleManager>.Instance.ClearCardChangeData();
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.Attack);
                fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();
            }
        }, 0, fcMsgBox.fcE_Close_Type.Auto);
    }

    void ZoomFocusing(GameObject target_go, Camera cam)
    {
        // The block handles the zoom; the camera is needed to map the target's position.
        _tutorial_block.Zoom(target_go, cam);
    }

    void ReleaseZoomFousing()
    {
        _tutorial_block.Off();
    }

    /// <summary>
    /// Hides every overlay element and ends IsPlaying. It leaves _tutorial_state as it is, so
    /// finished steps stay marked until Reset.
    /// </summary>
    void TutorialClear()
    {
        _spr_tip_back.gameObject.SetActive(false);
        _tutorial_block.gameObject.SetActive(false);
        _spr_focus.gameObject.SetActive(false);
        _spr_focus01.gameObject.SetActive(false);
        _spr_focus02.gameObject.SetActive(false);
        _spr_pointer.gameObject.SetActive(false);
        _lbl_tip.text = string.Empty;

        _is_play_tutorial = false;
    }

    void PlayText(string arg, System.Action enterCB, System.Action endCB)
    {
        // enterCB runs before the tween so the caller's flag is false before any frame can end the
        // wait.
        enterCB();

        _lbl_tip.text = string.Empty;
        _lbl_tip.gameObject.SetActive(true);
        _lbl_touch.gameObject.SetActive(false);

        // Types the text at 10 ms per character, using a duration of Length * 0.01 s. For a
        // 50-character string it takes 0.5 s, and a tween value of 12.3 shows 13 characters via
        // CeilToInt. Because the value stays within 0 to Length, Substring stays in range.
        LeanTween.value(this.gameObject, (param) =>
        {
            int idx = Mathf.CeilToInt(param);
            _lbl_tip.text = arg.Substring(0, idx);
        }, 0.0f, arg.Length, arg.Length * 0.01f).setEase(LeanTweenType.linear).setOnComplete(endCB);
    }

    void ObjectFocusing(GameObject target_object)
    {
        // Reparenting under the manager lifts the object into the overlay. Clear later destroys it
        // if it is still here.
        target_object.transform.SetParent(transform);

        // Toggling active status makes the object rerun its enable logic under the new parent.
        target_object.gameObject.SetActive(false);
        target_object.gameObject.SetActive(true);
    }

    void PositionIndicatorFocusing(Vector3 pos, Vector2 size)
    {
        _spr_focus.width = (int)size.x;
        _spr_focus.height = (int)size.y;
        _spr_focus.transform.position = pos;
        // Starts at 3x scale and shrinks to 1x over 0.3 s, giving a closing-in effect.
        _spr_focus.transform.localScale = Vector3.one * 3.0f;
        _spr_focus.gameObject.SetActive(true);

        LeanTween.scale(_spr_focus.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutQuart);
    }

    void PointerFocusing(GameObject target_go, Vector2 revision_pos, Vector3 rivision_scale, Vector3 r_rot)
    {
        _spr_pointer.transform.position = target_go.transform.position;
        // The offset is added in local space after the world position is copied, so it follows the
        // manager's own axes.
        _spr_pointer.transform.localPosition += new Vector3(revision_pos.x, revision_pos.y, 0.0f);
        _spr_pointer.transform.localScale = rivision_scale;
        _spr_pointer.transform.localEulerAngles = r_rot;
        _spr_pointer.gameObject.SetActive(true);
    }

    void ObjectIndicatorFocusing(GameObject target_object, float add_eulerangle_z = 0.0f, int indicator_type = 0) // 0~2
    {
        UISprite target_indicator = null;

        // 0 selects _spr_focus, 1 selects _spr_focus01, and any other value selects _spr_focus02.
        if(indicator_type == 0)
        {
            target_indicator = _spr_focus;
        }
        else if(indicator_type == 1)
        {
            target_indicator = _spr_focus01;
        }
        else
        {
            target_indicator = _spr_focus02;
        }

        target_indicator.transform.position = target_object.transform.position;
        // The current scale is saved as the end value of the shrink, since the indicator is then
        // enlarged to 6x.
        Vector3 ori_scale = target_indicator.transform.localScale;
        target_indicator.transform.localScale = target_indicator.transform.localScale * 6.0f;
        target_indicator.alpha = 0.0f;
        target_indicator.transform.localEulerAngles = Vector3.zero;
        target_indicator.gameObject.SetActive(true);

        // Cancels tweens still running on this indicator so they don't fight the new ones over
        // alpha, scale or rotation.
        LeanTween.cancel(target_indicator.gameObject);
        LeanTween.value(target_indicator.gameObject, (arg) =>
        {
            target_indicator.alpha = arg;
        }, 0.0f, 1.0f, 0.5f).setEase(LeanTweenType.easeInQuart);

        LeanTween.scale(target_indicator.gameObject, ori_scale, 0.5f).setEase(LeanTweenType.easeOutQuart);

        // Spins the indicator by 180 degrees minus the extra angle while it shrinks; for example,
        // 30 gives a 150-degree turn.
        LeanTween.rotateAround(target_indicator.gameObject, Vector3.back, 180.0f - add_eulerangle_z, 0.5f).setEase(LeanTweenType.easeOutQuart);

        // After the 0.5 s intro, the indicator blinks quickly with 0.05 s swings, then moves into
        // a slower fade between full and half alpha.
        LeanTween.value(target_indicator.gameObject, (arg) =>
        {
            target_indicator.alpha = arg;
        }, 1.0f, 0.0f, 0.05f).setLoopPingPong(3).setDelay(0.5f).setOnComplete(() =>
        {
            LeanTween.value(target_indicator.gameObject, (arg) =>
            {
                target_indicator.alpha = arg;
            }, 1.0f, 0.5f, 0.5f).setLoopPingPong(0).setEase(LeanTweenType.easeInOutQuart);
        });
    }

    void FadeIn()
    {
        // Raises the block alpha from 0.01 to 0.7 over 0.2 s; FadeOut runs the same range in
        // reverse.
        LeanTween.value(this.gameObject, (arg) =>
        {
            _tutorial_block.SetAlpha(arg);
        }, 0.01f, 0.7f, 0.2f);
    }

    void FadeOut()
    {
        LeanTween.value(this.gameObject, (arg) =>
        {
            _tutorial_block.SetAlpha(arg);
        }, 0.7f, 0.01f, 0.2f);
    }

    void TouchWait()
    {
        // The prompt is shown and the button enabled before the flag is cleared, so the wait loop
        // that follows sees false.
        _lbl_touch.gameObject.SetActive(true);
        _btn_tip_back.enabled = true;
        _touch_check = false;
    }

    void ShowToolTipBox(System.Action enterCB, System.Action endCB, bool is_top = false)
    {
        // Text is cleared before the box grows, so the last page's text doesn't flash.
        _lbl_tip.text = string.Empty;

        enterCB();

        fcUIAnchor tip_anchor = _spr_tip_back.GetComponent<fcUIAnchor>();

        // The anchor offset is half the box height, keeping the box inside the edge. For a height
        // of 200, the top case uses -100 and the bottom case uses +100.
        if (is_top == true)
        {
            tip_anchor._anchor = fcUIAnchor.Anchor.Top;
            tip_anchor._offset_x = 0;
            tip_anchor._offset_y = -(int)_spr_tip_back.height / 2;

            tip_anchor.ResetPosition();
        }
        else
        {
            tip_anchor._anchor = fcUIAnchor.Anchor.Bottom;
            tip_anchor._offset_x = 0;
            tip_anchor._offset_y = (int)_spr_tip_back.height / 2;

            tip_anchor.ResetPosition();
        }

        // Starts with y scale 0 and grows to 1 over 0.3 s. endCB fires only once the box is fully
        // open.
        _spr_tip_back.transform.localScale = new Vector3(1.0f, 0.0f, 0.0f);
        _spr_tip_back.gameObject.SetActive(true);

        LeanTween.scaleY(_spr_tip_back.gameObject, 1.0f, 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(endCB);
    }

    void HideToolTipBox(System.Action enterCB, System.Action endCB)
    {
        enterCB();

        // The box is deactivated before endCB runs, so callers resume with it already hidden.
        LeanTween.scaleY(_spr_tip_back.gameObject, 0.0f, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            _spr_tip_back.gameObject.SetActive(false);
            endCB();
        });
    }

    void Start()
    {
        _instance = this;

        // Gives the block the Spr_Dummy sprite found under this manager, so that child must exist.
        // Clear's keep-list spares it.
        _tutorial_block.SetRQDummy(transform.Find("Spr_Dummy").GetComponent<UISprite>());
        _tutorial_block.GetComponent<UIWidget>().depth = -1;

        // Reset fills _tutorial_state, which PlayTutorial requires.
        Reset();
    }

    public void Reset()
    {
        _btn_tip_back.enabled = false;
        _lbl_tip.text = string.Empty;
        _lbl_tip.gameObject.SetActive(false);
        _tutorial_block.gameObject.SetActive(false);
        _spr_tip_back.gameObject.SetActive(false);

        _btn_tip_back.tweenTarget = null;

        // The dictionary is cleared before the loop, because Add throws on a key that already
        // exists.
        _tutorial_state.Clear();

        ReleaseZoomFousing();

        // Adds every step from ENTER up to but not including Count, all set to not yet played.
        for (TutorialStep i = TutorialStep.ENTER; i < TutorialStep.Count; ++i)
        {
            _tutorial_state.Add(i, false);
        }
    }
}
