using UnityEngine;

/// <summary>
/// (PC_Only) 구글 결제 시 정보 확보 위해상용
/// 결제 중간에 강제 종료되어 확보하지 못한 결제 정보 획득을 위한
/// 결제 토큰 정보. UserConfig 참조 - 최초 접속 시 저장하다.
/// </summary>
public class fcBillingInfo
{
    private ulong _player_no;

    private string _billing_token = string.Empty;                       // Billing Token
    private string _transaction_id = string.Empty;                      // Transaction ID
    private string _payload = string.Empty;                             // Payload

    public fcBillingInfo() { }

    public ulong p_player_no
    {
        get { return _player_no; }
        set { _player_no = value; }
    }

    public string p_billing_token
    {
        get { return _billing_token; }
        set { _billing_token = value; }
    }

    public string p_transaction_id
    {
        get { return _transaction_id; }
        set { _transaction_id = value; }
    }

    public string p_payload
    {
        get { return _payload; }
        set { _payload = value; }
    }



    /// <summary>
    /// 처리 되지 않은 구매 확인 체크 
    /// </summary>
    /// <returns></returns>
    public bool CheckExistBillingInfo()
    {
        // 기존 획득했으나 서버 확인 되지 않은 결제 정보가 있을 경우
        if (_billing_token.Equals(string.Empty) == false && _player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
        {
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Exist_Unprocessed_Billing_Info"),
            delegate(fcMsgBox.MBResult result)
            {
                // The callback reads the fields when it runs, not when the prompt opens. On NO
                // nothing is cleared, so the prompt appears again on the next check.
                if (result == fcMsgBox.MBResult.YES)
                {
                    fcWebPacketHandler_System.WebPacket_ShopPurchaseCheckReq(_player_no, _billing_token, _transaction_id, _payload);
                }
            });

            // Returns true once the prompt is shown, whatever the later answer.
            return true;
        }

        return false;
    }


    /// <summary>
    /// 결제 완료 전 강제 종료 시 상품 지급 준비 과정을
    /// 재확인 할 수 있도록 정보 전달 받아 저장.
    /// 획득한 구글에서 받은 토큰 저장 (Billing Token + Develop Payload)
    /// </summary>
    public void SaveBillingInfo(ulong player_no, string billing_token, string transaction_id, string payload)
    {
        _player_no = player_no;
        _billing_token = billing_token;
        _transaction_id = transaction_id;
        _payload = payload;

        // The product key comes from shop info at this moment, so it must already hold the
        // purchase being saved.
        fcSingleton<fcUserConfig>.Instance.SaveBillingInfo(_player_no, fcShopInfo.Instance.p_purchase_product_key, _billing_token, _transaction_id, _payload);
    }


    /// <summary>
    /// 구글 billing token 정보를 저장 후 이동 시켜야할 경우
    /// (초기화 과정 중간에 게임 오버 정보가 저장되어 있을 경우) 기존 저장된  billing token 정보를 초기화
    /// </summary>
    public void DeleteBillingInfo()
    {
        _player_no = ulong.MinValue;
        // The product key is cleared here as well as the token fields, so the persisted copy and
        // shop state both drop the purchase.
        fcShopInfo.Instance.p_purchase_product_key = 0;

        _billing_token = string.Empty;
        _transaction_id = string.Empty;
        _payload = string.Empty;

        fcSingleton<fcUserConfig>.Instance.DeleteBillingInfo();
    }
}
