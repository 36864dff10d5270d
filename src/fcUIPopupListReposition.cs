/*
 * On click, waits a tenth of a second, then finds Drop-down List under the parent and moves it
 * left by its collider width and down 80 units.
 */
using UnityEngine;

public class fcUIPopupListReposition : MonoBehaviour {
	void OnClick(){
		Invoke ("Reposition", 0.1f);
	}

	void Reposition(){
		GameObject popupList = fcGameObject.FindChild (gameObject.transform.parent.gameObject, "Drop-down List");

		if( popupList == null ) {
			return;
		}

		NGUITools.AddWidgetCollider (popupList);

		BoxCollider boundary = popupList.GetComponent<BoxCollider> ();

		popupList.gameObject.transform.localPosition = new Vector3 (
			-boundary.size.x, -80.0f, 0.0f
		);

	}
}
