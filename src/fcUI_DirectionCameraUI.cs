using UnityEngine;

// 직접 조종 하는 카메라시 나타나는 스킬 이미지를 보여주는 UI
public class fcUI_DirectionCameraUI : fcUI
{
    /// <summary>
    /// Only the UI type is supplied here; everything else comes from the base class.
    /// </summary>
    public fcUI_DirectionCameraUI()
    {
    }

    /************************************************************************
	*   UI Override Function
	************************************************************************/
    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.B_DirectionCameraUI;
    }

    public override void InitComponents()
    {
        base.InitComponents();
    }
}
