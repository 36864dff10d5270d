using UnityEngine;

/// <summary>
/// fc Scene root.
/// </summary>
public class fcSceneRoot : MonoBehaviour {


	/// <summary>
	/// OVERRIDE 하여 시작 Scene 을 정의한다.
	/// </summary>
	/// <returns>The start scene.</returns>
	public virtual fcUIBase.UIType GetStartScene()
	{
		return fcUIBase.UIType.Not_Set;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start()
	{
		// The previous scene's UI is cleared before this scene registers its own screens.
		fcSingleton<fcUIManager>.Instance.ClearCurrentUI();

		fcUIBase temp = null;
		// 자식 UI 를 등록 후 시작 scene 을 설정하여 시작한다.
		for (int i = 0; i < transform.childCount; i++)
		{
			temp = transform.GetChild(i).GetComponent<fcUIBase>();

			// Only direct children that have an fcUIBase are registered; deeper descendants are
			// ignored.
			if (temp != null)
			{
				fcSingleton<fcUIManager>.Instance.AddUI(temp, true);
			}
		}

		fcSingleton<fcUIManager>.Instance.Show(GetStartScene(), null, null, false);
	}
}
