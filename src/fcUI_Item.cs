/*
 * Maps an item to its icon texture by loading its image name from the resource folder matching its
 * type: player icons from the player icon folder, card images from the card back folder,
 * everything else from the item icon folder.
 */
using qc;
using UnityEngine;

/// <summary>
/// fc UI_ Item. 
/// </summary>
public class fcUI_Item {

    public static Texture GetItemTexture(fcDataInfoItem item_data)
    {
        if (item_data.p_item_type == fcE_ITEM_TYPE.PlayerIcon)
            return fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.PlayerIcon, item_data.p_image);
        else if (item_data.p_item_type == fcE_ITEM_TYPE.CardImage)
            return fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.CardBack, item_data.p_image);
        else
            return fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.ItemIcon, item_data.p_image);
    }
}
