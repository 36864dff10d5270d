/*
 * Scrolls the scroll view so that a given child of Grid, or a world position, comes into view.
 * Move shifts the panel to the target, clamps it with RestrictWithinBounds, reads the clamped
 * position and moves back. It then either jumps there or springs there with SpringPanel.
 */
using UnityEngine;

/// <summary>
///		fcUIScrollView의 특정 위치로 자동이동 처리하는 스크립트
/// </summary>
public class fcUIScrollViewMove : MonoBehaviour
{
	private UIScrollView _sv;
	private UIPanel _panel;

	public float MoveSpeed = 13.0f;

	void Awake() {
		_panel = gameObject.GetComponent<UIPanel> ();
		if (_panel == null) {
			return;
		}

		_sv = gameObject.GetComponent<UIScrollView> ();
		if (_sv == null) {
			return;
		}
	}
	
	
	// 0부터
	public void Move( int index ) {
		GameObject go = GetChild (index);
		
		if( go != null ) {
			Move( go.transform.position, false);
		}
	}


	/////////////////


	public void Move( Vector3 pos, bool is_immediately = false) {
		if (_sv.canMoveHorizontally) {
			pos.y = 0.0f;
		} else {
			pos.x = 0.0f;
		}
		pos.z = 0.0f;

		// Negating the target in panel space gives the panel offset that brings the target to the
		// panel origin; each locked axis keeps its current value.
		Vector3 constrainOffset = -_panel.cachedTransform.InverseTransformPoint(pos);

		if (!_sv.canMoveHorizontally) {
			constrainOffset.x = _panel.cachedTransform.localPosition.x;
		}
		
		if (!_sv.canMoveVertically) {
			constrainOffset.y = _panel.cachedTransform.localPosition.y;
		}
		

		Vector3 start = _panel.cachedTransform.localPosition;
		

		// Moving, clamping and moving back measures where the bounds let the panel stop, without
		// leaving it there.
		_move_panel (constrainOffset);
		_sv.RestrictWithinBounds (true, _sv.canMoveHorizontally, _sv.canMoveVertically);

		Vector3 end = _panel.cachedTransform.localPosition;
		_move_panel (start);

		

		if (is_immediately) {
			Vector3 move = end - start;

			_panel.gameObject.transform.localPosition = end;
			Vector2 cur_clip_offset = _panel.clipOffset;
			cur_clip_offset.x -= move.x;
			cur_clip_offset.y -= move.y;
			_panel.clipOffset = cur_clip_offset;

		} else {
			SpringPanel.Begin(_panel.gameObject, end, MoveSpeed);
		}
	}


	/////////////////

	private void _move_panel(Vector3 pos ) {

		Vector3 start = _panel.cachedTransform.localPosition;
		Vector3 end = pos;
		
		// Shifting the clip offset opposite to the move keeps the clipped region fixed on screen
		// while the content moves.
		_panel.cachedTransform.localPosition = end;

		Vector3 move = end - start;

		Vector2 cur_clip_offset = _panel.clipOffset;
		cur_clip_offset.x -= move.x;
		cur_clip_offset.y -= move.y;
		_panel.clipOffset = cur_clip_offset;
	}


	void OnMoveFinish() {
		_sv.RestrictWithinBounds (true, false, true);
	}


	/////////////////

	private GameObject GetChild( int index ) {
		GameObject go_grid = fcGameObject.FindChild (gameObject, "Grid");
		if (go_grid == null && go_grid == null) {
			return null;
		}

		// An out-of-range index returns null, so Move(int) does nothing.
		if( index < 0 || index >= go_grid.transform.childCount ){
			return null;
		}

		Transform trans = go_grid.transform.GetChild (index);
		if( trans == null ) {
			return null;
		}
		
		return trans.gameObject;
	}
}
