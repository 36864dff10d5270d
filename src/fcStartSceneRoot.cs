/*
 * Runs the start scene's boot sequence as a coroutine. It shows a loading indicator, initialises
 * plugins and system services, loads the start text table and holds the title for about three
 * seconds. It then patches data and loads game text, data, effects and dummy names in order. Each
 * load failure shows an OK box whose callback quits the application, logs a numbered step and ends
 * the coroutine. A four-tap gesture in fcUIScene_Start calls SetAdmin, which makes the sequence
 * pause on a text-field box. After the logo animation stops, it hides the indicator and switches
 * to the login scene.
 */
using UnityEngine;
using System.Collections;

public class fcStartSceneRoot : fcSceneRoot
{
    /// <summary>
    /// Set by SetAdmin during the start hold and read once after it.
    /// </summary>
    private bool _is_admin = false;

    private Animation   _game_title_logo_anim;

    public override fcUIBase.UIType GetStartScene() { return fcUIBase.UIType.S_Scene_Start; }


    public void SetAdmin() { this._is_admin = true; }

    private void Awake()
    {
        this._game_title_logo_anim = this.transform.Find("UIScene_Start01_Login").GetComponentInChildren<Animation>();
    }

    /// <summary>
    /// Unity runs a Start that returns IEnumerator as a coroutine, so the yields below spread the
    /// boot over frames.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        // Reset after base.Start, so admin taps count only from here until the check after the
        // hold.
        _is_admin = false;

        fcUIScene_Start start_scene = fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Start>(fcUIBase.UIType.S_Scene_Start);

        yield return new WaitForSeconds(0.1f);
        
        fcUI_Loading_Indicator.GetInst().Show(0.0f);

        // Marks the start of initialisation so the hold below can subtract the time already spent.
        float start_time = Time.time;

        fcFirebase.Initialize();
        fcMessageAlarm.Initialize();

        // 택조이 초기화
        fcTapjoy.Initialize();

        // 앱스 플라이어
        fcAppsFlyer.Initialize();

        // 광고 매니저 초기화
        fcAdManager.Initialize();

        // CMP
        CMPAnalyticsManager.Initialize();
        CMPAnalyticsManager.track();

        // 구글 서비스
        fcGoogleSignIn.Initialize();

        // 페이스북
        fcFacebook.Initialize();

        // 시스템 설정값 로드.
        fcSystemConfig.Init();

        // 사운드 초기화
        if ( !fcSingleton<fcSoundManager>.Instance.Init() )
        {
            fcPluginLogManager.LogEvent(true, "진행", "실패", "01. 사운드 매니저 초기화");
        }

        // 사용자 환경 로드
        fcSingleton<fcUserConfig>.Instance.LoadOption();

        // 메세지 박스 초기화
        fcMsgBox.Init();

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "01. 플러그인 초기화 및 시스템 세팅");

        // 텍스트 로드
        fcSingleton<fcGameText>.Instance.ClearTable();
        // This failure box uses a fixed English message because the text table it would read from
        // was just cleared and failed to load.
        if ( !fcSingleton<fcGameText>.Instance.LoadStartTextTable() )
        {
            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                               , "Failed to load text.\nPlease try again."
                               , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "02. 스타트 텍스트 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "02. 스타트 텍스트 로드");

        start_scene.SetCopyright();

        start_scene.SetStateText(fcSingleton<fcGameText>.Instance.GetText("GT_DownLoad_Message_0"));

        float diff_time = Time.time - start_time;

        // Pads the time since start_time to three seconds: if initialisation took 1.2 s, the wait
        // is 1.8 s.
        yield return new WaitForSeconds(3.0f - diff_time);
        

        if (this._is_admin == true)
        {
            bool pause = true;
            // The text-field result is ignored; the coroutine only waits until the box closes.
            fcMsgBox.Show(fcMsgBox.MBType.TEXTFIELD, string.Empty, string.Empty, (fcMsgBox.MBResult mbresult) => { pause = false; });
            while (pause == true)
            {
                yield return null;
            }
        }

        // ----- 데이터 패치 처리

        // 버전 체크 및 데이터 패치
        fcSingleton<fcDataPatcher>.Instance.Start();
        // Polled every frame; none of the loads below start until the patcher reports done.
        while ( fcSingleton<fcDataPatcher>.Instance.IsDone() != true )
        {
            yield return null;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "03. 버전 체크 및 패치");

        // 텍스트 로드
        if ( !fcSingleton<fcGameText>.Instance.AppendTextTable() )
        {
            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                           , fcSingleton<fcGameText>.Instance.GetText("GT_Web_Down_Error_GameText")
                           , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "04. 게임 텍스트 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "04. 게임 텍스트 로드");

        // 게임 데이터 로드
        if ( !fcSingleton<fcDataManager>.Instance.LoadData() )
        {
            string str = fcSingleton<fcGameText>.Instance.GetText("GT_Web_Down_Error_GameData");
            // The suffix (1), (2) or (3) tells whether the data, effect or dummy-name load failed
            // under the same message.
            str += "(1)";

            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                           , str
                           , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "05. 게임 데이터 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "05. 게임 데이터 로드");

        // 이펙트 데이터 로드
        if ( !fcSingleton<fcEffectManager>.Instance.Load() )
        {
            string str = fcSingleton<fcGameText>.Instance.GetText("GT_Web_Down_Error_GameData");
            str += "(2)";

            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                           , str
                           , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "06. 이펙트 데이터 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "06. 이펙트 데이터 로드");

        // 더미 이름 로드
        if ( !fcSingleton<fcDummyNameManager>.Instance.Load() )
        {
            string str = fcSingleton<fcGameText>.Instance.GetText("GT_Web_Down_Error_GameData");
            str += "(3)";

            fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY
                           , str
                           , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "07. 더미 이름 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "07. 더미 이름 로드");


        // 언어가 사용 가능한지 체크
        if ( fcSingleton<fcDataManager>.Instance.p_other_data.IsUsableLanguage( fcGameServiceType.LANGUAGE_TYPE ) == false )
        {
            fcGameServiceType.LANGUAGE_TYPE = fcE_LANGUAGE_TYPE.ENG;
        }

        // 게임 텍스트 로드
        if ( !fcSingleton<fcDataManager>.Instance.LoadGameDataText() )
        {
            fcMsgBox.Show(   fcMsgBox.MBType.OK_ONLY
                           , fcSingleton<fcGameText>.Instance.GetText("GT_Web_Down_Error_GameText")
                           , ( fcMsgBox.MBResult result ) => { Application.Quit(); } );

            fcPluginLogManager.LogEvent(true, "진행", "실패", "08. 게임 데이터 부속 텍스트 로드");
            yield break;
        }

        fcPluginLogManager.LogEvent(true, "진행", "게임기동", "08. 게임 데이터 부속 텍스트 로드");

        // 구글 결제 초기화
        fcUnityIAP.Initialize();

        
        // Waits for the title logo animation to finish so the scene change does not cut it off.
        while (this._game_title_logo_anim.isPlaying)
        {
            yield return null;
        }
        fcUI_Loading_Indicator.GetInst().Hide();

        fcSingleton<fcSceneManager>.Instance.ChangeScene( fcE_GAMESCENE_TYPE.LoginScene );
    }
}
