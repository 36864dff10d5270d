using UnityEngine;

/// <summary>
/// Facebook login wrapper. No Facebook sign-in is available, so a login ends as not signed in:
/// no account link request is sent and the screen stays as it is.
/// </summary>
public class fcFacebook
{
    private static fcFacebook _facebook = null;
    public static fcFacebook p_facebook {
        get {
            if (_facebook == null) _facebook = new fcFacebook();
            return _facebook;
        }
    }

    public static void Initialize()
    {
        if (_facebook == null) _facebook = new fcFacebook();
    }

    public void Login_Auth()
    {
        Debug.Log("Facebook : not signed in");
    }

    public void Logout()
    {
    }
}
