/*
 * Represents one playing card on the battle table. It holds the card's identity (owner and card
 * uids, data, buff) and its location state, and it drives the visuals through LeanTween, effect
 * objects and mesh UV/material changes. Init returns the card to the POOL state with its effects
 * attached and hidden, and SetCardData/SetCardImg fill it in. The Move* methods animate the card
 * between slots while updating slot-container registration and state. Most moves first cancel
 * tweens on the card root, whereas flips tween only the front mesh child, so a flip and a move can
 * run together.
 */
using UnityEngine;



public class fcPlayingCard : MonoBehaviour {

    public enum CardDirection {
        Front,
        Back,
    }
    /// <summary>
    /// Count is the number of states before it (9); CardStateChange copies the chosen name into the
    /// GameObject's name.
    /// </summary>
    public enum CardState {
        POOL,
        DEALER_DECK,
        PLAYER01,
        PLAYER01_BANK,
        PLAYER02,
        PLAYER02_BANK,
        GRAVEYARD,
        NEUTRAL,
        JOKER,
        Count,
    }

    [SerializeField]
    private CardDirection _card_direction = CardDirection.Back;
    [SerializeField]
    private fcCardSlotContainer _parent_slot_container;
    [SerializeField]
    private int _card_uid                   = int.MinValue;
    [SerializeField]
    private CardState _card_state           = CardState.POOL;
    [SerializeField]
    private int _owner_battle_uid           = int.MinValue;
    [SerializeField]
    private bool _is_show                   = false;
    [SerializeField]
    private int _buff_value                 = 0;
    [SerializeField]
    private fcDataInfoCard _card_info;

    public fcCardSlotContainer p_parent_slot_container {
        get { return _parent_slot_container; }
        set { _parent_slot_container = value; }
    }
    public CardState p_card_state
    {
        get { return _card_state; }
        set { _card_state = value; }
    }
    public CardDirection p_card_direction
    {
        get { return _card_direction; }
        set { _card_direction = value; }
    }
    public int p_card_uid
    {
        get { return _card_uid; }
        set { _card_uid = value; }
    }
    public int p_owner_battle_uid {
        get { return _owner_battle_uid; }
        set { _owner_battle_uid = value; }
    }
    public bool p_is_show {
        get { return _is_show; }
        set { _is_show = value; }
    }
    public int p_buff_value {
        get { return _buff_value; }
        set { _buff_value = value; }
    }
    public fcDataInfoCard p_card_info {
        get { return _card_info; }
        set { _card_info = value; }
    }
    public MeshRenderer _card_mesh;
    public MeshFilter _card_mesh_filter;
    public MeshRenderer _card_back_mesh;
    public MeshFilter _card_back_mesh_filter;
    public GameObject _show_icon;



    public GameObject _rank_effect;
    public GameObject _select_effect;
    public GameObject _buff_effect;

    /// <summary>
    /// A small Z offset puts the rank and select effects just in front of the card face; the buff
    /// effect uses half of it (0.005).
    /// </summary>
    private const float _effect_revision_pos = 0.01f;
    /// <summary>
    /// Higher sortingOrder draws later, so the select particles render over the buff particles,
    /// which render over the rank particles.
    /// </summary>
    private const int RANK_ORDER = 0;
    private const int BUFF_ORDER = 1;
    private const int SELECT_ORDER = 2;

    private void SetParticleSortOrder(GameObject target, int order) {
        // Passing true also collects renderers under inactive children, so effects that start
        // disabled still get the order.
        var particles = target.GetComponentsInChildren<ParticleSystemRenderer>(true);
        for (int i = 0; i < particles.Length; i++) {
            particles[i].sortingOrder = order;
        }
    }

    /// <summary>
    /// 생성 초기화
    /// </summary>
    public void Init()
    {
        CardStateChange( CardState.POOL );

        // Each effect is fetched only while its field is null, so repeated Init calls on a pooled
        // card reuse the same objects. The prefab's local scale is saved before SetParent and
        // restored after, because reparenting keeps world scale and would otherwise alter it.
        Vector3 local_scale = Vector3.one;
        if (_rank_effect == null)
        {
            _rank_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("rankUp");
            local_scale = _rank_effect.transform.localScale;
            _rank_effect.transform.SetParent( transform );
            _rank_effect.transform.localPosition = Vector3.zero;
            _rank_effect.transform.localScale = local_scale;
            _rank_effect.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 90.0f);
            SetParticleSortOrder(_rank_effect, RANK_ORDER);
        }
        _rank_effect.gameObject.SetActive(false);


