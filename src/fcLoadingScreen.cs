/*
 * Drives a singleton loading overlay with two modes: a simple normal screen and a scripted battle
 * intro. Show stores an optional end action and starts one of two coroutines. The normal path
 * stays up until someone calls Hide, which plays the out clip and then runs HideDone once the clip
 * has had time to finish. The battle coroutine runs its whole sequence and calls HideDone itself.
 * That sequence depends on outside callers: AddUserData must supply at least two players, and
 * SetMapLoading(true) must arrive after it starts, or it never finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class fcLoadingScreen : MonoBehaviour {

    

    /// 앞 화면에서 갈아엎을때까지의 시간
    public const float _LoadingDirectionTime = 0.3f;

    public enum ScreenType
    {
        Normal,
        Battle
    };

    /// <summary>
    /// Per-player record that the battle intro reads for names, levels, portrait and country;
    /// _player_no is compared with the local and target player numbers to decide which entry goes
    /// on the left.
    /// </summary>
    public class SmallUserData
    {
        public ulong _player_no;
        public string _user_name;
        public string _user_level;
        public int _user_icon_key;
        public int _user_card_key;
        public int _user_nation_key;
    };


    /// <summary>
    /// Private and not serialized, so InitComponents finds it by the child name
    /// Con_Screen_Normal_New.
    /// </summary>
    private GameObject _normal_container;
    /// <summary>
    /// Can be assigned in the inspector; when left empty, InitComponents finds it by the child name
    /// Con_Screen_Battle.
    /// </summary>
    public GameObject _battle_container;
    

    private UIPanel _pnl_mask;
    private UIPanel _pnl_label;
    private UISprite _spr_backboard;
    
    
    /// <summary>
    /// Show sets this flag and HideDone clears it; the battle path can also clear it early while
    /// queued room-state messages are being drained.
    /// </summary>
    private bool _is_loading_now = false;
    /// <summary>
    /// Each Show replaces this; HideDone invokes it after both containers are hidden.
    /// </summary>
    private Action _end_action;
    private Animation _normal_container_animation;
    /// <summary>
    /// Gate for the battle intro: the coroutine resets it to false and then waits until
    /// SetMapLoading(true) is called.
    /// </summary>
    private bool _is_loading_map;
    
    /// 배틀 관련
    private Animation _battle_back_animation;
    private Animation _battle_user1_animation;
    private UILabel _lbl_p1_name;
    private UILabel _lbl_p2_name;
    private UILabel _lbl_p1_lv;
    private UILabel _lbl_p2_lv;
    private UILabel _lbl_league_title;
    private UISprite _spr_color;
    private GameObject _symbol_clover;
    private GameObject _symbol_heart;
    private GameObject _symbol_diamond;
    private GameObject _symbol_spade;

    public UITexture _p1_face;
    public UITexture _p2_face;
    public UITexture _p1_country;
    public UITexture _p2_country;

    /// <summary>
    /// Shared between outside callers and the battle coroutine. AddUserData appends to it,
    /// ResetUserData clears it, and the coroutine polls the same list object, so entries added
    /// after it starts are seen.
    /// </summary>
    private List<SmallUserData> _user_datas = new List<SmallUserData>();
    /// <summary>
    /// Set false when the battle intro starts and true once the player panel has finished animating
    /// in; public so other code can poll it.
    /// </summary>
    public bool _is_show_user_data = false;
    
    /// 싱글턴
    static fcLoadingScreen _instance = null;
    /// <summary>
    /// Returns the first instance registered in Start, or null before any Start has run.
    /// </summary>
    public static fcLoadingScreen GetInst()
    {
        return _instance;
    }

    /// <summary>
    /// The coroutines are started by name; Unity runs one up to its first yield during this call,
    /// so the chosen container is already active before the flag is set.
    /// </summary>
    public void Show(ScreenType screen_type, Action end_action = null)
    {
        _end_action = end_action;
        if (screen_type == ScreenType.Normal)
        {
            StartCoroutine("ShowDirectionNormal");
        }
        else
        {
            StartCoroutine("ShowDirectionBattle");
        }
        
        _is_loading_now = true;
    }

    /// <summary>
    /// Only plays the normal-mode out clip; HideDone is delayed by that clip's length through
    /// LeanTween so the container stays visible until the clip ends.
    /// </summary>
    public void Hide()
    {
        _normal_container_animation.Play("UI_Screen_Normal_Out");
        
        float delay_time = _normal_container_animation["UI_Screen_Normal_Out"].length;
        LeanTween.delayedCall(this.gameObject, delay_time, HideDone);

    }
    
    /// <summary>
    /// Deactivates both containers whichever mode was shown, and clears the flag before running the
    /// end action, so IsPlaying already returns false inside that action.
    /// </summary>
    private void HideDone()
    {
        _normal_container.gameObject.SetActive(false);
        _battle_container.gameObject.SetActive(false);
        _is_loading_now = false;

        if (_end_action != null)
        {
            _end_action();
        }
    } 

    /// <summary>
    /// Activates the container and plays the in clip; after 0.4 s it clears the tutorial and starts
    /// the lobby BGM. It never hides itself, so Hide must be called.
    /// </summary>
    private System.Collections.IEnumerator ShowDirectionNormal()
    {
        _normal_container.gameObject.SetActive(true);

        _normal_container_animation.Play("UI_Screen_Normal_In");
        yield return new WaitForSeconds(0.4f);

        fcTutorialManager.GetInst().Clear();
        fcSoundManager.Instance.PlayBGM(fcE_SOUND_TYPE.BGM_Lobby, 2.0f);

    }

    private void SetMaskPanelAlpha(float arg)
    {
        _pnl_mask.alpha = arg;
    }

    private void SetBackAlpha(float arg)
    {
        _spr_backboard.alpha = arg;
    }

    private void SetLabelPanelAlpha(float arg)
    {
        _pnl_label.alpha = arg;
    }

    private void SetContainerAlpha(float arg)
    {
        _normal_container.GetComponent<UIWidget>().alpha = arg;
    }
    
    /// 초기화
    /// 플레이어 정보 제거해준다
    public void ResetUserData()
    {
        _user_datas.Clear();
        // Points the target back at the local player. The battle intro falls back to the target
        // number when the local player is not among the entries.
        fcPlayerInfo.Instance.p_target_player_no = fcPlayerInfo.Instance.p_player_no;
    }

    /// 유저 정보 추가해줌
    public void AddUserData(SmallUserData user_data)
    {
        // Appends without checking for duplicates; the battle intro reads only indices 0 and 1.
        _user_datas.Add(user_data);
    }

    public List<SmallUserData> GetUserData()
    {
        // Returns the live list rather than a copy, so changes made by callers affect what the
        // intro reads.
        return _user_datas;
    }

    public void SetMapLoading(bool arg)
    {
        // Setting true releases the battle intro from its final wait. The intro resets the flag to
        // false when it starts, so a true set before Show(Battle) has no effect.
        _is_loading_map = arg;
    }
    private System.Collections.IEnumerator ShowDirectionBattle()
    {
        if (fcBattleManager.Instance != null)
        {
            fcBattleManager.Instance.SetShowLoadinScreen(true);
        }
        
        bool _is_receive_rank_data = false;
        // The ranking holds int.MinValue until the realtime rank callback overwrites it with the
        // rank and score it receives.
        fcPlayerInfo.Instance.p_player_ranking = int.MinValue;
        fcWebPacketHandler_Rank.WebPacket_RankingSelectRealtimeReq(fcPlayerInfo.Instance.p_player_no, fcPlayerInfo.Instance.p_player_no, (int)fcE_RANK_MISSION_TYPE.Batle, (int real_time_rank, long real_time_score) =>
        {
            fcPlayerInfo.Instance.p_player_ranking = real_time_rank;
            fcPlayerInfo.Instance.p_player_greade_scroe = real_time_score;
            _is_receive_rank_data = true;
        });

        // All four league symbols are hidden first so that only the one matching the mission
        // colour is shown; an unknown colour leaves them all hidden and paints the colour bar
        // black.
        _symbol_clover.gameObject.SetActive(false);
        _symbol_diamond.gameObject.SetActive(false);
        _symbol_heart.gameObject.SetActive(false);
        _symbol_spade.gameObject.SetActive(false);
        switch (fcBattleManager.Instance.p_data_mission.p_color)
        {
            case "Green":
                _spr_color.color = NGUIMath.HexToColor(0x1C9E62D3);
                _symbol_clover.GetComponent<UISprite>().color = NGUIMath.HexToColor(0x1C9E62D3);
                _symbol_clover.gameObject.SetActive(true);
                break;
            case "Blue":
                _spr_color.color = NGUIMath.HexToColor(0x5865DFFF);
                _symbol_heart.GetComponent<UISprite>().color = NGUIMath.HexToColor(0x5865DFFF);
                _symbol_heart.gameObject.SetActive(true);
                break;
            case "Red":
                _spr_color.color = NGUIMath.HexToColor(0xB2448FFF);
                _symbol_diamond.GetComponent<UISprite>().color = NGUIMath.HexToColor(0xB2448FFF);
                _symbol_diamond.gameObject.SetActive(true);
                break;
            case "Purple":
                _spr_color.color = NGUIMath.HexToColor(0xC9AC47FF);
                _symbol_spade.GetComponent<UISprite>().color = NGUIMath.HexToColor(0xC9AC47FF);
                _symbol_spade.gameObject.SetActive(true);
                break;

            default:
                _spr_color.color = Color.black;
                break;
        }

        // Per-run resets; the map flag has to be set again after this point for the sequence to
        // finish.
        _is_loading_map = false;
        _is_show_user_data = false;
        _battle_container.gameObject.SetActive(true);
        
        // The player panel stays hidden while the background clip plays forward from time 0 at
        // normal speed. Speed and time are reset here because the exit step plays the same clip
        // backwards.
        _battle_user1_animation.gameObject.SetActive(false);
        _battle_back_animation["UI_LoadingScreen01"].speed = 1.0f;
        _battle_back_animation["UI_LoadingScreen01"].time = 0.0f;
        _battle_back_animation.Play("UI_LoadingScreen01");

        while (_battle_back_animation.isPlaying)
        {
            yield return null;
        }

        fcTutorialManager.GetInst().Clear();
        _lbl_league_title.text = fcBattleManager.Instance.p_data_mission.p_name;

        List<fcLoadingScreen.SmallUserData> user_data_list = _user_datas;
        
        // Polls once per frame until at least two entries exist; with fewer it waits indefinitely.
        while(user_data_list.Count < 2)
        {
            yield return null;
        }
        
        // The left-hand player is the local player when present. The scan checks every entry, but
        // the assignment only compares index 0, otherwise it takes index 1. For example, with
        // entries [A, B] and local player B, me = B and enemy = A.
        bool is_exist_player = false;
        for (int i = 0; i < user_data_list.Count; ++i)
        {
            if( fcPlayerInfo.Instance.p_player_no == user_data_list[i]._player_no )
            {
                is_exist_player = true;
            }
        }

        SmallUserData me = null, enemy = null;

        if (is_exist_player)
        {
            if (user_data_list[0]._player_no == fcPlayerInfo.Instance.p_player_no)
            {
                me = user_data_list[0];
                enemy = user_data_list[1];
            }
            else
            {
                me = user_data_list[1];
                enemy = user_data_list[0];
            }
        }
        else
        {
            bool is_exist_target_player = false;
            // When the local player is absent, it polls each frame until the target player number
            // appears, then places that entry on the left in the same way. The loop still yields
            // one frame after a match.
            while (!is_exist_target_player)
            {
                for (int i = 0; i < user_data_list.Count; ++i)
                {
                    if (user_data_list[i]._player_no == fcPlayerInfo.Instance.p_target_player_no)
                    {
                        is_exist_target_player = true;
                        break;
                    }
                }

                yield return null;
            }

            if (user_data_list[0]._player_no == fcPlayerInfo.Instance.p_target_player_no)
            {
                me = user_data_list[0];
                enemy = user_data_list[1];
            }
            else
            {
                me = user_data_list[1];
                enemy = user_data_list[0];
            }
        }

        _lbl_p1_name.text = me._user_name;
        _lbl_p1_lv.text = me._user_level;
        fcDataInfoItem p1_icon = fcPlayerInfo.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, me._user_icon_key);
        // An icon key with no portrait entry leaves the face empty.
        _p1_face.mainTexture = p1_icon != null ? fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, p1_icon.p_image) : null;
        // A nation key with no country entry falls back to the texture named UNITED.
        fcDataInfoCountry p1_country_info = fcPlayerInfo.Instance.p_country_info.GetCountry(me._user_nation_key);
        if (p1_country_info != null)
        {
            _p1_country.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, p1_country_info.p_icon);
        }
        else
        {
            _p1_country.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, "UNITED");
        }


        // The same lookups are done for the right-hand player.
        _lbl_p2_name.text = enemy._user_name;
        _lbl_p2_lv.text = enemy._user_level;
        fcDataInfoItem p2_icon = fcPlayerInfo.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.PlayerIcon, enemy._user_icon_key);
        _p2_face.mainTexture = p2_icon != null ? fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, p2_icon.p_image) : null;
        fcDataInfoCountry p2_country_info = fcPlayerInfo.Instance.p_country_info.GetCountry(enemy._user_nation_key);
        if (p2_country_info != null)
        {
            _p2_country.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, p2_country_info.p_icon);
        }
        else
        {
            _p2_country.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Country, "UNITED");
        }

        // One frame passes after the labels and textures are set, before the player panel is
        // activated and animated in.
        yield return null;

        _battle_user1_animation.gameObject.SetActive(true);
        _battle_user1_animation.Play("UI_LoadingScreen01_User01_in");
        while(_battle_user1_animation.isPlaying)
        {
            yield return null;
        }
        _is_show_user_data = true;

        // Holds on the finished player panel until SetMapLoading(true) arrives.
        while (_is_loading_map == false)
        {
            yield return null;
        }

        // When showing a target other than the local player, it counts queued
        // fcGM_Packet_BattleRoomStateAck messages. If there are any, it clears the loading flag
        // and sets Time.timeScale to 10, so scaled game time runs ten times faster. It then
        // recounts every frame until none remain, and sets the scale back to 1.
        if (fcPlayerInfo.Instance.p_target_player_no != fcPlayerInfo.Instance.p_player_no)
        {
            int state_count = 0;
            foreach (fcGameMessage message in fcGameMessageManager.Instance._message_list)
            {
                if (message is fcGM_Packet_BattleRoomStateAck)
                {
                    state_count++;
                }
            }
            if (state_count >= 1)
            {
                _is_loading_now = false;
                Time.timeScale = 10.0f;
            }
            while (state_count > 0)
            {
                yield return null;
                state_count = 0;
                foreach (fcGameMessage message in fcGameMessageManager.Instance._message_list)
                {
                    if (message is fcGM_Packet_BattleRoomStateAck)
                    {
                        state_count++;
                    }
                }
            }
            Time.timeScale = 1.0f;
        }

        // The exit mirrors the entry: the player panel plays out, there is a 0.6 s wait, then the
        // background clip plays backwards from its end (speed -1, time = length).
        _battle_user1_animation.Play("UI_LoadingScreen01_User01_Out");
        yield return new WaitForSeconds(0.6f);

        _battle_back_animation["UI_LoadingScreen01"].speed = -1.0f;
        _battle_back_animation["UI_LoadingScreen01"].time = _battle_back_animation["UI_LoadingScreen01"].length;
        _battle_back_animation.Play("UI_LoadingScreen01");

        while (_battle_back_animation.isPlaying)
        {
            yield return null;
        }

        // The mission's p_bgm string is parsed into the sound enum by member name. Enum.Parse
        // throws when the name matches no member, which stops the coroutine before HideDone.
        fcE_SOUND_TYPE bgm_type = (fcE_SOUND_TYPE)System.Enum.Parse(typeof(fcE_SOUND_TYPE), fcBattleManager.Instance.p_data_mission.p_bgm);
        fcSoundManager.Instance.PlayBGM(bgm_type, 2.0f);

        // The battle path hides itself, so no call to Hide is needed for it.
        HideDone();
    }

    public void ChangeProgressValue(float arg)
    {
    }

    public bool IsPlaying()
    {
        return _is_loading_now;
    }

    void Start()
    {
        // Only the first instance becomes the singleton; later ones still set up their own
        // components.
        if (_instance == null)
        {
            _instance = this;
        }

        InitComponents();

    }

    /// <summary>
    /// Resolves children by fixed names. When a name is missing, Transform.Find returns null and
    /// the following GetComponent call throws.
    /// </summary>
    private void InitComponents()
    {

        if (_normal_container == null)
        {
            _normal_container = fcGameObject.FindChild(this.gameObject, "Con_Screen_Normal_New");
        }
        _normal_container_animation = _normal_container.transform.Find("Loading_Animation").GetComponent<Animation>();

        if (_battle_container == null)
        {
            _battle_container = fcGameObject.FindChild(this.gameObject, "Con_Screen_Battle");
        }

        _spr_backboard = fcGameObject.FindComponent<UISprite>(this.gameObject, "Spr_Back", false);
        
        ChangeProgressValue(0.0f);

        // Both containers start hidden; each Show coroutine activates the one it needs.
        _normal_container.gameObject.SetActive(false);
        _battle_container.gameObject.SetActive(false);

        _battle_back_animation = _battle_container.transform.Find("BG_Animation").GetComponent<Animation>();
        _battle_user1_animation = _battle_container.transform.Find("User01_Animation").GetComponent<Animation>();

        // Name, level and league-title labels sit under League_Label in the player panel; the
        // colour bar and league symbols sit under the background animation object.
        Transform union = _battle_user1_animation.transform.Find("League_Label");
        _lbl_p1_name = union.Find("Label_Username01").GetComponent<UILabel>();
        _lbl_p2_name = union.Find("Label_Username02").GetComponent<UILabel>();
        _lbl_p1_lv = union.Find("Label_Level01").GetComponent<UILabel>();
        _lbl_p2_lv = union.Find("Label_Level02").GetComponent<UILabel>();
        _spr_color = _battle_back_animation.transform.Find("BG_Red").GetComponent<UISprite>();
        Transform league = _battle_back_animation.transform.Find("League").Find("League01").Find("UI_LeagueIcon").Find("League_BG");
        _symbol_clover = league.Find("Symbol_Clover").gameObject;
        _symbol_heart = league.Find("Symbol_Heart").gameObject;
        _symbol_diamond = league.Find("Symbol_Diamond").gameObject;
        _symbol_spade = league.Find("Symbol_Spade").gameObject;
        _lbl_league_title = union.Find("Label_League01").GetComponent<UILabel>();

    }
}
