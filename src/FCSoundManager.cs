using UnityEngine;
using System.Collections.Generic;

#if DUPLICATE_ENUM // second copy of the enum in fcProtoDefine.cs, which the callers use; left out of the build
public enum fcE_SOUND_TYPE
{
    // BGM
    BGM_LOBBY = 0,
    BGM_BATTLE,

    // SFX
    SFX_ANT_MOVE,
    SFX_BTN_CLICK,
    SFX_BET_CHIP,
    SFX_BET_RETRY,
    SFX_BET_MULTI,
    SFX_SELL_ALL,
    SFX_SELL_ROBBY,
    SFX_DEAL,
    SFX_DEAL_COMP,
    SFX_CMN_FLIP,
    SFX_CARD_VICTORY,
    SFX_CARD_TIE,
    SFX_CARD_DEFEAT,
    SFX_WIN_SMALL,
    SFX_WIN_MEDIUM,
    SFX_WIN_BIG,
    SFX_WIN_JACKPOT,
	SFX_GET_BONUSDICE,
	SFX_GACHA_START,
	SFX_GACHA_CREAM_STOP,
	SFX_GACHA_LEAF_STOP,
	SFX_GACHA_SORYU_STOP,
	SFX_GACHA_KIRIN_STOP,
	SFX_GACHA_RESULT,
    SFX_WIN,
    SFX_APPLE_EAT,
    SFX_APPLE_FRUSTRATED,
    SFX_APPLE_GETBONUS,
    SFX_HORIZON_GET,
    SFX_HORIZON_NON,
	SFX_HORIZON_NON_LOSS,
	SFX_HORIZON_NON_WIN,
    SFX_HORIZON_REDEAL,
    SFX_HORIZON_SELECTION,
    SFX_HORIZON_SWITCH,
    SFX_HORIZON_THUNDER,
    SFX_HORIZON_WAIT,
    SFX_HORIZON_WIND_L,
    SFX_HORIZON_WIND_M,
    SFX_HORIZON_WIND_S,
    SFX_HORIZON_WOLF,
    SFX_GETBONUSDICE,
    SFX_SHUTDOWN,
    SFX_WIN_COIN,

    SFX_ROULETTE_LAUNCH,
    SFX_ROULETTE_STOP,
	SFX_DRAMA_CINEMASCOPE,
	SFX_DRAMA_TEXT,

	SFX_ROULETTE_WIN,

	SFX_ICE_START,
	SFX_ICE_HIT,
	SFX_ICE_UNDERWATER,

	SFX_RIDDLE_BGM,
	SFX_RIDDLE_CORRECT,
	SFX_RIDDLE_WRONG,

    Count,
}
#endif

/// <summary>
/// One looping BGM source and a pool of 16 SFX sources, all added to the AudioListener's
/// GameObject. Public methods that check _audio_listner do nothing until Init has found a listener.
/// </summary>
public class fcSoundManager : fcSingleton< fcSoundManager >
{
    #region SOUND_CAHCE

    /// <summary>
    /// Several list rows may share a sound type; one of them is picked at random on each play.
    /// </summary>
    struct SoundInfo
    {
        public string file_name;
    }

    #endregion


	#region STATIC_MEMBER

	private const string SOUND_LIST_FILE_NAME = "SoundList.txt";
	private const int MAX_SFX_CHANNEL = 16;
	/// <summary>
	/// The most channels that may play the same sound type at once.
	/// </summary>
	private const int MAX_SAME_SFX_CHANNEL = 5;

	#endregion

    /// <summary>
    /// 사운드 캐쉬
    /// </summary>
    private Dictionary< fcE_SOUND_TYPE, List< SoundInfo > > _sound_infos;

    /// <summary>
    /// 오디오 리스너
    /// </summary>
    private AudioListener _audio_listner;

    /// <summary>
    /// 음소거 여부
    /// </summary>
    bool _is_mute_bgm;
    bool _is_mute_sfx;

    /// <summary>
    /// 음량
    /// </summary>
    float _vol_bgm;
    float _vol_sfx;

    /// <summary>
    /// BGM채널
    /// </summary>
    private AudioSource _bgm_channel;

    /// <summary>
    /// 효과음 채널들
    /// </summary>
    private KeyValuePair< fcE_SOUND_TYPE, AudioSource >[] _sfx_channel;

