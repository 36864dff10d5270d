// Stand-ins for NGUI's UICamera (the current touch, set by whoever delivers touches), UIRoot, UIAnchor, UIAtlas and
// UISpriteData: plain holders of the values set on them.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
	// -1 is the left mouse button; -2 and -3 are the right and middle ones.
	public static int currentTouchID = -1;
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 pixelOffset = Vector2.zero;
	public bool runOnlyOnce = true;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Material spriteMaterial;
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}
