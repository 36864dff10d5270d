/// <summary>
/// Supplies resource file names. SERVICE_GAMETEXT builds its name on each call from the current
/// LANGUAGE_TYPE, so it follows language changes; the other names are fixed.
/// </summary>
public class fcDataName : fcSingleton<fcDataManager>
{
    public static string SERVICE_GAMEDATA
    {
        get { return "GameData_Client.bytes"; }
    }

    public static string SERVICE_GAMETEXT
    {
        get { return "GameText_" + fcGameServiceType.LANGUAGE_TYPE.ToString() + ".bytes"; }
    }

    // Database Name(LOCALDB)
    public static readonly string GAMETEXT_NAME = "GameText.bytes";
    public static readonly string UPLOAD_FOLDER_NAME = "UploadFiles"; // 업로드 파일 폴더명(Android만 사용)

    // fcDataService
    public static readonly short DATA_DATE_SIZE = 4;
}
