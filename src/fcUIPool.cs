/*
 * Keeps hidden template UI objects found under this object and hands out reusable copies, keyed by
 * concrete type. Start registers each child fcUIBase as its type's template; GetUI reuses a pooled
 * copy or clones the template, then parents and shows it. ReturnUI hides a copy and parks it back
 * under the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class fcUIPool : MonoBehaviour {

	private static fcUIPool _instance = null;
	public static fcUIPool GetInst() { return _instance; }

	/// <summary>
	/// Free copies per type, oldest first; a type's list exists only after its first GetUI call.
	/// </summary>
	private Dictionary<Type, List<fcUIBase>> _pool = new
	Dictionary<Type, List<fcUIBase>>();

	private Dictionary<Type, fcUIBase> _cash = new
	Dictionary<Type, fcUIBase>();

	public T GetUI<T>( Transform parent_trasform, int layer_num = 5 ) where T : fcUIBase {
		T t = null;

		Type type = typeof(T);

		if ( _cash.ContainsKey(type) == false ) {
			return null;
		}

		if (_pool.ContainsKey (type) == false) {
			_pool.Add (type, new List<fcUIBase> ());
		}


		if (_pool[type].Count == 0) {
			t = GameObject.Instantiate(_cash[type].gameObject).GetComponent<T>();
			t.name = _cash[type].name;

			t.InitComponents();
		}else{
			t = _pool[type][0] as T;
			_pool[type].RemoveAt(0);
		}


		t.transform.SetParent (parent_trasform);
		t.transform.localScale = Vector3.one;
		t.transform.localPosition = Vector3.zero;
		NGUITools.SetLayer( t.gameObject, layer_num);
		t.gameObject.SetActive(true);

		return t;
	}

	public void ReturnUI(fcUIBase target, int layer_num = 5) {
		Type type = target.GetType();

		// A target whose type was never requested through GetUI is not pooled and stays where it
		// is.
		if ( _pool.ContainsKey(type) ) {

			target.gameObject.SetActive(false);
			target.transform.SetParent (transform);
			NGUITools.SetLayer (target.gameObject, layer_num);
			_pool[type].Add((fcUIBase)target);

		}
	}

	void Start() {
		if (_instance == null) {
			_instance = this;
		}

		fcUIBase[] ary = transform.GetComponentsInChildren<fcUIBase> (true);

		for(int i=0; i<ary.Length; ++i) {
			// Two children of the same concrete type make Dictionary.Add throw.
			_cash.Add (ary [i].GetType (), ary [i]);
			ary [i].InitComponents ();
			ary [i].gameObject.SetActive (false);
		}
	}
}
