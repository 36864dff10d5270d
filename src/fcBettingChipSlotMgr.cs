/*
 * Sorts the child chip slots into three tiers by object name and picks where the next chip of a
 * given price goes. Init fills the tiers, sets their capacities and builds a shuffled visit order
 * for each tier. GetTargetSlot then walks tiers 0, 1 and 2 in that order and returns the first
 * slot that has room and accepts the price. Start calls Init, while Awake only registers the
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class fcBettingChipSlotMgr : MonoBehaviour
{
    private const int               MAX_DEPTH = 3;

    private List<List<fcBettingChipSlot>>   _slots;
    private List<List<int>>                 _order_table;

    private static fcBettingChipSlotMgr _instance = null;

    public static fcBettingChipSlotMgr GetInst()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;    
    }

    // Use this for initialization
    void Start ()
    {
        Init();
    }

    public void Init()
    {
        _slots = new List<List<fcBettingChipSlot>>();
        for (int index = 0; index < MAX_DEPTH; index++ )
        {
            _slots.Add(new List<fcBettingChipSlot>());
        }

        // Slots with any other name are reset but join no tier, so GetTargetSlot never picks them.
        fcBettingChipSlot[] slot_list = GetComponentsInChildren<fcBettingChipSlot>();
        foreach(fcBettingChipSlot slot in slot_list)
        {
            slot.Init();
            if (slot.name.Equals("Slot_01"))
            {
                _slots[0].Add(slot);
                slot._max_chip_count = 23;
            }
            else if(slot.name.Equals("Slot_02"))
            {
                _slots[1].Add(slot);
                // Integer Random.Range excludes its upper bound, so this capacity runs from 17 to
                // 20, and the Slot_03 capacity below runs from 15 to 18.
                slot._max_chip_count = 19 + Random.Range(-2,2);
            }
            else if(slot.name.Equals("Slot_03"))
            {
                _slots[2].Add(slot);
                slot._max_chip_count = 17 + Random.Range(-2, 2);
            }
        }


        _order_table = new List<List<int>>();

        for (int list_index = 0; list_index < MAX_DEPTH; list_index++ )
        {
            _order_table.Add(new List<int>());

            for (int index = 0; index < _slots[list_index].Count; index++)
            {
                _order_table[list_index].Add(index);
            }

            // Sorting by fresh Guids shuffles the indices; for example, three slots may be visited
            // as 2, 0, 1.
            _order_table[list_index] = _order_table[list_index].OrderBy(x => System.Guid.NewGuid()).ToList();
        }

    }

    public List<List<fcBettingChipSlot>> GetSlots()
    {
        return _slots;
    }

    public fcBettingChipSlot GetCenterSlot()
    {
        // This needs at least one child named Slot_01.
        return _slots[0][0];
    }

    public fcBettingChipSlot GetTargetSlot(int price)
    {
        for( int list_index = 0; list_index < MAX_DEPTH; list_index++ )
        {
            List<int>               order_list = _order_table[list_index];
            List<fcBettingChipSlot> slot_list = _slots[list_index];

            for (int order_index = 0; order_index < order_list.Count; order_index++ )
            {
                int target_index = order_list[order_index];
                bool            is_find = true;

                fcBettingChipSlot   slot = slot_list[target_index];

                if (slot.IsFull())
                {
                    is_find = false;
                }

                if( !slot.IsEqualPrice(price))
                {
                    is_find = false;
                }

                if(is_find)
                {
                    return slot;
                }
            }
        }

        // Returns null when every slot is full or holds chips of another price.
        return null;
    }
}
