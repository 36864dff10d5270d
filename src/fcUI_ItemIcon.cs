/*
 * Fills a reusable reward icon: SetRewardInfo hides the object for a missing item, otherwise sets
 * the count label, scales the texture per item type, and shows either a loaded texture or an
 * emoticon prefab attached as a child. fcUI_ItemIcon2 adds a card animation whose widget is made
 * transparent on every Show until the animation runs.
 */
using qc;
using UnityEngine;

/// <summary>
/// fc UI_ Item.
/// </summary>
public class fcUI_ItemIcon : fcUIRecycle
{
	/// <summary>
	/// Lets SetRewardInfo run InitComponents on demand when the icon is filled before being
	/// initialized.
	/// </summary>
	private bool _is_init;
	private fcUITexture _ui_texture;
	private UILabel _lbl_count;

	public override void InitComponents()
	{
		base.InitComponents();
		_is_init = true;

		_ui_texture = GetFCTexture("Tex_Main");
		_lbl_count = GetLabel("Lbl_ItemCount");
	}

	public override fcUIBase.UIType GetUIType()
	{
		// 발생할 리 없음 유니크 캐쉬 키로만 사용됨 
		return fcUIBase.UIType.Not_Set;
	}

	public void SetMainTexture(Texture texture)
	{
		_ui_texture.mainTexture = texture;
	}

	public void SetRewardInfo(fcItem reward_item)
	{
		if (reward_item.IsExist())
		{
			gameObject.SetActive(true);

			if (!_is_init) InitComponents();

			// A count above 1 takes precedence: gold shows the bare formatted number, any other
			// item gets an "x" prefix, and only a single item can fall through to the key check
			// below.
			if (reward_item.p_count > 1)
			{
				_lbl_count.gameObject.SetActive(true);
				if (reward_item.p_data_item.p_key == fcSingleton<fcDataManager>.Instance.GetItemKeyInfo(fcE_ITEM_TYPE.Gold))
				{
					_lbl_count.text = fcStringFormat.GetNumberOneDigitToString(reward_item.p_count);
				}
				else
				{
					_lbl_count.text = "x" + fcStringFormat.GetNumberOneDigitToString(reward_item.p_count);
				}
			}
            else if( reward_item.p_data_item.p_key >= 10001 )
            {
                _lbl_count.gameObject.SetActive( true );
                _lbl_count.text = "FREE";
            }
            else
			{
				_lbl_count.gameObject.SetActive(false);
			}

			if (_ui_texture.transform.childCount > 0)
			{
				// Removes an emoticon left from an earlier call, since the same icon is reused.
				NGUITools.DestroyChildren(_ui_texture.transform);
			}

			if (reward_item.p_data_item.p_item_type == fcE_ITEM_TYPE.PlayerIcon)
			{
				_ui_texture.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			}
			else if (reward_item.p_data_item.p_item_type == fcE_ITEM_TYPE.CardImage)
			{
				// Card images get a non-uniform 0.55 by 0.83 scale, player icons 0.9, all others
				// 1.
				_ui_texture.transform.localScale = new Vector3(0.55f, 0.83f, 1f);
			}
			else
			{
				_ui_texture.transform.localScale = Vector3.one;
			}

			if (reward_item.p_data_item == null)
			{
				SetMainTexture(null);
			}
			else if (reward_item.p_data_item.p_item_type == fcE_ITEM_TYPE.Emoticon)
			{
				SetMainTexture(null);

				GameObject prefab_emotion_icon = fcSingleton<fcResourceManager>.Instance.Load<GameObject>(fcResourceManager.ResourceFolderType.Emoticon, reward_item.p_data_item.p_emoticon_rsc_name);

				if (prefab_emotion_icon != null)
				{
					// get emotion icon
					GameObject instance = Instantiate(prefab_emotion_icon) as GameObject;
					fcUI_EmotionIcon ui_emotion_icon = instance.GetComponent<fcUI_EmotionIcon>();

					if( ui_emotion_icon == null )
					{
						return;
					}

					ui_emotion_icon.InitComponents();
					ui_emotion_icon.transform.SetParent(_ui_texture.transform);
					ui_emotion_icon.transform.localPosition = Vector3.zero;
					ui_emotion_icon.transform.localScale = Vector3.one * 0.4f;
					ui_emotion_icon.transform.localEulerAngles = Vector3.zero;
					// Self-destruction is turned off so the attached emoticon is not destroyed
					// after its lifetime while the icon shows it.
					ui_emotion_icon.SetSelfDestruction(false);
					ui_emotion_icon.SetData(null, reward_item.p_data_item);
					ui_emotion_icon.AddDepth(_ui_texture.depth + 1);
				}
			}
			else
			{
				// The texture is looked up from the item data table by the reward's key.
				SetMainTexture(fcUI_Item.GetItemTexture(fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(reward_item.p_key, fcE_DATAINFO_TYPE.Item)));
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}


/// <summary>
/// FC UI_ item icon 2.
/// </summary>
public class fcUI_ItemIcon2 : fcUI_ItemIcon
{
	/// <summary>
	/// Animation 이 붙어있는 UI 카드 앞면뒷면 여부 때문에 ItemIcone 와 분리해서 작성
	/// </summary>
	private Animation _animation;
	private UIWidget _animation_ui_widget;

	public override void InitComponents()
	{
		base.InitComponents();

		_animation = GetComponent<Animation>();
		// The Animation child's widget is kept so Show can hide the card face until the animation
		// plays.
		_animation_ui_widget = GetGameObject("Animation").GetComponent<UIWidget>();
	}

	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);
		// Animation 이 붙어있는 상태로 Active 시키면 CardBack 노출 되어 이를 방지, UI 다시 Active 시키면 이전 Card 정보가 그대로 남아 있기 때문
		_animation_ui_widget.alpha = 0;
	}

	/// <summary>
	/// Animation Event 에 추가 하여 사용 
	/// </summary>
	public void PlayAnimation()
	{
		_animation.Play();
	}
}
