/*
 * Drives one reel of the slot machine as an NGUI scroll view whose wrap content recycles jewel
 * items. Roll moves the reel down a fixed number of item heights and keeps the clip offset
 * opposite to its position so the items stay in view. It then bounces the reel, notifies the owner
 * through p_end_roll_handler and pulses the fifth pooled item. OnInitializeItem fills recycled
 * rows with random jewels, placing Sapphire on row 1 at the start and the popup's result jewel
 * near the end. Skipping snaps the reel straight to the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fcUIScrollView_SlotMachine : UIScrollView
{
	[SerializeField] private fcUIGridItem_Jewel _grid_item;
	private UIWrapContent _wrap_contents;

	private int _roll_count = 0;
	private Vector3 _origin_local_pos;

	private List<fcUIGridItem_Jewel> _grid_item_list = new List<fcUIGridItem_Jewel>();
	public System.Action p_effect_action { get; set; }

	public delegate void End_Roll(GameObject obj);

	public event End_Roll p_end_roll_handler;
	
	private bool _is_skip_effect;
	
	public void InitComponent()
	{
		mPanel = GetComponent<UIPanel>();
		_origin_local_pos = transform.localPosition;
        _wrap_contents = transform.GetComponentInChildren<UIWrapContent>(true);
		_wrap_contents.onInitializeItem = OnInitializeItem;
		_wrap_contents.cullContent = false;

		if (_grid_item_list.Count == 0)
		{
			// Pool of twice the number of rows visible in the panel, built only once: a 300-high
			// panel with 100-high items gives 6. The pulse and skip code use item index 4, so at
			// least five items are needed.
			var count = Mathf.CeilToInt(mPanel.height / _wrap_contents.itemSize) * 2;
			
			for (int i = 0; i < count; i++)
			{
				fcUIGridItem_Jewel obj = Instantiate(_grid_item,
					_wrap_contents.transform);
				obj.name = "Jewel_" + i;
				obj.InitComponents();
				_grid_item_list.Add(obj);
			}
		}
	}

	public void Init()
	{
		transform.localPosition = _origin_local_pos;
		mPanel.clipOffset = Vector3.zero;
		_wrap_contents.ResetChildPositions();
		_is_skip_effect = false;
	}

	private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
	{
		// The integer Random.Range excludes its upper bound, so the jewel values run from 0 to 5.
		var hit_data = (fcUIGridItem_Jewel.fcE_Jewel)Random.Range(0, 6);

		if (wrapIndex == 1)
		{
			if (realIndex == 1)
			{
				hit_data = fcUIGridItem_Jewel.fcE_Jewel.Sapphire;
			}
			else if (Mathf.Abs(realIndex) >= _roll_count * 3 - 1)
			{
				hit_data = fcUIPopup_SlotMachine.p_result_jewel;
			}
		}

		fcUIGridItem_Jewel grid_item = go.GetComponent<fcUIGridItem_Jewel>();
		grid_item.SetData(hit_data);
		grid_item.RenderUI();
	}

	public void Roll(int count)
	{
		_roll_count = count;
		// Example: an item size of 100 and a count of 10 move the reel 3025 units down, which is
		// 30 items plus a quarter.
		Vector3 end_pos = transform.localPosition + Vector3.down * 
		                  (_wrap_contents.itemSize * 3 * _roll_count + _wrap_contents.itemSize / 4);
		
		StartCoroutine(Roll(end_pos));
	}
	
	private IEnumerator Roll(Vector3 to_pos)
	{
		// Each cycle of three items takes 0.25 seconds.
		var duration = _roll_count * 0.25f;
		
		LeanTween.moveLocal(gameObject, to_pos, duration).
			setOnUpdateVector2(pos => 
			{
				mPanel.clipOffset = new Vector2(mPanel.clipOffset.x, -pos.y);
			});

		while (LeanTween.isTweening(gameObject))
		{
			if (_is_skip_effect)
				break;
			yield return null;
		}

		if (_is_skip_effect)
		{
			// Cancels the tween and snaps to the result so that no leftover motion finishes later.
			LeanTween.cancel(gameObject);
			SetPosForSkip();
		}

		// Invoked whether or not the roll was skipped.
		p_effect_action?.Invoke();
		StartCoroutine(Roll2());
	}

	private IEnumerator Roll2()
	{
		if (!_is_skip_effect)
		{
			// Overshoots up by half an item, then settles down by a quarter; skip mode leaves out
			// both steps.
			yield return StartCoroutine(Roll_Up_Down(transform.localPosition + 
			                                         Vector3.up * _wrap_contents.itemSize / 2));
			
			yield return StartCoroutine(Roll_Up_Down(transform.localPosition + 
			                                         Vector3.down * _wrap_contents.itemSize / 4));
		}
		
		yield return null;
		// Fires before the pulse, so the popup reacts as soon as the reel stops.
		p_end_roll_handler?.Invoke(gameObject);
		
		var start_time = Time.time;
		var duration = 0.3f;

		while (Time.time - start_time < duration)
		{
			// PingPong over half the duration scales item 4 to 1.3 and back once within 0.3
			// seconds.
			var pingPongVal = Mathf.PingPong(Time.time - start_time, duration * 0.5f);
			_grid_item_list[4].transform.localScale = Vector3.Lerp(
				Vector3.one, Vector3.one * 1.3f, pingPongVal / (duration * 0.5f));
			yield return null;
		}
	}

	private IEnumerator Roll_Up_Down(Vector3 to_pos)
	{
		LeanTween.moveLocal(gameObject, to_pos, 0.3f)
            .setEase(LeanTweenType.easeOutQuad);
            
        while (LeanTween.isTweening(gameObject))
        {
        	if (_is_skip_effect)
                break;
        	yield return null;
        	mPanel.clipOffset = new Vector2(mPanel.clipOffset.x, -transform.localPosition.y);
        }
        
        if (_is_skip_effect)
        {
	        LeanTween.cancel(gameObject);
	        SetPosForSkip();
        }
	}
	
	public void SkipEffect()
	{
		_is_skip_effect = true;
	}

	private void SetPosForSkip()
	{
		// Resets to the start position and writes the result straight into pool item 4, the same
		// item the pulse scales.
		transform.localPosition = _origin_local_pos;
		mPanel.clipOffset = Vector3.zero;
		_wrap_contents.ResetChildPositions();
		_grid_item_list[4].SetData(fcUIPopup_SlotMachine.p_result_jewel);
		_grid_item_list[4].RenderUI();
	}
}
