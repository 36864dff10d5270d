/*
 * Keeps a registry of UI objects keyed by UIType and routes showing, hiding and the back key
 * through it. Each entry is a scene, a plain UI, a part or a popup, and Show handles each kind
 * differently. Showing a scene or part hides the others of its kind, and each newly shown popup
 * locks the popup beneath it. In the main scene the manager records the order in which scenes were
 * opened since the lobby, and KeyUpEscape walks that record backwards. A UI must be registered
 * with AddUI before Show, Hide, RefreshUI or GetUI can find it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUIManager : fcSingleton<fcUIManager>
{
    #region Get
    public fcUIBase p_current_run_ui_scene
    {
        get { return _current_run_ui_scene; }
    }
    #endregion

    /// <summary>
    /// The scene last shown through Show. Hide clears it when that scene is hidden.
    /// </summary>
    fcUIBase _current_run_ui_scene;

    /// <summary>
    /// Holds one entry per UIType. AddUI ignores a second UI of a type that is already registered.
    /// </summary>
    Dictionary<fcUIBase.UIType, fcUIBase> _current_ui_table = new Dictionary<fcUIBase.UIType, fcUIBase>();

    /// <summary>
    /// Popups in the order shown; the last element is the top popup.
    /// </summary>
    List<fcUIPopup> _showing_ui_popup_list = new List<fcUIPopup>();
    /// <summary>
    /// Filled only while in MainScene. Showing the lobby clears it, and it never holds the same
    /// scene twice in a row.
    /// </summary>
    List<fcUIScene> _run_ui_scene_order_list = new List<fcUIScene>(); // 씬 진입 순서 기억



    /// <summary>
    /// Forgets all registered UIs and state without hiding anything, so UIs must be added again
    /// with AddUI.
    /// </summary>
    public void ClearCurrentUI()
    {
        _current_run_ui_scene = null;
        _current_ui_table.Clear();
        _showing_ui_popup_list.Clear();
        _run_ui_scene_order_list.Clear();
    }

    /**
    *@brief UI 추가
    */
    public void AddUI(fcUIBase ui, bool is_root_ui = false)
    {
        // 씬이 존재 하지 않으면 Return
        if (ui.GetUIType() == fcUIBase.UIType.Not_Set)
            return;
        
        // 해당 UI의 component를 가져 오는 부분
        if (is_root_ui)
            ui.InitComponents();

        fcUIBase.UIType type = ui.GetUIType();
        // Scene UIs start inactive until Show picks one; fcUI items are shown at once.
        if (ui is fcUIScene)
        {
            ui.gameObject.SetActive(false);
        }
        else if (ui is fcUI)
        {
            ui.Show();
        }

        // Keeps the first UI per type. A duplicate is still initialised and shown or deactivated
        // above, but it is not stored.
        if (false == _current_ui_table.ContainsKey(type))
            _current_ui_table.Add(type, ui);
    }


    /*!
     * \brief UI 보이기
     *
     * @param ui
     * @param override_state
     * @param is_power_show
     */
    public void Show(fcUIBase.UIType ui_type, System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        if (ui_type == fcUIBase.UIType.Not_Set)
            return;

        // current_ui_table에 ui가 없으면 return
        fcUIBase target_ui = null;
        _current_ui_table.TryGetValue(ui_type, out target_ui);

        if (target_ui == null)
        {
            return;
        }

        // UI Scene
        if (target_ui is fcUIScene)
        {
            // All other registered scenes are hidden before this one is shown, so only one scene
            // is visible.
            HideOtherUIs<fcUIScene>(ui_type);

            target_ui.Show(state, set_data, is_power_show);

            _current_run_ui_scene = target_ui;

            // [튜토리얼 완료]
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
            {
                // Showing the lobby resets the history. Any other scene is appended unless it is
                // already the last entry.
                if (_current_run_ui_scene is fcUIScene_Lobby)
                {
                    _run_ui_scene_order_list.Clear();
                }
                else
                {
                    if (_run_ui_scene_order_list.Count == 0 || _current_run_ui_scene.GetUIType() != _run_ui_scene_order_list[_run_ui_scene_order_list.Count - 1].GetUIType())
                        _run_ui_scene_order_list.Add(_current_run_ui_scene as fcUIScene);
                }
            }
        }
        // UI Case
        else if (target_ui is fcUI)
        {
            target_ui.Show(state, set_data, is_power_show);
        }
        // Part Case
        else if (target_ui is fcUIPart)
        {
            HideOtherUIs<fcUIPart>(ui_type);
            target_ui.Show(state, set_data, is_power_show);
        }
        // Pop UI Case
        else if (target_ui is fcUIPopup)
        {
            // 추후에 팝업을 스택하여 쌓을 수 있으므로 Else이전에 방향잠금 실행
            if (_showing_ui_popup_list.Count > 0)
                _showing_ui_popup_list[_showing_ui_popup_list.Count - 1].LockDirection();

            // A popup already in the list keeps its position; only new popups are pushed. Example:
            // with A shown, showing B locks A and pushes B.
            if (_showing_ui_popup_list.Contains(target_ui as fcUIPopup) == false)
                _showing_ui_popup_list.Add(target_ui as fcUIPopup);

            target_ui.Show(state, set_data, is_power_show);
        }

        // 버튼들 상태 Update
        target_ui.UpdateUI();
    }

    /// <summary>
    /// Hides every registered scene but leaves _current_run_ui_scene and the history unchanged.
    /// </summary>
    public void AllSceneHide()
    {
        foreach(fcUIBase uiBase in _current_ui_table.Values)
        {
            if(uiBase is fcUIScene)
            {
                uiBase.Hide();
            }
        }
    }

    /// <summary>
    /// Hides each popup directly instead of going through Hide, then empties the stack in one step.
    /// </summary>
    public void AllPopupHide()
    {
        foreach (fcUIPopup uiP in _showing_ui_popup_list)
        {
            uiP.Hide();
        }

        _showing_ui_popup_list.Clear();
    }

    public void Hide(fcUIBase.UIType ui_type)
    {
        fcUIBase target_ui = null;
        _current_ui_table.TryGetValue(ui_type, out target_ui);

        if (target_ui == null)
        {
            return;
        }

        // It's safed by using the equals method instead of the equallity operator (==).
        if (target_ui.Equals(_current_run_ui_scene))
            _current_run_ui_scene = null;

        // Popup Stack Remove 처리
        if (target_ui is fcUIPopup)
        {
            // Removes the popup from wherever it is in the stack, then releases whichever popup is
            // now on top. Example: closing B over A releases A.
            if (_showing_ui_popup_list.Contains(target_ui as fcUIPopup))
                _showing_ui_popup_list.Remove(target_ui as fcUIPopup);

            // 팝업 중첩시 가장 최상위 팝업을 제외하고 인풋 블럭
            if (_showing_ui_popup_list.Count > 0)
            {
                _showing_ui_popup_list[_showing_ui_popup_list.Count - 1].ReleaseDirection();
            }
        }
        target_ui.Hide();
    }

    /// <summary>
    /// Calls Hide on every registered UI of type T except ui_type, including UIs that are already
    /// hidden.
    /// </summary>
    public void HideOtherUIs<T>(fcUIBase.UIType ui_type)
    {
        foreach (fcUIBase ui in _current_ui_table.Values)
        {
            if (ui is T)
            {
                if (ui.GetUIType() != ui_type)
                    ui.Hide();
            }
        }
    }

    /*!
     * \brief UI Refresh
     *
     * @param ui_type
     * @param override_state
     * @param is_power_refresh
     */
    public void RefreshUI(fcUIBase.UIType ui_type, System.Enum state = null, object set_data = null, bool is_power_refresh = false)
    {
        fcUIBase target_ui = null;
        _current_ui_table.TryGetValue(ui_type, out target_ui);
        
        if (target_ui == null)
        {
            return;
        }

        // SetData runs only when a state or data is passed or a forced refresh is requested;
        // otherwise UpdateUI redraws from the current data.
        if (state != null || set_data != null || is_power_refresh)
        {
            target_ui.SetData(state, set_data);
        }

        target_ui.UpdateUI();
    }

    /*!
     * \brief UI가 이미 등록되어 있는지 체크
     *
     * @param ui_type
     * @return
     *      return bool
     */
    public bool IsExistUI(fcUIBase.UIType ui_type)
    {
        return _current_ui_table.ContainsKey(ui_type);
    }

    /*!
     * \brief add한 UI얻기
     *
     * @param ui_type
     * @return
     *      fcUIBase*
     */
    public T GetUI<T>(fcUIBase.UIType ui_type) where T : fcUIBase
    {
        // Returns null both for an unregistered type and for a UI that is not a T.
        fcUIBase uiBase;
        _current_ui_table.TryGetValue(ui_type, out uiBase);

        if (uiBase == null)
            return null;
        else
        {
            T ui = uiBase as T;
            return ui;
        }
    }

    /// <summary>
    /// Handles the back key in priority order. It does nothing while loading, or during the
    /// tutorial outside the start and login scenes. Otherwise it closes message boxes first, then
    /// the top popup, then uses scene-specific exits, and finally the scene history.
    /// </summary>
    public void KeyUpEscape()
    {
        // 로딩중에 키동작 막기
        if (fcLoadingScreen.GetInst().IsPlaying())
            return;

        // Broadcasting Congratulations Loading이면 팝업이 꺼지고 생기 때문에 키동작 막아주기.. 
        if (fcUI_Loading_Indicator.GetInst().IsPlaying())
            return;

        // [튜토리얼 완료]
        if (!fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete)
            if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.StartScene && fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.LoginScene)
                return;

        if (fcMsgBox._current_running_msg_box != null)
        {
            fcMsgBox.AllClose(false);
        }
        else
        {
            if (_showing_ui_popup_list.Count > 0)
            {
                // The top popup closes only if it allows hiding, but the key is used up either
                // way.
                if (_showing_ui_popup_list[_showing_ui_popup_list.Count - 1].IsCanHide())
                    Hide(_showing_ui_popup_list[_showing_ui_popup_list.Count - 1].GetUIType());
                return;
            }

            if (fcUI_InputBlock.GetInst().IsBlock())
                return;

            // The scene root is looked up on each press. The big-wheel and battle roots route to
            // their own exit buttons, and the big wheel ignores the key while spinning.
            fcSceneRoot sceneRoot = Object.FindObjectOfType<fcSceneRoot>();

            if (sceneRoot == null)
                return;

            if (sceneRoot is fcBigWheelSceneRoot)
            {
                if (fcSingleton<fcBigWheelManager>.Instance._is_speen_now)
                    return;

                (fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BigWheelMain>(fcUIBase.UIType.BW_Scene_Main)).Handler_Btn_Exit();
                return;
            }

            if (sceneRoot is fcBattleSceneRoot)
            {
                (GetUI<fcUI_BattleStatic>(fcUIBase.UIType.B_Static)).Handler_Btn_Exit();
                return;
            }

            if (_current_run_ui_scene == null)
                return;

            // At the root's start scene the key asks to quit, but only in the start or login scene
            // or on the lobby.
            if (sceneRoot.GetStartScene() == _current_run_ui_scene.GetUIType())
            {
                // 로드스크린 시작 Scene Type이 None이면 종료, 타이틀에서 종료
                // [튜토리얼 완료]
                if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.StartScene || fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene || _current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Lobby)
                    fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Quit"), (fcMsgBox.MBResult result) =>
                    {
                        if (result == fcMsgBox.MBResult.YES)
                            Application.Quit();
                    });
            }
            else
            {
                // [튜토리얼 완료]
                if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
                {
                    // The last history entry is the current scene. Example: with history [Shop,
                    // B], going back from B removes B and shows Shop with its saved group; Shop is
                    // then last, so Show does not add it again.
                    _run_ui_scene_order_list.RemoveAt(_run_ui_scene_order_list.Count - 1); // 마지막꺼 삭제. 즉 나 자신

                    if (_run_ui_scene_order_list.Count > 0)
                    {
                        fcUIScene sceneUI = _run_ui_scene_order_list[_run_ui_scene_order_list.Count - 1];

                        if (sceneUI is fcUIScene_Shop)
                            Show(sceneUI.GetUIType(), fcShopInfo.Instance.p_showing_group_idnetifier);
                        else
                            Show(sceneUI.GetUIType());

                        return;
                    }
                }

                // With no earlier history, or outside MainScene, the current scene is hidden and
                // the root's start scene is shown.
                Hide(_current_run_ui_scene.GetUIType());
                Show(sceneRoot.GetStartScene());
            }
        }
    }

    /// <summary>
    /// Acts only in BattleScene and hides the four battle info panels.
    /// </summary>
    public void HideBattleInfoUI()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        Hide(fcUIBase.UIType.B_Static_PokerHands);
        Hide(fcUIBase.UIType.B_Static_BattleLogSmall);
        Hide(fcUIBase.UIType.B_Static_BetMoneyInfo);
        Hide(fcUIBase.UIType.B_Static_BonusDamage);
    }

    public void ShowBattleInfoUI()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        // Each panel is shown only while inactive. Each type must be registered, because GetUI's
        // result is used directly.
        if (fcUIManager.Instance.GetUI<fcUI_PokerHands>(fcUIBase.UIType.B_Static_PokerHands).gameObject.activeInHierarchy == false)
            Show(fcUIBase.UIType.B_Static_PokerHands);
        if (fcUIManager.Instance.GetUI<fcUI_BattleLogSmall>(fcUIBase.UIType.B_Static_BattleLogSmall).gameObject.activeInHierarchy == false)
            Show(fcUIBase.UIType.B_Static_BattleLogSmall);
        if (fcUIManager.Instance.GetUI<fcUI_BattleBetMoneyInfo>(fcUIBase.UIType.B_Static_BetMoneyInfo).gameObject.activeInHierarchy == false)
            Show(fcUIBase.UIType.B_Static_BetMoneyInfo);

        // The bonus panel is shown while the extra attack rate for the current turn is above zero,
        // and hidden otherwise.
        if (fcAttackManager.ComputeTurnPlusAttackRate(fcSingleton<fcBattleManager>.Instance.GetTurnCount()) > 0)
        {
            if (fcUIManager.Instance.GetUI<fcUI_BattleBonusDamage>(fcUIBase.UIType.B_Static_BonusDamage).gameObject.activeInHierarchy == false)
                Show(fcUIBase.UIType.B_Static_BonusDamage);
        }
        else
            Hide(fcUIBase.UIType.B_Static_BonusDamage);
    }
}
