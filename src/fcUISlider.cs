/// <summary>
/// NGUI slider with a single change handler, in the manner of fcUIButton and fcUIInput.
/// </summary>
public class fcUISlider : UISlider
{
	/// <summary>
	/// Replaces every earlier change handler.
	/// </summary>
	public fcUISlider SetEventHandler(EventDelegate.Callback action)
	{
		onChange.Clear();
		onChange.Add(new EventDelegate(action));

		return this;
	}
}
