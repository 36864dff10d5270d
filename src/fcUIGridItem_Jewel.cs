/*
 * Shows one jewel picture in a grid cell: SetData picks which jewel the cell holds, and RenderUI
 * copies that jewel's texture from a static dictionary shared by every cell. SetJewelDictionary
 * must fill that dictionary first, or the lookup throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIGridItem_Jewel : fcUISimpleBaseGridItem
{
    public enum fcE_Jewel
    {
        Sapphire,
        Topaz,
        Ruby,
        Emerald,
        Cheery,
        Lemon,
        Count,
    }

    private fcUITexture _jewel_texture;

    /// <summary>
    /// Stays Lemon when SetData is given a state that is not an fcE_Jewel.
    /// </summary>
    private fcE_Jewel _jewel = fcE_Jewel.Lemon;


    static Dictionary<fcE_Jewel, Texture> _jewel_texture_dic = new Dictionary<fcE_Jewel, Texture>();

    public override void InitComponents()
    {
        base.InitComponents();

        _jewel_texture = GetComponent<fcUITexture>();
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (state is fcE_Jewel)
        {
            _jewel = (fcE_Jewel)state;
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        _jewel_texture.mainTexture = _jewel_texture_dic[_jewel];
    }

    public static void SetJewelDictionary()
    {
        // Loads one texture per jewel before Count, named by the enum value plus one, so Sapphire
        // loads "1" and Lemon loads "6"; keys already present are skipped, so calling this again
        // loads nothing.
        for(fcE_Jewel el = fcE_Jewel.Sapphire; el < fcE_Jewel.Count; el++)
        {
            if (!_jewel_texture_dic.ContainsKey(el))
            {
                _jewel_texture_dic.Add(el, fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.SlotMachine, ((int)el+1).ToString()));
            }
        }
    }
}
