// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine, stepped once a frame by the Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		// Nested IEnumerators: the top one runs, the ones below wait for it.
		static readonly object NextFrame = new object();
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		object waitingFor;
		int yieldFrame = -1;
		double resumeTime;
		internal bool done;
		// When the current wait began: waits that end in the same frame resume in that order, as in the engine.
		static long waits;
		internal long began;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}

		bool Ready()
		{
			switch (waitingFor)
			{
				case null: return true;
				case WaitForSeconds _: return Engine.frameCount > yieldFrame && Engine.time >= resumeTime - 1e-6;
				case CustomYieldInstruction c: return !c.keepWaiting;
				// As in the engine, a yielded coroutine resumes the one waiting on it on a later frame, even if it ran to its end at once.
				case Coroutine c: return c.done && Engine.frameCount > yieldFrame;
				default: return Engine.frameCount > yieldFrame;
			}
		}

		// Runs the coroutine up to its next wait.
		internal void Step()
		{
			try
			{
				while (!done && Ready())
				{
					waitingFor = null;
					IEnumerator top = routines.Peek();
					if (!top.MoveNext())
					{
						routines.Pop();
						done = routines.Count == 0;
						continue;
					}
					object current = top.Current;
					switch (current)
					{
						case CustomYieldInstruction c:
							waitingFor = c;
							break;
						case IEnumerator nested:
							routines.Push(nested);
							break;
						case Coroutine c:
							waitingFor = c;
							yieldFrame = Engine.frameCount;
							break;
						case WaitForSeconds w:
							waitingFor = w;
							yieldFrame = Engine.frameCount;
							resumeTime = Engine.time + w.seconds;
							break;
						default:
							// null, a number or any other value: one frame.
							waitingFor = current ?? NextFrame;
							yieldFrame = Engine.frameCount;
							break;
					}
					began = ++waits;
				}
			}
			catch (Exception e)
			{
				done = true;
				Engine.Report(e);
			}
		}
	}
}
