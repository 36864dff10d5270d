using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particle effect prefabs under Resources/Effects/Eff_Prefabs/. GetEffect hands out a new copy
/// that the caller parents and destroys; most callers use it without a null check, so a missing
/// prefab gives an empty object of that name instead.
/// </summary>
public class fcEffectManager
{
	private const string EFFECT_FOLDER = "Effects/Eff_Prefabs/";

	private Dictionary<string, GameObject> _prefab_dic = new Dictionary<string, GameObject>();

	/// <summary>
	/// Run once at start; forgets the prefabs found so far so they are looked up again.
	/// </summary>
	public bool Load()
	{
		_prefab_dic.Clear();
		return true;
	}

	public GameObject GetEffect(string effect_name)
	{
		GameObject prefab = null;
		if (_prefab_dic.TryGetValue(effect_name, out prefab) == false)
		{
			prefab = Resources.Load(EFFECT_FOLDER + effect_name) as GameObject;
			_prefab_dic.Add(effect_name, prefab);
		}

		if (prefab == null)
			return new GameObject(effect_name);

		GameObject effect = Object.Instantiate(prefab) as GameObject;
		effect.name = effect_name;
		return effect;
	}
}
