/*
 * Builds a scrollable grid of emoticon buttons from the player's emoticon deck and sends the
 * chosen one to the battle server, with a cooldown between sends. InitComponents builds the grid
 * once: each entry gets an Emoticon component that calls Handler_Btn_Emoticon on click, and a drag
 * callback that feeds the touch handlers. Show, and every touch release, start a 15-second
 * countdown that Update runs down before hiding the panel. Pressing an entry stops the countdown
 * until release. Clicking the block sprite or sending an emoticon hides the panel at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class fcUI_Emoticon : fcUI
{

    /// <summary>
    /// Seconds between two sends; InitComponents dates the last send this long back so the first
    /// one passes.
    /// </summary>
    readonly float SEND_EMOTICON_DELAY = 10.0f;

    /// <summary>
    /// Group number shared by the tab toggles and by UIToggle.GetActiveToggle in Handler_Tgl_Tab,
    /// so the two must match.
    /// </summary>
    readonly int TOGGLE_GROUP_NUMBER = 2;


    readonly Color ACTIVE_LABEL_COLOR = NGUIMath.HexToColor(0xFFFFFFFF);
    readonly Color DEACTIVE_LABEL_COLOR = NGUIMath.HexToColor(0x919191FF);

    UIScrollView _scroll_view_greeting;
    UIGrid _grid_greeting;
    UILabel _lbl_no_emoticons;

    List<fcUIToggle> _tgl_list = new List<fcUIToggle>();

    float _prv_emoticon_send_time;

    /// <summary>
    /// TOUCH_DOWN makes Update do nothing, which keeps the panel open while a finger is down;
    /// TOUCH_UP_DELAY counts _touch_delay down; IDLE stops all work in Update.
    /// </summary>
    private enum PokerHandState
    {
        TOUCH_DOWN,
        TOUCH_UP_DELAY,
        IDLE
    }

    PokerHandState _current_state = PokerHandState.IDLE;
    /// <summary>
    /// Seconds the panel stays open after Show or after the last touch release before Update hides
    /// it.
    /// </summary>
    readonly float DEFAULT_TOUCH_DELAY = 15.0f;

    float _touch_delay;






    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_Static_Emoticon;
    }

    public override void InitComponents()
    {
        base.InitComponents();
        _grid_greeting = GetGameObject("Grid_Emoticon").GetComponent<UIGrid>();
        _lbl_no_emoticons = GetLabel("Lbl_NoEmoticons");
        _lbl_no_emoticons.text = fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Slot_Empty");
        // Handlers are cleared before one is added, so running InitComponents again leaves only
        // one Hide handler. A null tweenTarget makes the NGUI button skip its press colour tween.
        GetGameObject("Spr_Block").GetComponent<UIButton>().onClick.Clear();
        GetGameObject("Spr_Block").GetComponent<UIButton>().tweenTarget = null;
        GetGameObject("Spr_Block").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
        {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);
        }));

        _tgl_list.Clear();
        for (int i = 0; i < _tgl_list.Count; i++)
        {
            _tgl_list[i].group = TOGGLE_GROUP_NUMBER;

            _tgl_list[i].onChange.Add(new EventDelegate(Handler_Tgl_Tab));

            _tgl_list[i].transform.Find("Lbl_Tab_1").GetComponent<UILabel>().text = fcPlayerInfo.GetEmoticonGruopName((fcE_EMOTICON_TYPE)(i + 1));
        }



        List<fcDataInfoItem> item_data = new List<fcDataInfoItem>();

        // An entry is built only when the deck id is also in the inventory as an emoticon, and
        // entries keep deck order. A null or empty deck gives an empty list, which shows the "no
        // emoticons" label.
        List<int> emoticon_deck = fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck;

        if (emoticon_deck != null)
        {
            for (int i = 0; i < emoticon_deck.Count; ++i)
            {
                if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Emoticon, emoticon_deck[i]))
                {
                    fcDataInfoItem data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(emoticon_deck[i], fcE_DATAINFO_TYPE.Item);

                    item_data.Add(data);
                }
            }
        }

        if (item_data.Count == 0)
        {
            _lbl_no_emoticons.gameObject.SetActive(true);
        }           
        else
        {
            _lbl_no_emoticons.gameObject.SetActive(false);
        }
            

        for (int i = 0; i < item_data.Count; ++i)
        {

            UIGrid grid = _grid_greeting;
            // An exception while building one entry is caught, so the other entries are still
            // built and the grid is still repositioned.
            try
            {
                // The prefab path is the fixed folder plus the item's resource name. Each instance
                // goes under the grid at 0.6 scale with no rotation.
                GameObject obj = Instantiate(Resources.Load("Emoticon/Prefabs/" + item_data[i].p_emoticon_rsc_name)) as GameObject;
                obj.transform.SetParent(grid.transform);
                obj.transform.localScale = Vector3.one * 0.6f;
                obj.transform.localEulerAngles = Vector3.zero;


                // A press on any entry sets TOUCH_DOWN, and its release restarts the 15-second
                // countdown, so scrolling through the grid keeps the panel open.
                UIDragScrollView uIDragScrollView = obj.AddComponent<UIDragScrollView>();
                uIDragScrollView._on_press_cb = delegate (bool arg) {
                    if (arg)
                    {
                        Handler_Scroll_Touch_Down();
                    }
                    else
                    {
                        Handler_Scroll_Touch_Up();
                    }
                };


                Emoticon emoticon = obj.AddComponent<Emoticon>();
                emoticon.SetData(item_data[i], Handler_Btn_Emoticon);

                // The collider is sized to one grid cell so the whole cell, not just the artwork,
                // takes presses and drags.
                BoxCollider box_collider = obj.AddComponent<BoxCollider>();
                box_collider.size = new Vector3(grid.cellWidth, grid.cellHeight, 0);


                fcUI_EmotionIcon icon = obj.GetComponent<fcUI_EmotionIcon>();
                if (icon != null)
                {
                    icon.InitComponents();
                    icon.SetData(null, item_data[i]);

                    icon.SetSelfDestruction(false);
                }
            }
            catch(Exception e)
            {

            }
        }


        // Repositioning runs once, after every entry has been parented, so the grid lays out all
        // cells together.
        _grid_greeting.Reposition();

        Handler_Tgl_Tab();


        _prv_emoticon_send_time = Time.time - 10.0f;

        // Block
        SetButtonEvent("Spr_Block", delegate () {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);
        });
    }

    public void Handler_Tgl_Tab()
    {
        UIToggle cur_tgl = UIToggle.GetActiveToggle(TOGGLE_GROUP_NUMBER);

        if (cur_tgl != null)
        {
            for (int i = 0; i < _tgl_list.Count; i++)
            {
                if (_tgl_list[i].Equals(cur_tgl))
                {
                    _tgl_list[i].transform.Find("Lbl_Tab_1").GetComponent<UILabel>().color = ACTIVE_LABEL_COLOR;
                }
                else
                {
                    _tgl_list[i].transform.Find("Lbl_Tab_1").GetComponent<UILabel>().color = DEACTIVE_LABEL_COLOR;
                }
            }
        }
    }

    public void Handler_Btn_Emoticon(fcDataInfoItem item_data)
    {
        // Example: last send at t=100, click at t=103.2 gives 93.2 < 100, so the send is blocked
        // and the notice shows CeilToInt(10 - 3.2) = 7. At t=110 the check 100 < 100 fails and the
        // send goes through.
        if (Time.time - SEND_EMOTICON_DELAY < _prv_emoticon_send_time)
        {
            // 차단 메세지
            string msg = fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Cooltime");
            msg = msg.Replace("{value}", Mathf.CeilToInt(SEND_EMOTICON_DELAY - (Time.time - _prv_emoticon_send_time)).ToString());
            fcUI_GlobalNotice.GetInst().Show(null, msg);
            fcUI_GlobalNotice.GetInst().SetPanelDepth(40);
        }
        else
        {
            // The timestamp is set only on a real send, so blocked clicks don't extend the
            // cooldown.
            fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_SendEmoticonReq(item_data.p_key);

            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);

            _prv_emoticon_send_time = Time.time;
        }

    }

    public void Handler_Scroll_Touch_Down()
    {
        _current_state = PokerHandState.TOUCH_DOWN;
    }

    public void Handler_Scroll_Touch_Up()
    {
        _current_state = PokerHandState.TOUCH_UP_DELAY;
        _touch_delay = DEFAULT_TOUCH_DELAY;
    }

    protected override void Update()
    {
        base.Update();

        if (_current_state == PokerHandState.IDLE)
            return;

        // In TOUCH_DOWN neither branch runs, so the panel can't close while pressed. Each frame
        // subtracts deltaTime; the first frame that finds the delay at or below zero hides the
        // panel and goes IDLE.
        if (_current_state == PokerHandState.TOUCH_UP_DELAY)
        {
            if (_touch_delay > 0.0f)
                _touch_delay -= Time.deltaTime;
            else
            {
                _current_state = PokerHandState.IDLE;
                fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_Emoticon);
            }
        }

    }

    /// <summary>
    /// The countdown starts right away, so the panel closes after 15 seconds unless a touch resets
    /// it.
    /// </summary>
    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);
        _touch_delay = DEFAULT_TOUCH_DELAY;
        _current_state = PokerHandState.TOUCH_UP_DELAY;

    }

    /// <summary>
    /// Click relay added to each instantiated emoticon prefab. SetData captures the item and
    /// callback and adds a UIButton whose click passes that item back, here to
    /// Handler_Btn_Emoticon.
    /// </summary>
    public class Emoticon : MonoBehaviour
    {
        UIButton _btn_this;
        UILabel _lbl_text;

        fcDataInfoItem _item_data;

        Action<fcDataInfoItem> _onClickEventHandler;


        public void SetData(fcDataInfoItem item_data, Action<fcDataInfoItem> onClickEventHandler)
        {
            _item_data = item_data;

            // The prefab's first child label, if any, shows the game text looked up with the
            // item's description key.
            _lbl_text = transform.GetComponentInChildren<UILabel>();
            if (_lbl_text != null)
            {
                _lbl_text.text = fcSingleton<fcGameText>.Instance.GetText(_item_data.p_desc);
            }
            
            _onClickEventHandler = onClickEventHandler;

            _btn_this = gameObject.AddComponent<UIButton>();
            _btn_this.tweenTarget = null;
            _btn_this.onClick.Clear();
            _btn_this.onClick.Add(new EventDelegate(Handler_Btn_This));
        }

        void Handler_Btn_This()
        {
            if (_onClickEventHandler != null)
                _onClickEventHandler(_item_data);
        }
    }

}
