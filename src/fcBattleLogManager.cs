/*
 * Turns battle actions into two parallel displays: a full text transcript and a short list of
 * colored icon entries. AddNormalLog and AddAttackLog check their input, build an fcBattleLog and
 * hand it to AddLog. AddLog stores the record, fills or reuses an icon entry keyed by player and
 * turn, appends formatted lines to the transcript, and notifies the subscribed UI objects.
 * Subscribers receive the live lists once through SetData and afterwards only get UpdateUI(false)
 * calls, so they must read the lists again on each update. Clear empties all three stores, resets
 * the turn tracker and notifies both subscribers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class fcBattleLogManager : fcSingleton<fcBattleLogManager>
{
    #region Member Variable

    /// <summary>
    /// Receives the transcript list; while null, transcript notifications are skipped.
    /// </summary>
    private fcUI _text_observer; 
    /// <summary>
    /// Receives the icon list from the nested container; while null, icon notifications are
    /// skipped.
    /// </summary>
    private fcUI _log_observer;
    /// <summary>
    /// Turn of the last header written to the transcript. It starts at 0, so logs for turn 0 get no
    /// turn header.
    /// </summary>
    private int _turn_count;
    /// <summary>
    /// Transcript lines, including empty strings used as spacing between entries and around turn
    /// headers.
    /// </summary>
    private List<string> _log_text_list = new List<string>();
    private SmallLogConatainer _small_log_container = new SmallLogConatainer();

    /// <summary>
    /// Every record that reached AddLog, in arrival order, including records whose text formatting
    /// later threw.
    /// </summary>
    private List<fcBattleLog> _log_list = new List<fcBattleLog>();
    /// <summary>
    /// Scratch builders reused across calls; each use begins by loading or resetting their content.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();
    private StringBuilder _sb_user_name = new StringBuilder();
    #endregion
    #region Property
    /// <summary>
    /// Exposes the live list, not a copy, so a caller that modifies it changes what subscribers
    /// display.
    /// </summary>
    public List<string> p_log_text_list { get { return _log_text_list; } }
    public List<fcBattleLog> p_log_list { get { return _log_list; } }
    #endregion
    #region Public Method

    /// <summary>
    /// 일반 로그 추가  레이즈, 콜, 스킬 사용, 와일드카드 사용
    /// </summary>
    /// <param name="battle_uid"> 누가 행동했는지 </param>
    /// <param name="turn_count"> 몇 턴차에 했는지 </param>
    /// <param name="type"> 어떤 행동인지 </param>
    /// <param name="param1"> 스킬 사용시 스킬 인덱스, 와일드카드 사용시 카드 인덱스 </param>
    /// <param name="param2"> 스킬 사용시 사용한 카드 수 </param>
    public void AddNormalLog(int battle_uid, int turn_count, fcE_BATTLE_LOG_TYPE type, int param1, int param2)
    {
        fcBattleLog temp_log = new fcBattleLog();
        temp_log._battle_uid = battle_uid;
        temp_log._log_type = type;
        temp_log._turn_count = turn_count;

        switch (type)
        {
            // Attack records need a card list and damage, which only AddAttackLog supplies, so
            // this path logs nothing.
            case fcE_BATTLE_LOG_TYPE.Attack:
                return;

            case fcE_BATTLE_LOG_TYPE.UseSkill:
                {
                    temp_log._use_skill = null;
                    // A param1 of 0 or less keeps the skill null, which AddLog renders as the
                    // "skill not used" message with a fallback icon. A positive index that finds
                    // no data drops the log entirely.
                    if (param1 > 0)
                    {
                        temp_log._use_skill = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoSkill>(param1, fcE_DATAINFO_TYPE.Skill);

                        if (temp_log._use_skill == null)
                        {
                            return;
                        }
                    }

                    temp_log._use_skill_card_count = param2;
                }
                break;

            case fcE_BATTLE_LOG_TYPE.UseWildCard:
                {
                    // A card index with no matching data drops the log.
                    temp_log._wild_card = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCard>(param1, fcE_DATAINFO_TYPE.Card);

                    if (temp_log._wild_card == null)
                    {
                        return;
                    }
                }
                break;

            // Raise, Call and any other type are logged with only uid, turn and type set.
            default:
                break;
        }

        AddLog(ref temp_log);
    }

    /// <summary>
    /// 족보 어택했을때 
    /// </summary>
    /// <param name="battle_uid"> 누가 했는지 </param>
    /// <param name="turn_count"> 몇번쨰 턴인지 </param>
    /// <param name="card_list"> 어떤 카드인지 </param>
    /// <param name="damage"> 데미지 </param>
    public void AddAttackLog(int battle_uid, int turn_count, List<fcDataInfoCard> card_list, int damage)
    {
        fcBattleLog temp_log = new fcBattleLog();
        temp_log._battle_uid = battle_uid;
        temp_log._turn_count = turn_count;
        temp_log._log_type = fcE_BATTLE_LOG_TYPE.Attack;
        // Copies the caller's elements into a new list, so later changes to card_list do not alter
        // the record; a null card_list makes AddRange throw.
        temp_log._attack_list = new List<fcDataInfoCard>();
        temp_log._attack_list.AddRange(card_list);
        temp_log._attack_damage = damage;

        AddLog(ref temp_log);
    }

    /// <summary>
    /// 로그를 본다. ex) 로그가 추가가 될때  _text_observer.UpdateUI 호출
    /// </summary>
    /// <param name="observer"></param>
    public void SubscribeTextEvent(fcUI observer)
    {
        _text_observer = observer;
        // Hands over the live transcript list at subscribe time, including lines logged before
        // this subscriber joined.
        _text_observer.SetData(null, p_log_text_list);
    }
    public void SubscribeLogEvent(fcUI observer)
    {
        _log_observer = observer;
        // Before the container's Clear has run this list is empty; after Clear it starts with five
        // blank placeholder entries.
        _log_observer.SetData(null, _small_log_container.GetList());
    }
    public void CancelTextSubscribe()
    {
        // Only drops the reference; the lists keep growing and are handed over again on the next
        // subscribe.
        _text_observer = null;
    }
    public void CancelLogSubscribe()
    {
        _log_observer = null;
    }
    #endregion

    #region Private Method
    private void NotityLargeEvent()
    {
        if (_text_observer != null)
        {
            _text_observer.UpdateUI(false);
        }
    }

    private void NotifySmallEvent()
    {
        if (_log_observer != null)
        {
            _log_observer.UpdateUI(false);

            
        }
    }

    private void AddLog(ref fcBattleLog log)
    {
        // Any exception is swallowed, so a failure partway keeps whatever was already appended and
        // skips the remaining steps and notifications.
        try
        {
            _log_list.Add(log);

            // A second log from the same player in the same turn returns the same entry, and its
            // color and images are overwritten field by field. For example, Raise then UseSkill in
            // one turn leaves the right image "UI_Skill_34" and adds the skill image on the left.
            SmallLogConatainer.SmallLogData small_log_data = _small_log_container.GetLog(ref log);

            // Green for the local player's records, red for everyone else.
            if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(log._battle_uid) == true)
            {
                small_log_data._log_color = fcDefine.fcColor.pkGreen;
            }
            else
            {
                small_log_data._log_color = fcDefine.fcColor.pkRed;
            }

            if (log._log_type == fcE_BATTLE_LOG_TYPE.UseSkill)
            {
                if (log._use_skill != null)
                {
                    small_log_data._left_img_name = log._use_skill.p_image;
                }
                else
                {
                    // Fallback left icon for a skill log where no skill was used.
                    small_log_data._left_img_name = "UI_Skill_38";
                }

            }
            else if (log._log_type == fcE_BATTLE_LOG_TYPE.Raise)
            {
                small_log_data._right_img_name = "UI_Skill_34";
            }
            else if (log._log_type == fcE_BATTLE_LOG_TYPE.Call)
            {
                small_log_data._right_img_name = "UI_Skill_34";
            }
            else if (log._log_type == fcE_BATTLE_LOG_TYPE.UseWildCard)
            {
                small_log_data._right_img_name = "UI_Skill_35";
            }
            else if (log._log_type == fcE_BATTLE_LOG_TYPE.Attack)
            {
                small_log_data._right_img_name = "UI_Skill_36";
            }


            // The icon observer is told before any text work, so it updates even if transcript
            // formatting fails.
            NotifySmallEvent();

            // Blank separator between entries; it is skipped for the very first line so the
            // transcript does not start with a gap.
            if (_log_text_list.Count != 0)
            {
                _log_text_list.Add(string.Empty);
            }

            // Turn header block: two blanks, the localized header with {turncount} filled in, then
            // one blank. Example: the first log ever, a Raise in turn 1, gives "", "", header, "",
            // raise line, "", six lines with no leading separator because the list was empty.
            if (log._turn_count != _turn_count)
            {
                _log_text_list.Add(string.Empty);
                _log_text_list.Add(string.Empty);
                _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_TurnCount", true));
                _sb.Replace("{turncount}", log._turn_count.ToString());
                _log_text_list.Add(_sb.ToString());
                _log_text_list.Add(string.Empty);

                _turn_count = log._turn_count;
            }

            // The count is taken after the separator and header. The transcript notification below
            // therefore fires only when the type switch wrote message lines; types the switch does
            // not handle still add spacing but notify nobody.
            int cur_cnt = _log_text_list.Count;

            // Username color tags: the first for other players, the second for the local player,
            // chosen here by uid equality with GetMyBattleUID.
            string username_color = "[FF5252]";

            if (fcSingleton<fcBattleManager>.Instance.GetMyBattleUID() == log._battle_uid)
            {
                username_color = "[3DF031]";
            }

            string username = fcSingleton<fcBattleManager>.Instance.GetPlayer(log._battle_uid).p_name;
            // An empty player name is treated as an AI player and replaced by the localized AI
            // name.
            if (username.Equals(string.Empty))  // GT_Name_AI           AI 이면 
            {
                username = fcSingleton<fcGameText>.Instance.GetText("GT_Name_AI", true);
            }

            _sb_user_name.Reset();
            _sb_user_name.AppendColor(username_color, username);



            switch (log._log_type)
            {
                case fcE_BATTLE_LOG_TYPE.UseSkill:
                {
                    if (log._use_skill != null) // 스킬을 사용했을때 
                    {
                        string skill_color = string.Empty;

                        // Targeted skills and other skills get different color tags, inserted at
                        // {skillcolor}.
                        if (log._use_skill.IsTargetSkill() == true)
                        {
                            skill_color = "[FFED00]";
                        }
                        else
                        {
                            skill_color = "[3DF031]";
                        }

                        _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_UseSkill", true));
                        _sb.Replace("{username}", _sb_user_name.ToString());
                        _sb.Replace("{skillcolor}", skill_color);
                        _sb.Replace("{skillname}", log._use_skill.p_name);
                        _log_text_list.Add(_sb.ToString());

                        _log_text_list.Add(string.Empty);

                        // The second line shows the skill description in square brackets, followed
                        // by a blank spacer.
                        _sb.Set("[ ");
                        _sb.Append(log._use_skill.p_desc);
                        _sb.Append(" ]");
                        _log_text_list.Add(_sb.ToString());

                        _log_text_list.Add(string.Empty);

                    }
                    else // 스킬 사용 못했을때 
                    {
                        _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_NotUseSkill", true));
                        _sb.Replace("{username}", _sb_user_name.ToString());
                        _log_text_list.Add(_sb.ToString());
                        _log_text_list.Add(string.Empty);

                    }
                }
                break;

                case fcE_BATTLE_LOG_TYPE.Attack:
                {
                    List<fcDataInfoCard> temp_list = new List<fcDataInfoCard>();
                    // The out list replaces the empty list created above and holds the cards that
                    // form the detected hand. Only those cards, not every attack card, are printed
                    // below.
                    fcE_HAND_RANK_TYPE hand_rank_type = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(log._attack_list, out temp_list);

                    // None falls back to HighCard so there is always a hand rank entry to name.
                    if (hand_rank_type == fcE_HAND_RANK_TYPE.None)
                    {
                        hand_rank_type = fcE_HAND_RANK_TYPE.HighCard;
                    }

                    fcDataInfoHandRank hand_rank_info = fcSingleton<fcDataManager>.Instance.GetDataHandRank(hand_rank_type);

                    _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_Attack", true));
                    _sb.Replace("{username}", _sb_user_name.ToString());
                    _sb.Replace("{handrank}", hand_rank_info.p_name);
                    _log_text_list.Add(_sb.ToString());

                    _log_text_list.Add(string.Empty);

                    _sb.Set(string.Empty);
                    _sb.Append("[ ");
                    // Each card prints as its suit symbol immediately followed by its number, with
                    // no separator. For example, heart 10 and spade 10 give "[ ♥10♠10 " before the
                    // damage text.
                    for (int i = 0; i < temp_list.Count; ++i)
                    {
                        _sb.Append(GetCardTypeIcon(temp_list[i].p_card_type));
                        _sb.Append(temp_list[i].p_number.ToString());
                    }
                    _sb.Append(" ");
                    // Replace runs over the whole builder after the damage template is appended,
                    // filling {damage} with the recorded damage.
                    _sb.Append(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_DamageValue", true));
                    _sb.Replace("{damage}", log._attack_damage.ToString());
                    _sb.Append(" ]");
                    _log_text_list.Add(_sb.ToString());
                    _log_text_list.Add(string.Empty);
                }
                break;

                case fcE_BATTLE_LOG_TYPE.Raise:
                {

                    _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_Raise", true));
                    _sb.Replace("{username}", _sb_user_name.ToString());
                    _log_text_list.Add(_sb.ToString());
                    _log_text_list.Add(string.Empty);

                }
                break;

                case fcE_BATTLE_LOG_TYPE.Call:
                {

                    _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_Call", true));
                    _sb.Replace("{username}", _sb_user_name.ToString());
                    _log_text_list.Add(_sb.ToString());
                    _log_text_list.Add(string.Empty);

                }
                break;

                case fcE_BATTLE_LOG_TYPE.UseWildCard:
                {
                    _sb.Set(fcSingleton<fcGameText>.Instance.GetText("GT_BattleLog_UseWildCard", true));
                    _sb.Replace("{username}", _sb_user_name.ToString());
                    _log_text_list.Add(_sb.ToString());
                    _log_text_list.Add(string.Empty);
                }
                break;
            }

            // The transcript observer is notified only when this call added message lines.
            if (cur_cnt != _log_text_list.Count)
            {
                NotityLargeEvent();
            }

        }
        catch
        {
        }
    }

    /// <summary>
    /// Unknown suit types return an empty string, so only the card number appears.
    /// </summary>
    public string GetCardTypeIcon(fcE_CARD_TYPE type)
    {
        switch (type)
        {

            case fcE_CARD_TYPE.Clover:
                return "♣";

            case fcE_CARD_TYPE.Dia:
                return "◆";
            case fcE_CARD_TYPE.Heart:
                return "♥";
            case fcE_CARD_TYPE.Spade:
                return "♠";

            default:
                return string.Empty;

        }
    }

    /// <summary>
    /// Resets everything for a new battle, including refilling the icon list with placeholders. It
    /// then notifies both subscribers so their views follow.
    /// </summary>
    public void Clear()
    {
        _log_list.Clear();
        _small_log_container.Clear();
        _log_text_list.Clear();
        _turn_count = 0;
        NotifySmallEvent();
        NotityLargeEvent();
    }

    #endregion

    /// <summary>
    /// battle_uid turn_count 가 같으면 같은 로그
    /// </summary>
    public class SmallLogConatainer
    {
        #region Member Variable
        // 로그 아이콘 리스트 
        private List<SmallLogData> _log_icon_list = new List<SmallLogData>();


        // key : battle info
        private Dictionary<int, SmallLogData> _log_icon_table = new Dictionary<int, SmallLogData>();

        #endregion

        #region Class
        /// <summary>
        /// One icon-row entry: a tint plus left and right image names, defaulting to white and
        /// empty names.
        /// </summary>
        public class SmallLogData
        {
            public Color _log_color = new Color(1f, 1f, 1f, 1f);
            public string _left_img_name = string.Empty;
            public string _right_img_name = string.Empty;
        }
        #endregion



        #region Public Method
        /// <summary>
        /// Create-or-get: the first lookup for a uid/turn pair creates an entry and appends it to
        /// the list, and later lookups return that same object.
        /// </summary>
        public SmallLogData GetLog(ref fcBattleLog battle_log)
        {
            int unique_id = GetUniqueID(ref battle_log);

            if (_log_icon_table.ContainsKey(unique_id) == false)
            {
                AddLog(ref battle_log);
            }
            return _log_icon_table[unique_id];
        }

        public List<SmallLogData> GetList()
        {
            return _log_icon_list;
        }
        /// <summary>
        /// Leaves five blank entries at the front of the list, ahead of real entries; before the
        /// first Clear the list has none.
        /// </summary>
        public void Clear()
        {
            _log_icon_table.Clear();
            _log_icon_list.Clear();

            _log_icon_list.Add(new SmallLogData());
            _log_icon_list.Add(new SmallLogData());
            _log_icon_list.Add(new SmallLogData());
            _log_icon_list.Add(new SmallLogData());
            _log_icon_list.Add(new SmallLogData());
        }

        #endregion

        #region Private Method

        /// <summary>
        /// The table and the list hold the same object, so edits made through GetLog's return value
        /// show up in GetList.
        /// </summary>
        private void AddLog(ref fcBattleLog battle_log)
        {
            SmallLogData new_log = new SmallLogData();
            _log_icon_table.Add(GetUniqueID(ref battle_log), new_log);
            _log_icon_list.Add(new_log);
        }
      

        /// <summary>
        /// The key is the hash of uid and turn written as decimal strings and joined; for example,
        /// uid 3 and turn 7 hash "37".
        /// </summary>
        private int GetUniqueID(ref fcBattleLog battle_log)
        {
            return (battle_log._battle_uid.ToString() + battle_log._turn_count.ToString()).GetHashCode();
        }


        #endregion
    }



}
