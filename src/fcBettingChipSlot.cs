/*
 * One chip stack on the betting table. It accepts chips of a single price up to a capacity and
 * keeps their shadow projectors so that only one shadow shows at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcBettingChipSlot : MonoBehaviour
{
    public int  _max_chip_count;

    /// <summary>
    /// Zero means the stack is empty. The first RegistChip fixes the price, which stays until Init
    /// resets it.
    /// </summary>
    public int  _chip_price;
    public int  _chip_count;

    public HashSet<ShadowProjector>    _shadow_projectors = new HashSet<ShadowProjector>();

    public void Init()
    {
        _chip_count = 0;
        _chip_price = 0;
        _shadow_projectors.Clear();
    }

    public bool IsFull()
    {
        if (_chip_count >= _max_chip_count)
        {
            return true;
        }

        return false;
    }

    public bool IsEqualPrice(int price)
    {
        // An empty stack accepts any price.
        if (_chip_price == 0)
        {
            return true;
        }

        if (_chip_price == price)
        {
            return true;
        }

        return false;
    }

    public void RegistChip( int price, ShadowProjector shadow_projector)
    {
        if (_chip_price == 0)
        {
            _chip_price = price;
        }

        _shadow_projectors.Add(shadow_projector);

        _chip_count++;
    }

    public void SetLastShadow( ShadowProjector shadow_projector )
    {
        // Enables only the projector equal to the argument and switches off all the others. None
        // stays on if the argument was never registered.
        foreach( ShadowProjector item in _shadow_projectors )
        {
            if(shadow_projector.Equals(item))
            {
                item.enabled = true;
            }
            else
            {
                item.enabled = false;
            }
        }
    }
}