        local_scale = Vector3.one;
        if ( _select_effect == null )
        {
            _select_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("cardSelect");
            local_scale = _select_effect.transform.localScale;
            _select_effect.transform.SetParent( transform );
            _select_effect.transform.localPosition = Vector3.zero;
            _select_effect.transform.localPosition += new Vector3(0.0f, 0.0f, _effect_revision_pos);
            _select_effect.transform.localScale = local_scale;
            _select_effect.transform.localEulerAngles = new Vector3( 0.0f, 0.0f,0.0f);
            SetParticleSortOrder(_select_effect, SELECT_ORDER);
        }
        _select_effect.gameObject.SetActive(false);

        local_scale = Vector3.one;
        if ( _buff_effect == null )
        {
            _buff_effect = fcSingleton<fcEffectManager>.Instance.GetEffect("attackBuff");
            local_scale = _buff_effect.transform.localScale;
            _buff_effect.transform.SetParent( transform );
            _buff_effect.transform.localPosition = Vector3.zero;
            _buff_effect.transform.localPosition += new Vector3(0.0f, 0.0f, 0.005f);
            _buff_effect.transform.localScale = local_scale;
            _buff_effect.transform.localEulerAngles = new Vector3(0.0f, 0.0f,0.0f);
            SetParticleSortOrder(_buff_effect, BUFF_ORDER);
        }
        _buff_effect.gameObject.SetActive(false);

