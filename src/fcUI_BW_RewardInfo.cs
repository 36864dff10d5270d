/*
 * Renders one reward row from a rate index and a chip bet. Awake caches the child sprites and
 * labels, so SetData must run after Awake. The index picks a panel sprite and label color, and the
 * table win rate gives both the multiplier label and the payout shown in gold or in chips.
 */
using UnityEngine;

[fcComponent]
public class fcUI_BW_RewardInfo : MonoBehaviour
{
    fcUIScene_BigWheelMain.BWRewardType _reward_type;

    UISprite _spr_betting_rate;     //배팅비율 아이콘배경 스프라이트
    UILabel _lbl_betting_rate;      //배팅비율 텍스트

    UISprite _spr_reward_icon;      //보상실제 아이콘배경 스프라이트
    UILabel _lbl_reward_value;      //보상실제 텍스트

    int _bet_rate_index;
    long _bet_chips;

    private void Awake()
    {
        _spr_betting_rate = transform.Find("Spr_Icon").GetComponent<UISprite>();
        _lbl_betting_rate = _spr_betting_rate.transform.Find("Lbl_Numb").GetComponent<UILabel>();

        _spr_reward_icon = transform.Find("Spr_Item").GetComponent<UISprite>();
        _lbl_reward_value = transform.Find("Lbl_ItemNumb").GetComponent<UILabel>();
    }

    public void SetData( fcUIScene_BigWheelMain.BWRewardType reward_type, int bet_rate_index, long bet_chips)
    {
        _reward_type = reward_type;
        _bet_rate_index = bet_rate_index;
        _bet_chips = bet_chips;
        
        string spr_name = string.Empty;

        Color color = Color.white;
        // Only indexes 1 to 6 are mapped. Any other index leaves the sprite name empty and the
        // color white, but the win-rate lookup below still runs.
        switch (_bet_rate_index)
        {
            case 1:

                spr_name = "UI_Pannel1";
                color = NGUIMath.HexToColor(0xF8F624FF);
                break;

            case 2:

                spr_name = "UI_Pannel2";
                color = NGUIMath.HexToColor(0x9498FFFF);

                break;

            case 3:

                spr_name = "UI_Pannel3";
                color = NGUIMath.HexToColor(0x58FF5AFF);

                break;

            case 4:

                spr_name = "UI_Pannel4";
                color = NGUIMath.HexToColor(0xE756FFFF);
                break;

            case 5:

                spr_name = "UI_Pannel5";
                color = NGUIMath.HexToColor(0xFF5711FF);
                break;

            case 6:

                spr_name = "UI_Pannel6";
                color = NGUIMath.HexToColor(0xFFD113FF);

                break;
        }

        int bigwheel_win_rate = fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(_bet_rate_index)._win_rate;

        _lbl_betting_rate.text = "x " + bigwheel_win_rate;

        _lbl_betting_rate.color = color;
        _spr_betting_rate.spriteName = spr_name;
        _spr_betting_rate.color = Color.white;


        if (_reward_type == fcUIScene_BigWheelMain.BWRewardType.GOLD)
        {
            _spr_reward_icon.spriteName = "UI_Gold";

            long reward_gold = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.ExchangeRateCasinoChipToGold);
            
            //100 채용 * 배팅비율 * 금화 환율 + 100 채용 * 금화 환율 = 실제 보상 금화(채용)
            long value = (bigwheel_win_rate * _bet_chips * reward_gold) + (_bet_chips * reward_gold);

            _lbl_reward_value.text = fcStringFormat.GetNumberOneDigitToString(value);
        }
        else
        {
            _spr_reward_icon.spriteName = "UI_Chip9";

            // 배팅비율 * 100 채용 + 100 채용 = 실제 보상 채칩
            long value = (bigwheel_win_rate * bet_chips) + (_bet_chips);

            _lbl_reward_value.text = fcStringFormat.NumberWithComma(value);
        }
    }
}
