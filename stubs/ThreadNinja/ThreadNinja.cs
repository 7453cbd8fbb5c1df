// Stand-in for Thread Ninja (CielaSpike): a coroutine that moves between a background thread and the engine's frame loop.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
	public static class Ninja
	{
		/// <summary>Yield this to go on running the coroutine on a background thread.</summary>
		public static readonly object JumpBack = new object();
		/// <summary>Yield this to come back onto the frame loop.</summary>
		public static readonly object JumpToUnity = new object();
	}

	/// <summary>Run by the engine as a coroutine: on the frame loop it steps the routine itself, while the routine runs on a background thread it waits.</summary>
	public class Task : IEnumerator
	{
		enum TaskState { Init, Running, Done, Error }

		readonly IEnumerator routine;
		volatile bool background;
		volatile TaskState state;
		object current;

		public Task(IEnumerator routine) { this.routine = routine; }

		public object Current { get { return current; } }
		public void Reset() { throw new NotSupportedException(); }

		public bool MoveNext()
		{
			current = null;
			if (background) return true;
			if (state == TaskState.Init) state = TaskState.Running;
			if (state != TaskState.Running) return false;
			while (Step()) {
				object y = routine.Current;
				if (y == Ninja.JumpToUnity) continue;
				if (y == Ninja.JumpBack) {
					background = true;
					EngineLoop.BeginBackgroundWork();
					new Thread(RunInBackground) { IsBackground = true }.Start();
				} else {
					current = y;
				}
				return true;
			}
			return false;
		}

		bool Step()
		{
			try {
				if (routine.MoveNext()) return true;
				state = TaskState.Done;
			} catch (Exception e) {
				state = TaskState.Error;
				Debug.LogException(e);
			}
			return false;
		}

		void RunInBackground()
		{
			while (Step() && routine.Current != Ninja.JumpToUnity) { }
			background = false;
			EngineLoop.EndBackgroundWork();
		}

		/// <summary>A coroutine that waits until the task has ended.</summary>
		public IEnumerator Wait()
		{
			while (state == TaskState.Init || state == TaskState.Running) yield return null;
		}
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task);
		}
	}
}
