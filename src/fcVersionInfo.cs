/*
 * Parses a key=value text into static client settings and decides whether the installed app needs
 * an update. LoadInfo reads each line and sends version lines for this platform to a list and all
 * other lines to a map. _SetInfo copies known keys into fields and server addresses.
 * _CompareVersoin compares the matching server version with Application.version to set the update
 * type and the next version file. IsSkipMaintenance compares a key entered by the user with one
 * decoded from the server value.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class fcVersionInfo
{
    /// <summary>
    /// Only version lines whose first token matches this value, ignoring case, are used.
    /// </summary>
    private static string _local_type = "Android";

    /// <summary>
    /// Stays None until _CompareVersoin finds a newer server version; nothing in this class sets it
    /// back to None.
    /// </summary>
    private static fcE_Client_Update_Type _client_update_type = fcE_Client_Update_Type.None;

    public enum fcE_Client_Update_Type
    {
        None,
        Necessary,  // 필수
        Advice      // 권장
    };
    public static fcE_Client_Update_Type p_client_update_type
    {
        get
        {
            return _client_update_type;
        }
    }

    public static readonly string s_default_ver_name = "ver.txt";
    /// <summary>
    /// An empty value means there is no further version file to load. Init sets the default, and
    /// LoadInfo clears it.
    /// </summary>
    public static string s_next_ver_name = string.Empty;

    public static string s_AppStoreLink = string.Empty;       // 구글 스토어 링크
    public static string s_CDN = string.Empty;        // 서비스 CDN 링크
    public static string s_Data_CDN = string.Empty;   // 서비스 데이터 CDN 링크
    public static string s_encryption_skip_key = string.Empty; // 스킵 키 : 서버에 저장된 스킵키, 서버에서 e 받아옴
    public static string s_input_skip_key = string.Empty;   // 스킵 키 : 서버에 저장된 스킵키와 비교, 유저가 입력함
    public static string s_access_terms_url = string.Empty;     // 약관 URL
    public static string s_customer_service_mail = string.Empty;    // 고객 메일
    public static string s_service_inspection_time = string.Empty;  // 서버 점검 시간
    private static string s_gameinfo_service_active = string.Empty; // 게임 공지 API 활성화 상태
    public static List<string> s_gameinfo_service_active_list = new List<string>(); // 게임 공지 API 경로 리스트
    public static string s_special_product_url = string.Empty;       // 스페셜 상품 URL
    public static string s_offerwall_active = string.Empty; // 오퍼월 활성화
    public static string s_write_purchase_log = "true";// 구매로그 기록을 할 것인지 안할것인지

    public static bool IsExsitNextVersionData()
    {
        if (s_next_ver_name == string.Empty)
            return false;

        return true;
    }

    public static void Init()
    {
        s_next_ver_name = s_default_ver_name;
    }

    public static void LoadInfo(string strInfo, string file_name, bool check_version = true)
    {
        s_next_ver_name = string.Empty;

        strInfo = strInfo.Replace("\r", string.Empty);
        // Removes a leading byte-order mark. An empty strInfo throws here at index 0.
        if (strInfo[0] == 0xFEFF)
        {
            strInfo = strInfo.Substring(1, strInfo.Length - 1);
        }

        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
        Dictionary<string, string> mapData = new Dictionary<string, string>();

        string[] infos = strInfo.Split('\n');
        for (int i = 0; i < infos.Length; ++i)
        {
            // 0은 라인 피드
            if (infos[i].Length == 0)
                continue;

            // Blank lines, lines starting with ';', lines without '=' and lines that end right
            // after '=' are skipped.
            if (infos[i][0] == ';')
                continue;

            string strSource = infos[i];
            int nEqu = strSource.IndexOf('=');
            if (nEqu == -1)
                continue;

            if (nEqu + 1 >= strSource.Length)
                continue;

            // Only the first '=' splits the line, so "cdn=a=b" gives key "cdn" and value "a=b".
            // Keys are lower-cased.
            string strCmd = strSource.Substring(0, nEqu);
            string strValue = strSource.Substring(nEqu + 1, strSource.Length - (nEqu + 1));

            string cmd = strCmd.ToLower();
            // Any key containing "version" marks a line of the form platform,version,file. For
            // example "Android,1.2.3,ver.txt" adds the pair (1.2.3, ver.txt). For a repeated
            // version the first pair is kept.
            if (cmd.Contains("version") == true)
            {
                string[] token = strValue.Split(',');
                if (_local_type.ToLower() != token[0].ToLower())
                {
                    continue;
                }

                KeyValuePair<string, string> pair = new KeyValuePair<string, string>(token[1], token[2]);
                bool isAdd = true;
                foreach (KeyValuePair<string, string> p in list)
                {
                    if (p.Key == pair.Key)
                    {
                        isAdd = false;
                    }
                }
                if (isAdd)
                    list.Add(pair);
            }
            else
            {
                // A duplicate key makes Dictionary.Add throw.
                mapData.Add(cmd, strValue);
            }
        }

        _SetInfo(mapData);

        if (check_version == true)
            _CompareVersoin(list, file_name);
    }

    /// <summary>
    /// Keys missing from the map leave the fields unchanged. The web packet base URLs are
    /// reassigned from the player's server address info on every call.
    /// </summary>
    static void _SetInfo(Dictionary<string, string> list)
    {
        SetInfo(list, "data_cdn", ref s_Data_CDN);
        SetInfo(list, "cdn", ref s_CDN);
        SetInfo(list, "skip_key", ref s_encryption_skip_key);
        SetInfo(list, "access_terms", ref s_access_terms_url);
        SetInfo(list, "customer_service", ref s_customer_service_mail);

        SetInfo(list, "gameinfo_service_active", ref s_gameinfo_service_active);
        SetInfo(list, "service_inspection_time", ref s_service_inspection_time);

        SetInfo(list, "special_product_url", ref s_special_product_url);
        SetInfo(list, "offerwall_active", ref s_offerwall_active);
        SetInfo(list, "write_purchase_log", ref s_write_purchase_log);
        // Must run after gameinfo_service_active is read, because the list is built from that
        // field.
        SetGameInfoServiceList(list);

        SetInfo(list, "link_android", ref s_AppStoreLink);

        if (list.ContainsKey("auth_base_address"))
            fcPlayerInfo.Instance.p_server_address_info.p_auth_base_address = list["auth_base_address"];
        if (list.ContainsKey("game_base_address"))
            fcPlayerInfo.Instance.p_server_address_info.p_game_base_address = list["game_base_address"];
        if (list.ContainsKey("rank_base_address"))
            fcPlayerInfo.Instance.p_server_address_info.p_rank_base_address = list["rank_base_address"];

        if (list.ContainsKey("matching_server_ip"))
            fcPlayerInfo.Instance.p_server_address_info.p_matching_server_ip = list["matching_server_ip"];
        if (list.ContainsKey("matching_server_port"))
            fcPlayerInfo.Instance.p_server_address_info.p_matching_server_port = System.Convert.ToInt32(list["matching_server_port"]);

        fcWebPacket_Auth.BaseUrlAddress = fcPlayerInfo.Instance.p_server_address_info.p_auth_base_address;
        fcWebPacket_Game.BaseUrlAddress = fcPlayerInfo.Instance.p_server_address_info.p_game_base_address;
        fcWebPacket_Rank.BaseUrlAddress = fcPlayerInfo.Instance.p_server_address_info.p_rank_base_address;
    }

    /// <summary>
    /// Stops at the entry for this app's version and remembers the version of the last "ver.txt"
    /// entry seen up to that point. If the entry names fileName, its version is compared. Otherwise
    /// its file becomes s_next_ver_name and the remembered version is compared.
    /// </summary>
    static void _CompareVersoin(List<KeyValuePair<string, string>> list, string fileName)
    {
        if (list.Count <= 0)
            return;

        string serverVersion = string.Empty;
        string targetFileName = string.Empty;

        foreach (KeyValuePair<string, string> p in list)
        {
            if (p.Value == "ver.txt")
            {
                targetFileName = p.Key;
            }

            if (p.Key != Application.version)
                continue;

            // 서버 버전 체크하는 부분
            if (p.Value == fileName)
                serverVersion = p.Key;
            else
                s_next_ver_name = p.Value;

            break;
        }

        if (serverVersion.Length <= 0)
            serverVersion = targetFileName;

        string svStr = serverVersion;

        char[] tok = { '.' };
        string[] serverVersionInfo = svStr.Split(tok);
        // Each version needs at least three dot-separated numbers; otherwise no decision is made.
        if (serverVersionInfo.Length < 3)
            return;

        int serverMajorVer = int.Parse(serverVersionInfo[0]);
        int serverMinorVer = int.Parse(serverVersionInfo[1]);
        int serverPatchVer = int.Parse(serverVersionInfo[2]);

        string[] clientVersionInfo = Application.version.Split(tok);
        if (clientVersionInfo.Length < 3)
            return;

        int clientMajorVer = int.Parse(clientVersionInfo[0]);
        int clientMinorVer = int.Parse(clientVersionInfo[1]);
        int clientPatchVer = int.Parse(clientVersionInfo[2]);

        // A newer major or minor version gives Necessary, and a newer patch alone gives Advice.
        // For example, 1.3.0 against client 1.2.9 is Necessary, and 1.2.5 against 1.2.4 is Advice.
        if (serverMajorVer > clientMajorVer)
        {
            _client_update_type = fcE_Client_Update_Type.Necessary;
        }
        else if (serverMajorVer == clientMajorVer
            && serverMinorVer > clientMinorVer)
        {
            _client_update_type = fcE_Client_Update_Type.Necessary;
        }
        else if (serverMajorVer == clientMajorVer
            && serverMinorVer == clientMinorVer
            && serverPatchVer > clientPatchVer)
        {
            _client_update_type = fcE_Client_Update_Type.Advice;
        }
    }

    public static bool IsSkipMaintenance()
    {
        // True only when both keys are non-empty and the input equals the decoded server key.
        if (s_encryption_skip_key != string.Empty && s_input_skip_key != string.Empty && s_input_skip_key == fcVersionInfo.Decryption(s_encryption_skip_key))
        {
            return true;
        }

        return false;
    }

    const int op = 11;
    const int num = 3;
    /// <summary>
    /// Each comma-separated integer, minus 11 and minus 3 times its position, becomes one
    /// character; for example "76,80" gives 65 and 66, which is "AB".
    /// </summary>
    private static string Decryption(string key)
    {
        char[] delimiterChar = { ',' };

        string[] splitKeys = key.Split(delimiterChar);
        string returnText = string.Empty;
        for (int i = 0; i < splitKeys.Length; ++i)
        {
            returnText += (char)(int.Parse(splitKeys[i]) - op - (num * i));
        }
        return returnText;
    }

    static void SetInfo(Dictionary<string, string> mapVersionInfo, string key, ref string value)
    {
        // Replaces value only when the key exists in the map.
        value = !mapVersionInfo.ContainsKey(key) ? value : mapVersionInfo[key];
    }

    /// <summary>
    /// Each name in the active list selects the key "gameinfo_service_" plus that name; for example
    /// "a,b" collects gameinfo_service_a and gameinfo_service_b and skips absent keys.
    /// </summary>
    static void SetGameInfoServiceList(Dictionary<string, string> list)
    {
        s_gameinfo_service_active_list.Clear();
        string[] active_list = s_gameinfo_service_active.Split(',');

        for (int i = 0; i < active_list.Length; i++)
        {
            string key = "gameinfo_service_" + active_list[i];

            if (list.ContainsKey(key) == true)
                s_gameinfo_service_active_list.Add(list[key]);
        }
    }

    /// <summary>
    /// Returns the field itself, so the next load clears the list the caller holds.
    /// </summary>
    public static List<string> GetGameInfoService()
    {
        return s_gameinfo_service_active_list;
    }
}
