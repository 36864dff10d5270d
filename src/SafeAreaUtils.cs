using UnityEngine;

/// <summary>
/// Screen area free of notches, in pixels. No inset is known here, so it is the whole screen.
/// </summary>
public static class SafeAreaUtils
{
	public static Rect Get()
	{
		return new Rect(0f, 0f, Screen.width, Screen.height);
	}
}
