// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// coroutines and what they can wait for (null = next frame, WaitForSeconds, a WWW, another coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// A running IEnumerator of a script. It runs to its first yield when started, then on later
	/// frames once what it yielded is ready. A yielded IEnumerator runs nested within it.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		object waitingFor;
		int resumeFrame;
		float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine ?? throw new ArgumentNullException(nameof(routine)));
		}

		internal bool Ready => Host.frameCount >= resumeFrame && waitingFor switch
		{
			WWW request => request.isDone,
			Coroutine other => other.done,
			WaitForSeconds => Time.time >= resumeTime,
			_ => true,
		};

		internal void Step()
		{
			while (true)
			{
				IEnumerator routine = routines.Peek();
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Host.LogException(e); done = true; return; }
				if (!more)
				{
					routines.Pop();
					if (routines.Count == 0) { done = true; return; }
					continue;
				}
				object yielded = routine.Current;
				if (yielded is IEnumerator nested) { routines.Push(nested); continue; }
				waitingFor = yielded;
				resumeFrame = Host.frameCount + 1;
				if (yielded is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
				return;
			}
		}
	}

	/// <summary>A pending Invoke or InvokeRepeating.</summary>
	sealed class InvokeEntry
	{
		internal MonoBehaviour owner;
		internal string method;
		internal float time, repeatRate;
		internal bool cancelled;
	}
}
