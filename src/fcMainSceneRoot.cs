/*
 * Drives lobby entry once the main scene starts. Start launches LobbyEnterProc, which locks input
 * and waits for the loading screen, the scene switch and the entry tutorial. It then releases
 * input and runs one-time lobby checks. Those checks read and clear flags on the player, league
 * and shop singletons, so each popup or request fires once until a flag is set again.
 * CheckingRecommendProductPopup runs as its own coroutine and may download and cache a product
 * image before showing the recommendation popup.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class fcMainSceneRoot : fcSceneRoot
{
    public override fcUIBase.UIType GetStartScene() { return fcUIBase.UIType.M_Scene_Lobby; }

    // 게임 초기화 및 시작
    public override void Start()
    {
        base.Start();

        // Started by name, so StopCoroutine("LobbyEnterProc") can also stop it.
        this.StartCoroutine("LobbyEnterProc");
    }

    #region Private Methods
    // 로비 진입
    private IEnumerator LobbyEnterProc()
    {
        fcSystemConfig.UseNeverSleep( false );

        // 입력 차단
        fcUI_InputBlock.GetInst().Lock();

        // Input stays locked through both waits, so taps during loading or the scene change cannot
        // reach the lobby UI.
        while (fcLoadingScreen.GetInst().IsPlaying() == true)
        {
            yield return null;
        }

        while ( fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.MainScene )
        {
            yield return null;
        }

        // 입력 차단 해제
        while (fcUI_InputBlock.GetInst().IsBlock() == true)
        {
            // Release is called until IsBlock reports false, which clears every outstanding lock
            // and not only the one taken above; this loop does not yield.
            fcUI_InputBlock.GetInst().Release();
        }

        fcTutorialManager.GetInst().PlayTutorial(fcTutorialManager.TutorialStep.ENTER);

        // The checks below wait until the entry tutorial finishes, so their popups do not cover
        // it.
        while (fcTutorialManager.GetInst().IsPlaying() == true)
        {
            yield return null;
        }
        
        // 리그 광고 체크
        this.CheckingAdAfterPlayLeague();

        if ( fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald != null )
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_UI_Jackpot_Herald, null, fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald.GetText());
        }

        // Runs alongside the rest of this method. Because it may wait on a download, its popup can
        // appear after the later checks have already run.
        base.StartCoroutine(CheckingRecommendProductPopup());

        // 상품 결제 상태를 체크한다.
        fcShopInfo.Instance.p_billing_info.CheckExistBillingInfo();

        // 로그인 퀘스트 연동 보상 요청
        if ( fcSingleton<fcGameManager>.Instance._is_need_account_connect_quest_request == true )
        {
            // The flag is cleared before sending, so the account-link reward is requested once
            // each time the flag is set.
            fcSingleton<fcGameManager>.Instance._is_need_account_connect_quest_request = false;
            fcWebPacketHandler_System.WebPacket_AccountLinkRewardReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no );
        }

        // Needs both the check flag and gold below the league entry cost; the flag is cleared so
        // the gold ad offer is shown once.
        if (fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_check_support_gold 
            && fcSingleton<fcPlayerInfo>.Instance.p_league_info.IsHasGoldSmallerThanLeagueEntryGold())
        {
            fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_need_check_support_gold = false;

            fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Lobby>(fcUIBase.UIType.M_Scene_Lobby).Handler_Btn_Gold_Ad();
        }

        //===============================
        // 리그 개방 팝업
        //===============================
        if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp < fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_limit_league_enter_exp)
        {
            // Below the entry experience the flag is reset, so reaching it later counts as a new
            // opening. Example: with a limit of 1000, exp 900 clears the flag; a later exp of 1200
            // sets it and shows the message.
            fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_open_upper_league = false;
        }
        else if(fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_open_upper_league == false)
        {
            fcSingleton<fcPlayerInfo>.Instance.p_league_info.p_is_open_upper_league = true;

            // 리그가 개방되었습니다.
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Open_Upper_Leauges"));
        }


        // 공지 부분 자동 체크
        if (fcSingleton<fcPlayerInfo>.Instance.p_is_auto_notice_check == false)
        {
            // Set before the request, so the automatic notice check runs once; it sends the last
            // checked notice number and true.
            fcSingleton<fcPlayerInfo>.Instance.p_is_auto_notice_check = true;
            
            // MsgNotice Req
            fcWebPacketHandler_System.WebPacket_NoticeBoradReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no
                                  , fcSingleton<fcPlayerInfo>.Instance.p_last_check_notice_no
                                  , true);
        }

        //===============================
        // 상점 랜덤 목록 초기 요청
        //===============================
        if(fcShopInfo.Instance.p_random_product_last_refresh_time == 0)
            fcWebPacketHandler_System.WebPacket_ShopRandomListReq( fcSingleton<fcPlayerInfo>.Instance.p_player_no );

    }

    // 리그 플레이가 가능한지 판단
    private void CheckingAdAfterPlayLeague()
    {
        // Consumes the pending interstitial flag. The flag is cleared without an ad when the
        // player owns a Pension item or fails the level or gold test. When both tests pass and an
        // ad is loaded, it is cleared and the ad shown. If no ad is loaded yet, the flag stays set
        // for the next lobby entry.
        if ( fcSingleton<fcPlayerInfo>.Instance.p_is_exist_watch_interstitial_ad == true )
        {
            // 광고 구매가 빠진 경우일때
            if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType( fcE_ITEM_TYPE.Pension ) == null)
            {
                // Example: with a threshold of level 5, a level 6 player with gold at least the
                // league entry gold can see the ad, while a level 4 player only has the flag
                // cleared.
                bool is_allow_player_level = fcSingleton<fcDataManager>.Instance.GetPlayerLevel(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp) >= fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.AdAllowPlayerLevelAfterLeague);
                bool can_play_league = fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold >= fcSingleton<fcDataManager>.Instance.GetMissionDataOne(fcE_BATTLE_TYPE.League).p_enter_gold;

                if(is_allow_player_level && can_play_league)
                {
                    if(fcAdManager.Instance.IsLoadedInterstitialAd())
                    {
                        fcSingleton<fcPlayerInfo>.Instance.p_is_exist_watch_interstitial_ad = false;
                        fcAdManager.Instance.ShowInterstitialAd();
                    }
                }
                else
                {
                    fcSingleton<fcPlayerInfo>.Instance.p_is_exist_watch_interstitial_ad = false;
                }
            }
            else
            {
                fcSingleton<fcPlayerInfo>.Instance.p_is_exist_watch_interstitial_ad = false;
            }
        }
    }

    private IEnumerator CheckingRecommendProductPopup()
    {
        // Marks the first bought-time product whose shop data has a positive rank as recommended;
        // break keeps only that first match, and entries with no shop data or rank 0 are skipped.
        foreach ( fcShopProductBuyTimeData shop_product_data in fcShopInfo.Instance.GetProductBuyTimeDatas() )
        {
            fcDataInfoShop shop_data = fcShopInfo.Instance.GetShopData( shop_product_data._shop_key );
            if(shop_data != null && shop_data.p_rank > 0)
            {
                fcShopInfo.Instance.ExistRecommendProduct( shop_product_data._shop_key, false );
                break;
            }
        }

        if( fcShopInfo.Instance.IsExistRecommendProduct()
            && fcShopInfo.Instance.p_need_show_recommend_product_popup == true )
        {
            // Cleared before any download, so if the download fails the coroutine ends and the
            // popup is not shown on this entry.
            fcShopInfo.Instance.p_need_show_recommend_product_popup = false;

            fcDataInfoShop shop_data = fcShopInfo.Instance.GetShopData(fcShopInfo.Instance.p_recommend_shop_key);
            // 해당 이미지가 폴더에 없을 경우 신규 다운로드를 받아온다.
            if (File.Exists(Application.persistentDataPath + "/" + shop_data.p_image) == false)
            {
                using (UnityWebRequest request = UnityWebRequest.GetTexture(fcVersionInfo.s_special_product_url + shop_data.p_image))
                {
                    fcUI_Loading_Indicator.GetInst().Show(0.0f, false);

                    yield return request.Send();

                    // On error the indicator is hidden and the coroutine ends without a popup.
                    if (request.isError)
                    {
                        fcUI_Loading_Indicator.GetInst().Hide();
                        yield break;
                    }

                    fcUI_Loading_Indicator.GetInst().Hide();

                    Texture2D tex = DownloadHandlerTexture.GetContent(request);
                    tex.name = shop_data.p_image;

                    // Re-encoded as PNG and written under the same name, so the next existence
                    // check finds it.
                    File.WriteAllBytes(Application.persistentDataPath + "/" + tex.name, tex.EncodeToPNG());
                }
            }

            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Recommend_Product, null, shop_data, true);
        }
    }
    #endregion
}
