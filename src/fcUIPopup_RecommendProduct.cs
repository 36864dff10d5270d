/*
 * Shows a time-limited recommended shop product. SetData stores an fcDataInfoShop. RenderUI loads
 * that product's background image from a file under persistentDataPath and fills the count, gold
 * and price labels. Update rewrites the remaining-time label every frame while fcShopInfo reports
 * a recommended product. Once none exists and the remaining time is at or below zero, Update
 * closes the popup a single time. Buying goes through fcShopInfo.BuyShopProduct, and SuccessBuy is
 * called afterwards to clear the recommendation key and close. SetData has to supply the product
 * before RenderUI runs, because RenderUI reads _shop_data directly.
 */
using System.IO;
using UnityEngine;


public class fcUIPopup_RecommendProduct : fcUIPopup
{
	#region Variables
	fcUITexture					_bg_texture;
	UILabel						_number_times_label;
	UILabel						_gold_label;
	UILabel						_remain_time_label;
	UILabel						_price_label;

	fcDataInfoShop				_shop_data;

	/// <summary>
	/// Set when the popup closes itself on timeout, so later frames of Update do not call
	/// Handler_Btn_Close again.
	/// </summary>
	bool						_close_for_over_limit_time	= false;
	/// <summary>
	/// Set by SuccessBuy, so the timeout branch in Update does not also close the popup after a
	/// purchase.
	/// </summary>
	bool						_buy_product = false;
	#endregion

	#region Override Function
	public override fcUIBase.UIType GetUIType()
	{
		return (fcUIBase.UIType.M_Popup_Recommend_Product);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_bg_texture					= GetFCTexture		("Texture_BG_Image");
		_number_times_label			= GetLabel			("Lbl_NumberTimes");
		_gold_label					= GetLabel			("Lbl_Gold");
		// The description is built once here, with {nickname} replaced by the player's name as it
		// is at init time.
		SetLabelText				("Lbl_Desc",			fcSingleton<fcGameText>.Instance.GetText("GT_Special_Product_Desc").Replace("{nickname}", fcSingleton<fcPlayerInfo>.Instance.p_name), false);
		_remain_time_label			= GetLabel			("Label_RemainTime");
		_price_label				= GetLabel			("Lbl_Value");

		SetButtonEvent				("Btn_Buy",				Handler_Btn_Buy);
		SetButtonEvent				("Spr_Close",			Handler_Btn_Close);
	}

	public override void SetData(System.Enum state = null, object data = null)
	{
		base.SetData(state, data);

		// Any other data type leaves _shop_data unchanged, so showing the popup again without data
		// keeps the previous product.
		if(data is fcDataInfoShop)
		{
			_shop_data = data as fcDataInfoShop;
		}
	}

	public override void RenderUI()
	{
		base.RenderUI();

		// The image is read from disk only when there is no texture or the current texture's name
		// differs from p_image. The name is set to p_image after loading, so later renders of the
		// same product skip the file read.
		if(_bg_texture.mainTexture == null || !_bg_texture.mainTexture.name.Equals(_shop_data.p_image))
		{
			if (File.Exists(Application.persistentDataPath + "/" + _shop_data.p_image))
			{
				// 2x2 is only a starting size; LoadImage replaces the size and pixels with the
				// decoded file. If decoding fails, the previous texture stays in place.
				Texture2D new_tex		= new Texture2D(2, 2, TextureFormat.ARGB32, false);
				if (new_tex.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + _shop_data.p_image)))
				{
					new_tex.name		= _shop_data.p_image;
					_bg_texture.mainTexture = new_tex;
				}
			}
		}
		// For example, p_number_times of 3 shows "x3".
		_number_times_label.text = "x" + _shop_data.p_number_times;
		_gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(_shop_data.p_sell_count));

		_price_label.text		= fcShopInfo.Instance.GetProductPrice(_shop_data);
	}

	protected override void Update()
	{
		base.Update();

		if (fcShopInfo.Instance.IsExistRecommendProduct())
		{
			// The formatted remaining time goes on its own line in place of {time}.
			_remain_time_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time").Replace("{time}", "\n" + fcSingleton<fcTimer>.Instance.GetTimeShortString(fcShopInfo.Instance.GetRecommendProductRemainTime().TotalSeconds));
		}
		else
		{
			if (!_buy_product && !_close_for_over_limit_time)
			{
				// The self-close needs all of these: no current recommendation, no purchase made,
				// no earlier timeout close, and remaining seconds at or below 0.
				if (fcShopInfo.Instance.GetRecommendProductRemainTime().TotalSeconds <= 0)
				{
					_close_for_over_limit_time = true;
					Handler_Btn_Close();
				}
			}
		}
	}
	#endregion

	#region Handler
	void Handler_Btn_Buy()
	{
		// This only starts the purchase; the popup stays open until SuccessBuy is called.
		fcShopInfo.Instance.BuyShopProduct(_shop_data);
	}
	#endregion

	#region Send Function
	/// <summary>
	/// _buy_product is set before the key is cleared and the popup closed, which keeps Update's
	/// timeout branch from closing the popup a second time.
	/// </summary>
	public void SuccessBuy()
	{
		_buy_product = true;
		fcShopInfo.Instance.p_recommend_shop_key = 0;
		Handler_Btn_Close();
	}
	#endregion
}
