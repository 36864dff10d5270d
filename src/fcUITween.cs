using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fcUITween : MonoBehaviour {
	private Callback _on_finish;
	private float _duration;
	
	public float p_duration {
		get{ return _duration; }
	}

	List<UITweener> _tw_list = new List<UITweener>();

	public bool p_enable {
		set {
			foreach( UITweener iter in _tw_list )
			{
				iter.enabled = value;
			}
		}
	}

	public bool p_is_end {
		get{
			foreach( UITweener iter in _tw_list )
			{
				// Exact comparison with 1 works because the finish routine forces each factor to
				// exactly 1.
				if( iter.tweenFactor != 1.0f ) {
					return false;
				}
			}

			return true;
		}
	}

	void Awake() {
		UITweener[] tw_list = gameObject.GetComponents<UITweener>();
		if( tw_list == null || tw_list.Length == 0 ) {
			return;
		}

		foreach( UITweener iter in tw_list ) {
			_tw_list.Add (iter);
		}

		// All tweeners are assumed to share the first one's duration; longer ones are snapped to
		// the end early.
		_duration = tw_list [0].duration;
	}

	public T GetTweener<T>() where T : Component {
		return gameObject.GetComponent<T>();
	}

	public void ResetBeginnig( bool play = false )
	{
		foreach( UITweener iter in _tw_list ) {
			iter.ResetToBeginning ();
			iter.tweenFactor = 0.0f;

			if( play ) {
				iter.PlayForward();
			}
		}
	}

	public void Forward( Callback OnFinished = null ) 
	{
		// An inactive object cannot run coroutines, so Forward does nothing and its callback is
		// never called.
		if( ! gameObject.activeInHierarchy ) { return; }

		p_enable = true;

		ResetBeginnig (true);

		StopAllCoroutines ();

		_on_finish = OnFinished;

		StartCoroutine (OnFinished_Start());
	}

	IEnumerator OnFinished_Start() {
		// Real time is used so the wait ignores the game's time scale.
		yield return StartCoroutine( fcCoroutineUtilities.WaitForRealTime(_duration));

		foreach( UITweener iter in _tw_list ) {
			if( iter.tweenFactor != 1.0f ) {
				iter.tweenFactor = 1.0f;
			}
		}

		/// 4.1.0 버전에서 NGUI math의 rotation 값 업데이트 문제로 BC_UpperBar와 TC_UpperBar의 Animation 출력시, contents의 UIWIDGET 영역이 보이기만 하는 문제가 발생.
		/// 이를 해결하기 위해 최종적으로 Animation 출력이 완료될때는, transform position이 다시금 mouse event를 감지할 수 있도록 약간의 오차를 조정해주어야 함.
		/// 이러한 문제가 UPGRADE 될때마다 발생 가능성 있다면, 일단은 다 동일한 문제라고 판단하고, 동일한 해결 방법을 적용해줘야 할 것으로 생각됨.
		
		transform.localScale = transform.localScale * 1.0001f;
		// Tiny scale and position nudge after the tween so the widgets receive mouse events again.
		transform.localPosition = transform.localPosition * 1.0001f;
		
		if( _on_finish != null ) {
			_on_finish();
			// Cleared after the call so a later coroutine finishing cannot invoke it a second
			// time.
			_on_finish = null;
		}
	}

	public void Reverse( Callback OnFinished = null )
	{
		// Unlike Forward, an inactive object calls the callback right away so callers are not left
		// waiting.
		if( ! gameObject.activeInHierarchy ) { 
			if( OnFinished != null ) {
				OnFinished();
			}
			return;
		}
		
		_on_finish = OnFinished;

		StopAllCoroutines ();

		foreach (UITweener iter in _tw_list) {
			iter.PlayReverse();
		}

		if( gameObject.activeSelf ) {
			StartCoroutine( OnFinished_Reverse() );
		}
	}

	IEnumerator OnFinished_Reverse() {
		yield return StartCoroutine( fcCoroutineUtilities.WaitForRealTime(_duration));
		
		foreach( UITweener iter in _tw_list ) {
			if( iter.tweenFactor != 0.0f ) {
				iter.tweenFactor = 0.0f;
			}
		}
		
		if( _on_finish != null ) {
			_on_finish();
			_on_finish = null;
		}
	}
}
