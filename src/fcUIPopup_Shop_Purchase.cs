/*
 * Shows a purchase confirmation popup for one shop entry and lets the player choose how many units
 * to buy. SetData stores the entry and resets the quantity to 1. RenderUI fills in the name,
 * description, product icon, currency icon and price, and shows the count controls only for
 * bulk-buyable items that are not Unique. The minus, plus and input handlers all go through
 * SetBuyCount, which clamps the quantity and redraws the labels that depend on it. The Yes button
 * closes the popup, then starts a platform purchase, reports a shortfall or sends a buy request
 * for the chosen count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class fcUIPopup_Shop_Purchase : fcUIPopup
{
	UILabel			_name_label;
	fcUITexture		_product_texture;
	fcUITexture		_price_texture;
	UILabel			_price_label;
	UILabel			_desc_label;

	GameObject      _count_obj;
	UIInput			_buy_count_input;
	/// <summary>
	/// Units being bought. SetBuyCount keeps this at 1 or more, and the name, description, price,
	/// bonus gold and repurchase time all scale by it.
	/// </summary>
	int				_buy_count 			= 1;

	fcDataInfoShop	_shop_data;



	// -----------------------------------------------
	#region Define UI Function
	// -----------------------------------------------
	public override fcUIBase.UIType	GetUIType()	{ return fcUIBase.UIType.M_Popup_Shop_Purchase; }

	// -----------------------------------------------
	public override void	InitComponents ()
	{
		base.InitComponents();
		// Label
		_name_label		= GetLabel( "Lbl_Product_Name" );
		// Texture
		_product_texture			= GetFCTexture( "Tex_Item" );
		_price_texture				= GetFCTexture( "Tex_Icon" );
		// Value
		_price_label	= GetLabel( "Lbl_Value" );
		// Desc
		_desc_label		= GetLabel( "Lbl_Desc" );
		// Input
		_count_obj		= GetGameObject( "Count" );
		// Committing the input field re-parses its text and passes the value through the same
		// clamp the minus and plus buttons use.
		_buy_count_input	= SetInputEvent( "Input_Buy_Count", Handler_Btn_Product_Count_Input );
		// Button

		SetButtonEvent( "Btn_Minus"	,		Handler_Btn_Product_Count_Minus	).UseHoverCallOnClick();
		SetButtonEvent( "Btn_Plus"	,		Handler_Btn_Product_Count_Plus	).UseHoverCallOnClick();
		SetButtonEvent( "Btn_Close"	,		Handler_Btn_Close );
		SetButtonEvent( "Btn_Yes"	,		Handler_Btn_Yes	);
	}

	public override void 	SetData( Enum state = null, object data = null )
	{
        // #0.
        base.SetData ( state, data );
		// #2
		if ( data is fcDataInfoShop )
		{
			_shop_data			= data as fcDataInfoShop;
			// Each new entry restarts at quantity 1, so a count chosen for a previous entry never
			// carries over.
			SetBuyCount ( 1 );
		}
	}

	public override void 	RenderUI()
	{
		base.RenderUI();
		// #0.
		if ( _shop_data == null ) return;
		// #1.
		ShowNameLabel();
		ShowDescLabel();

		// #2.
		ShowProductIcon();
		ShowPriceIcon();
		ShowPriceLabel();


		// The count controls appear only when the entry sells an item, that item's count type is
		// not Unique, and the entry allows bulk purchase. Otherwise they stay hidden and the
		// quantity remains at the 1 that SetData set.
		if (_shop_data.p_sell_type == fcE_SHOP_SELL_TYPE.Item
			&& _shop_data.GetSellItemInfo().p_count_type != fcE_ITEM_COUNT_TYPE.Unique
			&& _shop_data.p_is_bulk_purchase)
		{
			_count_obj.SetActive(true);
		} else
		{
			_count_obj.SetActive(false);
		}
	}
	#endregion



	// -----------------------------------------------
	#region Main
	// -----------------------------------------------
	void 	ShowNameLabel()
	{
		_name_label.text = fcShopInfo.Instance.GetItemName( _shop_data, _buy_count );
	}

	void	ShowProductIcon()
	{
		// Any children under the product texture are destroyed, and its texture and scale are
		// reset, so nothing from a previous entry remains.
		if ( _product_texture.transform.childCount > 0)		NGUITools.DestroyChildren( _product_texture.transform );

		_product_texture.mainTexture	= null;
		_product_texture.transform.localScale = Vector3.one;
		// An image set on the shop entry itself takes priority. Only when it is empty does the
		// sold item's type pick the folder: PlayerIcon is drawn at 0.9 scale, and CardImage comes
		// from the card-back folder at 0.55 by 0.8.
		if ( _shop_data.p_image.Equals( string.Empty ) == false )
		{
			_product_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.p_image ); 
		}

		else if ( _shop_data.GetSellItemInfo() != null )
		{
			if ( _shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.PlayerIcon )
			{
				_product_texture.transform.localScale = new Vector3( 0.9f, 0.9f, 1.0f );
				_product_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.PlayerIcon, _shop_data.GetSellItemInfo().p_image ); 
			} else if ( _shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.CardImage ) {
				_product_texture.transform.localScale = new Vector3( 0.55f, 0.8f, 1.0f );
				_product_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.CardBack, _shop_data.GetSellItemInfo().p_image ); 
			} else if (_shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.Emoticon)
			{
				_product_texture.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.Emoticon, _shop_data.GetSellItemInfo().p_image); 
			} else
			{
				_product_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.GetSellItemInfo().p_image ); 
			}
		}

	}

	void 	ShowPriceIcon()
	{
		// The icon comes from the currency item's image. With no currency item, or an empty image,
		// the icon is cleared.
		if ( _shop_data.GetBuyItemInfo() != null && _shop_data.GetBuyItemInfo().p_image.Equals( string.Empty ) == false )
		{
			_price_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.GetBuyItemInfo().p_image ); 
		} else
		{
			_price_texture.mainTexture	= null;
		}
	}

	void 	ShowPriceLabel()
	{
		// Shows the total cost, which is the unit price times the quantity: for example,
		// p_buy_count 100 with _buy_count 3 shows 300.
		_price_label.text		= fcStringFormat.GetNumberOneDigitToString( _shop_data.p_buy_count * _buy_count );
	}

	void 	ShowDescLabel()
	{
		// The description is built up in fcGameText, starting from Reset and read back from
		// p_temp_text at the end of this method.
		fcGameText.Reset();

		// #1. Shop Desc Id
		List<fcRewardData> item_list		= _shop_data.GetSellRewardList( fcPlayerInfo.Instance.p_player.p_exp );
		if ( item_list != null )
		{
			for ( int i = 0; i < item_list.Count; ++i ) 
			{
				fcGameText.Append( item_list[i]._data_item.p_name, "x", fcStringFormat.NumberWithComma(item_list[i]._count  * _buy_count), "\n" );
			}

			fcGameText.Append( "\n" );
		}

		// #2. Shop Desc Text
		fcGameText.Append ( fcShopInfo.Instance.GetItemDesc( _shop_data, _buy_count ) );


		// #3. +a Gold
		if ( _shop_data.p_bonus_gold > 0 ) 
		{
			fcGameText.Append( "\n", "+", fcStringFormat.GetGoldUnitForLanguage(  fcStringFormat.NumberWithComma( _shop_data.p_bonus_gold * _buy_count ) ) );
		}

		// #4. Buy time
		if (fcShopInfo.Instance.IsOnlyOncePurchase(_shop_data) == false &&  _shop_data.p_next_buy_time > 0 )
		{
			fcGameText.Append ( "\n"	);
			fcGameText.Replace2 ( "GT_Shop_Repurchase_Time"	, "{time}", fcTimer.Instance.GetTimeString2(_shop_data.p_next_buy_time * _buy_count) );
		}
		_desc_label.text		= 	fcGameText.p_temp_text;

	}


	#endregion






	#region Input Event
	// -----------------------------------------------
	void 	SetBuyCount( int count )
	{
		// #0.
		if ( count < 1 ) count = 1;
		// The count is capped by how many units the player's stock of the paying item covers. With
		// p_buy_count 100 and 250 held, a request for 5 becomes 250/100 = 2. With only 50 held it
		// becomes 0, which the next line raises back to 1.
		long item_count			= fcPlayerInfo.Instance.p_player.p_inventory.GetItemCount(_shop_data.p_buy_key);
		if (item_count < _shop_data.p_buy_count * count) count = (int)(item_count/_shop_data.p_buy_count);
		if ( count < 1 ) count = 1;
		_buy_count				= count;
		// Writing the value back to the input field makes it show the clamped count, not the typed
		// or stepped one.
		_buy_count_input.value	= _buy_count.ToString();
		if ( _shop_data != null )
		{
			ShowNameLabel();
			ShowDescLabel();
			ShowPriceLabel();
		}
	}

	void 	Handler_Btn_Product_Count_Input()
	{
		int count;
		// Text that does not parse as an int falls back to the current count, so the field just
		// reverts.
		if ( int.TryParse( _buy_count_input.value, out count ) == false ) count = _buy_count;
		SetBuyCount ( count );
	}

	void 	Handler_Btn_Product_Count_Minus()
	{
        SetBuyCount ( _buy_count - 1 );
	}

	void 	Handler_Btn_Product_Count_Plus()
	{
        SetBuyCount ( _buy_count + 1 );
	}
	#endregion


	#region Handler
	// -----------------------------------------------
	void 	Handler_Btn_Yes()
	{
		// #0.
		Handler_Btn_Close();

		// #0. 구매 처리
        if (_shop_data.p_buy_type == fcE_SHOP_BUY_TYPE.Purchase)
        {
            fcShopInfo.Instance.BuyPurchaseProduct(_shop_data);
        }
        else if (fcPlayerInfo.Instance.p_player.p_inventory.GetItemCount(_shop_data.p_buy_key) < _shop_data.p_buy_count *_buy_count)
        {
            // In the main scene the shortfall message offers a jump to the shop. In any other
            // scene it is only an OK notice.
            if (fcSceneManager.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
            {
                fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcGameText.Instance.GetText("GT_Shop_Not_Enough_Gold_Go_To_Shop", true).Replace("{money}", _shop_data.GetBuyItemInfo().p_name),
                    delegate (fcMsgBox.MBResult result)
                    {
                        if (result == fcMsgBox.MBResult.YES)
                        {
                            // Buy key 1 opens the shop on Gold_A_Chip and key 2 opens it on Carat.
                            // Any other key does nothing even when the player answers YES.
                            if (_shop_data.p_buy_key == 1)
                            {
                                fcUIManager.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Gold_A_Chip, null, false);
                            }
                            else if (_shop_data.p_buy_key == 2)
                            {
                                fcUIManager.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Carat, null, false);
                            }
                        }
                    }
                );
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.Instance.GetText("GT_Shop_Not_Enough_Gold", true).Replace("{money}", _shop_data.GetBuyItemInfo().p_name));
            }
        }
        else
        {
            // This request is sent only when the player's holding covers the total. It carries the
            // player number, the entry key and the chosen quantity.
            fcWebPacketHandler_System.WebPacket_BuyShopProductReq(fcPlayerInfo.Instance.p_player_no, _shop_data.p_key, _buy_count);
        }
    }
	#endregion







}
