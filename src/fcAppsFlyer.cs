/*
 * Wraps the AppsFlyer SDK in a persistent singleton: Awake sets the dev key and app ID, starts
 * tracking, reports the launch and forwards each Firebase messaging token for uninstall tracking.
 * Static methods send plain, rich and purchase events. The params overload turns a flat key, value
 * list into a dictionary and can drop repeats through an in-memory list of value hashes held on
 * the instance, so that option needs Initialize to have run. Other instance methods pass IDs and
 * receipt data straight to the SDK.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Firebase.Messaging;


/*
 * 설정, 일부 트래킹은 이미 적용되어 있음
 * 
 * 런타임으로 AppsFlyer의 고유한 아이디를 받음( Receive a unique ID for the Application at runtime )
 * 
 * // 기본
 * fcAppsFlyer.Method();
 * 
 * // 트래킹
 * fcAppsFlyer.TrackEvent ( string event_name , string event_value )
 * 
 * fcAppsFlyer.TrackRichEvent ( string event_name , Dictionary<string, string> event_key_and_values )
 * 
 * fcAppsFlyer.InAppPurchaseTracking( string content_id, string currency, string revenue  )
 * 
 * 리턴 : 인앱결제 추적 
 * 
*/


public class fcAppsFlyer : MonoBehaviour {

    private static fcAppsFlyer _instance = null;
    public static fcAppsFlyer Instance {
        get { return _instance; }
    }
    //1회전용
    public List<int> _only_once_track_event_list = new List<int>();



    public static void Initialize ()
    {
        if (_instance == null) {
            GameObject go = new GameObject("fcAppsFlyer");
            go.AddComponent<fcAppsFlyer>();
        }
    }



    void Awake ()
    {
        _instance = this;

        DontDestroyOnLoad(gameObject);

        // app id 셋팅
        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("com.valrelio.custompoker");
        // 트래킹 시작
        AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");

        //트래킹시작
        AppsFlyer.trackAppLaunch();


        // Every token Firebase reports, including refreshed ones, is handed to AppsFlyer for
        // uninstall tracking.
        EventHandler<TokenReceivedEventArgs> token = (object sender, TokenReceivedEventArgs tn) =>
        {
            AppsFlyer.updateServerUninstallToken(tn.Token);
        };
        FirebaseMessaging.TokenReceived += token;
    }

    public static void TrackEvent(string event_name, string event_value) //ex) TrackEvent("권한요청", "2");
    {

       AppsFlyer.trackEvent(event_name, event_value);
    }
   
    public static void TrackRichEvent(string event_name, Dictionary<string, string> event_key_and_values) 
    {
        string msg = "AppsFlyer log => event_name : " + event_name + " / event_key_and_values : " ;
        foreach(var kv in event_key_and_values) {
            msg += kv.Key + "," + kv.Value;
        }
        
        AppsFlyer.trackRichEvent(event_name, event_key_and_values);
    }
    public static void TrackRichEvent(bool is_only_once, string event_name, params string[] event_key_and_values) // ex) TrackRichEvent(false, "이벤트명", "key", "value", "key", "value"......);
    {
        // Null or empty lists return before anything is sent, so this overload never tracks an
        // event without parameters.
        if(event_key_and_values == null || event_key_and_values.Length == 0) {
            return;
        }

        string msg = "AppsFlyer log => event_name : " + event_name + " / event_key_and_values : ";
        foreach(var kv in event_key_and_values) {
            msg += kv + ",";
        }

        if (is_only_once) {
            // The repeat check keys on the first value (index 1), or on the lone key when one
            // string is given, and ignores event_name; ("level","5") is keyed on the hash of "5",
            // so a later once-only event whose value is "5" is skipped whatever its name or key.
            // The list lives only in memory, so it empties on restart.
            int check_index = event_key_and_values.Length == 1 ? 0 : 1;
            if (fcAppsFlyer.Instance._only_once_track_event_list.Contains(event_key_and_values[check_index].GetHashCode())) {
                return;
            } else {
                fcAppsFlyer.Instance._only_once_track_event_list.Add(event_key_and_values[check_index].GetHashCode());
            }
        }

        Dictionary<string, string> event_key_and_values_dic = new Dictionary<string, string>();
        // Strings are read in pairs; an odd trailing key gets an empty value, e.g. ("a","1","b")
        // gives a=1, b="". A repeated key makes Dictionary.Add throw.
        for (int i = 0; i < event_key_and_values.Length; i+=2) {
            if(i == event_key_and_values.Length - 1) {
                event_key_and_values_dic.Add(event_key_and_values[i], string.Empty);
            } else {
                event_key_and_values_dic.Add(event_key_and_values[i], event_key_and_values[i + 1]);
            }
        }
        AppsFlyer.trackRichEvent(event_name, event_key_and_values_dic);
    }

    public static void InAppPurchaseTracking(string content_id, string currency, string revenue)
    {
        Dictionary<string, string> event_key_and_values = new Dictionary<string, string>();
        // These af_ keys are the AppsFlyer purchase event parameters; revenue is passed as a
        // string and the SDK does the parsing.
        event_key_and_values.Add("af_content_id", content_id);
        event_key_and_values.Add("af_currency", currency);
        event_key_and_values.Add("af_revenue", revenue);

        AppsFlyer.trackRichEvent("af_purchase", event_key_and_values);      
    }

    /// <summary>
    /// Unlike the static tracking methods, these need Instance, so they work only after Initialize.
    /// </summary>
    public string GetAppsFlyerId ()
    {
        return AppsFlyer.getAppsFlyerId ();
    }
    
    public void SetCustomerUserId ( string customerUserId )
    {
        AppsFlyer.setCustomerUserID ( customerUserId );
    }
    
    public void ValidateReceipt( string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string,string> extraParams )
    {
        AppsFlyer.validateReceipt (publicKey, purchaseData, signature, price, currency, extraParams);
    }
}
