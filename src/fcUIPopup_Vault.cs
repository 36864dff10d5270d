/*
 * Shows the vault (safe) popup: the price of the Safe shop product, and the amount held in the
 * safe item, which is looked up in the inventory by the SafeItemKey data value. A Max marker
 * appears when that item is at its maximum count. Pressing Buy records the item's count and then
 * calls BuyShopProduct. SuccessBuy, called after a successful purchase, closes the popup and plays
 * a gold effect from the lobby vault button to the static gold icon, sized by that recorded count.
 * Return asks for confirmation only when the item is full.
 */
using System;
using UnityEngine;


public class fcUIPopup_Vault : fcUIPopup
{
	#region Variables
	UIWidget			_my_gold_title_widget;
	UIWidget			_my_gold_line_sprite_widget;
	UILabel				_price_label;
	UILabel				_gold_label;

	GameObject			_max_obj;

	/// <summary>
	/// The safe item's count, read when Buy is pressed and used by SuccessBuy as the effect amount.
	/// It is reset to 0 on every Show.
	/// </summary>
	long				_count_on_time_of_purchase;
	#endregion

	#region Override Function
	public override fcUIBase.UIType GetUIType()
	{
		return (fcUIBase.UIType.M_Popup_Vault);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		_my_gold_title_widget			= SetLabelText("Lbl_MyGold", "GT_Safe_Gold").GetComponent<UIWidget>();
		_my_gold_line_sprite_widget		= GetGameObject("Spr_Line").GetComponent<UIWidget>();
		SetLabelText					("Lbl_Desc", "GT_Safe_Desc");
		_price_label					= GetLabel("Lbl_Price");
		_gold_label						= GetLabel("Lbl_MyGoldNumb");

		_max_obj						= GetGameObject("Max");

		SetButtonEvent("Return", Handler_Btn_Return);
		SetButtonEvent("Btn_Buy", Handler_Btn_Buy);
	}

	public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
	{
		base.Show(state, set_data, is_power_show);

		_count_on_time_of_purchase = 0;
	}

	public override void RenderUI()
	{
		base.RenderUI();

		// The underline is sized from the title's width plus 10, so it follows the localized text;
		// a 120-wide title gives a 130-wide line.
		_my_gold_line_sprite_widget.width		= (int)_my_gold_title_widget.width + 10;
		_price_label.text						= fcShopInfo.Instance.GetProductPrice(fcShopInfo.Instance.GetShopData(fcE_SHOP_SELL_TYPE.Safe));

		fcItem item								= fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));
		// With no safe item, the label shows "0" with the gold unit and the Max marker is hidden.
		if (item == null)
		{
			_gold_label.text					= fcStringFormat.GetGoldUnitForLanguage("0");
			_max_obj.SetActive(false);
		}
		else
		{
			_gold_label.text					= fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.NumberWithComma(item.p_count));
			_max_obj.SetActive(item.IsMaxCount());
		}
	}
	#endregion

	#region Handler
	void Handler_Btn_Return()
	{
		fcItem item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));
		if (item != null)
		{
			// At max count the player must answer YES before the popup closes; any other answer
			// leaves it open.
			if (item.IsMaxCount())
			{
				fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Safe_Close_Ask_For_Max_Count")
					, (result) =>
					{
						if (result == fcMsgBox.MBResult.YES)
							Handler_Btn_Close();
					}
					, close_type : fcMsgBox.fcE_Close_Type.Auto
				);
			}
			else
				Handler_Btn_Close();
		}
		else
			Handler_Btn_Close();
	}

	void Handler_Btn_Buy()
	{
		// The count is captured before the purchase request because the effect in SuccessBuy needs
		// the amount held at the time of purchase.
		_count_on_time_of_purchase = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey)).p_count;
		fcShopInfo.Instance.BuyShopProduct(fcShopInfo.Instance.GetShopData(fcE_SHOP_SELL_TYPE.Safe));
	}
	#endregion

	#region Call Function
	public void SuccessBuy()
	{
		Handler_Btn_Close();

		fcUI_Effect_Gold.Gold_Data gold_data	= new fcUI_Effect_Gold.Gold_Data();
		// Both positions come from GameObject.Find with full hierarchy paths, so those objects
		// must exist and be active when this runs.
		gold_data._from_pos						= GameObject.Find("UIM_Lobby/Anchor_BR/Vault").transform.position;
		gold_data._gold							= _count_on_time_of_purchase;
		// One coin object is made per 5000 gold, using integer division: 12000 gives 2, and
		// anything under 5000 gives 0.
		gold_data._gold_obj_count				= (int)(_count_on_time_of_purchase / 5000);
		gold_data._to_pos						= GameObject.Find("UIM_Static/Anchor_TR/Gold/Icon").transform.position;

		fcUI_Effect_Gold.p_instance.Show(null, gold_data);
	}
	#endregion
}
