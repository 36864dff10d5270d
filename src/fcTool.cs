/*
 * Small Unity and NGUI helper components, each used on its own by attaching it to a GameObject:
 * delayed or repeating callbacks, self-deactivation and self-destruction, click throttling, a
 * scroll view that scales and recenters its children, letter remapping for labels and inputs,
 * depth offsetting, click/press message forwarding, screen-sized widgets, and a virtual base for
 * data-bound UI items. None of the classes call each other; they rely on Unity messages (Awake,
 * Start, Update, OnClick, OnPress, OnEnable) and on NGUI types for their flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fcCoroutineObject : MonoBehaviour
{
    public string _cb_name = string.Empty;

    public void SetCoroutine(float delay, Callback cb)
    {
        // The delegate is read before the coroutine starts, so a null cb throws here rather than
        // being skipped later.
        _cb_name = cb.Method.ToString();
        StartCoroutine(C_Start(delay, cb));
    }

    public void SetCoroutineRepeat(float delay, float repeat_time, Callback cb)
    {
        _cb_name = cb.Method.ToString();
        StartCoroutine(C_Repeat(delay, repeat_time, cb));
    }

    private IEnumerator C_Start(float delay, Callback cb)
    {
        yield return StartCoroutine(fcCoroutineUtilities.WaitForRealTime(delay));
        if(cb != null)
        {
            cb();
            // Destroy(this) removes only this component, not its GameObject, and only after a
            // non-null callback has run.
            Destroy(this);
        }
    }

    private IEnumerator C_Repeat(float delay, float repeat_time, Callback cb)
    {
        yield return StartCoroutine(fcCoroutineUtilities.WaitForRealTime(delay));
        // Loops until the component or its GameObject is destroyed or deactivated, which stops its
        // coroutines; the first call comes after delay, then one every repeat_time.
        while (true)
        {
            if (cb != null)
                cb();

            yield return StartCoroutine(fcCoroutineUtilities.WaitForRealTime(repeat_time));
        }
    }
}

public class fcSelfActiveFalse : MonoBehaviour
{
    Animation _animation;
    void Awake()
    {
        // Needs an Animation on this object or a child; Update reads it every frame without a null
        // check.
        _animation = GetComponentInChildren<Animation>();
    }

	void Update () 
    {
        // Deactivating the GameObject also stops Update, so this runs once per activation after
        // the animation ends.
        if(!_animation.isPlaying)
        {
            gameObject.SetActive(false);
        }
	}
}

public class fcSelfDestructor : MonoBehaviour
{
    public float _destroy_time;

    float _life_time;

	void Start () 
    {
	
	}
	
	void Update () 
    {
        // Uses scaled Time.deltaTime, so pausing with timeScale 0 also pauses the countdown; a
        // _destroy_time of 0 or less destroys on the first Update.
        _life_time += Time.deltaTime;

        if(_life_time >= _destroy_time)
        {
            Destroy(gameObject);
        }
	}
}

public class fcUIButtonDelay : MonoBehaviour
{
    float _delay = 0.3f;

    void OnClick()
    {
        // Disables the collider for _delay seconds so repeated clicks in that window cannot reach
        // the button; without a collider the click is ignored.
        if (gameObject.GetComponent<Collider>() != null)
        {
            gameObject.GetComponent<Collider>().enabled = false;
            Invoke("EnableCollider", _delay);
        }
    }

    void EnableCollider()
    {
        gameObject.GetComponent<Collider>().enabled = true;
    }

    public float p_delay
    {
        get { return _delay; }
        set { _delay = value; }
    }
}
public class fcUICenterOnChild : UICenterOnChild
{


	void Start () 
    {
        // Caches the scroll view, panel, grid and spring panel that Update and the offset math
        // rely on; Start throws if no UIScrollView is found in the parents.
        _cached_tr = transform;
        _scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        _panelTrans = _scrollView.panel.cachedTransform;

        _grid = GetComponent<fcUIGrid>();
        springPanel = GetComponentInParent<SpringPanel>();

        Recenter();
	}

    void Update()
    {
        // Scales children first so the grid can re-lay them out by their new scales before the
        // centering target is computed.
        ChangeItemScale_ByPos();
        _grid.ResetPosition_ByScale();

        if (springPanel == null)
        {
            // SpringPanel may be added to a parent later, so it is looked up again until found.
            springPanel = GetComponentInParent<SpringPanel>();
        }

 
        if (centeredObject != null && springPanel != null && !_scrollView.isDragging)
        {
            // Moving the panel by minus the child's offset from the panel center brings that child
            // to the center; the target is not updated while the user drags.
            Vector3 target = _panelTrans.localPosition -
                GetLocalOffset_FromCenter(centeredObject.transform);


             if(target != centeredObject.transform.localPosition)
             {
                springPanel.target = target;
             }
        }
    }

    public Vector3 GetLocalOffset_FromCenter(Transform tr)
    {
        Vector3[] wc = _scrollView.panel.worldCorners;
        // NGUI panel worldCorners run bottom-left, top-left, top-right, bottom-right, so the
        // midpoint of entries 0 and 2 is the panel center.
        Vector3 center = (wc[2] + wc[0]) * 0.5f;

        Vector3 src_pos = _panelTrans.InverseTransformPoint(tr.position);
        Vector3 dest_pos = _panelTrans.InverseTransformPoint(center);


        Vector3 diff = src_pos - dest_pos;
        // Axes the scroll view cannot move along are zeroed so centering never shifts the panel on
        // them.
        if (!_scrollView.canMoveHorizontally) diff.x = 0f;
        if (!_scrollView.canMoveVertically) diff.y = 0f;
        diff.z = 0f;

        return diff;
    }

    public float GetSize()
    {
        return _scrollView.movement == UIScrollView.Movement.Horizontal ? 
            _grid.cellWidth : _grid.cellHeight;
    }

    void ChangeItemScale_ByPos()
    {
        for(int i = 0; i < _cached_tr.childCount; ++i)
        {
            Transform child = _cached_tr.GetChild(i);
            Vector3 offset = GetLocalOffset_FromCenter(child);

            if (_scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // The limit uses the child's current scale. Example: cellWidth 200, scale 1,
                // offset 50 gives ratio (200-50)/200 = 0.75 and scale Lerp(0.8, 1, 0.75) = 0.95;
                // at offset 200 or more the scale bottoms out at 0.8.
                float max_size = _grid.cellWidth * child.localScale.x;
                float ratio = Mathf.Clamp((max_size - Mathf.Abs(offset.x)) / max_size, 0f, 1f);
                child.localScale = Vector3.Lerp(Vector3.one * 0.8f, Vector3.one, ratio);
            }
            else if(_scrollView.movement == UIScrollView.Movement.Vertical)
            {
                float max_size = _grid.cellHeight * child.localScale.y;
                float ratio = Mathf.Clamp((max_size - Mathf.Abs(offset.y)) / max_size, 0f, 1f);
                child.localScale = Vector3.Lerp(Vector3.one * 0.8f, Vector3.one, ratio);
            }
        }

    }

    public void SetOnFinished(SpringPanel.OnFinished onFinished)
    {
        this.onFinished = onFinished;
    }

    public void SetOnCenter(OnCenterCallback onCenter)
    {
        this.onCenter = onCenter;
    }

    Transform _cached_tr;
    UIScrollView _scrollView;
    Transform _panelTrans;
    fcUIGrid _grid;

    SpringPanel springPanel;
}
public class fcUIConver_LowFont : MonoBehaviour
{
    void Awake()
    {
        // The table is static and shared by every instance, so it is filled only once; it maps
        // 'a'..'z' to 26 consecutive codes starting at 388.
        if (_low_code.Count == 0)
        {
            for (int i = 0; i < 26; ++i)
            {
                _low_code.Add(388 + i);
            }
        }



        _input = gameObject.GetComponent<UIInput>();
        if(_input != null)
        {
            EventDelegate.Add(_input.onChange, OnChange);
        }
        else
        {
            _lbl = gameObject.GetComponent<UILabel>();
            if(_lbl == null)
            {
                // Without a UIInput or UILabel there is nothing to convert, so the whole
                // GameObject is destroyed.
                Destroy(gameObject);
            }
            
        }
            
        _a_code = System.Convert.ToInt32('a');
        _z_code = System.Convert.ToInt32('z');
    }

    IEnumerator Start()
    {
        // Waits one frame so label text assigned earlier in that frame is converted too.
        yield return null;

        OnChangeLabel();
    }

    /// <summary>
    /// Callers can invoke this after changing the label text to apply the mapping again.
    /// </summary>
    public void OnChangeLabel()
    {
        if (_lbl != null)
        {
            _lbl.text = Transfer(_lbl.text);
        }
    }

    void OnChange()
    {
        // Writing value back may raise onChange again; converted characters lie outside 'a'..'z',
        // so a second pass leaves the text unchanged.
        _input.value = Transfer(_input.value);
    }

    string Transfer(string text)
    {
        char[] converted = text.ToCharArray();

        for (int i = 0; i < text.Length; ++i)
        {
            int now_code = System.Convert.ToInt32(text[i]);

            // Only lowercase ASCII letters are mapped; everything else is copied as is. Example:
            // 'c' has offset 2 and becomes code 390.
            if (now_code >= _a_code && now_code <= _z_code)
            {
                int offset = now_code - _a_code;
                converted[i] = System.Convert.ToChar(_low_code[offset]);
            }
        }

        string new_text = new string(converted);
        return new_text;
    }

    UILabel _lbl;
    UIInput _input;

    static List<int> _low_code = new List<int>();
    int _a_code;
    int _z_code;
}
public class fcUIDepthHandler : MonoBehaviour
{
    void Awkae()
    {
        UIWidget[] widgets = transform.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            _original_depth.Add(widget, widget.depth);
        }
    }
    public void Init()
    {
        // Records each child widget's depth, inactive ones included; Dictionary.Add throws if Init
        // runs twice for the same widgets.
        UIWidget[] widgets = transform.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            _original_depth.Add(widget, widget.depth);
        }
    }
    public void ResetDepth(int add_depth)
    {
        foreach (var pair in _original_depth)
        {
            // Depth is always computed from the recorded value, so offsets do not accumulate.
            // Example: original 5 with add_depth 10 gives 15, and a later call with 0 restores 5.
            pair.Key.depth = pair.Value + add_depth;
        }
    }


    Dictionary<UIWidget, int> _original_depth = new Dictionary<UIWidget, int>();
}
public class fcUIEventButton : MonoBehaviour
{

    public fcE_SOUND_TYPE _sound;
    public bool m_is_left_click = true;
    public bool m_is_right_click = false;
    public void SetEventReceiver(GameObject eventReceiver,
            string func_name, bool click, fcE_SOUND_TYPE sound)
    {
        _EventReceiver = eventReceiver;
        _clickEvent = click;
        _sound = sound;
        _func_name = func_name;
    }
    /// <summary>
    /// This overload keeps the current click mode and sound settings.
    /// </summary>
    public void SetEventReceiver(GameObject eventReceiver, string func_name)
    {
        _EventReceiver = eventReceiver;
        _func_name = func_name;
    }

    void OnClick()
    {
        if (!enabled) return;        
        // _isRun blocks further clicks until _Click has waited two frames, or until OnEnable
        // clears it.
        if (_isRun) return;

        // A click fires only if the mouse button released this frame is one of the enabled buttons
        // (left by default).
        if (Input.GetMouseButtonUp(0) == true && m_is_left_click)
        {
            _isRun = true;
        }
        if (Input.GetMouseButtonUp(1) == true && m_is_right_click)
        {
            _isRun = true;
        }
        if (!_isRun) return;
        if (_EventReceiver == null) return;
        if (!_clickEvent) return;     
        StartCoroutine(_Click());
    }

    IEnumerator _Click()
    {
        // Passes this button's name so one receiver method can tell several buttons apart; a
        // missing method is ignored.
        _EventReceiver.SendMessage(_func_name, gameObject.name, SendMessageOptions.DontRequireReceiver);
        yield return null;
        yield return null;
        _isRun = false;
    }
    void OnEnable()
    {
        _isRun = false;
    }
    void OnPress(bool bPress)
    {
        if (_EventReceiver == null) return;
        // Press and release messages are sent only in press mode (_clickEvent false), so click and
        // press handling never both fire.
        if (_clickEvent) return;

        if (bPress)
        {
            _EventReceiver.SendMessage("Event_Press", gameObject.name);
        }
        else
        {
            _EventReceiver.SendMessage("Event_Up", gameObject.name);
        }
    }

    public static GameObject EventClick(GameObject go,
        string object_name, string func_name, fcE_SOUND_TYPE sound_type = fcE_SOUND_TYPE.Button)
    {
        return AddComponent(go, object_name, func_name, true, sound_type);
    }

    public static GameObject EventClick(GameObject parent,
        GameObject reciever, string object_name, string func_name, fcE_SOUND_TYPE sound_type = fcE_SOUND_TYPE.Button)
    {
        return AddComponent(parent, reciever, object_name, func_name, true, sound_type);
    }

    public static GameObject EventPressUp(GameObject go,
        string object_name, string func_name, fcE_SOUND_TYPE sound_type = fcE_SOUND_TYPE.Button)
    {
        return AddComponent(go, object_name, func_name, false, sound_type);
    }

    public static GameObject EventPressUp(GameObject parent,
        GameObject reciever, string object_name, string func_name, fcE_SOUND_TYPE sound_type = fcE_SOUND_TYPE.Button)
    {
        return AddComponent(parent, reciever, object_name, func_name, false, sound_type);
    }
    static GameObject AddComponent(GameObject go, string strObjectName, string func_name, bool click,
        fcE_SOUND_TYPE sound_type)
    {
        // Finds the named child of go and makes go the receiver, reusing an existing
        // fcUIEventButton; returns null if no such child exists.
        GameObject button = fcGameObject.FindChild(go, strObjectName);
        if (button == null) return null;

        fcUIEventButton o = button.GetComponent<fcUIEventButton>();
        if (o == null) o = button.AddComponent<fcUIEventButton>();
        o.SetEventReceiver(go, func_name, click, sound_type);
        return button;
    }

    static GameObject AddComponent(GameObject Parent, GameObject Reciever, string strObjectName,
        string func_name, bool click, fcE_SOUND_TYPE sound_type)
    {
        GameObject button = fcGameObject.FindChild(Parent, strObjectName);
        if (button == null) return null;

        fcUIEventButton o = button.GetComponent<fcUIEventButton>();
        if (o == null) o = button.AddComponent<fcUIEventButton>();
        o.SetEventReceiver(Reciever, func_name, click, sound_type);
        return button;
    }
    public static void AddComponent(GameObject go)
    {
        fcUIEventButton o = go.GetComponent<fcUIEventButton>();
        // Adds the component with no receiver, so clicks do nothing until SetEventReceiver is
        // called.
        if (o == null) go.AddComponent<fcUIEventButton>();
    }

    GameObject _EventReceiver;

    string _func_name = string.Empty;
    bool _clickEvent = true;
    bool _isRun;
}
public class fcUIFullScreenSize : MonoBehaviour
{
    public int _width = 100;
    public int _height = 100;

    void Awake()
    {
        float w = 1f;
        float h = 1f;

        // Values are percentages of the screen, and 0 counts as 100.
        if (_width != 0)
        {
            w *= _width * 0.01f;
        }

        if (_height != 0)
        {
            h *= _height * 0.01f;
        }

        // Uses the larger factor for both axes so the screen's aspect ratio is kept. Example:
        // _width 120, _height 100 on 1920x1080 gives 2304x1296.
        float scale = w > h ? w : h;

        int width = (int)(Screen.width * scale);
        int height = (int)(Screen.height * scale);

        UISprite sprite = gameObject.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.SetDimensions(width, height);
            return;
        }

        UITexture texture = gameObject.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.SetDimensions(width, height);
            return;
        }

        // Without a UISprite or UITexture, the pixel size is applied as the transform scale
        // instead.
        gameObject.transform.localScale = new Vector3(width, height, 1f);
    }
}
 

/// <summary>
/// Base for data-driven UI items; the defaults do nothing and GetData returns null unless a
/// subclass overrides them.
/// </summary>
public class fcUIInstant : MonoBehaviour
{
    int _index;

    public int p_index
    {
        get { return _index; }
        set { _index = value; }
    }

    public virtual void UpdateUI()
    {

    }

    public virtual void SetData(object data)
    { }

    public virtual object GetData()
    {
        return null;
    }

    public virtual void Clear()
    { }
}
