/*
 * Confirmation popup for either changing the nickname or resetting the play record, chosen by the
 * edit type passed to Show. RenderUI sets the question, shows the name input only for nicknames,
 * and shows the price as one ticket or a carat cost. On OK, IsGoodEnough checks the ticket or
 * carat balance and may offer the shop. The nickname path also rejects the current name and runs a
 * word check before its web request, while the record path sends its reset request directly.
 */
using UnityEngine;

public class fcUIPopup_NicknameChange : fcUIPopup
{
    public enum fcE_Edit_Type
    {
        Nickname,
        Record
    } //fcE_Edit_Type

    /// <summary>
    /// Starts as Nickname and keeps its value when Show receives a state of another type.
    /// </summary>
    fcE_Edit_Type _edit_type;

    UILabel _title_label;

    UIGrid _grid;
    fcUIInput _input;
    fcUITexture _price_texture; 
    UILabel _price_label;

    public override fcUIBase.UIType GetUIType()
        { return fcUIBase.UIType.M_Popup_NicknameChange; } //GetUIType()

    // Init
    public override void InitComponents()
    {
        base.InitComponents();

        _title_label = GetLabel("Lbl_Title");

        _grid = GetGameObject("Grid").GetComponent<UIGrid>();
        _input = GetInput("Input_Nickname");
        _input.defaultText = fcSingleton<fcGameText>.Instance.GetText("GT_Input_Nickname");
        _price_texture = GetFCTexture("Tex_Icon");
        _price_label = GetLabel("Lbl_Value");

        SetButtonEvent("Btn_Ok", Handler_Btn_Yes);
        SetLabelText("Lbl_BtnNoDesc", "GT_No");
        SetButtonEvent("Btn_Close", Handler_Btn_Close);

    } //InitComponents()

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        if(state is fcE_Edit_Type) _edit_type = (fcE_Edit_Type)state;
        // The input is cleared on every Show so an earlier entry does not carry over.
        _input.value = string.Empty;

    } //Show()

    public override void RenderUI()
    {
        _title_label.text = (_edit_type == fcE_Edit_Type.Nickname) ?
            fcSingleton<fcGameText>.Instance.GetText("GT_Change_Nickname_Ask") : fcSingleton<fcGameText>.Instance.GetText("GT_Reset_Record_Ask");
        _input.gameObject.SetActive(_edit_type == fcE_Edit_Type.Nickname);
        // Repositioning is needed because hiding or showing the input changes the grid's layout.
        _grid.Reposition();

        if(_edit_type == fcE_Edit_Type.Nickname)
        {
            RenderPriceInfo(fcE_ITEM_KEY.NicknameTicket, fcE_OTHER_DATA_ONE_TYPE.NickNameChangeCost, "ChangeNickname");
        }
        else
        {
            RenderPriceInfo(fcE_ITEM_KEY.RecordTicket, fcE_OTHER_DATA_ONE_TYPE.ScoreResetCost, "ResetHistory");
        } //if: else
    } //RenderUI()

    /// <summary>
    /// Holding the ticket item makes the price one ticket with its own icon. Otherwise the carat
    /// icon and the configured cost are shown; a cost of 100 shows "100".
    /// </summary>
    void RenderPriceInfo(fcE_ITEM_KEY item_key, fcE_OTHER_DATA_ONE_TYPE other_data_one_type, string price_texture_name)
    {
        if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Normal, (int)item_key))
        {
            _price_texture.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.ItemIcon, price_texture_name);
            _price_label.text = "1";
        }
        else
        {
            _price_texture.mainTexture = fcResourceManager.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.ItemIcon, "Carat");
            _price_label.text = fcSingleton<fcDataManager>.Instance.GetDataInt1(other_data_one_type).ToString();
        } //if: else
    } //RenderPriceInfo()

    /// <summary>
    /// Returns true when the ticket is held or the carats reach the configured cost. For example, a
    /// cost of 100 with 80 carats returns false after showing a yes/no box whose YES opens the shop
    /// at the given identifier.
    /// </summary>
    bool IsGoodEnough(fcE_ITEM_KEY item_key, fcE_OTHER_DATA_ONE_TYPE other_data_one_type, string shop_identifier)
    {
        if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Normal, (int)item_key)) return true;

        if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_carat < fcSingleton<fcDataManager>.Instance.GetDataInt1(other_data_one_type))
        {
            // This item data entry's name fills {money} in the message.
            fcDataInfoItem data_info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(2, fcE_DATAINFO_TYPE.Item);

            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Not_Enough_Gold_Go_To_Shop")
                .Replace("{money}", data_info.p_name), result =>
            {
                // 상점 화면으로 연결
                if(result == fcMsgBox.MBResult.YES)
                {
                    fcUIManager.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcDataManager.Instance.p_other_data.GetShopIdentifierInfo(shop_identifier));
                } 
            });

            return false;
        } //if

        return true;
    } //IsGoodEnough()

    void Handler_Btn_Yes()
    {
        string nickname = _input.value;

        if(_edit_type == fcE_Edit_Type.Nickname)
        {
            if(IsGoodEnough(fcE_ITEM_KEY.NicknameTicket, fcE_OTHER_DATA_ONE_TYPE.NickNameChangeCost, "M_Profile_Nickname") == false)
            {
                // Hide runs right after the message box is shown, whatever the player later
                // answers.
                Hide();
                return;
            } //if

            // The nickname cannot be changed to the present one
            if(nickname.Equals(fcSingleton<fcPlayerInfo>.Instance.p_name))
            {
                // Entering the current name queues a duplicate-nickname NAK that is shown as a
                // message box, and no request is sent.
                fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(
                    fcE_NAK_TYPE.PLAYER_NICKNAME_DUPLICATE, fcE_PROCESS_NAK_TYPE.ShowMessageBox));
            }
            else if(fcSingleton<fcGameText>.Instance.IsCanUseName(nickname, "nickname")) // Check if there is any unavailable words
            {
                // The second argument tells the request whether the inventory holds Normal item
                // 201.
                fcWebPacketHandler_System.WebPacket_GamePlayerNicknameChangeReq(nickname,
                    fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Normal, 201));
            } //if: else
        }
        else
        {
            if(IsGoodEnough(fcE_ITEM_KEY.RecordTicket, fcE_OTHER_DATA_ONE_TYPE.ScoreResetCost, "M_Profile_Record") == false)
            {
                Hide();
                return;
            } //if

            // The reset request carries a flag for whether the inventory holds Normal item 301;
            // the input value is not used on this path.
            fcWebPacketHandler_System.WebPacket_GameRecordResetReq(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Normal, (int)301));
        } //if: else
    } //Handler_Btn_Yes()
} //class fcUIPopup_NicknameChange
