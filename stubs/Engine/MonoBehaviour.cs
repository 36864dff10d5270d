// Stand-in for the Unity engine's MonoBehaviour and its coroutines: StartCoroutine/StopCoroutine, the yield instructions
// (null, WaitForSeconds, WaitForEndOfFrame, nested IEnumerator, Coroutine, AsyncOperation, WWW) and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _on_enabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = EngineLoop.Call(this, methodName) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartRoutine(routine, methodName);
		}

		internal Coroutine StartRoutine(IEnumerator routine, string name)
		{
			if (_destroyed || !_game_object.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + base.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, name);
			EngineLoop._coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in EngineLoop._coroutines)
				if (co._owner == this && co._routine == routine) co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine._owner == this) routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in EngineLoop._coroutines)
				if (co._owner == this && co._name == methodName) co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineLoop._coroutines)
				if (co._owner == this) co.Stop();
		}

		public void Invoke(string methodName, float time) { EngineLoop._invokes.Add(new InvokeTimer(this, methodName, Time.time + time, -1f)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop._invokes.Add(new InvokeTimer(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			foreach (InvokeTimer t in EngineLoop._invokes) if (t._owner == this) t._dead = true;
		}

		public void CancelInvoke(string methodName)
		{
			foreach (InvokeTimer t in EngineLoop._invokes) if (t._owner == this && t._name == methodName) t._dead = true;
		}

		public bool IsInvoking(string methodName)
		{
			foreach (InvokeTimer t in EngineLoop._invokes) if (!t._dead && t._owner == this && t._name == methodName) return true;
			return false;
		}
	}

	class InvokeTimer
	{
		internal readonly MonoBehaviour _owner;
		internal readonly string _name;
		internal float _due;
		internal readonly float _rate;
		internal bool _dead;

		internal InvokeTimer(MonoBehaviour owner, string name, float due, float rate) { _owner = owner; _name = name; _due = due; _rate = rate; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool _done;
		internal float _progress;
		internal Func<bool> _check;

		public bool isDone { get { return _done || (_check != null && _check()); } }
		public float progress { get { return isDone ? 1f : _progress; } }
	}

	// A running coroutine: a stack of enumerators (nested IEnumerators run on top) and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal readonly string _name;
		internal bool _done;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		int _frame;
		float _until;
		int _eof;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			_owner = owner; _routine = routine; _name = name;
			_stack.Push(routine);
		}

		internal void Stop() { _done = true; _stack.Clear(); }

		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame) return endOfFrame && _eof < EngineLoop._eof_phase;
			if (endOfFrame) return false;
			if (_wait is Coroutine) return ((Coroutine)_wait)._done;
			if (_wait is AsyncOperation) return ((AsyncOperation)_wait).isDone;
			if (_wait is WWW) return ((WWW)_wait).isDone;
			if (Time.frameCount < _frame) return false;
			return !(_wait is WaitForSeconds) || Time.time >= _until;
		}

		internal void Step()
		{
			while (!_done)
			{
				if (_stack.Count == 0) { _done = true; break; }
				IEnumerator top = _stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); break; }
				if (_done) break;
				if (!more) { _stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { _stack.Push((IEnumerator)y); continue; }
				_wait = y;
				_frame = Time.frameCount + 1;
				if (y is WaitForSeconds) _until = Time.time + ((WaitForSeconds)y)._seconds;
				if (y is WaitForEndOfFrame) _eof = EngineLoop._eof_phase;
				break;
			}
		}
	}
}
