/*
 * Holds the card materials set in the Inspector and hands them out through a static instance.
 * GetMaterial picks one of four per-suit arrays by card type and indexes it by number, and
 * GetJokerMaterial picks one of two joker materials by a flag.
 */
using UnityEngine;

public class CardMaterialMgr : MonoBehaviour
{
    public Material[]   _diamon;
    public Material[]   _spade;
    public Material[]   _heart;
    public Material[]   _clover;
    public Material     _joker_color;
    public Material     _joker_black;

    /// <summary>
    /// This is set only in Start, so GetInst returns null to any caller that runs before this
    /// component's Start.
    /// </summary>
    private static CardMaterialMgr _instance = null;

    public static CardMaterialMgr GetInst()
    {
        return _instance;
    }

    // Use this for initialization
    void Start ()
    {
        _instance = this;
    }

    public Material GetJokerMaterial(bool is_color)
    {
        if (is_color)
        {
            return _joker_color;
        }
        else
        {
            return _joker_black;
        }
    }

    public Material GetMaterial(fcE_CARD_TYPE card_type, int number)
    {
        Material[]  list = null;

        switch(card_type)
        {
            case fcE_CARD_TYPE.Clover:
                list = _clover;
                break;

            case fcE_CARD_TYPE.Dia:
                list = _diamon;
                break;

            case fcE_CARD_TYPE.Heart:
                list = _heart;
                break;

            case fcE_CARD_TYPE.Spade:
                list = _spade;
                break;

            default:
                break;
        }

        if(list == null)
        {
            return null;
        }

        // The arrays are indexed from number 2: number 2 reads element 0 and number 10 reads
        // element 8. So number must lie between 2 and the array length plus one.
        return list[number - 2];
    }
}
