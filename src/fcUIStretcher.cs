/*
 * Grows a widget's size, or a clipping panel's clip region, by however much the visible screen
 * exceeds the UIRoot's manual size. Awake records the starting size and finds the root. OnEnable
 * and Update add the cached screen excess to that size on the chosen axes, and with the once flag
 * set the component disables itself after the first pass.
 */
using UnityEngine;

/// <summary>
/// 화면 해상도의 차이로 생긴 화면 구석에 검정화면이 생기는 것을 방지하는 NGUI Util Script.
/// </summary>
public class fcUIStretcher : MonoBehaviour
{
	private enum Stretcher_Style
	{
		Both,
		Horizontal,
		Vertical,
	}
	
	[SerializeField]
	private bool _run_only_once = false;
	
	/// <summary>
	/// Starting size; the increase is always added to this, so repeated Updates don't accumulate.
	/// </summary>
	private int _origin_width;
	private int _origin_height;
	
	private UIWidget _cashed_widget;
	private UIPanel _cashed_panel;
	
	[SerializeField]
	private Stretcher_Style _style = Stretcher_Style.Both;

	private UIRoot _cashed_ui_root;
	
	
	void Awake()
	{		
		// Cash.
		_cashed_widget = GetComponent<UIWidget>();
		_cashed_panel = GetComponent<UIPanel>();
		
		if(_cashed_widget != null)
		{			
			_origin_width = _cashed_widget.width;
			_origin_height = _cashed_widget.height;		
		}
		else if(_cashed_panel != null && _cashed_panel.clipping != UIDrawCall.Clipping.None)
		{		
			_origin_width = Mathf.RoundToInt(_cashed_panel.width);
			_origin_height = Mathf.RoundToInt(_cashed_panel.height);				
		}


		_cashed_ui_root = NGUITools.FindInParents<UIRoot>(gameObject);
	}	


	/// <summary>
	/// These are static, so the excess is measured once by whichever stretcher asks first and is
	/// then shared by every stretcher.
	/// </summary>
	private static bool _exist_cashed_ui_increase_size;
	private static Vector3 _cashed_ui_increase_size;


	void OnEnable(){
		Update ();
	}


	void Update ()
	{		
		Vector3 increase_size = GetIncreaseScreenSizeForRootSize ();

		
		
		if(_cashed_widget != null)
		{
			// Both changes width and height; Horizontal skips height, and Vertical skips width.
			if (_style != Stretcher_Style.Vertical) {
				_cashed_widget.width = _origin_width + ( (int) increase_size.x );
			}
			if (_style != Stretcher_Style.Horizontal) {
				_cashed_widget.height = _origin_height + ( (int)increase_size.y );
			}
		}
		else if(_cashed_panel != null && _cashed_panel.clipping != UIDrawCall.Clipping.None)
		{

			Vector4 clip_region = _cashed_panel.baseClipRegion;
			if( _style != Stretcher_Style.Vertical ) {
				clip_region.z = _origin_width + ( (int)increase_size.x );
			}
			if( _style != Stretcher_Style.Horizontal ) {
				clip_region.w = _origin_height + ( (int)increase_size.y );
			}
			_cashed_panel.baseClipRegion = clip_region;
		}
		
		
		if(_run_only_once == true)
		{
			enabled = false;
		}
	}


	private Vector3 GetScreenSize() {
		Camera cam = NGUITools.FindCameraForLayer (gameObject.layer);
		
		if (cam != null && _cashed_ui_root != null) {

			// Converts the camera's pixel corners to root-local units. Adding the absolute extents
			// gives the full span when the root origin lies between them, e.g. -640 and 640 give
			// 1280.
			Rect rect_at_origin = cam.pixelRect;
			Vector3 min = new Vector3(rect_at_origin.xMin, rect_at_origin.yMin, 0.0f);
			Vector3 max = new Vector3(rect_at_origin.xMax, rect_at_origin.yMax, 0.0f);
			min = cam.ScreenToWorldPoint(min);
			max = cam.ScreenToWorldPoint(max);
			min =_cashed_ui_root.transform.InverseTransformPoint(min);
			min.x = Mathf.RoundToInt(min.x);
			min.y = Mathf.RoundToInt(min.y);
			max = _cashed_ui_root.transform.InverseTransformPoint(max);
			max.x = Mathf.RoundToInt(max.x);
			max.y = Mathf.RoundToInt(max.y);
			
			int width = (int)(Mathf.Abs(min.x) + System.Math.Abs(max.x));
			int height = (int)(Mathf.Abs(min.y) + System.Math.Abs(max.y));

			
			return new Vector3(width, height);
		}

		// Zero when no camera renders this layer or no root was found.
		return Vector3.zero;
	}
	
	public Vector3 GetIncreaseScreenSizeForRootSize() {
		if (!_exist_cashed_ui_increase_size) {

			_exist_cashed_ui_increase_size = true;

			if(_cashed_ui_root == null) {
				_cashed_ui_root = NGUITools.FindInParents<UIRoot>(gameObject);
			}

			// Example: a screen of 1400 by 720 against a manual size of 1280 by 720 adds 120 to
			// width and nothing to height.
			_cashed_ui_increase_size = GetScreenSize () - new Vector3 ( _cashed_ui_root.manualWidth, _cashed_ui_root.manualHeight );
		}

		return _cashed_ui_increase_size;
	}
}
