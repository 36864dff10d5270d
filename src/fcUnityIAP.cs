using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchase wrapper. No store is joined: there are no products, and every purchase ends
/// as a failed one, so nothing is paid and no billing info is saved.
/// </summary>
public class fcUnityIAP
{
    private static fcUnityIAP _instance = null;
    public static fcUnityIAP Instance {
        get {
            if (_instance == null) _instance = new fcUnityIAP();
            return _instance;
        }
    }

    public static void Initialize()
    {
        if (_instance == null) _instance = new fcUnityIAP();
    }

    public IEnumerable<Product> GetProducts()
    {
        return new Product[0];
    }

    /// <summary>
    /// Called by fcWebPacket_ShopPurchaseCreateReq after it stored the billing token and showed the
    /// loading indicator. A failed purchase drops that token and hides the indicator; the server
    /// is not asked to check anything.
    /// </summary>
    public void BuyProduct(string product_id)
    {
        Debug.Log("IAP : purchase failed, product unavailable : " + product_id);

        fcShopInfo.Instance.p_billing_info.p_billing_token = string.Empty;
        fcShopInfo.Instance.p_purchase_product_key = 0;

        fcUI_Loading_Indicator.GetInst().Hide();
    }
}
