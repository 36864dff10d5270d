using UnityEngine;

/// <summary>
/// Google sign-in wrapper. No Google sign-in is available, so a sign-in ends as not signed in:
/// no account link request is sent and the screen stays as it is.
/// </summary>
public class fcGoogleSignIn
{
    private static fcGoogleSignIn _instance = null;
    public static fcGoogleSignIn Instance {
        get {
            if (_instance == null) _instance = new fcGoogleSignIn();
            return _instance;
        }
    }

    public static void Initialize()
    {
        if (_instance == null) _instance = new fcGoogleSignIn();
    }

    public void SignIn()
    {
        Debug.Log("Google : not signed in");
    }

    public void DoSignOut()
    {
    }
}
