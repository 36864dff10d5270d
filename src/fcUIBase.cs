/*
 * Base for screens, popups and parts. InitComponents walks the child hierarchy once and registers
 * nested fcUIBase children by UIType and all other child GameObjects by the hash of their name, so
 * later lookups by control name are dictionary hits. Refresh is deferred: UpdateUI only sets a
 * flag, and Update calls RenderUI once per flagged refresh, so repeated UpdateUI calls cost a
 * single render. Show activates the object, passes data to SetData and then renders or schedules a
 * render; Hide deactivates it and returns recyclable children to the pool. The Get and Set helpers
 * read the tables InitComponents fills, so it must run first.
 */
using UnityEngine;
using System.Collections.Generic;


public class fcUIBase : MonoBehaviour
{
    /// <summary>
    /// Members after Not_Set take implicit values in declaration order, so inserting or reordering
    /// one renumbers every member after it.
    /// </summary>
    public enum UIType
    {
        Not_Set = 0,

        L_Scene_DevelopLogin,
        L_Scene_NickName,
        L_Scene_Account,

        S_Scene_Start,

        new_M_Scene_Static,
        M_Scene_Lobby, // 로비씬

        M_UI_Jackpot_Gold,
        M_UI_Jackpot_Herald,
        M_Popup_JackpotInfo,
        M_Popup_LeagueMode,
        M_Popup_SlotMachine,

        M_UI_Effect_Gold,

        M_Scene_Profile,
        M_Popup_PlayerInfo_IconSelect,
        M_Popup_NicknameChange,
        M_Popup_History,
        M_Popup_Emoticon,

        M_Popup_RankInfo,
        M_Scene_Achievement,

        M_Popup_Receive,
        M_Scene_Ranking,
        M_Popup_SeasonReward,

        M_Scene_Shop,
        M_Popup_Shop_Purchase,
        M_Popup_Shop_Purchase2,

        M_Scene_Friend,
        M_UI_Friend_Battle_Notice,

        M_Scene_Mail,

        M_Popup_User_Info,
        M_Scene_Option, // 옵션화면
        M_Part_Option, // 옵션화면
        M_Part_Language, // 옵션화면
        M_Part_Account, // 옵션화면
        M_Part_GameInfo, // 게임정보
        M_Popup_Recommend_Product,// 추천상품
        M_Popup_Vault,
        M_Popup_Notice,

        M_Cursor, // 커서

        //////////////////////////////////////////////
        // 배틀UI 높은 숫자순: 배틀씬 -> 스태틱 -> 정적UI -> 버튼

        B_PokerHandsInfo,
        B_PokerHandsInfo2,
        B_GiveUp,
        B_UI_Jackpot_Herald,
        B_AttackTurnLimit1,
        B_AttackTurnLimit2,
        B_DirectionCameraUI,
        B_Static_RankDetailInfo,
        B_Static_PokerHands,
        B_Static_TimeLimit,
        B_Static_BattleLogLarge,
        B_Static_BattleLogSmall,
        B_Static_Emoticon,
        B_Static,
        B_Static_BattleInfo,
        B_Static_PlayerInfo_01,
        B_Static_PlayerInfo_02,
        B_Static_SystemButton,
        B_Static_RankInfo,
        B_Static_BetMoneyInfo,
        B_Static_BonusDamage,
        B_Static_GetJackpot,
        B_Static_ObserverList,

        B_Scene_BattleWait,
        B_Scene_BattleGameStart,
        B_Scene_BattleTurnChange,
        B_Scene_BattleShuffle,
        B_Scene_BattleSkillSelect,
        B_Scene_BattleSuitSelect,
        B_Scene_BattleBattleWait,
        B_Scene_BattleUseSkill,
        B_Scene_BattleAttack,
        B_Scene_BattleWin,
        B_Scene_BattleWin2,
        B_Scene_BattleWinRSF,
        B_Scene_BattleAttackOrder,
        B_Scene_BattleSuddenDeath,

