/*
 * Drives a single emoticon widget: SetData fills every child label with the item's localized
 * description, PlayAnimation runs its animation and particles only when the player owns the item,
 * and Update destroys the object after a fixed lifetime unless SetSelfDestruction(false) was
 * called. Handler_DragDropEnd_Icon writes the item into the player's emoticon deck and refreshes
 * the emoticon popup.
 */
using UnityEngine;

/// <summary>
/// fc UI_ Emotion icon.
/// </summary>
public class fcUI_EmotionIcon : fcUI
{
	/// <summary>
	///  자체 소멸 시간 
	/// </summary>
	private float _self_destruction_time = 4.0f;

	/// <summary>
	///  자체 소멸 시킴 
	/// </summary>
	private bool _is_self_destruction = true;

	/// <summary>
	/// 자체 소멸 시키지 않는 클래스 체크 
	/// </summary>
	/// <param name="arg">If set to <c>true</c> the icon destroys itself after a while.</param>
	public void SetSelfDestruction( bool arg )
	{
		_is_self_destruction = arg;
	}

	/// <summary>
	/// The play time.
	/// </summary>
	private float _play_time = 0.0f;

	private UILabel[] _labels;
	private Animation _animation;
	private ParticleSystem[] _particle_systems;

	public fcDataInfoItem p_item_data
	{
		get
		{
			return _item_data;
		}

		set
		{
			_item_data = value;
		}
	}
	private fcDataInfoItem _item_data;

	public override void InitComponents()
	{
		base.InitComponents();

		// Collected once so SetData can give all labels the same text; InitComponents must run
		// before SetData or PlayAnimation use these arrays.
		_labels = transform.GetComponentsInChildren<UILabel>( );
		_animation = GetComponentInChildren<Animation>( );
		_particle_systems = GetComponentsInChildren<ParticleSystem>( );
	}

	public override void SetData(System.Enum state = null, object data = null)
	{
		base.SetData(state, data);

		// With null data the labels and the stored item are left as they were.
		if (data != null)
		{
			_item_data = data as fcDataInfoItem;
			string desc = string.Empty;

			if (!string.IsNullOrEmpty(_item_data.p_desc)) desc = fcSingleton<fcGameText>.Instance.GetText(_item_data.p_desc, true);
			for (int i = 0; i < _labels.Length; ++i)
			{
				_labels[i].text = desc;
			}
		}
	}

    private void Update()
    {
		if ( !_is_self_destruction )
		{
			return;
		}

        _play_time += Time.deltaTime;
        // Time accumulates from the first updated frame, so with the 4.0 default the object is
        // destroyed about four seconds after it starts updating.
        if (_play_time >= _self_destruction_time)
        {
            Destroy(this.gameObject);
        }
    }
	
	public void OffPlayAuto()
	{
		_animation.playAutomatically = false;

		StopAnimation();
	}

	public void PlayAnimation()
	{
		if( !fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem( _item_data.p_item_type, _item_data.p_key ) )
		{
			return;
		}

		// Animation Play
		_animation.Play();

		// Particle Play
		for (int i = 0; i < _particle_systems.Length; ++i)
		{
			_particle_systems[i].Play();
		}

		// Animation 길이 후 자동 종료 
		if (IsInvoking("StopAnimation")) CancelInvoke("StopAnimation");
		// Any pending stop is cancelled first, so replaying mid-clip gets the full clip length
		// again instead of being cut off by the earlier timer.
		Invoke("StopAnimation", _animation.clip.length);
	}

	private void StopAnimation()
	{
		// Animation Stop
		_animation.Stop();

		// Particle Stop
		for (int i = 0; i < _particle_systems.Length; ++i)
		{
			_particle_systems[i].Stop();
		}
	}

	public void Handler_DragDropEnd_Icon(int i, bool is_remove, bool call_web_api)
	{
		if (is_remove)
		{
			// Slot i is one-based: i = 1 writes deck index 0. Removal stores key 0 in that slot.
			fcSingleton<fcPlayerInfo>.Instance.p_player.SetEmoticonDeck(i-1, 0);
		}
		else
		{
			fcSingleton<fcPlayerInfo>.Instance.p_player.SetEmoticonDeck(i-1, _item_data.p_key);
		}

		if (call_web_api)
		{
			System.Collections.Generic.List<int> deck = fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck;
			// All four deck entries are sent together after the local deck has been updated.
			fcWebPacketHandler_System.WebPacket_ChangeEmoticonReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, deck[0], deck[1], deck[2], deck[3]);
		}

		fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Popup_Emoticon, null, null, false);
	}
}
