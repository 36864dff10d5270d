/*
 * Keeps the card atlas and exposes this component through a static accessor that Start assigns, so
 * GetInst returns null before then.
 */
using UnityEngine;

public class fcAtlasManager : MonoBehaviour
{
    private static fcAtlasManager _instance = null;

    public UIAtlas _card_atlas;

    public static fcAtlasManager GetInst()
    {
        return _instance;
    }

    void Start()
    {
        _instance = this;
    }
}
