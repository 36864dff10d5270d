/*
 * Shows a yes/no confirmation popup for buying exactly one unit of a shop entry, without any
 * quantity controls. SetData only stores the entry, and RenderUI fills in the name and price for a
 * single unit plus the product and currency icons. For emoticon items, the product icon is not a
 * texture: an emoticon prefab is instantiated and attached under the product texture. The Yes
 * button closes the popup, then starts a platform purchase, reports a shortfall or sends a buy
 * request for one unit.
 */
using UnityEngine;
using System;


public class fcUIPopup_Shop_Purchase2 : fcUIPopup
{
	UILabel			_name_label;
	fcUITexture		_product_texture;
	fcUITexture		_price_texture;
	UILabel			_price_label;

	fcDataInfoShop	_shop_data;



	// -----------------------------------------------
	#region Define UI Function
	// -----------------------------------------------
	public override fcUIBase.UIType	GetUIType()	{ return fcUIBase.UIType.M_Popup_Shop_Purchase2; }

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

		// The question and No-button texts are set once at init from text keys and never change
		// with the entry.
		SetLabelText("Lbl_Desc", "GT_Shop_Purchase_Ask");
		SetLabelText("Lbl_BtnNoDesc", "GT_No");


		SetButtonEvent("Btn_No",		Handler_Btn_Close);
		SetButtonEvent("Btn_Yes"	,	Handler_Btn_Yes	);
	}

	public override void 	SetData( Enum state = null, object data = null )
	{
        // #0.
        base.SetData ( state, data );
		// #2
		if ( data is fcDataInfoShop )
		{
			// Data that is not an fcDataInfoShop leaves the previously stored entry in place.
			_shop_data			= data as fcDataInfoShop;
		}
	}

	public override void 	RenderUI()
	{
		base.RenderUI();
		// #0.
		if ( _shop_data == null ) return;

		// The name and price are always for one unit, so the price label shows p_buy_count
		// unmultiplied.
		_name_label.text		= fcShopInfo.Instance.GetItemName( _shop_data , 1);
        ShowProductIcon();
		ShowPriceIcon();
		_price_label.text		= fcStringFormat.GetNumberOneDigitToString( _shop_data.p_buy_count );
	}
	#endregion



	// -----------------------------------------------
	#region Main
	// -----------------------------------------------
	void	ShowProductIcon()
	{
		// Clearing children matters here, because the emoticon branch below adds a new child
		// object on each render.
		if ( _product_texture.transform.childCount > 0)		NGUITools.DestroyChildren( _product_texture.transform );

		_product_texture.mainTexture	= null;
		_product_texture.transform.localScale = Vector3.one;
		// An image on the shop entry takes priority. Otherwise the sold item's type decides how
		// the icon is shown, with the same scale rules as the quantity popup.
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
                fcDataInfoItem data = _shop_data.GetSellItemInfo();
                if ( data.p_item_type == fcE_ITEM_TYPE.Emoticon )
                {
                    // Emoticons load a prefab named by p_emoticon_rsc_name, not an image. If it
                    // fails to load, the product texture stays empty.
                    GameObject origin_icon_obj	        = fcResourceManager.Instance.Load<GameObject>(fcResourceManager.ResourceFolderType.Emoticon, data.p_emoticon_rsc_name);
                    // #1.2	Set Emoticon Icon
                    if (origin_icon_obj != null)
                    {
                        GameObject emoticon_obj         = GameObject.Instantiate(origin_icon_obj) as GameObject;
                        fcUI_EmotionIcon emo_icon        = emoticon_obj.GetComponent<fcUI_EmotionIcon>();
                        // A prefab without an fcUI_EmotionIcon component ends setup here, leaving
                        // the product texture empty.
                        if ( emo_icon == null ) { return; }

                        emo_icon.InitComponents();
                        // The icon is parented first and then gets its local position, scale and
                        // rotation reset, so it sits centred on the product texture at its own
                        // size.
                        emo_icon.transform.SetParent(_product_texture.transform);
                        emo_icon.transform.localPosition    = Vector3.zero;
                        emo_icon.transform.localScale       = Vector3.one;
                        emo_icon.transform.localEulerAngles = Vector3.zero;
                        // SetSelfDestruction(false) is passed to the icon, which then receives the
                        // item data and a depth offset one above the product texture's depth.
                        emo_icon.SetSelfDestruction(false);
                        emo_icon.SetData( null, data );
                        emo_icon.AddDepth(_product_texture.depth + 1);
                    }
                }
            } else
			{
				_product_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.GetSellItemInfo().p_image ); 
			}
		}
	}

	void 	ShowPriceIcon()
	{
		// The icon comes from the currency item's image, and is cleared when there is no currency
		// item or its image is empty.
		if ( _shop_data.GetBuyItemInfo() != null && _shop_data.GetBuyItemInfo().p_image.Equals( string.Empty ) == false )
		{
			_price_texture.mainTexture	= fcResourceManager.Instance.Load<Texture>( fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.GetBuyItemInfo().p_image ); 
		} else
		{
			_price_texture.mainTexture	= null;
		}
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
			fcShopInfo.Instance.BuyPurchaseProduct( _shop_data );
		} else if ( fcPlayerInfo.Instance.p_player.p_inventory.GetItemCount(_shop_data.p_buy_key) < _shop_data.p_buy_count	) 
		{
			if( fcSceneManager.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene )
			{
				fcMsgBox.Show( fcMsgBox.MBType.YES_NO, fcGameText.Instance.GetText( "GT_Shop_Not_Enough_Gold_Go_To_Shop", true  ).Replace("{money}", _shop_data.GetBuyItemInfo().p_name), 
					delegate( fcMsgBox.MBResult result  )
					{
						if( result == fcMsgBox.MBResult.YES )
						{
							// Buy key 1 opens the shop on Gold_A_Chip and key 2 opens it on Carat.
							// Other keys do nothing on YES.
							if ( _shop_data.p_buy_key == 1 )
							{
								fcUIManager.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Gold_A_Chip, null, false );
							} else if ( _shop_data.p_buy_key == 2 )
							{
								fcUIManager.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Carat, null, false );
							}
						}
					}
				);
			} else
			{
				fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcGameText.Instance.GetText( "GT_Shop_Not_Enough_Gold", true ).Replace("{money}", _shop_data.GetBuyItemInfo().p_name));
			}
		} else
		{
			// The quantity is fixed at 1, matching the price shown in RenderUI.
			fcWebPacketHandler_System.WebPacket_BuyShopProductReq( fcPlayerInfo.Instance.p_player_no, _shop_data.p_key, 1);
		}
	}

	#endregion







}
