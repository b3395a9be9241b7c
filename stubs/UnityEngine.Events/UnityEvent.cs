// Stand-in for UnityEngine.Events (Unity engine): UnityAction and UnityEvent with runtime listeners, and the persistent
// calls a scene file joins (a method of a component, by name, with no argument), which Instantiate carries to the copy.
// Invoke calls a snapshot of the listeners, so a listener may add or remove listeners; an exception in one is printed
// and the others still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		protected readonly List<UnityAction> listeners = new List<UnityAction>();
		// The scene file's calls: the target component and its method's name.
		internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		protected static void Call(Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		protected void InvokePersistent()
		{
			foreach (KeyValuePair<Object, string> join in persistent.ToArray())
			{
				if (join.Key != null) Call(() => join.Key.GetType().GetMethod(join.Value, Type.EmptyTypes).Invoke(join.Key, null));
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.Remove(call);
		}

		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction call in listeners.ToArray())
			{
				Call(() => call());
			}
		}
	}

	// An event with an argument: only the scene file's calls, which take none.
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistent();
		}
	}
}
