/*
 * Runs a card-selection mode for battle skills. StartCardPicking copies a PickingParam into
 * fields, builds the list of selectable cards and, when asked, moves the battle camera before it
 * enables input. While input is enabled, Update raycasts on each left-button release and passes
 * cards that clear the exclusion and state filters to ClickCard, which toggles them and asks
 * IsSelectDone. A pick ends through ClickCard, the OK button (SelectEnd) or the cancel path. Each
 * of these calls EndCardPicking and then ReturnCam, which runs the callbacks and releases the
 * direction lock it takes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcCardPicker : MonoBehaviour
{
    /// <summary>
    /// Settings for one picking session, read once by StartCardPicking.
    /// </summary>
    public class PickingParam
    {
        /// <summary>
        /// Run by ReturnCam before the camera moves back. CancelCardPicking clears it, so it runs
        /// only when a pick completes.
        /// </summary>
        public System.Action _picking_end_callback = null;
        /// <summary>
        /// Run at the end of a completed pick, once the direction lock has been released.
        /// </summary>
        public System.Action _cam_return_end_callback = null;
        /// <summary>
        /// Run after the camera returns when CancelCardPicking is called without its own callback.
        /// </summary>
        public System.Action _cancel_callback = null;

        /// <summary>
        /// 카메라 이동을 하지 않는다
        /// </summary>
        public bool _is_move_cam = true;
        /// <summary>
        /// 카메라 복귀를 하지 않는다
        /// </summary>
        public bool _is_return_cam = true;
        /// <summary>
        /// 선택해야할 카드의 개수
        /// </summary>
        public int _select_goal_count = 1;
        /// <summary>
        /// Chooses both which card state can be picked and which camera view (player 1 or player 2)
        /// is used.
        /// </summary>
        public fcE_SKILL_MATERIAL_CARD _mat_card_type = fcE_SKILL_MATERIAL_CARD.MyBankCard;
        /// <summary>
        /// 선택에서 제외할 카드 들 
        /// </summary>
        public List<fcPlayingCard> _no_select_cards = new List<fcPlayingCard>();
    }
    /// <summary>
    /// 카드 선택자 
    /// </summary>
    private static fcCardPicker _instance = null;

    public GameObject _my_hand_focus_effect;
    public GameObject _my_bank_focus_effect;

    protected Ray _ray;
    protected RaycastHit _hit;
    /// <summary>
    /// 선택중인 카드 리스트
    /// </summary>
    private List<fcPlayingCard> _select_card_list = new List<fcPlayingCard>();
    /// <summary>
    /// 선택 가능한 재료 카드 리스트 
    /// </summary>
    private List<fcPlayingCard> _material_card_list = new List<fcPlayingCard>();
    /// <summary>
    /// Cards that clicks ignore. StartCardPicking assigns the caller's list object itself, so later
    /// changes to that list still affect Update's filtering.
    /// </summary>
    private List<fcPlayingCard> _no_select_card_list = new List<fcPlayingCard>();
    /// <summary>
    /// 선택할 재료의 종류 
    /// </summary>
    private fcE_SKILL_MATERIAL_CARD _mat_card_type = fcE_SKILL_MATERIAL_CARD.MyHandCard;

    /// <summary>
    /// 배틀 카메라 캐싱
    /// </summary>
    private Camera _battle_camera;
    /// <summary>
    /// Gates Update. It is set once the camera arrives (or at once when there is no camera move)
    /// and cleared by EndCardPicking.
    /// </summary>
    private bool _is_enable = false;
    private int _select_goal_count;
    private bool _is_move_cam = true;

    /// <summary>
    /// 선택된 기술이 카드를 선택했으나 상황에 따라 A,B,C 리스트에서 하나의 분기로 이어저야할때 수준의 콜백 
    /// </summary>
    private System.Action _picking_end_callback;
    /// <summary>
    /// 카메라 이동이 끝나고 복귀할때까지 발동공격이 시작되고 끝나는 콜백;
    /// </summary>
    private System.Action _cam_return_end_callback;
    /// <summary>
    /// 카드 선택을 취소할때 호출되는 콜백 
    /// </summary>
    private System.Action _cancel_callback;
    #region 인스턴스 호출 
    /// <summary>
    /// Returns null until Start has run on the scene instance.
    /// </summary>
    public static fcCardPicker GetInst()
    {
        return _instance;
    }
    #endregion
    #region 카드 선택 제어 관련 
    /// <summary>
    /// Order matters here. The excluded list must be stored before the camera move so
    /// ExpendP1DeckSlot can darken those cards. _is_enable stays false until the move completes, so
    /// clicks during the move are ignored.
    /// </summary>
    public void StartCardPicking(PickingParam set_param)
    {
        fcUIManager.Instance.HideBattleInfoUI();
        _picking_end_callback = set_param._picking_end_callback;
        _cam_return_end_callback = set_param._cam_return_end_callback;
        _cancel_callback = set_param._cancel_callback;
        _mat_card_type = set_param._mat_card_type;
        _select_goal_count = set_param._select_goal_count;
        _is_move_cam = set_param._is_move_cam;
        _no_select_card_list = set_param._no_select_cards;

        // Clears earlier picks, which would otherwise count toward IsSelectDone.
        _select_card_list.Clear();

        // A single-card pick ends on its first click, so only multi-card picks show an OK button,
        // which finishes through SelectEnd.
        if (_select_goal_count > 1)
        {
            fcUI_BattleStaticSystemButton ui_system_btn = fcUIManager.Instance.GetUI<fcUI_BattleStaticSystemButton>(fcUIBase.UIType.B_Static_SystemButton);
            ui_system_btn.SetVisibleOkBtn(true, SelectEnd);
        }

        if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.MyHandCard)
        {
            _material_card_list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01, true);
        }
        else if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.MyBankCard)
        {
            _material_card_list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK, true);
        }
        else if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.EnemyHandCard)
        {
            _material_card_list = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER02, true);
        }

        // Excluded cards are dropped so that IsSelectDone counts only pickable cards. For example,
        // 5 hand cards with 2 excluded leaves 3.
        for (int i = 0; i < set_param._no_select_cards.Count; i++)
        {
            if (_material_card_list.Contains(set_param._no_select_cards[i]))
            {
                _material_card_list.Remove(set_param._no_select_cards[i]);
            }
        }
        Transform cam_transform = null;
        switch (_mat_card_type)
        {
            case fcE_SKILL_MATERIAL_CARD.MyHandCard:
            case fcE_SKILL_MATERIAL_CARD.MyBankCard:
                cam_transform = fcCardSlotMgr.GetInst()._cam_target_p1_view_pos;
                break;
            case fcE_SKILL_MATERIAL_CARD.EnemyHandCard:
            case fcE_SKILL_MATERIAL_CARD.EnemyBankCard:
                cam_transform = fcCardSlotMgr.GetInst()._cam_target_p2_view_pos;
                break;
        }
        if (_is_move_cam)
        {
            fcCardSlotMgr.GetInst().ExpendP1DeckSlot(_no_select_card_list);
            fcGameMessageManager.Instance.SetDirectionLock();
            // When the camera arrives, input is enabled, the lock taken just above is released,
            // and the system button is shown with a callback that cancels picking.
            fcCameraMgr.GetInst().MoveBattleCam(fcCameraMgr.CamState.CardPicking, cam_transform.position, cam_transform.eulerAngles, () =>
            {
                _is_enable = true;
                fcGameMessageManager.Instance.SetDirectionRelease();
                fcUIManager.Instance.Show(fcUIBase.UIType.B_Static_SystemButton, null, () =>
                {
                    CancelCardPicking();
                }, false);
            });
        }
        else
        {
            // Without a camera move, no direction lock is taken and the system button is not shown
            // here.
            _is_enable = true;
        }
    }
    /// <summary>
    /// Clearing _picking_end_callback before ReturnCam keeps the success callback from running. The
    /// camera always returns to the normal view on this path.
    /// </summary>
    public void CancelCardPicking(System.Action cancelCallback = null)
    {
        EndCardPicking();
        _picking_end_callback = null;
        if (cancelCallback == null)
            ReturnCam(_cancel_callback);
        else
            ReturnCam(cancelCallback);
    }
    /// <summary>
    /// Returns card UIDs in the order they were picked. EndCardPicking does not clear the
    /// selection, so this still works after picking has ended.
    /// </summary>
    public List<int> GetSelectCardUIDList()
    {
        List<int> uid_list = new List<int>();

        for (int i = 0; i < _select_card_list.Count; i++)
        {
            uid_list.Add(_select_card_list[i].p_card_uid);
        }
        return uid_list;
    }
    /// <summary>
    /// Replaces any selection with exactly one card and leaves its visual selection state alone.
    /// </summary>
    public void SetTargetCard(fcPlayingCard target)
    {
        _select_card_list.Clear();
        _select_card_list.Add(target);
    }
    /// <summary>
    /// 카드 선택을 종료한다.
    /// </summary>
    public void EndCardPicking()
    {
        // Disabling input first stops Update from handling further clicks while the hand layout
        // shrinks back.
        _is_enable = false;
        for (int i = 0; i < _select_card_list.Count; i++)
        {
            // Passes false here, where a click that deselects a card passes true.
            _select_card_list[i].DeSelect(false);
        }
        fcCardSlotMgr.GetInst().DownSizeP1DeckSlot();

        fcUI_BattleStaticSystemButton ui_system_btn = fcUIManager.Instance.GetUI<fcUI_BattleStaticSystemButton>(fcUIBase.UIType.B_Static_SystemButton);
        ui_system_btn.SetVisibleOkBtn(false, null);

        fcUIManager.Instance.ShowBattleInfoUI();
    }
    /// <summary>
    /// 선택이 완료되었는지? 
    /// </summary>
    /// <returns></returns>
    public bool IsSelectDone()
    {
        // A session that has ended or not yet started never reports done.
        if (!_is_enable)
            return false;

        if (fcBattleManager.Instance.GetClientSelectSkill() != null &&
            fcBattleManager.Instance.GetClientSelectSkill().p_skill_type == fcE_SKILL_TYPE.ChangeSelectCard)
        {
            // For ChangeSelectCard, the opponent's card count also acts as a limit. With 2
            // PLAYER02 cards, 2 picks finish the session even if the goal is higher.
            int skill_act_count = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER02, true).Count;
            if (_select_card_list.Count >= skill_act_count)
                return true;
        }

        // Caps the goal at what can be picked. With a goal of 3 but only 2 material cards, the
        // second pick ends the session.
        if (_select_card_list.Count >= _material_card_list.Count)
            return true;
        if (_select_card_list.Count >= _select_goal_count)
            return true;

        return false;
    }

    #endregion
    #region Unity 이벤트 및 내부 콜백 

    private void Start()
    {
        // GetInst and Update's raycast both depend on what is cached here.
        _instance = this;
        _battle_camera = fcCameraMgr.GetInst()._battle_camera;
        _is_enable = false;
    }

    /// <summary>
    ///  다중 선택후 종료를 눌렀을 때
    /// </summary>
    private void SelectEnd()
    {
        // The OK button does nothing until at least one card is picked.
        if (_select_card_list.Count <= 0)
            return;

        EndCardPicking();
        // Passing false leaves the camera where it is; only the cancel path moves it back.
        ReturnCam(_cam_return_end_callback, false);
    }

    /// <summary>
    /// 카메라 복귀 약간의 시간 
    /// </summary>
    /// <param name="end_callback"></param>
    private void ReturnCam(Action end_callback ,bool is_return_cam = true)
    {
        fcUIManager.Instance.Hide(fcUIBase.UIType.B_Static_SystemButton);

        // Each branch below releases this lock, either after the camera move or at once.
        fcGameMessageManager.Instance.SetDirectionLock();

        // Runs before the camera returns and before end_callback.
        if (_picking_end_callback != null)
            _picking_end_callback.Invoke();

        if (is_return_cam)
            fcCameraMgr.GetInst().MoveBattleCam(fcCameraMgr.CamState.Default, fcCardSlotMgr.GetInst().GetNormalCamView().position, fcCardSlotMgr.GetInst().GetNormalCamView().eulerAngles, () =>
            {
                fcGameMessageManager.Instance.SetDirectionRelease();

                if (end_callback != null)
                    end_callback.Invoke();
            });

        else
        {
            fcGameMessageManager.Instance.SetDirectionRelease();
                
            if (end_callback != null)
                end_callback.Invoke();
        } 
    } 


    private void ClickCard(fcPlayingCard mat_card)
    {
        // A second click on the same card deselects it. Only selecting plays the sound.
        if (!_select_card_list.Contains(mat_card))
        {
            _select_card_list.Add(mat_card);
            mat_card.Select();
            fcSoundManager.Instance.PlaySFX(fcE_SOUND_TYPE.Red_Light);
        }
        else
        {
            _select_card_list.Remove(mat_card);
            mat_card.DeSelect(true);
        }
        // Checked after both selecting and deselecting, so the session ends as soon as the count
        // reaches a limit.
        if (IsSelectDone())
        {
            EndCardPicking();
            ReturnCam(_cam_return_end_callback, false);
        }
    }

    private void Update()
    {
        if (!_is_enable)
            return;

        // Selection fires on button release, not press.
        if (Input.GetMouseButtonUp(0))
        {
            _ray = _battle_camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out _hit))
            {
                // Only the first collider hit counts, and only if it is tagged Card and has an
                // fcPlayingCard.
                if (_hit.transform.gameObject.tag.Equals("Card"))
                {
                    fcPlayingCard mat_card = _hit.transform.GetComponent<fcPlayingCard>();
                    if (mat_card != null)
                    {
                        if (_no_select_card_list.Contains(mat_card))
                        {
                            return;
                        }
                        // This state check matches the lists built in StartCardPicking, so a click
                        // on a card outside the chosen group is ignored.
                        if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.MyHandCard)
                        {
                            if (mat_card.p_card_state != fcPlayingCard.CardState.PLAYER01)
                                return;
                        }
                        else if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.MyBankCard)
                        {
                            if (mat_card.p_card_state != fcPlayingCard.CardState.PLAYER01_BANK)
                                return;
                        }
                        else if (_mat_card_type == fcE_SKILL_MATERIAL_CARD.EnemyHandCard)
                        {
                            if (mat_card.p_card_state != fcPlayingCard.CardState.PLAYER02)
                                return;
                        }
                        ClickCard(mat_card);
                    }
                }
            }
        }
    }
    #endregion
}
