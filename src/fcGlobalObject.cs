/*
 * Central scene object that other code reaches through p_GlobalObject. Awake boots the web API and
 * input, and Start initializes the child UI and the version label. Each Update measures the real
 * time since the previous frame, pumps the network, game message and web API managers in that
 * order, and routes Escape and screen input. It also relays application quit, pause and permission
 * results to other systems, and has a debug routine that snapshots the name of every loaded
 * object, grouped by type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static fcDefine;


public class fcGlobalObject : MonoBehaviour
{
    /// <summary>
    /// Unique ID of the matching-wait message box; OnApplicationPause acts only when this box is
    /// the one running.
    /// </summary>
    private const int MSGBOX_ID_MATCHING_WAITTING = 1000;
    /// <summary>
    /// Player grade for which touches do not close input in Update; a left mouse press still does.
    /// </summary>
    private const int GRADE_REPLAY = 9;

    // For recorvery null point.
    private static fcGlobalObject _Instance = null;
    /// <summary>
    /// Falls back to FindObjectOfType when Awake has not yet registered an instance, and returns
    /// null when no such object is in the scene.
    /// </summary>
    public static fcGlobalObject p_GlobalObject
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<fcGlobalObject>();
            }
            return _Instance;
        }
    }

    private float _start_time = 0;
    private float _delta_time = 0;
    /// <summary>
    /// Seconds between the last two Update calls, taken from Time.realtimeSinceStartup so that
    /// Time.timeScale does not affect it; the first frame is measured from Start.
    /// </summary>
    public float p_delta_time
    {
        get
        {
            return _delta_time;
        }
    }

    public Camera _ui_camera;
    private GameObject _version_obj;
    private UILabel _version_label;


    private Dictionary<System.Type, List<string>> _obj_dic = new Dictionary<System.Type, List<string>>();
    private Dictionary<System.Type, List<string>> _prv_obj_dic = new Dictionary<System.Type, List<string>>();
    public static System.Action<string> _onRequestPermission;

    public void InvokeCoroutine(IEnumerator coroutine)
    {
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Only the first instance registers and initializes; any later instance destroys its whole
    /// GameObject, children included.
    /// </summary>
    void Awake()
    {
        // DestoryingCheck.
        if (_Instance != null && _Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            // For recorvry null pointer.
            _Instance = this;

            // WEB API
            fcSingleton<WebApi>.Instance.Initialize();
            fcSingleton<fcGameAdmin>.Instance.SetInput(gameObject);

            _ui_camera = transform.GetComponentInChildren<Camera>();
        }
    }

    private void Click_Btn_CA()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene ||
                fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene)
        {
            fcSingleton<fcGameAdmin>.Instance.p_input_ca.gameObject.SetActive(true);
        }
    }

    void Start()
    {
        _start_time = Time.realtimeSinceStartup;

        fcUIBase ui = null;
        // Only direct children are visited, and those without an fcUIBase are skipped.
        for (int i = 0; i < transform.childCount; ++i)
        {
            ui = transform.GetChild(i).GetComponent<fcUIBase>();
            if (ui != null)
                ui.InitComponents();
        }


        // Requires a direct child named "Version"; otherwise Find returns null and the .gameObject
        // access throws.
        _version_obj = transform.Find("Version").gameObject;
        _version_label = _version_obj.GetComponentInChildren<UILabel>();
        _version_label.text = "Version : " + Application.version;
    }
    void Update()
    {
        // The delta is taken before _start_time moves to now, so each frame is measured from the
        // previous frame's timestamp.
        _delta_time = Time.realtimeSinceStartup - _start_time;
        _start_time = Time.realtimeSinceStartup;

        fcSingleton<fcNetManager>.Instance.Update();
        fcSingleton<fcGameMessageManager>.Instance.Update();
        fcSingleton<WebApi>.Instance.Dispatch();

        // Back Key
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            fcSingleton<fcUIManager>.Instance.KeyUpEscape();
        }

        // Any touch closes input unless the player has the replay grade, while a left mouse press
        // closes it regardless of grade.
        if ((Input.touchCount > 0 && fcSingleton<fcPlayerInfo>.Instance.p_player_grade != GRADE_REPLAY)
            || Input.GetMouseButtonDown(0))
        {
            fcSingleton<fcGameAdmin>.Instance.CloseInput();
        }
        
    }  


    public void ActiveVersionObj(bool is_active)
    {
        _version_obj.SetActive(is_active);
    }

    void OnApplicationQuit()
    {
        fcSingleton<fcGameManager>.Instance.GameEnd();
    }
  
    public void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            // When the app pauses while the matching-wait box is up, the box is hidden at once and
            // a cancel-matching request is sent; pausing in any other state does nothing here.
            if (fcMsgBox.GetRunningMsgBoxUniqueID() == MSGBOX_ID_MATCHING_WAITTING)
            {
                fcMsgBox.HideInstant(MSGBOX_ID_MATCHING_WAITTING);
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_CancelMatchingReq();
            }

           
        }
    }

    public void Receiver_RequestPermissionsResult(string permission)
    {
        if (_onRequestPermission != null) 
        {
            _onRequestPermission(permission);
        }
    }

    #region DEBUG UI

    public void Handler_Btn_ObejctInfo()
    {
        Object[] loadObj = Resources.FindObjectsOfTypeAll(typeof(Object));

        foreach (Object obj in loadObj)
        {
            // Groups every loaded object's name under its runtime type; _obj_dic is never cleared,
            // so repeated calls append the same names again.
            if (_obj_dic.ContainsKey(obj.GetType()) == false)
            {
                _obj_dic.Add(obj.GetType(), new List<string>());
            }

            _obj_dic[obj.GetType()].Add(obj.name);
        }

        // _prv_obj_dic is rebuilt with new lists, so later additions to the _obj_dic lists do not
        // change this snapshot.
        _prv_obj_dic.Clear();
        foreach (KeyValuePair<System.Type, List<string>> pair in _obj_dic)
        {

            _prv_obj_dic.Add(pair.Key, new List<string>());

            foreach (string name in pair.Value)
            {
                _prv_obj_dic[pair.Key].Add(name);
            }
        }
    }

    #endregion
}
