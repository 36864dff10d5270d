/*
 * Loads assets from Unity Resources folders by mapping a folder enum to a path prefix and removing
 * the file extension, since Resources.Load takes paths without one. The generic Load casts the
 * result and gives null when the asset is missing or of another type. LoadText reads a TextAsset
 * from ScriptText and returns an empty string when the asset is absent.
 */
using UnityEngine;


public class fcResourceManager : fcSingleton<fcResourceManager>
{
    public enum ResourceFolderType
    {
        GameText,
        GameData,
        ScriptText, //! 텍스트    
        Textures,   //Textures
        Country,
        ItemIcon,
        PlayerIcon,
        SlotMachine,
        League,     //!< 리그 아이콘 파일 경로
        Emoticon,
        CardBack,
        RankIcon,
        Root
    };

    /*!
     * \brief 리소스 로딩, Resource folder 하위에 있어야함
     *
     * @param name  리소스 이름(확장자 포함)
     * @return
     *      return object
     */
    public object Load(ResourceFolderType targetFolder, string assetName)
    {
        // Example: ItemIcon with "sword.png" loads "Textures/ItemIcon/sword".
        assetName = RemoveExtextion(assetName);
        string loadPath = GetFolder(targetFolder) + assetName;
        object obj = Resources.Load(loadPath);
        return obj;
    }

    public T Load<T>(ResourceFolderType targetFolder, string assetName) where T : Object
    {
        object obj = Load(targetFolder, assetName);
        return obj as T;
    }

    public string LoadText(string file_name)
    {
        // Calls through the singleton Instance rather than this.
        TextAsset text = fcSingleton<fcResourceManager>.Instance.Load<TextAsset>(ResourceFolderType.ScriptText, file_name);
        if (text != null)
        {
            return text.text;
        }
        return string.Empty;
    }

    /// <summary>
    /// Root maps to no prefix and loads from the Resources root. An enum value not in the switch
    /// also gets an empty prefix.
    /// </summary>
    private string GetFolder(ResourceFolderType folder)
    {
        string res = string.Empty;

        switch (folder)
        {
            case ResourceFolderType.GameText:
                return "GameText/";
            case ResourceFolderType.GameData:
                return "GameData/";
            case ResourceFolderType.ScriptText:
                return "ScriptText/";
            case ResourceFolderType.Textures:
                return "Textures/";
            case ResourceFolderType.Country:
                return "Textures/Country/";
            case ResourceFolderType.ItemIcon:
                return "Textures/ItemIcon/";
            case ResourceFolderType.PlayerIcon:
                return "Textures/PlayerIcon/";
            case ResourceFolderType.SlotMachine:
                return "Textures/SlotMachine/";
            case ResourceFolderType.League:
                return "Textures/League/";
            case ResourceFolderType.Emoticon:
                return "Emoticon/Prefabs/";
            case ResourceFolderType.CardBack:
                return "Textures/CardBack/";
            case ResourceFolderType.RankIcon:
                return "Textures/RankIcon/";
            case ResourceFolderType.Root:
                return string.Empty;
        }

        return res;
    }

    private string RemoveExtextion(string text)
    {
        // Keeps only the text before the first dot, so "a.b.png" becomes "a", not "a.b".
        string[] splitString = text.Split('.');
        return splitString[0];
    }
}
