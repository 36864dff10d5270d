/*
 * At Start, shifts this object by half the children's total size so they center on its position.
 * The size is the first child's collider size times the child count.
 */
using UnityEngine;

public class fcUITableCenterPos : MonoBehaviour {

	public bool _x_center;
	public bool _y_center;
	
	void Start () {
	
		Vector2 size = Vector2.zero;
		
		if( gameObject.transform.childCount > 0 ) {
			Transform child = gameObject.transform.GetChild(0);
			
			bool is_exist = false;
			
			if( child.gameObject.GetComponent<Collider>() != null ) {
				is_exist = true;
			}
			// for beating compulsion destroy of COL info
			if( is_exist == false ) {
				NGUITools.AddWidgetCollider( child.gameObject );
			}
			
			// A collider added only for measuring is destroyed afterwards, leaving the child as it
			// was.
			BoxCollider box_col = child.gameObject.GetComponent<Collider>() as BoxCollider;
			
			size.x = box_col.size.x * gameObject.transform.childCount;
			size.y = box_col.size.y * gameObject.transform.childCount;
			
			if( is_exist == false ) {
				Destroy( child.gameObject.GetComponent<Collider>() );
			}
		}
		
		Vector3 pos = gameObject.transform.localPosition;
		
		// Only one axis moves; x wins when both flags are set.
		if (_x_center) {
			pos.x -= size.x * 0.5f;
		} else if (_y_center) {
			pos.y += size.y * 0.5f;
		}
		
		gameObject.transform.localPosition = pos;
	}
}
