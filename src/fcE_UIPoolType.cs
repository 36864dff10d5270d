/// <summary>
/// Layers that fcUIPool puts pooled UI on; a notification badge lives on the UI layer 5.
/// </summary>
public enum fcE_UIPoolType
{
	UI_Notification = 5,
}