        ////////////////////////////////////////////////
        ////Worldcup
        //////////////////////////////////////////////
        BW_Scene_Main,
        BW_BettingPanel,
        BW_RecordPanel,
        BW_MiniGameReward,
        BW_Popup_Help,
    }

    /// <summary>
    /// Frame on which the pending refresh was requested; Update uses it to hold an ordinary refresh
    /// until a later frame.
    /// </summary>
    private int _refresh_called_frame_count;
    /// <summary>
    /// True from the first UpdateUI until Update has rendered; while it is set, further UpdateUI
    /// calls leave the pending request unchanged.
    /// </summary>
    private bool _is_refresh;
    /// <summary>
    /// When set, the pending render may run in the same frame as the request instead of waiting a
    /// frame.
    /// </summary>
    private bool _is_power_refresh;

    /// <summary>
    /// Nested fcUIBase children keyed by their UIType; only the first child found for a type is
    /// kept, so two children reporting Not_Set leave just one entry.
    /// </summary>
    protected Dictionary<UIType, fcUIBase> _ui_base_table = new Dictionary<UIType, fcUIBase>();
    /// <summary>
    /// Plain child GameObjects keyed by name.GetHashCode(); a name matches wherever the object sits
    /// in the tree, and for duplicate names the first object stored wins.
    /// </summary>
    protected Dictionary<int, GameObject> _ui_gameobject_list = new Dictionary<int, GameObject>();


    /// <summary>
    /// Rebuilds both tables from the current hierarchy, then initializes each registered sub UI and
    /// queues its refresh, so calling this on a root sets up the whole tree.
    /// </summary>
    public virtual void InitComponents()
    {
        _ui_gameobject_list.Clear();
        _ui_base_table.Clear();

        SetChildComponent(this.gameObject);

        // Sub UIs are initialized only after this level is fully registered; SetChildComponent
        // does not descend into them, so each one fills its own tables here.
        foreach (fcUIBase ui_base in _ui_base_table.Values)
        {
            ui_base.InitComponents();
            ui_base.UpdateUI();
        }
    }

    /// <summary>
    /// Propagates downward: every registered sub UI is flagged too, even when this UI already has a
    /// refresh pending, and sub UIs are always flagged without the power option. Returns at once
    /// when this object itself is inactive (activeSelf), so hidden subtrees are skipped.
    /// </summary>
    public void UpdateUI(bool is_power_refresh = false)
    {
        if (!gameObject.activeSelf)
            return;

        foreach (fcUIBase ui_base in _ui_base_table.Values)
            ui_base.UpdateUI();

        // Only the first request before a render is recorded; for example UpdateUI(false) followed
        // by UpdateUI(true) in the same frame keeps the non-power request and its frame.
        if (_is_refresh) 
            return;

        _refresh_called_frame_count = Time.frameCount;
        _is_refresh = true;
        _is_power_refresh = is_power_refresh;
    }

    public virtual void RenderUI() { }

    /// <summary>
    /// Activates the object before SetData so the subclass sees it active. With is_power_show the
    /// subtree renders immediately, sub UIs before this one; otherwise a power refresh is queued
    /// and runs at this object's next Update.
    /// </summary>
    public virtual void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        if (this.gameObject == null)
            return;

        this.gameObject.SetActive(true);

        SetData(state, set_data);

