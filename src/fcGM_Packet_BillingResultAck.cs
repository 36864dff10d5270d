/*
 * Handles the server's payment result. SetData casts the result and refresh flag from the packet.
 * On success, Update hides the waiting indicator, refreshes the shop or notifies the vault or
 * recommended-product popup, and plays a sound. It then shows a message whose buttons request the
 * mailbox or the purchase list. Mail and billing failures show an error message instead. Whatever
 * the result, the pending billing info is deleted afterwards.
 */
using UnityEngine;

/// <summary>
/// 결제 결과
/// </summary>
public class fcGM_Packet_BillingResultAck : fcGameMessage 
{
	fcE_Billing_Result _result = fcE_Billing_Result.None;
	fcE_Billing_Refresh _refresh_item = fcE_Billing_Refresh.None;

	public fcGM_Packet_BillingResultAck() { }

	public override void SetData(byte[] pData)
	{
		fcPacket_BillingResultAck rPacket = new fcPacket_BillingResultAck();
		rPacket.ByteToPacket( pData );
		
		// Both values are plain casts; a code outside the enum reaches the default branch in
		// Update.
		_result = (fcE_Billing_Result)(rPacket.result);
		_refresh_item = (fcE_Billing_Refresh)(rPacket.refresh_item);
	}

	public override void Update()
	{
		switch( _result )
		{
		case fcE_Billing_Result.BS_SUCCESS:

			// 아이템 정보 리프레시
			if( _refresh_item == fcE_Billing_Refresh.Refresh )
			{// 이 시점에서 인벤의 재화 정보가 갱신되어 있으므로 필요 없다. 그래도 일단 보낸다.
				fcWebPacketHandler_System.WebPacket_PlayerItemRefreshReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
			}

			// 결제 웨이팅 중지
			fcUI_Loading_Indicator.GetInst().Hide();
			
			// 결제한 상품에 대한 정보를 얻는다.
			fcDataInfoShop product_data = fcShopInfo.Instance.GetShopData( fcShopInfo.Instance.p_purchase_product_key );

			// 상점 씬 리프레시
			if( fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Shop )
			{
				fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default );
			}
			else if( product_data != null )
			{
				// Outside the shop scene, safe products notify the vault popup, and products with
				// a positive rank notify the recommend popup; others get no popup call.
				if (product_data.p_sell_type == fcE_SHOP_SELL_TYPE.Safe) 
				{
					fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_Vault>(fcUIBase.UIType.M_Popup_Vault).SuccessBuy();
				}
				else if(product_data.p_rank > 0)
				{
					fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_RecommendProduct>(fcUIBase.UIType.M_Popup_Recommend_Product).SuccessBuy();
				}
			}

			// 구매 성공 사운드
			fcSingleton<fcSoundManager>.Instance.PlaySFX( fcE_SOUND_TYPE.UI_Item_BuySuccess );

			// 처리 결과 안내 메시지
			if( product_data != null )
			{
				if( product_data.p_receive_type == fcE_SHOP_RECEIVE_TYPE.Mail )
				{// 단순 우편 지급
					// For mail delivery, YES opens the mailbox and requests its list, while NO
					// requests the purchase list again.
					fcMsgBox.Show( fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Success_For_IAP"),
								   (fcMsgBox.MBResult result)=>
					               { 
										if( result == fcMsgBox.MBResult.YES )
										{// 우편확인
											// 우편함 화면 팝업하여 보여줌
											fcSingleton<fcUIManager>.Instance.Show( fcUIBase.UIType.M_Scene_Mail );
											// 우편함 리스트 요청
											fcWebPacketHandler_System.WebPacket_MailBoxListReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no, 0 );
										}
										else
										{// 닫기
											// 구매리스트요청
											fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
										}
					               },
					               0, fcMsgBox.fcE_Close_Type.Auto );
				}
				else
				{// 바로 아이템으로 지급
					// Items granted directly only offer OK, which requests the purchase list
					// again.
					fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Success_For_Item"),
					               (fcMsgBox.MBResult result)=> 
									{
										// 구매리스트요청
										fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
									},
					               0, fcMsgBox.fcE_Close_Type.Auto );
				}
			}

			break;
		case fcE_Billing_Result.BS_FAIL_BILLING:
		
			fcUI_Loading_Indicator.GetInst().Show( 0, false );

			fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Fail_For_IAP"), null, 
								0, fcMsgBox.fcE_Close_Type.Auto );
			break;
		case fcE_Billing_Result.BS_FAIL_MAIL:
			// 결제 웨이팅 중지
			fcUI_Loading_Indicator.GetInst().Hide();

			// 메일 발생했음을 알림
			fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Payment_Fail_For_IAP"),
			               (fcMsgBox.MBResult result)=> 
							{
								// 구매리스트를 다시 요청한다.
								fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
							},
			               0, fcMsgBox.fcE_Close_Type.Auto );
			break;
		// Unknown result codes show nothing, but the billing info is still deleted after the
		// switch.
		default:
			break;
		}

		// 서버에서 결제 끝났다고 보냈으니 현재 대기중이던 결제 정보 삭제
		fcShopInfo.Instance.p_billing_info.DeleteBillingInfo();
	}
}
