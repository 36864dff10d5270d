/*
 * Shows up to 12 recent big wheel results, each as "x" plus the win rate of the recorded index.
 * InitComponents finds the node objects by child names "1" to "12". RenderUI reads the shared
 * record list: slots past the list's count are hidden, the last entry is yellow and the rest are
 * white.
 */
using System;
using UnityEngine;

[fcComponent]
public class fcUI_BWRecordPanel : fcUI
{
    public class RecrodNode
    {
        public Transform _parent;

        public UISprite _spr_back;
        public UILabel _lbl_num;

        public void SetVisble(bool arg)
        {
            _parent.gameObject.SetActive(arg);
        }

        public void SetData(string record, Color color)
        {
            _lbl_num.text = record;

            _spr_back.color = color;
            _lbl_num.color = color;
        }
    }

    /// <summary>
    /// Twelve slots, matching the record cap in fcBigWheelDataMgr.
    /// </summary>
    RecrodNode[] record_node = new RecrodNode[12];

    public override fcUIBase.UIType GetUIType() { return fcUIBase.UIType.BW_RecordPanel; }

    public override void InitComponents()
    {
        base.InitComponents();

        for( int i = 0; i < record_node.Length; ++i)
        {
            record_node[i] = new RecrodNode();
            // Child names are 1-based while the array is 0-based.
            record_node[i]._parent = transform.Find((i+1).ToString());

            record_node[i]._spr_back = record_node[i]._parent.Find("Spr_BG").GetComponent<UISprite>();
            record_node[i]._lbl_num = record_node[i]._parent.Find("Lbl_Numb").GetComponent<UILabel>();
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();

        var record_data = fcBigWheelDataMgr.GetRecord();

        for (int i = 0; i < record_node.Length; ++i)
        {
            if( i >= record_data._record_list.Count)
            {
                record_node[i].SetVisble(false);
                continue;
            }

            record_node[i].SetVisble(true);
            
            string text = string.Empty;
            // If the win-rate lookup throws, the exception is swallowed and the node shows empty
            // text but stays visible.
            try
            {
                text =
                    string.Format("x {0}", fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelWinInfo(record_data._record_list[i])._win_rate);
            }catch(Exception)
            {

            }

            // The last list entry is the most recent, since AddRecord appends to the end.
            if(i == record_data._record_list.Count -1)
            {
                record_node[i].SetData(text, Color.yellow);
            }
            else
            {
                record_node[i].SetData(text, Color.white);
            }
        }
    }
}
