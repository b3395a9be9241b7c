// Stand-in for the Unity player (not a Unity type): the life cycle - messages found by name, activation, coroutines, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		enum Message { Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy }

		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		// While a scene is built, waking waits until the whole scene is there.
		static bool loading;
		static readonly List<GameObject> built = new List<GameObject>();

		// The message methods of a type, private ones and those of base classes too.
		static MethodInfo[] Messages(Type type)
		{
			if (messages.TryGetValue(type, out MethodInfo[] found)) return found;
			string[] names = Enum.GetNames(typeof(Message));
			found = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				for (Type t = type; t != null && found[i] == null; t = t.BaseType)
				{
					found[i] = t.GetMethod(names[i], BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
			}
			messages[type] = found;
			return found;
		}

		static void Send(Component c, Message message)
		{
			MethodInfo method = Messages(c.GetType())[(int)message];
			if (method == null) return;
			try
			{
				// Here the result of any message method that returns an IEnumerator is run as a
				// coroutine, unlike Unity, which runs Start this way but not Awake or Update.
				if (method.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour behaviour) StartCoroutine(behaviour, routine);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		static bool Enabled(Component c)
		{
			return !(c is Behaviour b) || b.enabled;
		}

		static bool Runs(Component c)
		{
			return !c.destroyed && c.awoken && Enabled(c) && c.owner.activeInHierarchy;
		}

		static GameObject Root(GameObject g)
		{
			while (g.transform.parent != null) g = g.transform.parent.owner;
			return g;
		}

		// Awake (and OnEnable) for the components of this object that have not woken yet.
		internal static void Wake(GameObject g)
		{
			if (loading)
			{
				if (!built.Contains(Root(g))) built.Add(Root(g));
				return;
			}
			if (!g.activeInHierarchy) return;
			Activate(g, true, false);
		}

		// The same for the whole tree below the object.
		internal static void WakeTree(GameObject g)
		{
			if (loading)
			{
				Wake(g);
				return;
			}
			if (g.activeInHierarchy) Activate(g, true, true);
		}

		// onlyNew: wake the components not yet awake; else the object has just become active.
		static void Activate(GameObject g, bool onlyNew, bool deep)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.destroyed || !g.activeInHierarchy) continue;
				if (!c.awoken)
				{
					c.awoken = true;
					Send(c, Message.Awake);
					if (Enabled(c) && g.activeInHierarchy && !c.destroyed) Send(c, Message.OnEnable);
				}
				else if (!onlyNew && Enabled(c))
				{
					Send(c, Message.OnEnable);
				}
			}
			if (!deep) return;
			foreach (Transform child in g.transform.children.ToArray())
			{
				if (child.owner.active && !child.owner.destroyed) Activate(child.owner, onlyNew, true);
			}
		}

		// SetActive or SetParent changed whether the object is active in the hierarchy.
		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (loading || g.asset) return;
			if (nowActive)
			{
				Activate(g, false, true);
				return;
			}
			Deactivate(g);
			foreach (Coroutine co in running)
			{
				if (!co.owner.owner.activeInHierarchy) co.done = true;
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.awoken && !c.destroyed && Enabled(c)) Send(c, Message.OnDisable);
			}
			foreach (Transform child in g.transform.children.ToArray())
			{
				if (child.owner.active) Deactivate(child.owner);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loading || !b.awoken || b.destroyed || !b.owner.activeInHierarchy) return;
			Send(b, b.enabled ? Message.OnEnable : Message.OnDisable);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.owner.activeInHierarchy)
			{
				Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine);
			running.Add(co);
			co.Step();
			return co;
		}

		// Destroy takes effect at the end of the frame.
		internal static void Destroy(Object obj)
		{
			if (obj != null) doomed.Add(obj);
		}

		static void Flush()
		{
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now)
				{
					DestroyNow(o);
				}
			}
			Compact();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				End(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Transform)
			{
				Log("Destroying the transform component is not permitted.");
			}
			else if (o is Component c)
			{
				if (c.awoken && Enabled(c) && c.owner.activeInHierarchy) Send(c, Message.OnDisable);
				if (c.awoken) Send(c, Message.OnDestroy);
				c.owner.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				o.destroyed = true;
			}
		}

		static void End(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
			{
				End(child.owner);
			}
			foreach (Component c in g.components.ToArray())
			{
				if (c.awoken && !c.destroyed) Send(c, Message.OnDestroy);
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.owner;
			if (g != null) Root(g).keep = true;
		}
	}
}
