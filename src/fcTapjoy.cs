/*
 * Passes the user id and level to the Tapjoy SDK and opens its offerwall placement. Instance only
 * creates the wrapper; the SDK connection is made by Initialize alone.
 */
using UnityEngine;

/// <summary>
/// Tapjoy offerwall wrapper. The offerwall is shown only when Tapjoy has content for it.
/// </summary>
public class fcTapjoy
{
    private static fcTapjoy _instance = null;
    public static fcTapjoy Instance {
        get {
            if (_instance == null) _instance = new fcTapjoy();
            return _instance;
        }
    }

    public static void Initialize()
    {
        if (_instance == null) _instance = new fcTapjoy();
        // Connect runs on every Initialize call, even when the wrapper already exists.
        Tapjoy.Tapjoy.Connect();
    }

    public void SetUserID(string user_id)
    {
        Tapjoy.Tapjoy.SetUserID(user_id);
    }

    public void SetUserLevel(int user_level)
    {
        Tapjoy.Tapjoy.SetUserLevel(user_level);
    }

    public void Show_Offerwall()
    {
        // A new placement is created and requested on each call, and its availability is checked
        // right after the request within the same call.
        Tapjoy.TJPlacement offerwall = Tapjoy.TJPlacement.CreatePlacement("Offerwall");
        offerwall.RequestContent();
        if (offerwall.IsContentAvailable())
        {
            offerwall.ShowContent();
        }
        else
        {
            Debug.Log("Tapjoy : no offerwall content");
        }
    }
}
