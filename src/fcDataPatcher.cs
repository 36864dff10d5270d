using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System;
using System.Globalization;

public class fcDataPatcher : fcSingleton<fcDataPatcher>
{
#if UNITY_EDITOR
    public readonly string _version_url = @"http://cdn.game-cdn.example/CustomPoker/";
#else
	public readonly string _version_url = Environment.GetEnvironmentVariable("GAME_VERSION_URL") ?? "http://cdn.game-cdn.example/CustomPoker/";
#endif

    private System.Text.StringBuilder _str_builder = new System.Text.StringBuilder();

    private bool _is_done;
    private bool _is_error;

    private fcUIScene_Start _start_scene;

    public fcDataPatcher()
    {
    }

    public bool IsDone()
    {
        return _is_done;
    }

    public void Start()
    {
        _is_done = false;
        _is_error = false;
        _start_scene = fcUIManager.Instance.GetUI<fcUIScene_Start>(fcUIBase.UIType.S_Scene_Start);

        fcGlobalObject.p_GlobalObject.StartCoroutine(ProcWebDown());
    }

    void ProcLocalLoad()
    {
        fcVersionInfo.Init();
        TextAsset file = Resources.Load("GameData/ver") as TextAsset;
        using (MemoryStream stream = new MemoryStream(file.bytes))
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                fcVersionInfo.LoadInfo(reader.ReadToEnd(), "ver.txt", false);
            }
        }

        bool _is_wait_web_maintainance = true;
        fcWebPacketHandler_Auth.WebPacket_MaintainanceInfoReq((is_maintainance) =>
        {
            _is_wait_web_maintainance = is_maintainance;
            if (!_is_wait_web_maintainance)
            {
                _is_done = true;
            }
        });
    }

    private IEnumerator ProcWebDown()
    {
        fcVersionInfo.Init();
        
        while (fcVersionInfo.IsExsitNextVersionData())
        {
            string cur_version_file_name = fcVersionInfo.s_next_ver_name;
            using (UnityWebRequest request = UnityWebRequest.Get(_version_url + cur_version_file_name))
            {
                yield return request.Send();
                if (request.isError)
                {
                    OnError(cur_version_file_name, request.error);
                    yield break;
                }
                else
                {
                    fcVersionInfo.LoadInfo(request.downloadHandler.text, cur_version_file_name, true);
                }
            }
        }


        bool is_wait_user_confirm = false;

        if (!fcVersionInfo.IsSkipMaintenance())
        {
            is_wait_user_confirm = true;
            if ( fcVersionInfo.s_service_inspection_time.Length > 0)
            {
                System.DateTime now_time = DateTime.UtcNow.AddHours(9);
                using (WWW www = new WWW("https://www.google.com"))
                {
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        try
                        {
                            // 현재 시간으로 재설정
                            CultureInfo provider = CultureInfo.InvariantCulture;
                            now_time = DateTime.ParseExact(www.responseHeaders["DATE"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", provider.DateTimeFormat, DateTimeStyles.AdjustToUniversal).ToUniversalTime().AddHours(9);
                        }
                        catch (Exception)
                        {
                            now_time = DateTime.UtcNow.AddHours(9);
                        }
                    }
                }

                try
                {
                    DateTime end_time = DateTime.Parse(fcVersionInfo.s_service_inspection_time);

                    TimeSpan time_span = end_time.Subtract(now_time);
                    if (time_span.TotalSeconds <= 0)
                    {
                        time_span = new TimeSpan();
                    }
                    string sz_msg = fcGameText.Instance.GetText("GT_NAK_SERVICE_MAINTENANCE");
                    string time_value = fcTimer.Instance.GetMaintanenceTImeString(time_span);
                    sz_msg = sz_msg.Replace("{value}", time_value);

                    if (time_span.TotalSeconds <= 0)
                    {
                        sz_msg = fcGameText.Instance.GetText("GT_SERVICE_MAINTENANCE");
                    }

                    fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, sz_msg, (result) =>
                    {
                        fcPluginLogManager.LogEvent(true, "진행", "실패", "03. 점검", string.Empty);
                        Application.Quit();
                    }, 0, fcMsgBox.fcE_Close_Type.Auto);
                    is_wait_user_confirm = true;

                }
                catch
                {
                    is_wait_user_confirm = true;
                }
            }
            else
            {
                is_wait_user_confirm = false;
            }

            while (is_wait_user_confirm)
            {
                yield return null;
            }

            bool _is_wait_web_maintainance = true;
            fcWebPacketHandler_Auth.WebPacket_MaintainanceInfoReq((is_maintainance) =>
            {
                _is_wait_web_maintainance = is_maintainance;
                if (_is_wait_web_maintainance)
                {
                    fcPluginLogManager.LogEvent(true, "진행", "실패", "03. 점검2", string.Empty);
                }
            });

            while (_is_wait_web_maintainance)
            {
                yield return null;
            }
        }

        if (fcVersionInfo.p_client_update_type == fcVersionInfo.fcE_Client_Update_Type.Necessary)
        {//필수
            is_wait_user_confirm = true;
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcGameText.Instance.GetText("GT_Client_Update_Necessary", true), (result) =>
            {
                fcPluginLogManager.LogEvent(true, "진행", "실패", "03. 필수 업데이트", string.Empty);
                WebViewObject.OpenURL(fcVersionInfo.s_AppStoreLink);
                Application.Quit();
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
        else if (fcVersionInfo.p_client_update_type == fcVersionInfo.fcE_Client_Update_Type.Advice)
        {//선택적
            is_wait_user_confirm = true;
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcGameText.Instance.GetText("GT_Client_Update_Advice", true), (result) =>
            {
                if (result == fcMsgBox.MBResult.YES)
                {
                    fcPluginLogManager.LogEvent(true, "진행", "실패", "03. 선택 업데이트", string.Empty);
                    WebViewObject.OpenURL(fcVersionInfo.s_AppStoreLink);
                    Application.Quit();
                }
                else
                {
                    is_wait_user_confirm = false;
                }
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
        while (is_wait_user_confirm)
        {
            yield return null;
        }

        List<string> rsc_file_name_list = new List<string>();

        rsc_file_name_list.Add("GameData_Client");        
        rsc_file_name_list.Add("GameText_" + fcE_LANGUAGE_TYPE.ENG.ToString());

        if (rsc_file_name_list.Contains("GameText_" + fcGameServiceType.LANGUAGE_TYPE.ToString()) == false)
        {
            rsc_file_name_list.Add("GameText_" + fcGameServiceType.LANGUAGE_TYPE.ToString());
        }

        for (int i = 0; i < rsc_file_name_list.Count; i++)
        {
            string cur_down_file_name = rsc_file_name_list[i];

            string server_version = string.Empty;
            string local_version = string.Empty;

            bool success = GetCheckSum(cur_down_file_name + ".bytes", ref local_version);
            if (success)
            {
                using (UnityWebRequest request = UnityWebRequest.Get(fcVersionInfo.s_Data_CDN + cur_down_file_name + ".txt"))
                {
                    yield return request.Send();
                    if (request.isError)
                    {
                        OnError(cur_down_file_name + ".txt", request.error);
                        yield break;
                    }
                    server_version = request.downloadHandler.text;
                }
            }

            if (!success || (!local_version.Equals(server_version)))
            {                
                if (cur_down_file_name.Contains("GameData_Client"))
                {
                    string_Expension.Set(_str_builder, fcGameText.Instance.GetText("GT_Down_Data", true));
                }
                else if (cur_down_file_name.Contains("GameText_"))
                {
                    string_Expension.Set(_str_builder, fcGameText.Instance.GetText("GT_Down_Text", true));
                }
                _start_scene.SetStateText(_str_builder.ToString());                
                yield return new WaitForSeconds(0.5f);

                // 클라이언트 데이터 다운로드
                WWW request = new WWW(fcVersionInfo.s_Data_CDN + cur_down_file_name + ".compress");
                while (!request.isDone)
                {
                    yield return null;
                }

                if (request.error != null)
                {
                    continue;
                }

                fcSingleton<fcLocalFileManager>.Instance.Save(cur_down_file_name + ".bytes", request.bytes, true);
                yield return new WaitForSeconds(0.5f);
            }
        }

        if(_is_error == false)
        {
            _is_done = true;
        }
    }

    private string ToTitleCase(string str)
    {
        return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str);
    }

    private void OnError(string file_name, string err_msg)
    {
        _is_error = true;
        fcPluginLogManager.LogEvent(true, "진행", "실패", "03. 버전 체크 및 패치", file_name + " - " + err_msg);

        fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, file_name + " - " + err_msg, (result) =>
        {
            Application.Quit();
        }, 0, fcMsgBox.fcE_Close_Type.Auto);
    }


    // 파일명으로 로컬에 있는 체크썸값 가져오기
    public bool GetCheckSum(string file_name, ref string local_version)
    {
        string path = fcLocalFileManager.GetLocalPath() + file_name;
        if( File.Exists(path) == false)
        {
            local_version = string.Empty;
            return false;
        }

        using (FileStream reader = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            reader.Seek(reader.Length - fcDataName.DATA_DATE_SIZE, SeekOrigin.Begin);
            byte[] data = new byte[fcDataName.DATA_DATE_SIZE];
            int num_read = reader.Read(data, 0, fcDataName.DATA_DATE_SIZE);
            if( num_read != fcDataName.DATA_DATE_SIZE)
            {
                local_version = string.Empty;
                return false;
            }

            local_version = BitConverter.ToInt32(data, 0).ToString();            
        }
        return true;
    }
}
