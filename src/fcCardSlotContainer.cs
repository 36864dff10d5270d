using UnityEngine;
using System;


/// <summary>
/// Fixed row of slot transforms plus the cards registered to them, one card per slot index.
/// </summary>
public class fcCardSlotContainer : MonoBehaviour
{

    public float _slot_width;
    public float _slot_height;
    public Vector3 _slot_euler_angle = Vector3.zero;

    public Transform[] _slots;

    private fcPlayingCard[] _regist_cards;

    #region 슬롯 정렬 및 초기화 
    [ContextMenu("Execute")]
    public virtual void Reposition()
	{
		Vector3 rot = Vector3.zero;

		_slots = new Transform[this.transform.childCount];

		float slot_start_x_pos = 0;
		float default_width = _slot_width * _slots.Length;

		// Both branches compute the same start, so odd and even counts centre alike.
		if (_slots.Length % 2 == 0)
		{
			slot_start_x_pos = -(default_width / 2) + _slot_width / 2;
		}
		else
		{
			slot_start_x_pos = -(default_width / 2) + _slot_width / 2;
		}

		for (int i = 0; i < this.transform.childCount; i++)
		{
			Vector3 pos = new Vector3((slot_start_x_pos + i * _slot_width), i * _slot_height, 0);
			this.transform.GetChild(i).eulerAngles = _slot_euler_angle;
			this.transform.GetChild(i).localPosition = pos;
			_slots[i] = this.transform.GetChild(i);
		}
	}
    /// <summary>
    /// 컨테이너에 저장된 카드에대한 참조를 얻어온다. 
    /// </summary>
    /// <param name="playing_card">카드에 대한 참조를 얻어온다</param>
    /// <returns></returns>
    public Transform GetRegistSlot(fcPlayingCard playing_card)
    {
        // Matches cards by reference, unlike UnregistCard, which matches by uid.
        for (int i = 0; i < _regist_cards.Length; i++)
        {
            // 등록된 카드의 참조값과 동일한 참조값인지?
            if (_regist_cards[i] != null && _regist_cards[i].Equals(playing_card))
            {
                return _slots[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 가장 앞에서부터 비어있는 슬롯에 카드를 추가한다. 
    /// </summary> 
    /// <param name="playing_card">등록시킬 카드</param>
    public void RegistCard(fcPlayingCard playing_card)
    {
        // Uses the first gap, or the card count when there are no gaps. It overruns when every slot
        // is full.
        int slot_index = this.GetMinimunEmptySlot();
        if (slot_index == int.MinValue)
            slot_index = this.GetRegistCardCount();
        RegistCard(slot_index, playing_card);
    }
    /// <summary>
    /// 정해진 위치에 카드를 추가한다 
    /// </summary>
    /// <param name="slot_index"></param>
    /// <param name="playing_card"></param>
    public void RegistCard(int slot_index, fcPlayingCard playing_card)
    {
        // Overwrites whatever card was in the slot. Throws if Init has not run or the index is out
        // of range.
        _regist_cards[slot_index] = playing_card;
        playing_card.p_parent_slot_container = this;
    }
    /// <summary>
    /// 카드를 해제한다.
    /// </summary>
    /// <param name="playing_card"></param>
    public void UnregistCard(fcPlayingCard playing_card)
    {
        // Clears every slot holding this uid, not just the first one.
        for (int i = 0; i < _regist_cards.Length; i++)
        {
            if (_regist_cards[i] != null)
                if (_regist_cards[i].p_card_uid == playing_card.p_card_uid)
                {
                    _regist_cards[i] = null;
                }
        }
    }
    /// <summary>
    /// 다음 카드를 위치시킬 슬롯; 현재까지 등록된 개수에서 +1 한 슬롯을 리턴한다.
    /// </summary>
    /// <returns></returns>
    public Transform GetLastSlot()
    {
        // Clamped to the last slot when full, so a full container returns its last slot again.
        int add_index = GetRegistCardCount();
        if (add_index >= _regist_cards.Length)
            add_index = _regist_cards.Length - 1;
        return _slots[add_index];
    }
    /// <summary>
    /// 등록된 카드의 개수
    /// </summary>
    /// <returns></returns>
    public int GetRegistCardCount()
    {
        int count = 0;
        for (int i = 0; i < _regist_cards.Length; i++)
        {
            if (_regist_cards[i] != null)
                ++count;
        }
        return count;
    }
    /// <summary>
    /// 슬롯 컨테이너에 빈공간 없이 슬롯을 재배치 한다;
    /// </summary>
    public void RemoveEmptySlot(float delay = 0.0f)
    {
        // Each gap takes the nearest card after it, so the order is kept. For example, [A,_,B,_,C]
        // becomes [A,B,C].
        if (GetRegistCardCount() == 0)
            return;

        for (int i = 0; i < _regist_cards.Length; i++)
        {
            if (_regist_cards[i] == null)
            {
                for (int k = i + 1; k < _regist_cards.Length; k++)
                {
                    if (_regist_cards[k] != null)
                    {
                        fcPlayingCard playing_card = _regist_cards[k];
                        UnregistCard(playing_card);
                        RegistCard(i, playing_card);
					    playing_card.MoveSort(_slots[i].transform, delay);
					    break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 슬롯 컨테이너 안에 빈 공간이 존재하는지?
    /// </summary>
    /// <returns></returns>
    public bool IsExistBlankSlot()
    {
        // Only the first count slots are checked. A gap is present exactly when a card sits past
        // that index.
        int regist_end_index = GetRegistCardCount();
        if(regist_end_index == 0)
        {
            return false;
        }
        for (int i = 0; i < regist_end_index; i++)
        {
            if (_regist_cards[i] == null)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 비어있는 슬롯 중 가장 앞에있는 슬롯의 인덱스
    /// </summary>
    /// <returns></returns>
    public int GetMinimunEmptySlot()
    {
        int registed_card_count = GetRegistCardCount();
        for (int i = 0; i < registed_card_count; i++)
        {
            if (_regist_cards[i] == null)
            {
                return i;
            }
        }
        // int.MinValue means no gap. Callers must check for it before using it as an index.
        return int.MinValue;
    }

    public fcPlayingCard GetCard(int index)
    {
        return _regist_cards[index];
    }

    /// <summary>
    /// _slots must already be filled by Reposition, in the editor or at runtime. Registered cards
    /// are dropped without being moved.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < _slots.Length; i++)
        {
            if (_slots[i].childCount > 0)
                _slots[i].GetChild(0).gameObject.SetActive(false);
        }
        _regist_cards = new fcPlayingCard[_slots.Length];
    }
    #endregion
}
