/*
 * Switches the game between scenes and remembers which one is current. ChangeScene ignores a
 * request for the scene that is already current and stores the optional end callback. It then
 * either loads the target at once, which happens only for the StartScene-to-LoginScene step, or
 * starts the AsyncLoading coroutine through the global object. Both paths record the new scene
 * only after loading, then run the stored callback through ExcuteCallBack. The coroutine reads the
 * callback field only when it ends, so a later ChangeScene made before that point changes which
 * callback it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class fcSceneManager : fcSingleton<fcSceneManager>
{
    /// <summary>
    /// Holds the enum's default until the first change finishes, and is updated only after a load
    /// completes, never when one begins.
    /// </summary>
    fcE_GAMESCENE_TYPE _current_game_scene;

    private System.Action _end_callback;

    public fcE_GAMESCENE_TYPE p_current_game_scene
    {
        get { return _current_game_scene; }
    }

    public void ChangeScene(fcE_GAMESCENE_TYPE targetScene, System.Action end_callback = null)
    {
        // Returning here also means a repeated request for the current scene never runs its
        // callback.
        if (targetScene == _current_game_scene)
            return;

        _end_callback = end_callback;

        // This is the only synchronous step, with no loading screen; every other change goes
        // through the coroutine.
        if (_current_game_scene == fcE_GAMESCENE_TYPE.StartScene && targetScene == fcE_GAMESCENE_TYPE.LoginScene)
        {
            InstantLoading(targetScene);
        }
        else
        {
            IEnumerator proc = AsyncLoading(targetScene);
            fcGlobalObject.p_GlobalObject.InvokeCoroutine(proc);

            // Leaving MainScene for any scene other than StartScene or LoginScene also calls the
            // friends-battle notice's scene-change handler.
            if (_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
            {
                if (targetScene != fcE_GAMESCENE_TYPE.StartScene && targetScene != fcE_GAMESCENE_TYPE.LoginScene)
                {
                    fcUI_FriendsBattleNotice.Instance.Handler_Btn_No_For_Change_Scene();
                }
            }
        }
    }


    /// <summary>
    /// Shows the loading screen and loads the target by one of four routes: BigWheel01,
    /// BattleScene, coming from LoginScene, or any other scene by its enum value. It then records
    /// the scene, frees memory, hides or switches the loading screen and runs the callback.
    /// </summary>
    private IEnumerator AsyncLoading(fcE_GAMESCENE_TYPE targetScene)
    {
        // 버전 숨기기
        fcGlobalObject.p_GlobalObject.ActiveVersionObj(false);

        // 로딩창 켜기
        fcLoadingScreen.GetInst().SetMapLoading(false);
        // Reset here so the battle branch below can wait until it becomes true again.
        fcLoadingScreen.GetInst()._is_show_user_data = false;
        // Coming from LoginScene with a non-battle target, no loading screen is shown; that path
        // relies on the login scene's title animation instead.
        if (targetScene == fcE_GAMESCENE_TYPE.BattleScene)
        {
            fcLoadingScreen.GetInst().Show(fcLoadingScreen.ScreenType.Battle);
        }
        else if(_current_game_scene != fcE_GAMESCENE_TYPE.LoginScene)
        {
            fcLoadingScreen.GetInst().Show(fcLoadingScreen.ScreenType.Normal);
        }

        // 로딩창 켜질때까지 대기 (연출이 바쁨)
        if (fcLoadingScreen.GetInst().IsPlaying())
        {
            yield return new WaitForSeconds(1.5f);
        }

        // Build index 6 replaces every open scene, then build index 5 is added on top; this route
        // reports no progress.
        if (targetScene == fcE_GAMESCENE_TYPE.BigWheel01)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(6);
            UnityEngine.SceneManagement.SceneManager.LoadScene(5, LoadSceneMode.Additive);
        }
        // 배틀씬
        else if (targetScene == fcE_GAMESCENE_TYPE.BattleScene)
        {
            // 리그전
            if (fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.League)
            {
                // 전광판 광고 있는지 여부
                fcSingleton<fcPlayerInfo>.Instance.p_is_exist_watch_interstitial_ad = true;
            }

            // 마지막 입장 리그 표시
            if (fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.AI ||
                fcSingleton<fcBattleManager>.Instance.p_data_mission.p_battle_type == fcE_BATTLE_TYPE.League)
            {
                fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_show_last_enter_league = true;
            }

            // 유저 정보가 표시될때까지 대기
            while (!fcLoadingScreen.GetInst()._is_show_user_data)
            {
                yield return null;
            }

            // 배경씬 세팅
            string background_scene_name = fcSingleton<fcBattleManager>.Instance.p_data_mission.p_background_scene_name;

            // The background scene is loaded by name in single mode, replacing all open scenes,
            // and build index 3 is added asynchronously; only that additive load drives the
            // progress bar.
            UnityEngine.SceneManagement.SceneManager.LoadScene(background_scene_name);
            AsyncOperation proc = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
            
            while (!proc.isDone)
            {
                fcLoadingScreen.GetInst().ChangeProgressValue(proc.progress);
                yield return null;
            }

            // 배경씬
            Scene background_scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(background_scene_name);
            // The background scene's root objects are scanned so its own cameras can be switched
            // off and its table colliders adjusted.
            GameObject[] root_objects = background_scene.GetRootGameObjects();
            if (root_objects != null)
            {
                for (int i = 0; i < root_objects.Length; i++)
                {
                    // Passing true includes inactive children, so cameras that start disabled are
                    // found too.
                    Camera[] cameras = root_objects[i].GetComponentsInChildren<Camera>(true);
                    for (int j = 0; j < cameras.Length; j++)
                    {
                        // 투사기 카메라는 끄지 않는다.
                        if (cameras[j].GetComponent<GlobalProjectorManager>() == null)
                        {
                            // 카메라가 있다면 끈다. 카지노에서 필요하지 않는 카메라임. 전체 씬이 카지노 로비가 되버림.
                            cameras[j].gameObject.SetActive(false);
                        }
                    }

                    BoxCollider[] bc_array = root_objects[i].GetComponentsInChildren<BoxCollider>(true);
                    for (int j = 0; j < bc_array.Length; j++)
                    {
                        if (bc_array[j].name.Contains("Table"))
                        {
                            // Colliders whose name contains Table get a fixed centre and size and
                            // render queue 1999, one below the 2000 given to Goldcount renderers,
                            // so tables draw before gold counters.
                            bc_array[j].center = new Vector3(0, 0, -0.185f);
                            bc_array[j].size = new Vector3(3.585244f, 2.206748f, 0.37f);
                            bc_array[j].GetComponent<MeshRenderer>().materials[0].renderQueue = 1999;
                        }
                        if (bc_array[j].name.Contains("Goldcount"))
                        {
                            bc_array[j].GetComponent<MeshRenderer>().materials[0].renderQueue = 2000;
                            bc_array[j].GetComponent<MeshRenderer>().materials[0].SetColor("_Color", Color.white);
                        }
                    }
                }
            }
        }
        // 로그인 씬에서 넘어올때 - 타이틀 끄고, 로비씬 도중 로딩, BGM 켬.
        else if (_current_game_scene == fcE_GAMESCENE_TYPE.LoginScene)
        {
            if (targetScene == fcE_GAMESCENE_TYPE.StartScene)
            {
                // From LoginScene to StartScene, build index 0 replaces the open scenes and the
                // version label is shown again.
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);

                // 버전 보여주기
                fcGlobalObject.p_GlobalObject.ActiveVersionObj(true);
            }
            else
            {
                // 타이틀 끄기
                fcLoginSceneRoot.p_instance.HideChildScene();

                // For every other target from LoginScene, build index 2 is added whatever the
                // target is. The title hide animation is awaited, then build index 1 is unloaded
                // and lobby music starts.
                AsyncOperation proc = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
                while (!proc.isDone)
                {
                    yield return null;
                }

                // 타이틀 끝!
                fcLoginSceneRoot.p_instance.PlayGameTitleHideAnimation();
                while (fcLoginSceneRoot.p_instance.IsPlayingAnimation())
                {
                    yield return null;
                }

                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(1);
            
                fcSingleton<fcSoundManager>.Instance.PlayBGM(fcE_SOUND_TYPE.BGM_Lobby, 2.0f);
            }
        }
        else
        {
            // The enum value itself is used as the build index, so these fcE_GAMESCENE_TYPE values
            // must match the build order.
            AsyncOperation proc = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync((int)targetScene);
            while (!proc.isDone)
            {
                fcLoadingScreen.GetInst().ChangeProgressValue(proc.progress);
                yield return null;
            }
        }

        // Still reads the scene being left; coming from LoginScene, the bar is left as it is.
        if (_current_game_scene != fcE_GAMESCENE_TYPE.LoginScene)
        {
            // 로딩바 100% 감
            fcLoadingScreen.GetInst().ChangeProgressValue(1.0f);
        }

        //씬 변경 후 현재상태 갱신
        _current_game_scene = targetScene;

        // 메모리정리 (끼익 또는 팍 하는 사운드를 막기 위해서)
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Waits one frame after the cleanup before touching the loading screen.
        yield return null;

        // 로딩창 끄기
        if (targetScene == fcE_GAMESCENE_TYPE.BattleScene)
        {
            // Battles keep the loading screen up and switch it to map-loading mode rather than
            // hiding it.
            fcLoadingScreen.GetInst().SetMapLoading(true);
        }
        else
        {
            if (fcLoadingScreen.GetInst().IsPlaying())
            {
                // 레디화면이 흰색 Blur 효과가 있으므로 빠르게 꺼버린다.
                fcLoadingScreen.GetInst().Hide();
            }
        }

        ExcuteCallBack();
    }

    /// <summary>
    /// Loads by enum value as build index. The scene is recorded and the callback runs in the same
    /// call, while SceneManager.LoadScene only finishes the load in the next frame.
    /// </summary>
    private void InstantLoading(fcE_GAMESCENE_TYPE targetScene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)targetScene);

        //씬 변경 후 현재상태 갱신
        _current_game_scene = targetScene;

        // 메모리정리 (끼익 또는 팍 하는 사운드를 막기 위해서)
        System.GC.Collect();

        ExcuteCallBack();
    }

    /// <summary>
    /// Does nothing when no callback was given; the field is not cleared, so it stays set until the
    /// next ChangeScene.
    /// </summary>
    private void ExcuteCallBack()
    {
        if (_end_callback != null)
        {
            _end_callback();
        }
    }
}
