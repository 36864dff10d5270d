/*
 * Holds inspector-set size, depth, color and a full-size flag, with no behavior of its own.
 */
using UnityEngine;

public class fcUIWidgetSize : MonoBehaviour {
	public bool m_bFullsize = false;
	public int m_width;
	public int m_height;
	public int m_depth;
	public Color m_color = Color.white;
}
