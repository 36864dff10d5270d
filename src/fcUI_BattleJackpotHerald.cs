/*
 * Displays a jackpot announcement: SetData with a string puts it in the notice label and plays the
 * object's default animation, and null or data of any other type is ignored.
 */
using UnityEngine;

public class fcUI_BattleJackpotHerald : fcUI
{
    UILabel _herald_label;
    Animation _animation;
    #region initialize
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_UI_Jackpot_Herald;
    }
    public override void InitComponents()
    {
        base.InitComponents();
        _herald_label = GetLabel("Label_Notice");
        _animation = GetComponent<Animation>();
    }
    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);
        if (data is string)
        {
            _herald_label.text = data as string;
            _animation.Play();
        }
    } 
    #endregion initialize
}
