/*
 * Queues game messages and, on each Update call, runs them in arrival order and removes those that
 * ran. Battle messages are held back while a direction lock or battle loading is on. A battle
 * start drops pending battle messages, and too many room-state messages outside loading drop the
 * whole queue and close the battle connection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcGameMessageManager : fcSingleton<fcGameMessageManager>
{
    public fcGameMessage _debug_current_message;

    public List<fcGameMessage> _message_list = new List<fcGameMessage>();
    public List<fcGameMessage> _work_done_list = new List<fcGameMessage>();
    public List<fcGameMessage> _loading_list = new List<fcGameMessage>();

    private bool _is_battle_loading;
    private bool _is_battle_direction;

    /// <summary>
    /// Write-only; the battle start and run handlers set it to gate battle messages.
    /// </summary>
    public bool p_is_battle_loading
    {
        set { _is_battle_loading = value; }
    }

    public bool p_is_battle_direction
    {
        get { return _is_battle_direction; }
        set { _is_battle_direction = value; }
    }

    public void SetDirectionLock()
    {
        p_is_battle_direction = true;
    }

    public void SetDirectionRelease()
    {
        p_is_battle_direction = false;
    }

    public void AddMessage(fcGameMessage gm)
    {
        // A new battle start discards queued battle messages and the loading list, while
        // non-battle messages stay queued.
        if (gm is fcGM_Packet_StartBattleAck)
        {
            var message_list = new List<fcGameMessage>();
            
            for(int cnt_i = 0; cnt_i < _message_list.Count; ++cnt_i)
            {
                if(_message_list[cnt_i].p_is_battle_message == true)
                {
                    message_list.Add(_message_list[cnt_i]);
                }
            }

            for(int cnt_i = 0; cnt_i < message_list.Count; ++cnt_i)
            {
                _message_list.Remove(message_list[cnt_i]);
            }

            message_list.Clear();

            _loading_list.Clear();
        }
        else if (gm is fcGM_Packet_BattleRoomStateAck && fcLoadingScreen.GetInst() != null)
        {
            // Room-state messages recorded during loading are not counted; for example, five
            // uncounted room-state messages already queued when a sixth arrives clear the queue
            // and close the battle connection, and the sixth is never added.
            if (fcLoadingScreen.GetInst().IsPlaying() == false)
            {
                int count = 0;
                for (int i = 0; i < _message_list.Count; i++)
                {
                    if (_loading_list.Contains(_message_list[i]) == true)
                    {
                        continue;
                    }

                    if (_message_list[i] is fcGM_Packet_BattleRoomStateAck)
                    {
                        count += 1;
                    }
                }

                if (count >= 5)
                {
                    _message_list.Clear();
                    fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.CheckCardError, fcE_NET_TYPE.Battle);
                    return;
                }
            }
            else
            {
                // While loading plays, every queued room-state message is recorded, possibly more
                // than once, so the count skips it later.
                for (int i = 0; i < _message_list.Count; i++)
                {
                    if (_message_list[i] is fcGM_Packet_BattleRoomStateAck)
                    {
                        _loading_list.Add(_message_list[i]);
                    }
                }
            }
        }

        _message_list.Add(gm);
    }

    public void Update()
    {
        if (_message_list.Count > 0)
        {
            fcGameMessage gm = null;
            for (int i = 0; i < _message_list.Count; i++)
            {
                gm = _message_list[i];
                // Held messages stay queued and keep their order for a later Update.
                if (gm.p_is_battle_message == true && _is_battle_direction == true)
                {
                    continue;
                }

                if (gm.p_is_battle_message == true && _is_battle_loading == true)
                {
                    continue;
                }

                _work_done_list.Add(gm);

                // An exception from a message is caught and ignored; the message was already
                // marked done, so it is still removed.
                try
                {
                    gm.Update();
                }
                catch (Exception)
                {

                }
            }

            // Removal happens after the pass, since removing inside the index loop would skip the
            // next message.
            if (_work_done_list.Count > 0)
            {
                for (int i = 0; i < _work_done_list.Count; i++)
                {
                    _message_list.Remove(_work_done_list[i]);
                }

                _work_done_list.Clear();
            }            
        }
    }
}
