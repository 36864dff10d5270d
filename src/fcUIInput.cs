using UnityEngine;

public class fcUIInput : UIInput
{
    /// <summary>
    /// 인풋 후 호출되는 함수를 설정하는 함수
    /// </summary>
    public fcUIInput SetEventHandler(EventDelegate.Callback action)
    {
        // Clearing first means each call replaces any earlier submit handlers instead of adding to
        // them.
        onSubmit.Clear();
        onSubmit.Add(new EventDelegate(action));

        return this;
    }
}
