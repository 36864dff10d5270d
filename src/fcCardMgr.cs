/*
 * Owns the scene's playing-card objects, their shared front and back materials, and the UV
 * rectangles that map each suit and rank onto the card atlas. Start registers the singleton and
 * runs Init, which builds UVs and materials (InitTexture), clones or resets the card objects
 * (InitCards) and, when battle data is given, lays drawn cards into hand, bank and graveyard slot
 * containers. The state queries filter _all_card_list by each card's state and sort by world x, so
 * a card's position decides which one DrawCard, ReviveCard or GetJokerCard picks. A shuffle
 * coroutine moves graveyard and pool cards back to the dealer deck and reports completion by
 * callback or flag. The last hand-rank card lists are kept per player side, and SetRankEffect uses
 * player one's to drive focus effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class fcCardMgr : MonoBehaviour 
{
    public enum CardMaterialType
    {
        Card,
        Rank,
    }

    /// <summary>
    /// Set in Start, so GetInst returns null until this object's Start has run; InitCards reaches
    /// this manager through GetInst, which is why Start assigns it before calling Init.
    /// </summary>
    static fcCardMgr _instance          = null;

    /// <summary>
    /// Bundle handed to a card for drawing: front and back atlas rects plus the material fields,
    /// which hold references to the manager's current materials, not copies.
    /// </summary>
    public class CardData
    {     
        public Rect         front_uv;
        public Rect         back_uv;
        public Material     card_material;
        public Material     card_back_material;
    }

    public static fcCardMgr GetInst()
    {
        return _instance;
    }    

    /// <summary>
    /// Both jokers are cloned from the card template in InitCards after _all_card_list is filled,
    /// so no state query ever returns them; GetJokerCard is the way they are shown.
    /// </summary>
    public fcPlayingCard    _joker_color;
    public fcPlayingCard    _joker_balck;

    //카드 에셋이 조각나 있다가 만들어지면서 생기는 깜밖임 현상때문에 만든것
    bool                    _is_maked_object        = false; 

    /// <summary>
    /// Every non-joker card object, filled on the first InitCards and reused by later calls; the
    /// state queries and GetCardByCardID scan only this list.
    /// </summary>
    List<fcPlayingCard>     _all_card_list          = new List<fcPlayingCard>();

    /// <summary>
    /// Sizes the UV table; InitCards also clones CARD_SIZE - 5 = 51 copies of the template card.
    /// </summary>
    const int               CARD_SIZE               = 56;
    /// <summary>
    /// InitTexture writes the suit ranks first, then the Joker2 sprite, then Joker1, so with four
    /// suits of 13 these land at 52 and 53. BACK_INDEX and COLOR_JOKER_INDEX both name the Joker1
    /// rect.
    /// </summary>
    const int               BACK_INDEX              = 53;
    /// <summary>
    /// Init also uses this value, 52, as the total card count when working out how many cards go to
    /// the graveyard.
    /// </summary>
    const int               BLACK_JOKER_INDEX       = 52;
    const int               COLOR_JOKER_INDEX       = 53;

    /// <summary>
    /// Slots past the last one InitTexture writes stay as default zero rects.
    /// </summary>
    Rect[]                  _card_uv                = new Rect[CARD_SIZE];

    Material                _card_material          = null; // 패턴 뒷면을 제외한 카드 구성 마테리얼
    Material                _card_back_material     = null; // 패턴 뒷면 마테리얼

    /// <summary>
    /// Replaced by each Shueffle call.
    /// </summary>
    System.Action           _shuffle_end_callback   = null; // 셔플 완료시 Callback

    /// <summary>
    /// False from creation until the first shuffle coroutine completes, and set back to false at
    /// the start of each Shueffle.
    /// </summary>
    bool                    _is_shuffle_done        = false;

    /// <summary>
    /// Hand-rank cards last saved per player side through SaveRankCardList and compared against the
    /// current ones by IsChangeHandRank; InitCards empties both.
    /// </summary>
    List<fcDataInfoCard> _p1_prv_rank_card_list = new List<fcDataInfoCard>();
    List<fcDataInfoCard> _p2_prv_rank_card_list = new List<fcDataInfoCard>();

#region Texture Define
    /// <summary>
    /// Rebuilds the pattern-back material from the two users' chosen card-back items. The loading
    /// screen's user data needs at least two entries; the entry whose _player_no equals the target
    /// player number is treated as the local user. The old material is destroyed first, so cards
    /// still pointing at it must be given the new one through RefreshBackMat.
    /// </summary>
    public void SetCardBackImg()
    {
        if(_card_back_material != null)
        {
            Destroy(_card_back_material);
            _card_back_material = null;
        }

        _card_back_material = new Material(Shader.Find("PlayingCard_Back"));

        List<fcLoadingScreen.SmallUserData> data_list = fcLoadingScreen.GetInst().GetUserData();
        fcLoadingScreen.SmallUserData my_data = data_list[0];
        fcLoadingScreen.SmallUserData enemy_data = data_list[1];

        if(data_list[0]._player_no != fcSingleton<fcPlayerInfo>.Instance.p_target_player_no)
        {
            my_data = data_list[1];
            enemy_data = data_list[0];
        }
        
        // An item lookup that returns null falls back to the default card-back item, so a missing
        // item uses the default back image.
        int default_item_input_key = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.DefaultCardBackItemKey);

        fcDataInfoItem origin_info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(default_item_input_key, fcE_DATAINFO_TYPE.Item);
        fcDataInfoItem my_info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(my_data._user_card_key, fcE_DATAINFO_TYPE.Item);
        fcDataInfoItem enemy_info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(enemy_data._user_card_key, fcE_DATAINFO_TYPE.Item);
        if(my_info == null)
        {
            my_info = origin_info;
        }
        if(enemy_info == null)
        {
            enemy_info = origin_info;
        }

        // The default and P1 slots both get the local user's image and P2 gets the opponent's.
        Texture2D[] back_img_list = new Texture2D[3] 
        { 
            fcSingleton<fcResourceManager>.Instance.Load<Texture2D>(fcResourceManager.ResourceFolderType.CardBack, my_info.p_image),
            fcSingleton<fcResourceManager>.Instance.Load<Texture2D>(fcResourceManager.ResourceFolderType.CardBack, my_info.p_image),
            fcSingleton<fcResourceManager>.Instance.Load<Texture2D>(fcResourceManager.ResourceFolderType.CardBack, enemy_info.p_image),
        };
        
        _card_back_material.SetTexture("_DefaultTex", back_img_list[0]);
        _card_back_material.SetTexture("_P1Tex", back_img_list[1]);
        _card_back_material.SetTexture("_P2Tex", back_img_list[2]);

        // Same stencil comparison, reference and operation values as the front material in
        // InitTexture; queue 1999 draws the backs just before Unity's Geometry queue (2000).
        _card_back_material.SetFloat("_StencilComp", (float)0);
        _card_back_material.SetFloat("_Stencil", (float)1);
        _card_back_material.SetFloat("_StencilOp", (float)2);
        _card_back_material.renderQueue = 1999;
    }

    /// <summary>
    /// Points the back renderer of every card, jokers included, at the current back material after
    /// SetCardBackImg has replaced it. Clearing the property block and mpb drops per-card overrides
    /// that would otherwise keep showing; ChangeCardBack(0) runs only for the cards in
    /// _all_card_list, not for the jokers.
    /// </summary>
    public void RefreshBackMat()
    {
        _joker_balck._card_back_mesh.SetPropertyBlock(null);
        _joker_balck._card_back_mesh.sharedMaterial = _card_back_material;
        _joker_balck.mpb = null;

        _joker_color._card_back_mesh.SetPropertyBlock(null);
        _joker_color._card_back_mesh.sharedMaterial = _card_back_material;
        _joker_color.mpb = null;

        foreach (fcPlayingCard pcard in _all_card_list)
        {
            pcard._card_back_mesh.SetPropertyBlock(null);
            pcard._card_back_mesh.sharedMaterial = _card_back_material;
            pcard.mpb = null;
            pcard.ChangeCardBack(0);
        }
    }

#endregion

    /// <summary>
    /// Editor context-menu helper: orders all child cards, inactive ones included, by GameObject
    /// name with string.CompareTo and writes that order back as sibling indices, so a name like
    /// Card10 sorts before Card2.
    /// </summary>
    [ContextMenu("Card Sort")]
    public virtual void Reposition()
    {
        fcPlayingCard[] cards = transform.GetComponentsInChildren<fcPlayingCard>(true);
        
        List<fcPlayingCard> list = new List<fcPlayingCard>();

        for (int i = 0; i < cards.Length; i++)
        {
            list.Add(cards[i]);
        }

        list.Sort((fcPlayingCard x, fcPlayingCard y) => 
        { 
            return x.gameObject.name.CompareTo(y.gameObject.name); 
        });
        
        for (int i = 0; i < list.Count; i++)
        {
            list[i].transform.SetSiblingIndex(i);    
        }        
    }


    /// <summary>
    /// The color joker uses the Joker1 rect as its front and the black joker the Joker2 rect; both
    /// take the Joker1 rect as the back.
    /// </summary>
    public CardData GetJokerCardData(bool is_color)
    {
        CardData data = new CardData();

        if(is_color)
        {
            data.front_uv          = _card_uv[COLOR_JOKER_INDEX];
        }
        else
        {
            data.front_uv          = _card_uv[BLACK_JOKER_INDEX];
        }
        data.back_uv               = _card_uv[COLOR_JOKER_INDEX];
        data.card_material    = _card_material;
        data.card_back_material    = _card_back_material;

        return data;
    }

    /// <summary>
    /// Maps suit and rank to the slot InitTexture wrote: each suit takes 13 consecutive slots for
    /// ranks 2 to 14. Example: suit value 2 with rank 14 gives (2-1)*13 + 12 = 25. This lines up
    /// with the fill loop only while fcE_CARD_TYPE.Heart has the value 1; a rank outside 2..14
    /// reads another card's slot or runs out of range.
    /// </summary>
    public CardData GetCardData(fcE_CARD_TYPE card_type, int number)
    {
        CardData data = new CardData();

        int uv_index            = ((int)card_type - 1) * 13 + (number - 2);
        data.front_uv          = _card_uv[uv_index];
        data.back_uv               = _card_uv[BACK_INDEX];
        data.card_material    = _card_material;
        data.card_back_material    = _card_back_material;

        return data;
    }

    /// <summary>
    /// Turns a sprite's pixel rect into normalized 0..1 UVs. Sprite y counts down from the atlas
    /// top while UV y counts up from the bottom, so y is flipped and then moved down by the height.
    /// Example: atlas 1024x1024 and sprite x 128, y 256, size 128x256 give width 0.125, height
    /// 0.25, x 0.125 and y 1 - 0.25 - 0.25 = 0.5. InverseLerp clamps, so values beyond the atlas
    /// end at 0 or 1.
    /// </summary>
    void ConvertTexelToUV(Vector2 atlas_size, UISpriteData spr_data, out Rect result_data)
    {
        result_data = new Rect();
        result_data.width      = Mathf.InverseLerp(0, atlas_size.x, spr_data.width);
        result_data.height     = Mathf.InverseLerp(0, atlas_size.y, spr_data.height);
        result_data.x          = Mathf.InverseLerp(0, atlas_size.x, spr_data.x);
        result_data.y          = Mathf.InverseLerp(atlas_size.y, 0, spr_data.y) - result_data.height;
    }


    /// <summary>
    /// Builds the UV table and both materials, and must run before GetCardData is used. It does
    /// nothing while the loading screen has no user data, because SetCardBackImg reads the user
    /// entries.
    /// </summary>
    public void InitTexture()
    {
        if(fcLoadingScreen.GetInst().GetUserData().Count <= 0)
        {
            return;
        }

        UIAtlas card_atlas      = fcAtlasManager.GetInst()._card_atlas;
            
        Dictionary<string, UISpriteData> spr_data_dic = new Dictionary<string, UISpriteData>();        
        // Dictionary.Add throws if two atlas sprites share a name, and the lookups below throw
        // KeyNotFoundException if a needed sprite is missing.
        for (int i = 0; i < card_atlas.spriteList.Count; i++)
        {
            spr_data_dic.Add(card_atlas.spriteList[i].name, card_atlas.spriteList[i]);
        }
        
        Vector2 atlas_size       = new Vector2(card_atlas.spriteMaterial.mainTexture.width, card_atlas.spriteMaterial.mainTexture.height);

        int uv_index = 0;
        // Walks suits from Heart up to the Count sentinel and ranks 2 to 14, with sprite names
        // such as "Heart2" to "Heart14", writing rects in the order GetCardData reads them.
        for (fcE_CARD_TYPE card_type = fcE_CARD_TYPE.Heart; card_type != fcE_CARD_TYPE.Count; ++card_type)
        {
            for (int i = 2; i <= 14; ++i)
            {
                string sprite_name = card_type.ToString() + i.ToString();
                UISpriteData spr_data = spr_data_dic[sprite_name];
                ConvertTexelToUV(atlas_size, spr_data, out _card_uv[uv_index++]);
            }
        }

        // Joker2 is written right after the suit ranks and Joker1 right after it; these are the
        // slots the joker and back constants point at.
        UISpriteData joker_img          = spr_data_dic["Joker2"];
        ConvertTexelToUV(atlas_size, joker_img, out _card_uv[uv_index++]);

        UISpriteData joker_back         = spr_data_dic["Joker1"];

        ConvertTexelToUV(atlas_size, joker_back, out _card_uv[uv_index++]);

        // 카드 일반면
        _card_material         = new Material(Shader.Find("PlayingCard"));
        _card_material.mainTexture= card_atlas.spriteMaterial.mainTexture;
        // The front is tinted once with the scene's ambient ground color at creation; later
        // lighting changes do not reach this material.
        _card_material.SetColor("_Color", RenderSettings.ambientGroundColor);
        _card_material.SetFloat("_StencilComp", (float)0);
        _card_material.SetFloat("_Stencil", (float)1);
        _card_material.SetFloat("_StencilOp", (float)2);

        // 카드 뒷면
        SetCardBackImg();
    }
    
#region Card Management
    /// <summary>
    /// Resets all card objects and, given battle data, rebuilds the table: each Continue entry's
    /// cards are drawn from the dealer deck into that battle UID's bank or hand container, and
    /// whatever the deck and those containers do not hold, out of 52, goes to the graveyard.
    /// Passing null only resets. The card-change data in fcBattleManager is cleared in both cases.
    /// </summary>
    public void Init(List<fcBattleGetCardData.GetCardInfo> set_data)
    {
        InitTexture();
        InitCards();

        if(set_data != null)
        {
            int my_deck_card_count = 0;

            int owner_card_count = 0;
            foreach (fcBattleGetCardData.GetCardInfo g_info in set_data)
            {
                // Entries of any other add type are skipped entirely and add nothing to the counts
                // below.
                if(g_info._add_card_type != fcE_ADD_CARD_TYPE.Continue)
                {
                    continue;
                }

                int battle_uid = g_info._battle_uid;
                // Overwritten on each entry, so the deck count of the last Continue entry is the
                // one used for the graveyard.
                my_deck_card_count = g_info._deck_card_count;
                owner_card_count += g_info._add_card_list.Count;

                fcCardSlotContainer container = null;
                fcPlayingCard.CardState card_state = fcPlayingCard.CardState.DEALER_DECK;
                
                // Bank or hand picks the container, and whether the UID is the local player's
                // picks the PLAYER01 or PLAYER02 variant of the state.
                if(g_info._is_bank)
                {
                    container = fcCardSlotMgr.GetInst().GetBankSlotConatainer(battle_uid);
                    if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
                    {
                        card_state = fcPlayingCard.CardState.PLAYER01_BANK;
                    }
                    else
                    {
                        card_state = fcPlayingCard.CardState.PLAYER02_BANK;
                    }
                }
                else
                {
                    container = fcCardSlotMgr.GetInst().GetHandSlotContainer(battle_uid);
                    if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
                    {
                        card_state = fcPlayingCard.CardState.PLAYER01;
                    }
                    else
                    {
                        card_state = fcPlayingCard.CardState.PLAYER02;
                    }
                }
                
                foreach (fcCardInfo info in g_info._add_card_list)
                {
                    // DrawCard does not remove the card from the deck; the same card comes back
                    // until its p_card_state is no longer DEALER_DECK, and it is CardStateChange
                    // below that is given the new state. GetLastSlot is read before RegistCard
                    // adds the card to the container.
                    fcPlayingCard card = DrawCard();

                    card.SetCardData(g_info._battle_uid, info);
                    Transform last_slot = container.GetLastSlot();
                    container.RegistCard(card);
                    card.transform.position = last_slot.position;
                    card.transform.localEulerAngles = last_slot.localEulerAngles;
                    card.CardStateChange(card_state);
                    card.ChangeCardBack(0);

                    // Own cards face up, with SetInfoOpen when the card is marked shown. Opponent
                    // cards face down unless shown or carrying _data_card, and in those cases only
                    // the face turns; SetInfoOpen is not called for them.
                    if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
                    {
                        card.SetCardDirection(fcPlayingCard.CardDirection.Front);
                        if(info._is_show)
                        {
                            card.SetInfoOpen();
                        }
                    }
                    else
                    {
                        card.SetCardDirection(fcPlayingCard.CardDirection.Back);
                        if(info._is_show)
                        {
                            card.SetCardDirection(fcPlayingCard.CardDirection.Front);
                        }
                        
                        if(info._data_card != null)
                        {
                            card.SetCardDirection(fcPlayingCard.CardDirection.Front);
                        }                        
                    }
                }
            }

            // Example: deck count 30 and 10 placed cards give 52 - 40 = 12 graveyard cards; if the
            // sum reaches 52 or more, the loop does not run. Each graveyard card gets int.MinValue
            // as card and owner UID.
            int max_card_count = BLACK_JOKER_INDEX;
            int graveyard_need_card_count = max_card_count - (my_deck_card_count + owner_card_count);

            fcCardSlotContainer graveyard_cont = fcCardSlotMgr.GetInst()._graveyard_conatainer;
            for (int i = 0; i < graveyard_need_card_count; i++)
            {
                fcPlayingCard card  = DrawCard();
                Transform last_slot = graveyard_cont.GetLastSlot();
                card.transform.position = last_slot.position;
                card.transform.eulerAngles = last_slot.localEulerAngles;
                graveyard_cont.RegistCard(card);
                card.CardStateChange(fcPlayingCard.CardState.GRAVEYARD);
                card.p_card_uid = int.MinValue;
                card.p_owner_battle_uid = int.MinValue;
            }
        }
        fcSingleton<fcBattleManager>.Instance.ClearCardChangeData();
    }

    /// <summary>
    /// Shows the requested joker at the pose of the dealer-deck card with the greatest x; that deck
    /// card stays in DEALER_DECK underneath. DEALER_DECK must hold at least one card, otherwise
    /// indexing Count-1 throws.
    /// </summary>
    public fcPlayingCard GetJokerCard(bool is_color)
    {
        List<fcPlayingCard> now_deck_cards = GetCards(fcPlayingCard.CardState.DEALER_DECK);
        
        fcPlayingCard card = now_deck_cards[now_deck_cards.Count-1];
       
        if(is_color)
        {
            _joker_color.transform.position = card.transform.position;
            _joker_color.transform.eulerAngles = card.transform.eulerAngles;
            
            _joker_color.gameObject.SetActive(true);

            return _joker_color;
        }

        _joker_balck.transform.position = card.transform.position;
        _joker_balck.transform.eulerAngles = card.transform.eulerAngles;
        
        _joker_balck.gameObject.SetActive(true);

        return _joker_balck;
    }

    // 카드 UID로 카드 찾기
    public fcPlayingCard GetCardByCardID(int owner_battle_uid, int card_uid)
    {
        // Linear scan in list order; the first card matching both card UID and owner battle UID is
        // returned, or null if none does.
        foreach (fcPlayingCard card in _all_card_list)
        {
            if(card.p_card_uid != card_uid)
            {
                continue;
            }

            if(card.p_owner_battle_uid != owner_battle_uid)
            {
                continue;
            }

            return card;
        }

        return null;
    }

    /// <summary>
    /// Returns the graveyard card with the smallest x, or null on an empty graveyard, without
    /// changing its state.
    /// </summary>
    public fcPlayingCard ReviveCard()
    {
        List<fcPlayingCard> now_deck_cards = GetCards(fcPlayingCard.CardState.GRAVEYARD);
        
        if(now_deck_cards.Count <= 0)
        {
            return null;
        }
        
        fcPlayingCard card = now_deck_cards[0];

        return card;
    }

    /// <summary>
    /// Peeks at the dealer-deck card with the greatest world x, or null on an empty deck. Nothing
    /// is removed, so repeated calls return the same card until its state changes.
    /// </summary>
    public fcPlayingCard DrawCard()
    {
        List<fcPlayingCard> now_deck_cards = GetCards(fcPlayingCard.CardState.DEALER_DECK);
        
        if(now_deck_cards.Count <= 0)
        {
            return null;
        }
        
        fcPlayingCard card = now_deck_cards[now_deck_cards.Count-1];

        return card;
    }

    /// <summary>
    /// The local player's battle UID maps to PLAYER01 and any other UID to PLAYER02; the initial
    /// assignment is always overwritten.
    /// </summary>
    public List<fcPlayingCard> GetHandCards(int battle_uid)
    {
        fcPlayingCard.CardState state = fcPlayingCard.CardState.PLAYER01;
        if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
        {
            state = fcPlayingCard.CardState.PLAYER01;
        }
        else
        {
            state = fcPlayingCard.CardState.PLAYER02;
        }
        
        return GetCards(state);
    }

    /// <summary>
    /// Same UID-to-state mapping as GetHandCards, with the sort direction passed through.
    /// </summary>
    public List<fcPlayingCard> GetCards(int battle_uid, bool is_sort_assending = true)
    {
        fcPlayingCard.CardState state = fcPlayingCard.CardState.PLAYER01;
        if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
        {
            state = fcPlayingCard.CardState.PLAYER01;
        }
        else
        {
            state = fcPlayingCard.CardState.PLAYER02;
        }
        
        return GetCards(state, is_sort_assending);
    }

    /// <summary>
    /// Resolves an attack's card list to card objects in the attacker's hand. The first pass takes
    /// a hand card with the same suit and number for each attack card and removes it from
    /// hand_list, so duplicate attack cards cannot claim one object twice. Attack cards still
    /// unmatched, for example when hand cards have null p_card_info, overwrite the leftmost
    /// remaining hand card with that attack card and its buff. _buff_list must be at least as long
    /// as the attack list, and enough hand cards must remain.
    /// </summary>
    public List<fcPlayingCard> GetAttackCards(fcBattleAttackData.fcAttackInfo attack_info, bool is_sort_assending = true)
    {
        List<fcPlayingCard> attack_list = new List<fcPlayingCard>();
        List<fcPlayingCard> hand_list 
            = GetCards(attack_info._attacker_player.p_battle_uid);

        for (int i = 0; i < attack_info._attack_card_list.Count; i++)
        {
            fcPlayingCard find_card = null;
            for (int j = 0; j < hand_list.Count; j++)
            {
                if (hand_list[j].p_card_info != null 
                    && hand_list[j].p_card_info.p_card_type == attack_info._attack_card_list[i].p_card_type
                    && hand_list[j].p_card_info.p_number == attack_info._attack_card_list[i].p_number)
                {
                    find_card = hand_list[j];
                    break;
                }
            }         
            
            if(find_card != null)
            {
                attack_list.Add(find_card);
                hand_list.Remove(find_card);
            }
        }
        
        // Example: attack [H5, S9] against a hand holding H5 and three cards with null info; H5 is
        // matched in the first pass, and S9 is written onto the leftmost of the other three here.
        // Checking attack_list rather than the hand keeps an already matched card from being
        // assigned again.
        for (int i = 0; i < attack_info._attack_card_list.Count; i++)
        {
            fcPlayingCard check_find_card = null;
            foreach (var element in attack_list)
            {
                if (element.p_card_info.p_card_type == attack_info._attack_card_list[i].p_card_type
                    && element.p_card_info.p_number == attack_info._attack_card_list[i].p_number)
                {
                    check_find_card = element;
                    break;
                }
            }

            if (check_find_card == null)
            {
                fcPlayingCard add_card = hand_list[0];
                add_card.SetCardData(attack_info._attacker_player.p_battle_uid, int.MinValue, false, attack_info._buff_list[i], attack_info._attack_card_list[i]);
                attack_list.Add(add_card);
                hand_list.RemoveAt(0);
            }
        }
        
        // Ordered by world x, left to right when ascending and right to left otherwise, the same
        // as GetCards.
        if(is_sort_assending)
        {
            attack_list.Sort
            (
                (x, y) =>
                {
                    if (x.transform.position.x > y.transform.position.x)
                    {
                        return 1;
                    }
    
                    return x.transform.position.x < y.transform.position.x ? -1 : 0;
                }
            );   
        }
        else
        {
            attack_list.Sort
            (
                (x, y) =>
                {
                    if (x.transform.position.x > y.transform.position.x)
                    {
                        return -1;
                    }
    
                    return x.transform.position.x < y.transform.position.x ? 1 : 0;
                }
            );               
        }
        
        return attack_list;
    }

    /// <summary>
    /// Bank side: the local player's UID maps to PLAYER01_BANK, any other to PLAYER02_BANK.
    /// </summary>
    public List<fcPlayingCard> GetBankCards(int battle_uid, bool is_sort_assending = true)
    {
        fcPlayingCard.CardState state = fcPlayingCard.CardState.PLAYER01_BANK;
        if(fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(battle_uid))
        {
            state = fcPlayingCard.CardState.PLAYER01_BANK;
        }
        else
        {
            state = fcPlayingCard.CardState.PLAYER02_BANK;
        }

        return GetCards(state, is_sort_assending);
    }

    /// <summary>
    /// Only PLAYER01 and PLAYER02 count as hands, so any other state returns false; seven or more
    /// cards is full.
    /// </summary>
    public bool IsHandFull(fcPlayingCard.CardState player)
    {
        if(player != fcPlayingCard.CardState.PLAYER01 && player != fcPlayingCard.CardState.PLAYER02)
        {
            return false;
        }
        
        List<fcPlayingCard> now_card_list = GetCards(player);

        if(now_card_list.Count >= 7)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// For each data entry, adds the first card in _all_card_list with the given state and the same
    /// suit and number. Entries with no such card are skipped, so the output can be shorter than
    /// data_list; it keeps data_list's order. A null data_list yields an empty list, and duplicate
    /// entries find the same first card, so one object can appear twice.
    /// </summary>
    public void GetCards(fcPlayingCard.CardState card_state, List<fcDataInfoCard> data_list, out List<fcPlayingCard> playing_card_list)
    {
        playing_card_list = new List<fcPlayingCard>();
        if(data_list != null)
        {
            foreach (var elem in data_list)
            {
                foreach (var item in _all_card_list)
                {
                    if(item.p_card_info == null)
                    {
                        continue;
                    }
                    
                    if(item.p_card_state != card_state)
                    {
                        continue;
                    }

                    if(item.p_card_info.p_card_type != elem.p_card_type)
                    {
                        continue;
                    }
                    
                    if(item.p_card_info.p_number != elem.p_number)
                    {
                        continue;
                    }
                    
                    playing_card_list.Add(item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Collects every card in the given state and sorts by world x. Equal x compares as 0 and
    /// List.Sort is not stable, so cards on the same x have no fixed order.
    /// </summary>
    public List<fcPlayingCard> GetCards(fcPlayingCard.CardState card_type, bool is_sort_assending = true)
    {
        List<fcPlayingCard> card_list = new List<fcPlayingCard>();

        foreach (fcPlayingCard card in _all_card_list)
        {
            if (card.p_card_state == card_type)
            {
                card_list.Add(card);
            }
        }

        if(is_sort_assending)
        {
            card_list.Sort
            (
                (x, y) =>
                {
                    if (x.transform.position.x > y.transform.position.x)
                    {
                        return 1;
                    }
    
                    return x.transform.position.x < y.transform.position.x ? -1 : 0;
                }
            );   
        }
        else
        {
            card_list.Sort
            (
                (x, y) =>
                {
                    if (x.transform.position.x > y.transform.position.x)
                    {
                        return -1;
                    }
    
                    return x.transform.position.x < y.transform.position.x ? 1 : 0;
                }
            );               
        }
        
        return card_list;
    }
#endregion

#region Shuffle   
    /// <summary>
    /// Resets the done flag and replaces the stored callback before starting DirectionShuffle by
    /// name.
    /// </summary>
    public void Shueffle(System.Action end_callback = null)
    {
        _is_shuffle_done        = false;
        _shuffle_end_callback   = end_callback;        
        StartCoroutine("DirectionShuffle");        
    }

    /// <summary>
    /// Shows the shuffle UI, sends graveyard cards to the pool face down with info closed, then
    /// deals every pool card into dealer-deck slot i, one every 0.025 s. Example: 40 pool cards
    /// take 40 x 0.025 = 1 s of dealing plus the 0.8 s wait, about 1.8 s before completion is
    /// reported. The dealer deck container needs at least as many slots as there are pool cards.
    /// </summary>
    IEnumerator DirectionShuffle()
    {
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.CardShuffle);
        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Scene_BattleShuffle, null, null, false);

        List<fcPlayingCard> graveyard_cards = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.GRAVEYARD);
        Transform pool_transform = fcCardSlotMgr.GetInst()._card_pool_conatiner.transform;
        for (int i = 0; i < graveyard_cards.Count; i++)
        {
            graveyard_cards[i].CardStateChange(fcPlayingCard.CardState.POOL);
            graveyard_cards[i].transform.position = pool_transform.position;
            graveyard_cards[i].transform.eulerAngles = pool_transform.eulerAngles;
            graveyard_cards[i].SetCardDirection(fcPlayingCard.CardDirection.Back);
            graveyard_cards[i].SetInfoClose();
        }
        
        // This list also holds cards that were already in POOL before the shuffle, not only the
        // former graveyard cards; all are snapped to the pool transform before dealing.
        List<fcPlayingCard> pool_cards = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.POOL);
        for (int i = 0; i < pool_cards.Count; i++)
        {
            pool_cards[i].transform.position = pool_transform.position;
            pool_cards[i].transform.eulerAngles = pool_transform.eulerAngles;
        }

        for (int i = 0; i < pool_cards.Count; i++)
        {
            yield return new WaitForSeconds(0.025f);
            
            fcPlayingCard target_card = pool_cards[i];
            // Buffs are cleared as each card goes back to the deck.
            target_card.SetBuff(0);
            
            Transform target_slot = fcCardSlotMgr.GetInst()._dealer_deck_container._slots[i];
            
            target_card.PoolToDealer(target_slot.position, target_slot.eulerAngles);
            target_card.CardStateChange(fcPlayingCard.CardState.DEALER_DECK);
        }

        yield return new WaitForSeconds(0.8f);
        
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleShuffle);
        // The flag is set before the callback runs, so a callback that checks IsShuffleDone sees
        // true.
        _is_shuffle_done = true;
        
        if(_shuffle_end_callback != null)
        {
            _shuffle_end_callback();
        }
    }

    /// <summary>
    /// Polling alternative to the callback: false until the first shuffle completes and while a
    /// shuffle is running.
    /// </summary>
    public bool IsShuffleDone()
    {
        return _is_shuffle_done;
    }
#endregion

    /// <summary>
    /// Creates the card objects once and resets them on later calls. The first call takes the first
    /// fcPlayingCard child as the template and adds 51 clones; if the template is the only card
    /// child, that makes 52 cards. Each is activated, initialised, listed and given the Heart 2
    /// rect as a placeholder, face down. Later calls reuse the list, so no objects are created or
    /// destroyed.
    /// </summary>
    void InitCards()
    {
        if (_is_maked_object == false)
        {
            fcPlayingCard card = transform.GetComponentInChildren<fcPlayingCard>(true);

            for (int i = 0; i < (CARD_SIZE - 5); i++)
            {
                GameObject obj = Instantiate(card.gameObject);
                obj.transform.SetParent(transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localEulerAngles = Vector3.zero;
            }
            
            // Gathered after cloning, so the template itself is included; the jokers are cloned
            // afterwards and therefore never enter _all_card_list.
            fcPlayingCard[] cards = transform.GetComponentsInChildren<fcPlayingCard>(true);

            for (int i = 0; i < cards.Length; ++i)
            {
                cards[i].gameObject.SetActive(true);

                //	카드 초기화 작업
                cards[i].Init();

                //	리스트에 추가
                _all_card_list.Add(cards[i]);

                //	카드에 이미지 첨부
                cards[i].SetCardImg(GetInst().GetCardData(fcE_CARD_TYPE.Heart, 2));
                cards[i].SetCardDirection(fcPlayingCard.CardDirection.Back);
            }

            //	조커 카드에 이미지 첨부 및 초기화 작업
            _joker_color = Instantiate(card.gameObject).GetComponent<fcPlayingCard>();
            _joker_color.SetCardDataJoker(true);
            _joker_color.transform.SetParent(transform);
            _joker_color.gameObject.SetActive(false);

            _joker_balck = Instantiate(card.gameObject).GetComponent<fcPlayingCard>();
            _joker_balck.SetCardDataJoker(false);
            _joker_balck.transform.SetParent(transform);
            _joker_balck.gameObject.SetActive(false);

            // Later Init calls see this and take the reset branch instead of cloning again.
            _is_maked_object = true;
            
        }
        else
        {
            // Each card is re-parented and returned to the local origin, face down, with the
            // placeholder image.
            foreach (fcPlayingCard item in _all_card_list)
            {
                fcPlayingCard card = item;
                card.Init();

                card.transform.SetParent(transform);
                card.SetCardImg(GetInst().GetCardData(fcE_CARD_TYPE.Heart, 2));
                card.transform.localPosition = Vector3.zero;
                card.transform.localEulerAngles = Vector3.zero;
                card.SetCardDirection(fcPlayingCard.CardDirection.Back);
            }
            
            // Cards in POOL after the reset are laid into dealer-deck slots by index and
            // registered there, so the deck container needs a slot for each of them.
            List<fcPlayingCard> cards = GetInst().GetCards(fcPlayingCard.CardState.POOL);
            for (int i = 0; i < cards.Count; ++i)
            {
                fcPlayingCard card  = cards[i];                
                Transform slot = fcCardSlotMgr.GetInst()._dealer_deck_container._slots[i];
                
                card.transform.position = slot.position;
                card.transform.localEulerAngles = slot.localEulerAngles;
                
                card.CardStateChange(fcPlayingCard.CardState.DEALER_DECK);

                fcCardSlotMgr.GetInst()._dealer_deck_container.RegistCard(card);
            }


            // Jokers are hidden again and their joker data reapplied.
            _joker_color.gameObject.SetActive(false);
            _joker_color.SetCardDataJoker(true);

            _joker_balck.gameObject.SetActive(false);
            _joker_balck.SetCardDataJoker(false);
        }

        _joker_color.SetCardDirection(fcPlayingCard.CardDirection.Back);
        _joker_balck.SetCardDirection(fcPlayingCard.CardDirection.Back);

        // Both saved rank lists are emptied, so the first rank check after a reset compares
        // against an empty list.
        if(_p1_prv_rank_card_list == null)
        {
            _p1_prv_rank_card_list = new List<fcDataInfoCard>();
        }
        else
        {
            _p1_prv_rank_card_list.Clear();
        }

        if(_p2_prv_rank_card_list == null)
        {
            _p2_prv_rank_card_list = new List<fcDataInfoCard>();
        }
        else
        {
            _p2_prv_rank_card_list.Clear();
        }
    }

    /// <summary>
    /// Finds player one's hand cards that match the saved player-one rank list and reports whether
    /// any of them has the given owner UID and one of the given card UIDs. Only the PLAYER01 side
    /// is checked, whatever owner_uid is.
    /// </summary>
    public bool IsRemoveRankCard(int owner_uid, List<int> card_uid_list)
    {
        List<fcPlayingCard> card_list = null;
        GetCards(fcPlayingCard.CardState.PLAYER01, _p1_prv_rank_card_list, out card_list);

        foreach (var elem in card_uid_list)
        {
            foreach (fcPlayingCard card in card_list)
            {
                if (card.p_owner_battle_uid == owner_uid && card.p_card_uid == elem)
                {
                    return true;
                }
            }

        }

        return false;
    }

    // 족보가 변경 되었는지..
    public bool IsChangeHandRank(fcPlayingCard.CardState state, out List<fcDataInfoCard> cur_attack_card_list)
    {
        // The current rank cards are computed from the state's cards and handed out through
        // cur_attack_card_list, even when the state is not a player hand and false is returned.
        List<fcPlayingCard> now_hand_cards = GetCards(state);
        fcSingleton<fcAttackManager>.Instance.GetCardAttackType(
                                    now_hand_cards
                                    , out cur_attack_card_list);
                             
        List<fcDataInfoCard> pre_attack_card_list = null;
        if (state == fcPlayingCard.CardState.PLAYER01)
        {
            pre_attack_card_list = _p1_prv_rank_card_list;
        }
        else if (state == fcPlayingCard.CardState.PLAYER02)
        {
            pre_attack_card_list = _p2_prv_rank_card_list;
        }
        else
        {
            return false;
        }

        if (pre_attack_card_list == null)
        {
            pre_attack_card_list = new List<fcDataInfoCard>();
        }
        
        // Unchanged only when every current card is in the previous list and both have the same
        // length, using fcDataInfoCard's default equality. Example: previous [A, B] and current
        // [B, A] share 2 with equal counts, so false; previous [A, B] and current [A, B, C] give
        // true. Intersect counts distinct items, so a duplicate in the current list also reads as
        // a change. Nothing is saved here; SaveRankCardList must follow.
        int same_card_count = pre_attack_card_list.Intersect(cur_attack_card_list).Count();
        if (same_card_count == cur_attack_card_list.Count
            && pre_attack_card_list.Count == cur_attack_card_list.Count)
        {
                return false;
        }  

        return true;
    }

    /// <summary>
    /// Stores the given list reference itself, without copying, as the side's previous rank list;
    /// any state other than the two player hands is ignored.
    /// </summary>
    public void SaveRankCardList(fcPlayingCard.CardState state, List<fcDataInfoCard> new_card_list)
    {
        if (state == fcPlayingCard.CardState.PLAYER01)
        {
            _p1_prv_rank_card_list = new_card_list;
        }
        else if (state == fcPlayingCard.CardState.PLAYER02)
        {
            _p2_prv_rank_card_list = new_card_list;
        }
    }

    /// <summary>
    /// Returns the stored list itself, or null for any state other than PLAYER01 and PLAYER02.
    /// </summary>
    public List<fcDataInfoCard> GetRankCardList(fcPlayingCard.CardState state)
    {

        if (state == fcPlayingCard.CardState.PLAYER01)
        {
            return _p1_prv_rank_card_list;
        }
        else if (state == fcPlayingCard.CardState.PLAYER02)
        {
            return _p2_prv_rank_card_list;
        }

        return null;
    }

    /// <summary>
    /// Updates the focus effect on player one's hand. With no rank or only a high card, every card
    /// loses focus. Otherwise, only when IsChangeHandRank reports a change, cards matching the rank
    /// cards gain focus and the rest lose it; an unchanged rank leaves the effects as they are. The
    /// new rank list is saved last, since saving before the check would make it compare the list
    /// with itself and always see no change.
    /// </summary>
    public void SetRankEffect()
    {
        fcPlayer _target_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
        List<fcDataInfoCard> new_card_list = null;
        if (_target_player != null)
        {
            List<fcPlayingCard> cur_card_list = fcCardMgr.GetInst().GetCards(_target_player.p_battle_uid);

            fcE_HAND_RANK_TYPE hand_state = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(cur_card_list, out new_card_list);
            if (hand_state == fcE_HAND_RANK_TYPE.None || hand_state == fcE_HAND_RANK_TYPE.HighCard)
            {
                for (int i = 0; i < cur_card_list.Count; i++)
                {
                    cur_card_list[i].SetFocusEffect(false);
                }
            }
            else
            {
                //  이전 족보와 다른지 체크
                List<fcDataInfoCard> before_cards = null;

                // before_cards receives the rank cards recomputed from the PLAYER01 state, not the
                // previous ones; the previous list is read inside IsChangeHandRank.
                bool is_change = fcCardMgr.GetInst().IsChangeHandRank(fcPlayingCard.CardState.PLAYER01, out before_cards);

                if (is_change == true)
                {
                    // 리스트에서 가장 높은 족보를 가진 카드들만 리스팅
                    List<fcPlayingCard> pre_card_list2 = new List<fcPlayingCard>();
                    foreach (fcPlayingCard card in cur_card_list)
                    {
                        if (card.p_card_info != null)
                        {
                            foreach (fcDataInfoCard elem in new_card_list)
                            {
                                if (card.p_card_info.p_card_type == elem.p_card_type
                                    && card.p_card_info.p_number == elem.p_number)
                                {
                                    pre_card_list2.Add(card);
                                    break;
                                }
                            }
                        }

                    }

                    //  리스트에 없는 카드들만 제거
                    for (int i = 0; i < cur_card_list.Count; i++)
                    {
                        if (pre_card_list2.Contains(cur_card_list[i]) == false)
                        {
                            cur_card_list[i].SetFocusEffect(false);
                        }
                    }

                    //  새로운 카드 추가
                    for (int i = 0; i < pre_card_list2.Count; i++)
                    {
                        pre_card_list2[i].SetFocusEffect(true, false);
                    }
                }

            }


            // Saved even when the hand is None or HighCard, so the next call compares against this
            // state; nothing is saved when the player is not found.
            fcCardMgr.GetInst().SaveRankCardList(fcPlayingCard.CardState.PLAYER01, new_card_list);
        }
   
    }


    // Unity Interface ====================================================//
    void Start() 
    {
        // Init(null) only resets, and InitTexture skips its work if the loading screen has no user
        // data yet.
        _instance       = this;  
        Init(null);
    }
}