        if (is_power_show)
        {
            foreach (fcUIBase ui_base in _ui_base_table.Values)
                ui_base.RenderUI();
            RenderUI();
        }
        else
        {
            UpdateUI(true);
        }
    }

    /// <summary>
    /// GetComponentsInChildren with true also finds recyclable children under inactive objects, so
    /// every fcUIRecycle below, including one on this object, goes back to fcUIPool.
    /// </summary>
    public virtual void Hide()
    {
        if (this.gameObject == null)
            return;

        this.gameObject.SetActive(false);

        fcUIRecycle[] recycle = this.gameObject.GetComponentsInChildren<fcUIRecycle>(true);
        for (int index = 0; index < recycle.Length; index++)
        {
            fcUIPool.GetInst().ReturnUI(recycle[index], 5);
        }
    }

    public virtual void ChangeLanguage() { }
    public virtual void SetData(System.Enum state = null, object data = null) { }

    public virtual UIType GetUIType()
    {
        return UIType.Not_Set;
    }

    /// <summary>
    /// Returns null for a type that the last InitComponents did not register.
    /// </summary>
    public fcUIBase GetSubUI(UIType ui_type)
    {
        fcUIBase ret = null;

        if (_ui_base_table.TryGetValue(ui_type, out ret))
            return ret;

        return null;
    }

    /// <summary>
    /// Same name-hash lookup as GetComponent&lt;T&gt;; returns null for names that are not
    /// registered.
    /// </summary>
    protected GameObject GetGameObject(string object_name)
    {
        GameObject obj = null;

        if (_ui_gameobject_list.TryGetValue(object_name.GetHashCode(), out obj))
            return obj;
        
        return null;
    }

    /// <summary>
    /// Does nothing when the name is not registered.
    /// </summary>
    protected void SetActiveUI(string object_name, bool is_active)
    {
        GameObject obj = null;

        if (_ui_gameobject_list.TryGetValue(object_name.GetHashCode(), out obj))
            obj.SetActive(is_active);
    }

    #region 컴포넌트 얻기
    protected UISprite GetSprite(string control_name)
    {
        return GetComponent<UISprite>(control_name);
    }

    protected fcUITexture GetFCTexture(string control_name)
    {
        return GetComponent<fcUITexture>(control_name);
    }

    protected UILabel GetLabel(string control_name)
    {
        return GetComponent<UILabel>(control_name);
    }

    protected fcUIButton GetButton(string control_name)
    {
        return GetComponent<fcUIButton>(control_name);
    }

    protected fcUISimpleScrollView GetScroll(string control_name)
    {
        return GetComponent<fcUISimpleScrollView>(control_name);
    }

    protected fcUIToggle GetToggle(string control_name)
    {
        return GetComponent<fcUIToggle>(control_name);
    }

    protected fcUISlider GetSlider(string control_name)
    {
        return GetComponent<fcUISlider>(control_name);
    }

    protected fcUIInput GetInput(string control_name)
    {
        return GetComponent<fcUIInput>(control_name);
    }

    /// <summary>
    /// Collects the fcUIButton of every registered plain child that has one, in dictionary
    /// enumeration order; objects carrying fcUIBase, and their subtrees, are not included.
    /// </summary>
    protected List<fcUIButton> GetButtons()
    {
        List<fcUIButton> list = new List<fcUIButton>();

        fcUIButton temp = null;
        foreach (var go in _ui_gameobject_list.Values)
        {
            temp = go.GetComponent<fcUIButton>();
            if (temp != null)
                list.Add(temp);
        }
        return list;
    }

    /// <summary>
    /// Overload that takes a control name; returns default(T) when the name is not registered, and
    /// otherwise whatever GameObject.GetComponent&lt;T&gt; returns for the stored object.
    /// </summary>
    protected T GetComponent<T>(string control_name)
    {
        T result = default(T);
        if (false == _ui_gameobject_list.ContainsKey(control_name.GetHashCode()))
            return result;
        result = _ui_gameobject_list[control_name.GetHashCode()].GetComponent<T>();
        return result;
    }
    #endregion

    #region 유틸
    /// <summary>
    /// When is_use_text_id is true, text_id is a key looked up through fcGameText; otherwise it is
    /// shown as is. A missing label is skipped and null is returned.
    /// </summary>
    protected UILabel SetLabelText(string control_name, string text_id, bool is_use_text_id = true)
    {
        UILabel label = GetLabel(control_name);
        if (label != null)
        {
            if (is_use_text_id)
                label.text = fcSingleton<fcGameText>.Instance.GetText(text_id, true);
            else
                label.text = text_id;
        }
        return label;
    }

    /// <summary>
    /// The parent is found by registered name and the label is then searched beneath it with
    /// fcGameObject.FindComponent; if either is missing, nothing changes.
    /// </summary>
    protected void SetChildText(string parent_name, string child_label_name, string text_id, bool is_use_text_id = true)
    {
        GameObject go = GetGameObject(parent_name);
        if (go != null)
        {
            UILabel child_text = fcGameObject.FindComponent<UILabel>(go, child_label_name);
            if (child_text != null)
            {
                if (is_use_text_id)
                    child_text.text = fcSingleton<fcGameText>.Instance.GetText(text_id, true);
                else
                    child_text.text = text_id;
            }
        }
    }

    /// <summary>
    /// The control must be registered and carry an fcUIButton; otherwise GetButton returns null and
    /// the instance call throws a NullReferenceException. Through fcUIButton.SetEventHandler, the
    /// new handler replaces any earlier ones.
    /// </summary>
    protected fcUIButton SetButtonEvent(string control_name, EventDelegate.Callback event_handler)
    {
        return GetButton(control_name).SetEventHandler(event_handler);
    }

    protected fcUIInput SetInputEvent(string control_name, EventDelegate.Callback event_handler)
    {
        return GetInput(control_name).SetEventHandler(event_handler);
    }

    protected fcUIToggle SetToggleEvent(string control_name, EventDelegate.Callback event_handler)
    {
        return GetToggle(control_name).SetEventHandler(event_handler);
    }

    protected fcUISlider SetSliderEvent(string control_name, EventDelegate.Callback event_handler)
    {
        return GetSlider(control_name).SetEventHandler(event_handler);
    }
    #endregion

    /// <summary>
    /// Renders a pending refresh. An ordinary request made on frame N renders on frame N+1 or
    /// later; a power request renders at the first Update after it, which is still frame N if
    /// UpdateUI ran earlier in that frame.
    /// </summary>
    protected virtual void Update()
    {
        if (!_is_refresh)
            return;

        if (!_is_power_refresh && Time.frameCount == _refresh_called_frame_count)
            return;


        RenderUI();
        _is_refresh = false;
        _is_power_refresh = false;
    }

    /// <summary>
    /// Post-order walk: descendants are registered before the object that holds them, so of two
    /// objects with the same name, the deeper or earlier one is kept. A child carrying fcUIBase is
    /// registered as a sub UI and not descended into, because its own InitComponents covers that
    /// subtree.
    /// </summary>
    private void SetChildComponent(GameObject go)
    {
        for (int index = 0; index < go.transform.childCount; index++)
        {
            GameObject child = go.transform.GetChild(index).gameObject;

            fcUIBase ui_base = child.GetComponent<fcUIBase>();
            if (ui_base != null)
            {
                if (_ui_base_table.ContainsKey(ui_base.GetUIType()))
                    continue;

                _ui_base_table.Add(ui_base.GetUIType(), ui_base);

                // Not_Set children are kept in the local table but are not handed to fcUIManager.
                if (ui_base.GetUIType() != UIType.Not_Set)
                    fcSingleton<fcUIManager>.Instance.AddUI(ui_base);
            }
            else
                SetChildComponent(child);
        }

        if (_ui_gameobject_list.ContainsKey(go.name.GetHashCode()))
            return;

        // Objects that carry fcUIBase, this root included, never enter the name table.
        if (go.GetComponent<fcUIBase>() == null)
            _ui_gameobject_list.Add(go.name.GetHashCode(), go);
    }

    /// <summary>
    /// Shifts the depth of widgets on this object and on its active descendants; for example,
    /// depths 3 and 5 with add_depth 10 become 13 and 15. Inactive children are skipped because
    /// GetComponentsInChildren is called without includeInactive.
    /// </summary>
    public void AddDepth(int add_depth)
    {
        UIWidget[] widgets = this.transform.GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in widgets)
            widget.depth += add_depth;
    }

    #region 알파 기능 -> 화면전환 효과
    /// <summary>
    /// UIWidget on this object, looked up lazily by SetWidgetAlpha; while none is found, each call
    /// searches again and setting alpha is skipped.
    /// </summary>
    UIWidget this_widget = null;
    public void SetWidgetAlpha(float arg)
    {
        if (this_widget == null)
            this_widget = this.gameObject.GetComponent<UIWidget>();

        if (this_widget != null)
            this_widget.alpha = arg;
    }
    #endregion
}
