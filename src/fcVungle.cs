using UnityEngine;

/// <summary>
/// Vungle video ad wrapper. No Vungle ad is ever ready, so fcAdManager falls through to AdMob.
/// </summary>
public class fcVungle
{
    private static fcVungle _instance = null;
    public static fcVungle Instance {
        get {
            if (_instance == null) _instance = new fcVungle();
            return _instance;
        }
    }

    public static void Initialize()
    {
        if (_instance == null) _instance = new fcVungle();
    }

    public bool IsPlayableAd()
    {
        return false;
    }

    public void PlayAd()
    {
        Debug.Log("Vungle : no ad available");
    }
}
