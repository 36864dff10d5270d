/*
 * Tracks the betting chips on the table and builds them from a bet amount, either placed at once
 * on their slots or thrown and then arranged. Start registers the singleton and calls Init, which
 * loads one hidden template chip per price and keeps the prices in descending order. BetChip
 * splits an amount into chips greedily from that list. Thrown chips fly with physics; after a
 * short delay Update stops them and hands them one by one to SplineChip, which moves each onto its
 * price slot. Every chip made is recorded by price in _bet_chips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class fcBetingChipMgr : MonoBehaviour
{
	private static fcBetingChipMgr _instance = null;
	/// <summary>
	/// Source for _land_chip_mat; Init overwrites _land_chip_mat with a copy of this material.
	/// </summary>
	public Material _throw_chip_mat;
	public Material _land_chip_mat;
	/// <summary>
	/// Hidden template chip per price, parented to this object; MakeChip clones from it and returns
	/// null for prices missing here.
	/// </summary>
	private Dictionary<int, GameObject> _chip_dic = new Dictionary<int, GameObject>();
	/// <summary>
	/// All chips currently on the table grouped by price; BetChip sums price times count from it to
	/// get the bet total.
	/// </summary>
	private Dictionary<int, List<GameObject>> _bet_chips = new Dictionary<int, List<GameObject>>();
	/// <summary>
	/// Thrown chips still waiting for Update to arrange them, paired with their price.
	/// </summary>
	private List<KeyValuePair<int, GameObject>> _throw_chips = new List<KeyValuePair<int, GameObject>>();
	/// <summary>
	/// Chip prices sorted largest first, so index 0 is the biggest and the last entry the smallest.
	/// </summary>
	private List<int> _price_list;
	public const float BET_DELAY = 1f;
	public bool _is_bet_delay;
	private float arrange_delay_time;
	private const int ARRANGE_COUNT = 0;
	/// <summary>
	/// Vertical step between stacked chips; a slot with 3 chips places the next at 3 * 0.009 +
	/// 0.004 = 0.031 above the slot.
	/// </summary>
	private const float CHIP_HEIGHT = 0.009f;
	private const float CHIP_START_POS_Y = 0.004f;
	public static fcBetingChipMgr GetInst()
	{
		// Null until Start has run on the instance.
		return _instance;
	}
	public void Init()
	{
		// Clones the material so the stencil changes below affect only chips that use
		// _land_chip_mat.
		this._land_chip_mat = Object.Instantiate<Material>(this._throw_chip_mat);
		this._land_chip_mat.SetFloat("_StencilComp", 3f);
		this._land_chip_mat.SetFloat("_Stencil", 0f);
		this._land_chip_mat.SetFloat("_StencilOp", 0f);
		fcBettingChipSlotMgr.GetInst().Init();
		foreach (List<GameObject> chips in this._bet_chips.Values)
		{
			for (int i = 0; i < chips.Count; i++)
			{
				if (chips[i] != null)
				{
					Object.Destroy( chips[i].gameObject);
				}
			}
			chips.Clear();
		}
		this._bet_chips.Clear();
		foreach (KeyValuePair<int, GameObject> throw_chip in this._throw_chips)
		{
			if (throw_chip.Value != null)
			{
				Object.Destroy( throw_chip.Value.gameObject);
			}
		}
		this._throw_chips.Clear();
		// Templates and prices are built only on the first call; later calls just clear the table.
		if (this._price_list == null)
		{
			this._price_list = new List<int>();
			Dictionary<int, string> bettingChipInfo = fcSingleton<fcDataManager>.Instance.p_other_data.GetBettingChipInfo();
			foreach (KeyValuePair<int, string> chip_info in bettingChipInfo)
			{
				// Skips a price whose template is already loaded, so it is not added to the price
				// list twice.
				if (this._chip_dic.ContainsKey(chip_info.Key))
				{
					continue;
				}
				GameObject chip = Object.Instantiate( Resources.Load("GameChip/" + chip_info.Value) as GameObject);
				chip.SetActive( false);
				chip.transform.SetParent(base.transform);
				this._chip_dic.Add(chip_info.Key, chip);
				this._price_list.Add(chip_info.Key);
			}
			// Descending order; with prices 10, 100, 50 the list becomes 100, 50, 10.
			this._price_list.Sort(delegate(int x, int y)
			{
				if (x > y)
				{
					return -1;
				}
				if (x < y)
				{
					return 1;
				}
				return 0;
			});
		}
	}
	public void BetChip(int bet_money, int wait_player_id, bool is_instance = false)
	{
		// Also cancels the pending bet-delay reset and colour tweens started by an earlier call,
		// since both run on this object.
		LeanTween.cancel(base.gameObject);
		// The instant path rebuilds the stack from scratch, capped at the mission's base gold per
		// chip.
		if (is_instance)
		{
			foreach (List<GameObject> chips in this._bet_chips.Values)
			{
				for (int i = 0; i < chips.Count; i++)
				{
					LeanTween.cancel( chips[i].gameObject);
					Object.Destroy( chips[i].gameObject);
				}
				chips.Clear();
			}
			this._bet_chips.Clear();
			this._throw_chips.Clear();
			int price = (int)fcSingleton<fcBattleManager>.Instance.p_data_mission.p_base_gold;
			for (int j = 0; j < this._price_list.Count; j++)
			{
				// Once price drops to a list entry, larger later entries cannot qualify; prices
				// 100, 50, 10 with base gold 50 and bet 120 give two 50 chips and two 10 chips.
				if (this._price_list[j] <= price)
				{
					price = this._price_list[j];
					while (bet_money >= price)
					{
						fcBettingChipSlot targetSlot = fcBettingChipSlotMgr.GetInst().GetTargetSlot(price);
						if (targetSlot != null)
						{
							Vector3 pos = targetSlot.transform.position + new Vector3(0f, targetSlot._chip_count * CHIP_HEIGHT + CHIP_START_POS_Y, 0f);
							GameObject chip = this.MakeChip(price);
							chip.transform.position = pos;
							chip.transform.localEulerAngles = new Vector3(-90f, UnityEngine.Random.Range(0, 45), 0f);
							ExRigidbody.SetEnable( chip.GetComponent<Rigidbody>(), false);
							targetSlot.RegistChip(price,  chip.GetComponent<ShadowProjector>());
							 chip.GetComponent<MeshRenderer>().sharedMaterial = this._land_chip_mat;
							this.AddChip(price, chip);
							targetSlot.SetLastShadow(chip.GetComponent<ShadowProjector>());
						}
						// The amount is reduced even when no slot is found, so the loop still
						// ends.
						bet_money -= price;
					}
				}
			}
		}
		else
		{
			this._is_bet_delay = true;
			LeanTween.delayedCall(base.gameObject, BET_DELAY, delegate
			{
				this._is_bet_delay = false;
			});
			long bet_total = 0L;
			using (Dictionary<int, List<GameObject>>.Enumerator enumerator = this._bet_chips.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, List<GameObject>> bet = enumerator.Current;
					bet_total += bet.Key * bet.Value.Count;
				}
			}
			// No chips are thrown once the table already holds at least the battle gold.
			if (bet_total >= fcSingleton<fcBattleManager>.Instance.GetBattleGold())
			{
				return;
			}
			int min_price = this._price_list[this._price_list.Count - 1];
			List<KeyValuePair<int, GameObject>> maked_chips = new List<KeyValuePair<int, GameObject>>();
			// Greedy split, always taking the largest price not above the remaining amount.
			while (bet_money >= min_price)
			{
				int price = 0;
				for (int k = 0; k < this._price_list.Count; k++)
				{
					if (bet_money >= this._price_list[k])
					{
						price = this._price_list[k];
						break;
					}
				}
				bet_money -= price;
				GameObject chip = this.MakeChip(price);
				if (chip != null)
				{
					this.AddChip(price, chip);
					maked_chips.Add(new KeyValuePair<int, GameObject>(price, chip));
				}
			}
			// A remainder below the smallest price is rounded up to one smallest chip; with prices
			// 100, 50, 10 a bet of 175 yields 100, 50, 10, 10 and one more 10.
			if (bet_money > 0)
			{
				GameObject chip = this.MakeChip(min_price);
				if (chip != null)
				{
					this.AddChip(min_price, chip);
					maked_chips.Add(new KeyValuePair<int, GameObject>(min_price, chip));
				}
			}
			LeanTween.delayedCall(base.gameObject, 0.2f, delegate
			{
				// The drop sound depends on how many chips were thrown: one, two, up to four, or
				// more.
				if (maked_chips.Count == 1)
				{
					fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.ChipDropSingle);
				}
				else if (maked_chips.Count == 2)
				{
					fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.ChipDropDouble);
				}
				else if (maked_chips.Count <= 4)
				{
					fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.ChipDropFour);
				}
				else
				{
					fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.ChipDropSeven);
				}
			});
			for (int l = 0; l < maked_chips.Count; l++)
			{
				Vector3 drop_pos = Vector3.zero;
				Vector3 force = Vector3.zero;
				float min_force = 3.8f;
				float max_force = 4f;
				Vector3 torque = Vector3.zero;
				float min_torque = 1f;
				float max_torque = 3000f;
				// The betting player's side decides the drop point and throws the chips forward,
				// otherwise from the other side backward.
				if (fcSingleton<fcBattleManager>.Instance.IsMyBattleUID(wait_player_id))
				{
					drop_pos = fcCardSlotMgr.GetInst()._p1_coin_drop_pos.position;
					force = Vector3.forward;
					torque = Vector3.right;
				}
				else
				{
					drop_pos = fcCardSlotMgr.GetInst()._p2_coin_drop_pos.position;
					force = Vector3.back;
					torque = Vector3.left;
				}
				drop_pos += new Vector3(UnityEngine.Random.Range(-0.15f, 0.15f), 0f, 0f);
				force *= UnityEngine.Random.Range(min_force, max_force);
				torque *= UnityEngine.Random.Range(min_torque, max_torque);
				maked_chips[l].Value.transform.position = drop_pos;
				maked_chips[l].Value.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
				Rigidbody body = maked_chips[l].Value.GetComponent<Rigidbody>();
				// VelocityChange ignores mass, so each chip starts at 3.8 to 4 units per second
				// regardless of its rigidbody settings.
				body.AddForce(force, ForceMode.VelocityChange);
				body.AddTorque(torque, ForceMode.VelocityChange);
				body.drag = 0f;
				body.angularDrag = 0f;
			}
			for (int m = 0; m < maked_chips.Count; m++)
			{
				MeshRenderer rdr = maked_chips[m].Value.GetComponent<MeshRenderer>();
				MaterialPropertyBlock mpb = new MaterialPropertyBlock();
				// Animates _Distance from 1.2 to 3.5 over 1.4 seconds through a per-renderer
				// property block, then removes the block so the shared material applies again.
				LeanTween.value(base.gameObject, delegate(float arg)
				{
					mpb.SetFloat("_Distance", arg);
					rdr.SetPropertyBlock(mpb);
				}, 1.2f, 3.5f, 1.4f).setOnComplete(delegate
				{
					rdr.SetPropertyBlock(null);
				});
				this._throw_chips.Add(new KeyValuePair<int, GameObject>(maked_chips[m].Key, maked_chips[m].Value));
			}
			// Gives the chips 1.1 seconds of physics before Update starts arranging them.
			this.arrange_delay_time = 1.1f;
		}
	}
	private void Update()
	{
		if (this._throw_chips.Count <= 0)
		{
			return;
		}
		// While the countdown is positive nothing moves; after it expires one chip is arranged
		// each time it runs out again.
		if (this.arrange_delay_time >= 0f)
		{
			this.arrange_delay_time -= Time.deltaTime;
			return;
		}
		for (int i = 0; i < this._throw_chips.Count; i++)
		{
			// Stops physics on every thrown chip before any of them is moved to a slot.
			ExRigidbody.SetEnable( this._throw_chips[i].Value.GetComponent<Rigidbody>(), false);
		}
		// Adding to the now negative timer sets a gap of about 0.03 seconds before the next chip
		// is arranged.
		this.arrange_delay_time += 0.03f;
		// Sorted by descending local x, so chips are taken in that order across the table.
		this._throw_chips = this._throw_chips.OrderBy(delegate(KeyValuePair<int, GameObject> x)
		{
			return -x.Value.transform.localPosition.x;
		}).ToList<KeyValuePair<int, GameObject>>();
		int move_index = int.MinValue;
		// Picks the first chip, in descending x order, that still has velocity, otherwise the last
		// one. The list is non-empty here, so move_index is always set.
		for (int j = 0; j < this._throw_chips.Count; j++)
		{
			move_index = j;
			if (this._throw_chips[j].Value.GetComponent<Rigidbody>().velocity != Vector3.zero)
			{
				break;
			}
		}
		if (move_index == int.MinValue)
		{
			return;
		}
		// The chip is removed from the list after its move starts, so each one is arranged once.
		this.SplineChip(this._throw_chips[move_index].Key, this._throw_chips[move_index].Value);
		this._throw_chips.RemoveAt(move_index);
	}
	private void SplineChip(int price, GameObject target)
	{
		ExRigidbody.SetEnable( target.GetComponent<Rigidbody>(), false);
		fcBettingChipSlot targetSlot = fcBettingChipSlotMgr.GetInst().GetTargetSlot(price);
		// With no slot for the price, the chip goes to the center slot and is not registered with
		// a price.
		if (targetSlot == null)
		{
			targetSlot = fcBettingChipSlotMgr.GetInst().GetCenterSlot();
			
			Vector3 dest_pos = targetSlot.transform.position + new Vector3(0f, targetSlot._chip_count * CHIP_HEIGHT + CHIP_START_POS_Y, 0f);
			fcBettingChipSplineMgr.GetInst().MoveObject( target, dest_pos, targetSlot, true);
		}
		else
		{
			// The height uses the slot's count before this chip is registered.
			Vector3 dest_pos = targetSlot.transform.position + new Vector3(0f, targetSlot._chip_count * CHIP_HEIGHT + CHIP_START_POS_Y, 0f);
			fcBettingChipSplineMgr.GetInst().MoveObject( target, dest_pos, targetSlot, false);
			targetSlot.RegistChip(price, target.GetComponent<ShadowProjector>());
		}
	}
	private int GetNextPrice(int price)
	{
		// Walks from the smallest price upward and returns the first larger one; with 100, 50, 10,
		// an input of 50 gives 100 and an input of 100 gives 100 back.
		for (int i = this._price_list.Count - 1; i >= 0; i--)
		{
			if (this._price_list[i] > price)
			{
				return this._price_list[i];
			}
		}
		return price;
	}
	private GameObject MakeChip(int price)
	{
		if (!this._chip_dic.ContainsKey(price))
		{
			return null;
		}
		GameObject chip =  Object.Instantiate(this._chip_dic[price]);
		chip.transform.SetParent(base.transform);
		// Flattens the clone along local z to 60 percent.
		chip.transform.localScale = new Vector3(1f, 1f, 0.6f);
		chip.transform.localEulerAngles = Vector3.zero;
		chip.SetActive( true);
		return chip;
	}
	private void AddChip(int price, GameObject chip)
	{
		// Creates the price's list on first use.
		if (!this._bet_chips.ContainsKey(price))
		{
			this._bet_chips.Add(price, new List<GameObject>());
		}
		this._bet_chips[price].Add(chip);
	}
	private void Start()
	{
		// Registers the singleton before Init so GetInst is set from this point on.
		fcBetingChipMgr._instance = this;
		this.Init();
	}
}
