/*
 * Keeps up to 20 of the game messages passed to AddMessage, each keyed by a rising counter, and
 * writes them into the attached UILabel every frame. Other code reaches the component through
 * GetInst, which Start sets. Update rebuilds the dictionary in key order and prints one line per
 * message, with the key zero-padded to four digits and the message type. Battle-room state acks
 * also show their state type inside color markup that UILabel renders.
 */
using System;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, System.Object>;
using List = System.Collections.Generic.List<System.Object>;
using Str = System.String;
using System.Linq;
using UnityEngine;

public class fcDebugMessageExcuteList : MonoBehaviour
{
    private const int _list_capacity = 20;
    private UILabel _lbl_pass_message_list;
    private Dictionary<int, fcGameMessage> _excute_message_list = new Dictionary<int, fcGameMessage>();
    /// <summary>
    /// Assigned in Start, so GetInst returns null until a component has started, and it points at
    /// the most recently started one.
    /// </summary>
    static private fcDebugMessageExcuteList _instance = null;
    private int _index_counter;

    public static fcDebugMessageExcuteList GetInst()
    {
        return _instance;
    }

    public void AddMessage(fcGameMessage message)
    {
        // The counter is pre-incremented, so the first message gets key 1 and each later one a
        // higher key.
        _excute_message_list.Add(++_index_counter, message);

        // Evicts the smallest key, which is the oldest message, until 20 remain; adding key 21
        // removes key 1.
        while (_excute_message_list.Count > _list_capacity)
        {
            int min = Int32.MaxValue;
            foreach (var item in _excute_message_list)
                if (item.Key < min)
                    min = item.Key;

            if (min != Int32.MaxValue)
                _excute_message_list.Remove(min);
        }
    }

    // Use this for initialization
    void Start ()
    {
        _instance = this;
        _lbl_pass_message_list = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update ()
    {
        string pass_list = string.Empty;
        _excute_message_list.OrderBy(key => key.Key);
        var itemList = _excute_message_list.OrderBy(key => key.Key);
        // The dictionary is rebuilt by inserting entries in ascending key order, and the loop
        // below then enumerates it.
        _excute_message_list = itemList.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
        
        foreach (var message_item in _excute_message_list)
        {
            if (message_item.Value is fcGM_Packet_BattleRoomStateAck)
            {
                // Keys print with format D4, so key 7 shows as 0007.
                pass_list += "[00FF8B]" + message_item.Key.ToString("D4") + " -> " + message_item.Value.GetType() + " : " + (message_item.Value as fcGM_Packet_BattleRoomStateAck).GetStateType() + "[-]\n";
            }
            else
            {
                pass_list += message_item.Key.ToString("D4") + " -> " + message_item.Value.GetType() + "\n";
            }
        }

        _lbl_pass_message_list.text = pass_list;
    }
}
