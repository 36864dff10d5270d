/*
 * Invalidates every child widget found at Start, inactive ones included, on every frame.
 */
using UnityEngine;

public class fcUIRebuild : MonoBehaviour {
	UIWidget[] _widgets;

	void Start () {
		_widgets = transform.GetComponentsInChildren<UIWidget> (true);
	}
	
	void Update () {
		foreach (UIWidget iter in _widgets) {
			iter.Invalidate (true);
		}
	}
}