        // This runs instantly so no rankDown effect spawns during a reset. It must come after the
        // three effects exist, because SetFocusEffect positions all of them.
        SetFocusEffect( false, true );
        DeSelect( true );
        SetInfoClose();
        SetBuff( 0 );
        _card_back_mesh.transform.localPosition = Vector3.zero;
        _card_back_mesh.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        p_owner_battle_uid  = int.MinValue;
        p_card_uid          = int.MinValue;
    }

    /// <summary>
    /// 보유하고 있는 카드 중에 가장 강한 카드 표시
    /// </summary>
    public void SetFocusEffect( bool arg, bool is_instant = false )
    {
        if (arg == true)
        {
            // Raising the front mesh by 0.07 on local Y highlights the card. Each effect moves
            // with it and keeps its own Z offset, so the layering holds in both the raised and the
            // lowered pose.
            _card_mesh.gameObject.transform.localPosition = new Vector3(0.0f, 0.07f, 0.0f);

            _rank_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.07f, _effect_revision_pos);
            _select_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.07f, _effect_revision_pos);
            _buff_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.07f, 0.005f);
        }
        else
        {
            // The rankDown effect is a separate, self-destroying object. It spawns only when a
            // visible rank effect is turned off non-instantly, and it is destroyed after 1.5 s.
            if (_rank_effect.gameObject.activeSelf == true && !is_instant) {
                GameObject remove = fcSingleton<fcEffectManager>.Instance.GetEffect("rankDown");
                remove.transform.SetParent( transform );
                remove.transform.localPosition = new Vector3( 0.0f, 0.0f, _effect_revision_pos);
                remove.transform.localEulerAngles = new Vector3( 0.0f, 180.0f, 0.0f );
                remove.transform.localScale = Vector3.one;
                remove.gameObject.SetActive( true );
                Destroy( remove.gameObject, 1.5f );
            }
            _card_mesh.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            _rank_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, _effect_revision_pos);
            _select_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, _effect_revision_pos);
            _buff_effect.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.005f);
        }
        _rank_effect.gameObject.SetActive( arg );
    }
    /// <summary>
    /// 카드 상태 변경
    /// </summary>
    public void CardStateChange( CardState new_state )
    {
        _card_state = new_state;
        // SetCardDataJoker and direct writes to p_card_state set the field without passing through
        // here, so the name keeps the previous state in those paths.
        gameObject.name = _card_state.ToString();
    }

    /// <summary>
    /// 카드 방향 변경
    /// </summary>
    public void SetCardDirection( CardDirection new_direction )
    {
        _card_direction = new_direction;
        // These angles match the tween targets: OpenCardDirection rotates the mesh to 180 on Y and
        // CloseCardDirection rotates it back to 0.
        if ( _card_direction == CardDirection.Front )
        {
            _card_mesh.transform.localEulerAngles = new Vector3( 0.0f, 180.0f, 0.0f );
        }
        else
        {
            _card_mesh.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
        }
    }
    /// <summary>
    /// 카드 데이터 조커카드로 변경
    /// </summary>
    /// <param name="is_color">조커 카드 색상 설정</param>
    public void SetCardDataJoker( bool is_color )
    {
        SetCardImg( fcCardMgr.GetInst().GetJokerCardData( is_color ));
        _card_state = CardState.JOKER;
    }
    /// <summary>
    /// 카드앞뒤 이미지 설정
    /// </summary>
    public void SetCardImg(fcCardMgr.CardData card_data)
    {
        // The front rect goes into the uv channel and the back rect into uv2 of the same mesh.
        // Each array assumes a four-vertex quad whose vertices follow this corner order:
        // (min,min), (max,max), (max,min), (min,max). Reading MeshFilter.mesh gives this renderer
        // its own mesh instance, so other cards are unaffected.
        _card_mesh.sharedMaterial = card_data.card_material;
        //앞면 세팅
        Vector2[] uvs = new Vector2[4];
        uvs[0] = new Vector2(card_data.front_uv.xMin, card_data.front_uv.yMin);
        uvs[1] = new Vector2(card_data.front_uv.xMax, card_data.front_uv.yMax);
        uvs[2] = new Vector2(card_data.front_uv.xMax, card_data.front_uv.yMin);
        uvs[3] = new Vector2(card_data.front_uv.xMin, card_data.front_uv.yMax);
        _card_mesh_filter.mesh.uv = uvs;

        //뒷면 세팅
        Vector2[] uvs2 = new Vector2[4];
        uvs2[0] = new Vector2(card_data.back_uv.xMin, card_data.back_uv.yMin);
        uvs2[1] = new Vector2(card_data.back_uv.xMax, card_data.back_uv.yMax);
        uvs2[2] = new Vector2(card_data.back_uv.xMax, card_data.back_uv.yMin);
        uvs2[3] = new Vector2(card_data.back_uv.xMin, card_data.back_uv.yMax);
        _card_mesh_filter.mesh.uv2 = uvs2;

        // Passing false keeps the CPU-side mesh data readable, so later calls can assign uv and
        // uv2 again.
        _card_mesh_filter.mesh.UploadMeshData( false );


        _card_back_mesh.sharedMaterial = card_data.card_back_material;
    }

    /// <summary>
    /// 카드 데이터 설정
    /// </summary>
    public void SetCardData( int owner_battle_uid, int card_uid, bool is_show, int attack_buf, fcDataInfoCard card_data_info  ) {

        p_owner_battle_uid = owner_battle_uid;
        p_card_uid = card_uid;
        p_card_info = card_data_info;
        p_is_show = is_show;
        p_buff_value = attack_buf;

        // The image changes only when card info is given; a card dealt without info keeps whatever
        // image and material it already had.
        SetBuff(p_buff_value);

        if ( p_card_info != null ) {
            SetCardImg( fcCardMgr.GetInst().GetCardData( p_card_info.p_card_type, p_card_info.p_number ) );
        }
    }
    public void SetCardData(int owner_battle_id, fcCardInfo card_info) {
        SetCardData(owner_battle_id, card_info._card_uid, card_info._is_show, card_info._attack_buff, card_info._data_card);
    }

    /// <summary>
    /// 스킬 발동 정보 표시 켜기
    /// </summary>
    public void SetInfoOpen()
    {
        _show_icon.gameObject.SetActive(true);
    }
    /// <summary>
    /// 스킬 발동 정보 표시 닫기
    /// </summary>
    public void SetInfoClose()
    {
        _show_icon.gameObject.SetActive(false);
    }
    /// <summary>
    /// 버프 여부 설정
    /// </summary>
    public void SetBuff(int value)
    {
        p_buff_value = value;
        // Zero or negative values hide the buff effect; any positive value shows it.
        if ( value <= 0 ) 
        {
            _buff_effect.gameObject.SetActive(false);
        }
        else
        {
            _buff_effect.gameObject.SetActive(true);
        }
    }


    public void CloseCardDirection(float duration = 0.15f, float delay = 0.00f)
    {
        if (this  == null) {
            return;
        }
        if ( _card_mesh == null ) {
            return;
        }

        // The direction flag changes at once, while the rotation only finishes after delay +
        // duration. No sound plays and existing mesh tweens are not cancelled.
        LeanTween.rotateLocal(_card_mesh.gameObject, new Vector3(0.0f, 0.0f, 0.0f), duration).setDelay(delay);
        _card_direction = CardDirection.Back;
    }

    public void PlayDropSound() {
        fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.CardDrop );
    }

    /// <summary>
    /// 카드 앞뒤 뒤집기
    /// </summary>
    public void OpenCardDirection(float duration = 0.2f, float delay = 0.00f)
    {
        if (this == null) {
            return;
        }
        if ( _card_mesh == null ) {
            return;
        }
        // A card that is already face up returns here, so it plays no open sound and no flip.
        if ( _card_direction == CardDirection.Front ) {
            return;
        }

        fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.CardOpen );

        // Only tweens on the mesh child are cancelled, so a move running on the card root
        // continues during the flip.
        LeanTween.cancel( _card_mesh.gameObject );
        // Each ping-pong leg lasts duration/2, so the scale pulse to 1.1 and the lift to local Z 5
        // both return within the full flip time. For example, a 0.2 s flip rises for 0.1 s and
        // settles for 0.1 s.
        LeanTween.scale(_card_mesh.gameObject, Vector3.one * 1.1f, duration / 2.0f ).setLoopPingPong(1).setEase(LeanTweenType.easeInOutQuad ).setDelay( delay );
        LeanTween.moveLocal(_card_mesh.gameObject, new Vector3( 0.0f, 0.0f, 5.0f ), duration / 2.0f ).setLoopPingPong(1).setEase(LeanTweenType.easeInOutQuart ).setDelay( delay );

        LeanTween.rotateLocal(_card_mesh.gameObject, new Vector3(0.0f, 180.0f, 0.0f), duration).setEase(LeanTweenType.easeInOutQuad).setDelay(delay);
        _card_direction = CardDirection.Front;
    }

    /// <summary>
    /// 하나씩 정렬 이동
    /// </summary>
    public void MoveSort(Transform target_slot, float delay = 0.0f) {

        float duration = 0.5f;
        LeanTween.cancel( gameObject );
        LeanTween.move( gameObject, target_slot.position, duration ).setEase( LeanTweenType.easeOutBack ).setDelay( delay );
        
        if ( p_card_info != null) {
            // The flip is scheduled 0.55 s from the call, not from the end of the delayed move.
            // With delay 0.2 the card lands at 0.7 s but starts flipping at 0.55 s.
            LeanTween.delayedCall( gameObject, 0.55f, () => OpenCardDirection() );
        }
    }


    /// <summary>
    /// 뱅크 이동
    /// </summary>
    public void MoveBank(Transform target_slot, float delay = 0.0f)
    {
        // The move runs in two phases. First, over 0.2 s, the card pushes sideways and twists by
        // -8 degrees. Then, 0.6 s after the call, it hops to the slot and twists back by +8
        // degrees.
        LeanTween.cancel( gameObject );
        
        float first_duration = 0.2f;


        Vector3 pos;
        if ( fcSingleton<fcBattleManager>.Instance.IsMyBattleUID( p_owner_battle_uid )) {
            pos = new Vector3(-0.45f, 0.0f, 0.9f);
        } else {
            pos = new Vector3(0.45f, 0.0f, -0.9f);
        }

        // For the local player the offset is (-0.45, 0, 0.9) * 0.18 = (-0.081, 0, 0.162); for the
        // opponent it is mirrored.
        var f_pos = transform.position + pos * 0.18f;

        LeanTween.move( gameObject, f_pos, first_duration ).setEase( LeanTweenType.easeOutQuart );
        LeanTween.rotateAround( gameObject, Vector3.up, -8.0f, first_duration ).setLoopCount(1).setEase( LeanTweenType.easeOutQuart );

        // The second phase is a delayed call on the card root, so a LeanTween.cancel on the card
        // before it fires drops it. If target_slot is null, the card stays at the pushed-off
        // position.
        LeanTween.delayedCall( gameObject, first_duration + 0.4f, () => {
            if (target_slot != null) {
                float duration = 0.6f;
                var t_pos = target_slot.transform.position;
                LeanTween.moveX( gameObject, t_pos.x, duration ).setEase( LeanTweenType.easeInOutQuart );
                LeanTween.moveZ( gameObject, t_pos.z, duration ).setEase( LeanTweenType.easeOutSine );
                // Y rises to 0.1 in the first half and drops to the slot height in the second
                // half. X and Z run for the full 0.6 s with different eases, so the card takes a
                // curved hop.
                LeanTween.moveY( gameObject, 0.1f   , duration / 2.0f ).setEase( LeanTweenType.easeOutExpo );
                LeanTween.moveY( gameObject, t_pos.y, duration / 2.0f ).setEase( LeanTweenType.easeOutQuad ).setDelay( duration / 2.0f );

                LeanTween.rotateAround( gameObject, Vector3.up, 8.0f, duration).setLoopCount(1).setEase( LeanTweenType.easeOutQuart ).setOnComplete( PlayDropSound );
            }
        });
    }

    public void MoveGetPos(Vector3 target_pos) {

        if ( _parent_slot_container != null) {
            _parent_slot_container.UnregistCard(this);
        }

        float duration = 0.8f;
        LeanTween.cancel(gameObject);

        // The first two points are the same start position and the last two are the same target.
        // The duplicated ends make the spline start at the card and finish on the target.
        Vector3[] pos = new Vector3[6];

        pos[0] = Vector3.zero;
        pos[1] = Vector3.zero;

        pos[2] = new Vector3(-0.105f, 0.1f, 0.014f);
        pos[3] = new Vector3(-0.155f, 0.2f, 0.23f);

        float rotation_y = 0.0f;
        if ( fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(p_owner_battle_uid) == false ) {
            // Only the first four points (Length - 2) are mirrored in X and Z. For example,
            // (-0.155, 0.2, 0.23) becomes (0.155, 0.2, -0.23), bending the arc toward the other
            // side.
            for (int i = 0; i < pos.Length - 2; ++i ) {
                pos[i] = new Vector3(-pos[i].x, pos[i].y, -pos[i].z);
            }
            rotation_y = 180.0f;
        }

        for (int i = 0; i < pos.Length - 2; ++i ) {
            pos[i] += transform.position;
        }

        pos[pos.Length - 2] = target_pos;
        pos[pos.Length - 1] = pos[pos.Length - 2];

        LTSpline spline = new LTSpline(pos);
        LeanTween.moveSpline(gameObject, spline, duration).setEase(LeanTweenType.easeInQuart )
            .setOnComplete( () => { PlayDropSound();});
        // The card is laid flat (-90 on X, 180 on Y for the opponent) during the last 20% of the
        // path: it starts at 0.64 s and lasts 0.16 s.
        LeanTween.rotateLocal( gameObject, new Vector3( -90.0f, rotation_y, 0.0f), duration * 0.2f).setDelay( duration * 0.8f );

        //뺏어오는 상대 카드는 미리 뒤집어주기
        if ( fcSingleton<fcBattleManager>.Instance.IsMyBattleUID( p_owner_battle_uid ) ) {
            // Both flips start at 0.32 s and last 0.32 s, so the face change completes before the
            // card lands at 0.8 s.
            CloseCardDirection( duration * 0.4f, duration * 0.4f );
        }
        else {
            OpenCardDirection( duration * 0.4f, duration * 0.4f );
        }
    }


    /// <summary>
    /// 딜러덱에서 손으로 이동
    /// </summary>
    public void MoveToHand()
    {
        if ( _parent_slot_container != null ) {
            _parent_slot_container.UnregistCard( this );
        }

        float duration = 0.4f;

        bool is_mine = fcSingleton<fcBattleManager>.Instance.IsMyBattleUID( p_owner_battle_uid );
        fcCardSlotContainer f_slot = fcCardSlotMgr.GetInst().GetHandSlotContainer( p_owner_battle_uid );
        // The target is the hand container's last slot, read before this card is registered with
        // that container.
        Transform t_slot = f_slot.GetLastSlot();


        LeanTween.cancel(gameObject);

        // The back's owner coloring tweens over the same 0.4 s as the move.
        ChangeCardBack(duration);
        LeanTween.move(gameObject, t_slot.position, duration ).setEase( LeanTweenType.easeOutExpo );
        LeanTween.rotateLocal( gameObject, t_slot.localEulerAngles, duration).setEase( LeanTweenType.easeOutExpo ).setOnComplete( PlayDropSound );

        f_slot.RegistCard( this );
        if ( is_mine ) {
            CardStateChange( CardState.PLAYER01 );
        }
        else {
            CardStateChange( CardState.PLAYER02 );
        }

        //상대방이 가지는 카드 공개인 경우 대비 코드 추가
        if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(_owner_battle_uid)) {
            LeanTween.delayedCall(gameObject, 0.55f, () => OpenCardDirection());
        }
        else if (p_card_info != null) {
            LeanTween.delayedCall(gameObject, 0.55f, () => OpenCardDirection());
        }
    }

    /// <summary>
    /// 공용으로 묘지 이동
    /// </summary>
    public void MoveGraveyard()
    {
        // This uses the same two-phase motion as MoveBank but pauses 0.25 s instead of 0.4 s,
        // targets graveyard slot 0 and plays no drop sound. The state, data and container changes
        // below happen immediately, while the animation is still running.
        fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.CardPickout );

        LeanTween.cancel(gameObject);

        float first_duration = 0.2f;

        Vector3 pos;
        if ( fcSingleton<fcBattleManager>.Instance.IsMyBattleUID( p_owner_battle_uid ) ) {
            pos = new Vector3(-0.45f, 0.0f, 0.9f);
        }
        else {
            pos = new Vector3(0.45f, 0.0f, -0.9f);
        }


        var f_pos = transform.position + pos * 0.18f;

        LeanTween.move( gameObject, f_pos, first_duration ).setEase( LeanTweenType.easeOutQuart );
        LeanTween.rotateAround(gameObject, Vector3.up, -8.0f, first_duration).setLoopCount(1).setEase(LeanTweenType.easeOutQuart);

        LeanTween.delayedCall(gameObject, first_duration + 0.25f, () => {
            float duration = 0.6f;

            // If the slot manager is gone when the delayed call fires, the second phase is skipped
            // and the card stays at the pushed-off position.
            if (fcCardSlotMgr.GetInst() == null) {
                return;
            }

            var t_pos = fcCardSlotMgr.GetInst()._graveyard_conatainer._slots[0].transform.position;
            LeanTween.moveX( gameObject, t_pos.x, duration ).setEase( LeanTweenType.easeInOutQuart );
            LeanTween.moveZ( gameObject, t_pos.z, duration ).setEase( LeanTweenType.easeOutSine );
            LeanTween.moveY( gameObject, 0.1f   , duration / 2.0f ).setEase( LeanTweenType.easeOutExpo );
            LeanTween.moveY( gameObject, t_pos.y, duration / 2.0f ).setEase( LeanTweenType.easeOutQuad ).setDelay( duration / 2.0f );

            LeanTween.rotateAround(gameObject, Vector3.up, 8.0f, duration).setLoopCount(1).setEase(LeanTweenType.easeOutQuart);
        });
        
        CardStateChange( CardState.GRAVEYARD );
        _owner_battle_uid = int.MinValue;
        _card_info = null;
        _card_uid = int.MinValue;
        p_card_info = null;
        p_parent_slot_container.UnregistCard( this );
        fcCardSlotMgr.GetInst()._graveyard_conatainer.RegistCard( this );

    }

    /// <summary>
    /// This does the same bookkeeping as MoveGraveyard but without any animation or sound, and it
    /// keeps the card uid and card info.
    /// </summary>
    public void ChangeStateGraveYard()
    {
        CardStateChange( CardState.GRAVEYARD );
        _owner_battle_uid = int.MinValue;
        p_parent_slot_container.UnregistCard( this );
        fcCardSlotMgr.GetInst()._graveyard_conatainer.RegistCard( this );

    }


    /// <summary>
    /// Created lazily and reused by every back-tween callback, so each card keeps its own property
    /// block.
    /// </summary>
    public MaterialPropertyBlock mpb;

    /// <summary>
    /// The back look depends on the owner. P1's cards set _P1_Back to 0, and everything else sets
    /// it to 1. _Normal_Back tweens from 1 to 0 for a card owned by P1 or P2, and from 0 to 1 for a
    /// neutral card. The block reaches the renderer only inside the tween callback.
    /// </summary>
    void SetBackMPB(float duration) {
        if ( mpb == null) {
            mpb = new MaterialPropertyBlock();
        }
        //P1( 아군 )
        if ( fcSingleton<fcBattleManager>.Instance.GetPlayer( fcBattleRoomPlayerData.PlayerSearchCondition.P1 ) != null &&
            fcSingleton<fcBattleManager>.Instance.GetPlayer( fcBattleRoomPlayerData.PlayerSearchCondition.P1 ).p_battle_uid == p_owner_battle_uid ) {
            mpb.SetFloat("_P1_Back", 0.0f);
            LeanTween.value( _card_back_mesh.gameObject, (arg) => {
                if ( mpb == null ) {
                    return;
                }
                    mpb.SetFloat( "_Normal_Back", arg );
                    _card_back_mesh.SetPropertyBlock( mpb );
                }, 1.0f, 0.00f, duration );
        }
        //P2( 적 )
        else if ( fcSingleton<fcBattleManager>.Instance.GetPlayer( fcBattleRoomPlayerData.PlayerSearchCondition.P2 ) != null &&
            fcSingleton<fcBattleManager>.Instance.GetPlayer( fcBattleRoomPlayerData.PlayerSearchCondition.P2 ).p_battle_uid == p_owner_battle_uid ) {
            mpb.SetFloat("_P1_Back", 1.0f);
            LeanTween.value( _card_back_mesh.gameObject, (arg) => {
                if ( mpb == null ) {
                    return;
                }
                mpb.SetFloat( "_Normal_Back", arg );
                _card_back_mesh.SetPropertyBlock( mpb );
                }, 1.0f, 0.00f, duration );
        }
        //NEUTRAL( 중립 )
        else {
            mpb.SetFloat("_P1_Back", 1.0f);
            LeanTween.value( _card_back_mesh.gameObject, (arg) => {
                if ( mpb == null ) {
                    return;
                }
                mpb.SetFloat( "_Normal_Back", arg );
                _card_back_mesh.SetPropertyBlock( mpb );
                }, 0.00f, 1.0f, duration );
        }
    }
    public void ChangeCardBack(float duration) {
        SetBackMPB(duration);
    }
    /// <summary>
    /// Cancelling first means this plain move replaces any motion already running on the card root.
    /// </summary>
    public void Move(Vector3 world_pos, LeanTweenType easeType, float duration) {
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, world_pos, duration).setEase(easeType);
    }
    /// <summary>
    /// This uses world-space rotate, unlike the local rotations elsewhere. It resets the back
    /// coloring with a zero duration.
    /// </summary>
    public void PoolToDealer(Vector3 world_pos, Vector3 rotate) {
        float duration = 0.3f;
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, world_pos, duration);
        LeanTween.rotate(gameObject, rotate, duration);
        ChangeCardBack( 0.0f );
    }

    public void Select() {
        _select_effect.gameObject.SetActive( true );
    }
    public void DeSelect( bool is_instant ) {
        if ( is_instant == false ) {
            // The delayed hide is tied to the select effect's GameObject, so a LeanTween.cancel on
            // the card during the 0.5 s does not drop it.
            LeanTween.delayedCall( _select_effect.gameObject, 0.5f, () => _select_effect.gameObject.SetActive( false ) );
        }
        else {
            _select_effect.gameObject.SetActive( false );
        }
    }

  
}
