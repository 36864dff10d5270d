/*
 * Static front end for the shared modal message boxes. Init must run first: it scans "UI Root
 * Global", inactive children included, initializes every fcUIMsgbox, and keeps references to the
 * yes/no, item and text-field boxes. Show packs title, text, type, callback and id into an MBData.
 * It uses the text-field box for TEXTFIELD and the yes/no box for every other type, then records
 * that box as the running one. The remaining helpers act only on the running box, which the box
 * classes clear when they finish hiding.
 */
using UnityEngine;
using System;
using MiniJSON;
using Manager;
using Tapjoy;

public static class fcMsgBox
{
    public static fcUIMsgbox _current_running_msg_box = null;
    public const int MBID_MATCHING = 1000;

    public enum  MBType
    {
        YES_NO,
        OK_ONLY,
        CANCEL_ONLY,
        DELETE_NO,
        TEXTFIELD,
        NO_CONFIRM
    }

    public enum MBResult
    {
        Not_Set = 0,
        YES,
        NO
    }

    /// <summary>
    /// Auto hides the box on a button press and runs the callback after it is gone; Self leaves the
    /// box open and runs the callback at once, so the caller must close it.
    /// </summary>
    public enum fcE_Close_Type
    {
        Auto = 0,
        Self,
    }
    
    static fcUIMsgbox _mb_yes_no = null;
    static fcUIMsgbox _mb_yes_no_item = null;
    static fcUIMsgbox _mb_textfield = null;
    
    public static void Init()
    {
        GameObject uiRoot = GameObject.Find("UI Root Global");

        fcUIMsgbox[] msgBoxs = uiRoot.GetComponentsInChildren<fcUIMsgbox>(true);

        for(int i = 0; i < msgBoxs.Length; ++i)
        {
            msgBoxs[i].InitComponents();
            // The item box is tested first because fcMsgBoxYesNo_Item derives from fcMsgBoxYesNo
            // and would otherwise match the yes/no check.
            if(msgBoxs[i] is fcMsgBoxYesNo_Item)
            {
                _mb_yes_no_item = msgBoxs[i];
            }
            else if(msgBoxs[i] is fcMsgBoxYesNo)
            {
                _mb_yes_no = msgBoxs[i];
            }
            else if(msgBoxs[i] is fcMsgBoxTextField)
            {
                _mb_textfield = msgBoxs[i];
            }
        }
    }

    /// 모두 알아서 처리하는 MsgBox
    /// NowLoadingMessageBox를 리턴해줌
    public static int Show(MBType mbType, string description, Action<MBResult> endCalback = null, int unique_id = 0, fcE_Close_Type close_type = fcE_Close_Type.Auto)
    {
        return Show(mbType, string.Empty, description, endCalback, unique_id, close_type);
    }

    /// <summary>
    /// Returns the given unique_id (0 by default), or 0 when Init found no box of the needed kind.
    /// </summary>
    public static int Show(MBType mbType, string title, string description, Action<MBResult> endCallback = null, int unique_id = 0, fcE_Close_Type close_type = fcE_Close_Type.Auto)
    {
        // Releases one input-block lock taken for the box already on screen before the new box is
        // shown.
        if (_current_running_msg_box != null)
        {
            fcUI_InputBlock.GetInst().Release();
        }
        fcMsgBoxYesNo.MBData data = new fcMsgBoxYesNo.MBData();
        data._title = title;
        data._desc = description;
        data._mb_type = mbType;
        data._end_call_back = endCallback;
        data._unique_id = unique_id;

        fcUIMsgbox mb = null;
        if (mbType == MBType.TEXTFIELD)
        {
            mb = _mb_textfield;
        }
        else
        {
            // All types other than TEXTFIELD, NO_CONFIRM included, share this single yes/no
            // instance; Show never picks the item box.
            mb = _mb_yes_no;
        }

        if (mb == null)
        {
            return 0;
        }

        mb.Show(close_type, data);
        _current_running_msg_box = mb;
        return unique_id;
    }

    /// <summary>
    /// Without the flag, the box closes as if No was pressed, so a yes/no callback receives NO.
    /// With the flag, Hide runs while the result is still Not_Set, so the yes/no callback is
    /// skipped.
    /// </summary>
    public static void AllClose(bool ignore_end_callback = false)
    {
        if (_current_running_msg_box != null)
        {
            if (ignore_end_callback == false)
            {
                _current_running_msg_box.Handler_Btn_No();
            }
            else
            {
                _current_running_msg_box.Hide();
            }
        }
    }

    /// 최고 팝업의 id값 반환
    public static int GetRunningMsgBoxUniqueID()
    {
        if (_current_running_msg_box != null)
        {
            return _current_running_msg_box.GetUniqueID();
        }
        else
        {
            return 0;
        }
    }

    /// 현재 떠있는 MsgBox를 Hide시킨다
    /// unique_id를 세팅해줬던 곳은 해당 ID값으로 hide시킨다
    public static void Hide(int unique_id)
    {
        if (_current_running_msg_box != null)
        {
            if (_current_running_msg_box.GetUniqueID() == unique_id)
            {
                _current_running_msg_box.Hide();
            }
        }
    }

    /// 바로 닫아버린다.
    /// 닫는 작업중에 다른것을 열때 사용해 볼 수 있다.
    public static void HideInstant(int unique_id)
    {
        // Skips the disappear animation and any callback: the box is deactivated and the running
        // reference cleared at once.
        if (_current_running_msg_box != null)
        {
            if (_current_running_msg_box.GetUniqueID() == unique_id)
            {
                _current_running_msg_box.gameObject.SetActive(false);
                _current_running_msg_box = null;
            }
        }
    }

    /// 내용 변경해주기
    public static void ReplaceDescText(string new_desc)
    {
        if (_current_running_msg_box == null)
        {
            return;
        }

        _current_running_msg_box.ReplaceDesc(new_desc);
    }

    public static void ReplaceTitleTest(string new_title)
    {
        if (_current_running_msg_box == null)
        {
            return;
        }

        _current_running_msg_box.ReplaceTitle(new_title);
    }
}