    /// <summary>
    /// 사운드 리스트를 읽고 채널을 준비한다.
    /// </summary>
    public bool Init()
    {
        _audio_listner = Object.FindObjectOfType<AudioListener>();

        if( _audio_listner == null )
        {
            return false;
        }
        
        _sound_infos = new Dictionary<fcE_SOUND_TYPE, List<SoundInfo>>();

        fcDataLoader data_loader = new fcDataLoader();

        bool is_ret = LoadSoundList( data_loader );

        if( is_ret == false )
        {
            _audio_listner = null;
            return false;
        }

        // Sources are created only once. Calling Init again reloads the list but reuses the
        // existing channels.
        if( _bgm_channel == null )
        {
            _bgm_channel = _audio_listner.gameObject.AddComponent< AudioSource >();
        }

        if( _sfx_channel == null )
        {
            _sfx_channel = new KeyValuePair<fcE_SOUND_TYPE, AudioSource>[MAX_SFX_CHANNEL];

            for( int i = 0; i < MAX_SFX_CHANNEL; ++i )
            {
                // The Count key marks a channel that has never been assigned a sound type.
                _sfx_channel[ i ] = new KeyValuePair<fcE_SOUND_TYPE, AudioSource>( fcE_SOUND_TYPE.Count, _audio_listner.gameObject.AddComponent<AudioSource>() );
            }
        }

        return true;
    }

    /// <summary>
    /// 음소거
    /// </summary>
    public void SetMute( bool is_mute_bgm, bool is_mute_sfx )
    {
        if( _audio_listner == null )
        {
            return;
        }

        _is_mute_bgm = is_mute_bgm;
        _is_mute_sfx = is_mute_sfx;

        _bgm_channel.mute = _is_mute_bgm;

        foreach( KeyValuePair< fcE_SOUND_TYPE, AudioSource > channel in _sfx_channel )
        {
            channel.Value.mute = _is_mute_sfx;
        }
    }

    /// <summary>
    /// 볼륨조절
    /// </summary>
    public void SetVolume( float vol_bgm, float vol_sfx )
    {
        if( _audio_listner == null )
        {
            return;
        }

        // The stored values also apply to later plays: PlayBGM fades up to _vol_bgm and PlaySFX
        // sets _vol_sfx.
        _vol_bgm = vol_bgm;
        _vol_sfx = vol_sfx;

        _bgm_channel.volume = _vol_bgm;

        foreach( KeyValuePair< fcE_SOUND_TYPE, AudioSource > channel in _sfx_channel )
        {
            channel.Value.volume = _vol_sfx;
        }
    }

