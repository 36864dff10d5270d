/*
 * Shows the message manager's queue in the attached UILabel every frame: the message currently
 * marked as running comes first, followed by each waiting message in list order. The first waiting
 * message is tagged "< Wait". Battle-room state acks also show their state type, and the current
 * one is wrapped in color markup. When no message is current, the text starts with "Empty".
 */
using System.Collections.Generic;
using UnityEngine;

public class fcDebugMessageQueue : MonoBehaviour
{
    private UILabel lbl;
    public UILabel lbl_pass = null;

	// Use this for initialization
	void Start ()
    {
        lbl = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        string msg = "Empty";

        // Reads the manager's list and current-message fields directly on every frame.
        List<fcGameMessage> message_list = fcGameMessageManager.Instance._message_list;
        if (fcGameMessageManager.Instance._debug_current_message != null)
        {
            if (fcGameMessageManager.Instance._debug_current_message is fcGM_Packet_BattleRoomStateAck)
            {
                msg = "[00FF8B]" + fcGameMessageManager.Instance._debug_current_message.GetType() + " < ------- Cur : " +
                    (fcGameMessageManager.Instance._debug_current_message as fcGM_Packet_BattleRoomStateAck).GetStateType() + "[-]\n";
            }
            else
            {
                msg = fcGameMessageManager.Instance._debug_current_message.GetType() + " <------- Cur\n";
            }
        }

        for (int i = 0; i < message_list.Count; i++)
        {
            if (message_list[i] is fcGM_Packet_BattleRoomStateAck)
            {
                msg += message_list[i].GetType() + " : " + (message_list[i] as fcGM_Packet_BattleRoomStateAck).GetStateType();
            }
            else
            {
                msg += message_list[i].GetType();
            }
            // Only index 0, the head of the list, gets the " < Wait" marker.
            if (i == 0)
                msg += " < Wait";
            msg += "\n";
        }

        lbl.text = msg;
    }
}
