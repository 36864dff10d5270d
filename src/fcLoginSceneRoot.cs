/*
 * Scene root for the login scene. It publishes itself as a static instance once Start runs and
 * takes its start UI from fcLoginInfo. It also exposes the title animation under the
 * UIScene_Start01_Login child, so callers can play it and poll IsPlayingAnimation before moving
 * on.
 */
using UnityEngine;

public class fcLoginSceneRoot : fcSceneRoot
{
    private static fcLoginSceneRoot _instance;
    private Animation               _game_title_animation;

    public static fcLoginSceneRoot p_instance { get { return fcLoginSceneRoot._instance; } }

    private void Awake() 
    {
        Transform game_title_transform = this.transform.Find("UIScene_Start01_Login");
        _game_title_animation = game_title_transform.GetComponentInChildren<Animation>();
    }

    public override fcUIBase.UIType GetStartScene()
    {
        return fcSingleton<fcLoginInfo>.Instance.GetUseLoginScene();
    }

    // 게임 메인
    public override void Start()
    {
        // The instance is set here rather than in Awake, so p_instance stays null until this
        // scene's Start has run.
        fcLoginSceneRoot._instance = this;
        base.Start();

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "09. 로그인 씬 진입");
    }

    public void HideChildScene() 
    {
        fcSingleton<fcUIManager>.Instance.Hide( this.GetStartScene() );
    }

    public void PlayGameTitleHideAnimation()
    {
        _game_title_animation.Play();
    }

    public bool IsPlayingAnimation()
    {
        return _game_title_animation.isPlaying;
    }
}