    /// <summary>
    /// BGM 재생
    /// </summary>
    public void PlayBGM( fcE_SOUND_TYPE snd_type, float change_time = 2.0f )
    {
        // Count is the sentinel value and never has list rows.
        if( snd_type == fcE_SOUND_TYPE.Count )
        {
            return;
        }

        if( _audio_listner == null )
        {
            return;
        }

        // Exceptions raised before this method returns are swallowed, so a type with no rows
        // leaves the music unchanged.
        try
        {
            // Cancels a running fade so that two tweens never write the volume together.
            LeanTween.cancel( _bgm_channel.gameObject );

            if( _bgm_channel != null && _bgm_channel.isPlaying )
            {
                List<SoundInfo> list_info = _sound_infos[snd_type];
                string bgm = list_info[Random.Range(0, list_info.Count)].file_name;

                float start_volume = _bgm_channel.volume;

                // Fades out over change_time and then fades the new clip in over change_time. With
                // the default of 2 seconds, a switch takes 4 seconds.
                LeanTween.value( _bgm_channel.gameObject, ( float arg ) =>
                {
                    _bgm_channel.volume = Mathf.Lerp( 0.0f, start_volume, arg );
                }, 1.0f, 0.0f, change_time )
                .setOnComplete( () =>
                {
                    // This callback runs later from LeanTween, outside the try block, so
                    // exceptions here are not caught by it.
                    _bgm_channel.clip = ( Resources.Load( "Sound/BGM/" + bgm ) as AudioClip );
                    // Starts silent so that the fade-in below controls the volume.
                    _bgm_channel.volume = 0.0f;
                    _bgm_channel.mute = _is_mute_bgm;
                    _bgm_channel.loop = true;
                    _bgm_channel.Play();

                    LeanTween.value( _bgm_channel.gameObject, ( float arg ) =>
                    {
                        _bgm_channel.volume = Mathf.Lerp( 0.0f, _vol_bgm, arg );
                    }, 0.0f, 1.0f, change_time );
                } );
            }
            else
            {
                List<SoundInfo> list_info = _sound_infos[snd_type];
                string bgm = list_info[Random.Range(0, list_info.Count)].file_name;

                _bgm_channel.clip = ( Resources.Load( "Sound/BGM/" + bgm ) as AudioClip );
                _bgm_channel.volume = 0.0f;
                _bgm_channel.mute = _is_mute_bgm;
                _bgm_channel.loop = true;
                _bgm_channel.Play();

                LeanTween.value( _bgm_channel.gameObject, ( float arg ) =>
                {
                    _bgm_channel.volume = Mathf.Lerp( 0.0f, _vol_bgm, arg );
                }, 0.0f, 1.0f, change_time );
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// BGM 일시정지
    /// </summary>
    public void PauseBgm( bool is_pause )
    {
        if( is_pause )
        {
            _bgm_channel.Pause();
        }
        else
        {
            _bgm_channel.UnPause();
        }
    }

    /// <summary>
    /// SFX 재생
    /// </summary>
    public void PlaySFX( fcE_SOUND_TYPE snd_type )
    {
        if( snd_type == fcE_SOUND_TYPE.Count )
        {
            return;
        }

        if( _audio_listner == null )
        {
            return;
        }

        // SFX are dropped while the loading screen's battle container is active.
        if( fcLoadingScreen.GetInst() != null && fcLoadingScreen.GetInst()._battle_container != null && fcLoadingScreen.GetInst()._battle_container.activeInHierarchy )
        {
            return;
        }

        try
        {
            AudioSource source = null;
                        
            // source stays null when the per-type limit is reached or all 16 channels are busy,
            // and the effect is then dropped.
            GetSFXChannel( snd_type, ref source );

            if( source == null )
            {
                return;
            }

            List<SoundInfo> list_info = _sound_infos[ snd_type ];

            string effect = list_info[Random.Range( 0, list_info.Count )].file_name;

            source.clip = ( Resources.Load("Sound/SFX/" + effect) as AudioClip );
            source.volume = _vol_sfx;
            source.mute = _is_mute_sfx;
            source.clip.name = snd_type.ToString();
            source.Play();
        }
        catch
        {
        }
    }

    /// <summary>
    /// SFX를 강제 중지한다.
    /// </summary>
    public void StopSFX( fcE_SOUND_TYPE snd_type )
    {
        if( _audio_listner == null )
        {
            return;
        }

        // Stops only the first playing channel of this type; others of the same type keep playing.
        for( int i = 0; i < _sfx_channel.Length; ++i )
        {
            if( _sfx_channel[ i ].Value.isPlaying )
            {
                if( _sfx_channel[ i ].Key.Equals( snd_type ) )
                {
                    _sfx_channel[ i ].Value.Stop();

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 새로운 채널을 내어준다.
    /// </summary>
    private void GetSFXChannel( fcE_SOUND_TYPE snd_type, ref AudioSource audio )
    {
        int find_count = 0;

        for( int i = 0; i < _sfx_channel.Length; ++i )
        {
            if( _sfx_channel[ i ].Key == snd_type && _sfx_channel[ i ].Value.isPlaying )
            {
                ++find_count;
            }

            if( find_count >= MAX_SAME_SFX_CHANNEL )
            {
                break;
            }
        }

        if( find_count >= MAX_SAME_SFX_CHANNEL )
        {
            return;
        }

        for( int i = 0; i < _sfx_channel.Length; ++i )
        {
            if( _sfx_channel[ i ].Value.isPlaying == false )
            {
                audio = _sfx_channel[ i ].Value;

                // KeyValuePair is immutable, so the whole slot is replaced to change its key.
                _sfx_channel[ i ] = new KeyValuePair< fcE_SOUND_TYPE, AudioSource >( snd_type, audio );

                return;
            }
        }
    }

    /// <summary>
    /// 사운드 리스트를 로딩하는 곳
    /// </summary>
    private bool LoadSoundList( fcDataLoader data_loader )
    {
        // 사운드 리스트 로드
        if( data_loader.LoadText( SOUND_LIST_FILE_NAME ) == false )
        {
            return false;
        }

        // 데이터 시트 찾기
        fcDataSheet data_sheet = data_loader.FindSheet( SOUND_LIST_FILE_NAME );

        if( data_sheet == null )
        {
            return false;
        }

        // 초기화
        if( _sound_infos != null )
        {
            _sound_infos.Clear();
        }

        // 데이터 파싱
        data_sheet.Begin();
        while( data_sheet.Next() )
        {
            // SetSoundData's result is ignored, so bad rows are simply skipped.
            SetSoundData( data_sheet );
        }

        return true;
    }

    /// <summary>
    /// 사운드 데이터를 저장하자.
    /// </summary>
    private bool SetSoundData( fcDataSheet data_sheet )
    {
        string name = string.Empty;
        string file_name = string.Empty;

        if( !( data_sheet.GetData< string >( "Name", ref name ) ) )
        {
            return false;
        }

        name = name.Trim();

        try
        {
            // Enum.Parse is case-sensitive and throws on unknown names. The catch below skips such
            // rows.
            fcE_SOUND_TYPE sound_type = (fcE_SOUND_TYPE)System.Enum.Parse( typeof( fcE_SOUND_TYPE ), name );

            if( _sound_infos.ContainsKey( sound_type ) == false )
            {
                _sound_infos.Add( sound_type, new List<SoundInfo>() );
            }

            // The key is already added at this point, so a row without FileName leaves an empty
            // list for its type.
            if( !( data_sheet.GetData< string >( "FileName", ref file_name ) ) ) {
				return false;
            }

			file_name = file_name.Trim();

            SoundInfo sound_info = new SoundInfo();
            sound_info.file_name = file_name;
			_sound_infos[ sound_type ].Add( sound_info );
        }
        catch( System.Exception )
        {
        }

        return true;
    }
}
