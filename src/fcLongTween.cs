using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Linear tween of a long value (gold, chips, exp) for counters. Runs on a hidden object made on
/// first use that lives across scenes; a tween ends early when its GameObject is destroyed.
/// Ids start at 1, so an id field left at 0 cancels nothing.
/// </summary>
public class fcLongTween : MonoBehaviour
{
	private class Node
	{
		public int _id;
		public GameObject _target;
		public long _from;
		public long _to;
		public float _time;
		public float _elapsed;
		public Action<long> _on_update;
		public Action _on_complete;
	}

	private static fcLongTween _instance = null;

	private int _last_id = 0;
	private List<Node> _node_list = new List<Node>();

	public static fcLongTween GetInst()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("fcLongTween");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<fcLongTween>();
		}
		return _instance;
	}

	/// <summary>
	/// on_update gets the current value every frame, the last call with exactly to.
	/// </summary>
	public int Value(GameObject target, long from, long to, float time, Action<long> on_update)
	{
		return Add(target, from, to, time, on_update, null);
	}

	/// <summary>
	/// on_complete is called once the time has passed.
	/// </summary>
	public int Value(GameObject target, long from, long to, float time, Action on_complete)
	{
		return Add(target, from, to, time, null, on_complete);
	}

	public void Cancel(int id)
	{
		_node_list.RemoveAll(node => node._id == id);
	}

	public void Cancel(GameObject target)
	{
		_node_list.RemoveAll(node => node._target == target);
	}

	private int Add(GameObject target, long from, long to, float time, Action<long> on_update, Action on_complete)
	{
		Node node = new Node();
		node._id = ++_last_id;
		node._target = target;
		node._from = from;
		node._to = to;
		node._time = time;
		node._on_update = on_update;
		node._on_complete = on_complete;
		_node_list.Add(node);
		return node._id;
	}

	private void Update()
	{
		// Callbacks may start or cancel tweens, so a copy is walked.
		Node[] nodes = _node_list.ToArray();
		for (int index = 0; index < nodes.Length; index++)
		{
			Node node = nodes[index];
			if (_node_list.Contains(node) == false)
				continue;

			if (node._target == null)
			{
				_node_list.Remove(node);
				continue;
			}

			node._elapsed += Time.deltaTime;
			bool is_end = node._elapsed >= node._time;
			long value = node._to;
			if (is_end)
				_node_list.Remove(node);
			else
				value = node._from + (long)((node._to - node._from) * (double)(node._elapsed / node._time));

			if (node._on_update != null)
				node._on_update(value);
			if (is_end && node._on_complete != null)
				node._on_complete();
		}
	}
}
