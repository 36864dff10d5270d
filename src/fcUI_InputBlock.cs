/*
 * Keeps a full-screen blocking sprite as a counted lock: each Lock pushes the block panel's
 * ordering and raises the count, each Release pops the ordering back and lowers it, and the sprite
 * and blur switch off once the count reaches zero. When a caller panel is given, the block moves
 * just under that panel with a blur behind it; without one it is a nearly invisible catch-all.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUI_InputBlock : fcUI
{
    private struct Panel_Info
    {
        public bool _useSortingOrder;
        public int _sortingOrder;
        public int _depth;
    }

    private static fcUI_InputBlock _instance = null;
    private UIPanel _panel;
    private UISprite _spr_dummy;
    private UILabel _lbl_fps;
    private UILabel _lbl_time;
    private UILabel _lbl_ibc;
    private Material _blur_material;
    private int _input_block_cnt;
    private Color _origin_block_color;
    private GameObject _blur_obj;
    private List<Panel_Info> _call_panel_info_list = new List<Panel_Info>();

    public int p_input_block_cnt
    {
        get { return _input_block_cnt; }
    }

    public static fcUI_InputBlock GetInst()
    {
        return _instance;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _panel = GetComponent<UIPanel>();
        _spr_dummy = GetSprite("Wdg_Block");
        _blur_material = _spr_dummy.GetComponentInChildren<MeshRenderer>(true).materials[0];
        _lbl_fps = GetLabel("Lbl_FPS");
        _lbl_time = GetLabel("Lbl_Time");
        _lbl_ibc = GetLabel("Lbl_IBC");

        _lbl_fps.gameObject.SetActive(false);
        _lbl_time.gameObject.SetActive(false);
        _lbl_ibc.gameObject.SetActive(false);
        
        _origin_block_color = _spr_dummy.color;

        _blur_obj = _spr_dummy.transform.Find("Quad_Blur").gameObject;

        // The draw-call callback keeps the blur material in the same render queue as the block
        // sprite whenever the panel rebuilds its draw calls.
        _panel.AddDrawcallUpdateCallback(gameObject, UpdateDrawCall);

        // With an empty stack this drops the count to -1, which the clamp resets to 0, leaving the
        // block hidden with no blur.
        Release();
    }

    public void UpdateDrawCall()
    {
        if (_spr_dummy.drawCall != null)
        {
            _blur_material.renderQueue = _spr_dummy.drawCall.renderQueue;
        }
    }

    public bool IsBlock()
    {
        if (p_input_block_cnt > 0)
        {
            return true;
        }

        return false;
    }
    
    public void Lock(UIPanel panel = null)
    {
        // Color and blur are chosen only by the first Lock; nested locks keep them and change just
        // the ordering.
        if ( _input_block_cnt == 0 )
        {
			_spr_dummy.gameObject.SetActive( true );

            if( panel == null )
            {
                // Alpha 1/255 gives a black sprite that is practically invisible.
                _spr_dummy.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f / 255.0f );
                _blur_obj.SetActive( false );
            }
            else
            {
                _spr_dummy.color = _origin_block_color;
                _blur_obj.SetActive(true);
                SetBlurAmount(2.5f);
            }
        }

        // The previous panel ordering is pushed on every Lock so each Release can restore it in
        // reverse order when popups close.
        _call_panel_info_list.Add(new Panel_Info() { _useSortingOrder = _panel.useSortingOrder, _sortingOrder = _panel.sortingOrder, _depth = _panel.depth });

        // Example: a caller at depth 10 puts the block at depth 8 with the caller's sorting order;
        // a second Lock from depth 20 moves it to 18, and the following Release returns it to 8.
        if (panel != null)
        {
            _panel.useSortingOrder = panel.useSortingOrder;
            _panel.sortingOrder = panel.sortingOrder;
            // depth 는 _panel.SetDirty() 호출 시 CheckLayer() 호출 하고 여기서 sortingLayer 를 기준으로 정렬하므로 여기에서만 중간 depth 값을 뽑아낼 수 있다.
            _panel.depth = panel.depth - 2;
        }

        ++_input_block_cnt;
    }

    public void Release()
    {
        if( _call_panel_info_list.Count > 0 )
        {
            Panel_Info info = _call_panel_info_list[_call_panel_info_list.Count - 1];
            _panel.useSortingOrder = info._useSortingOrder;
            _panel.sortingOrder = info._sortingOrder;
            _panel.depth = info._depth;
            _call_panel_info_list.RemoveAt(_call_panel_info_list.Count - 1);
        }

        --_input_block_cnt;

        // The clamp keeps a Release without a matching Lock from leaving the counter negative.
        if (_input_block_cnt <= 0)
        {
            SetBlurAmount(0);
            CloseDone();

            _input_block_cnt = 0;
        }
    }

    private void CloseDone()
    {
        _spr_dummy.gameObject.SetActive(false);
    }

    private void Awake()
    {
        if (_instance == null)
        {
            // The static instance is set on the first Awake; later instances keep the existing
            // one.
            _instance = FindObjectOfType<fcUI_InputBlock>();
        }

        InitComponents();
        _spr_dummy.gameObject.SetActive(false);
    }

    private void SetBlurAmount(float arg)
    {
        _blur_material.SetFloat("_Distortion", arg);
    }
    public int GetDepth()
    {
        return _panel.depth;
    }
}
