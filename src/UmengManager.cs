/*
 * Keeps its GameObject alive across scene loads and forwards the app's pause, resume and quit
 * events to the matching Umeng.Analytics session calls.
 */
using UnityEngine;
using Umeng;

public class UmengManager: MonoBehaviour {

    void Awake()
    {

        DontDestroyOnLoad (this.gameObject.transform.gameObject);     
    }

    void OnApplicationPause (bool isPause)
    {
        if (isPause) {
            Umeng.Analytics.onPause();
        } else {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit ()
    {
        Umeng.Analytics.onKillProcess();
    }
}
