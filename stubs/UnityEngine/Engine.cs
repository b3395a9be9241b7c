// Stand-in for the Unity player (not a Unity type): the driver that host/ and tests call - scenes, frames, input, reset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Engine
	{
		// Simulated seconds per frame (exact in binary, so waits end on whole frames).
		public const float Step = 1f / 32;

		public static Action<string> Log = Console.WriteLine;

		// Live scene objects in creation order, and their behaviours.
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;

		public static int frameCount { get; private set; }

		public static double time => frameCount * (double)Step;

		public static IEnumerable<GameObject> Objects => objects;

		public static string sceneName { get; private set; }

		public static bool quitting { get; private set; }

		// The UI object the pointer is over (null: none), as the host sets it.
		public static GameObject pointerOver;

		public static Vector3 mousePosition
		{
			get { return Input.mousePosition; }
			set { Input.mousePosition = value; }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Ends the current scene's objects (but the DontDestroyOnLoad ones) and builds the named one now.
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			}
			Compact();
			ClearScene();
			sceneName = name;
			Log("== scene " + name + " ==");
			if (!scenes.TryGetValue(name, out Action build))
			{
				Log("no scene named " + name);
				return;
			}
			loading = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject root in built.ToArray())
			{
				WakeTree(root);
			}
			built.Clear();
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		public static void Frame()
		{
			if (pendingScene != null) LoadScene(pendingScene);
			frameCount++;
			Component[] list = behaviours.ToArray();
			foreach (Component c in list)
			{
				if (!c.started && Runs(c))
				{
					c.started = true;
					Send(c, Message.Start);
				}
			}
			foreach (Component c in list)
			{
				if (c.started && Runs(c)) Send(c, Message.Update);
			}
			foreach (Coroutine co in running.OrderBy(co => co.began).ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) co.done = true;
				else co.Step();
			}
			running.RemoveAll(co => co.done);
			foreach (Component c in list)
			{
				if (c.started && Runs(c)) Send(c, Message.OnGUI);
			}
			Input.Clear();
			Flush();
		}

		// Runs frames for the simulated seconds (stops early when the game quits).
		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Round(seconds / Step);
			for (int i = 0; i < frames && !quitting; i++)
			{
				Frame();
			}
		}

		// Input for the next frame only.
		public static void MouseDown(int button)
		{
			Input.buttonDown[button] = Input.buttonHeld[button] = true;
		}

		public static void MouseUp(int button)
		{
			Input.buttonUp[button] = true;
		}

		public static void KeyDown(KeyCode key = KeyCode.None)
		{
			Input.keyDown = true;
			Input.key = key;
		}

		public static void KeyUp(KeyCode key = KeyCode.None)
		{
			Input.keyUp = true;
			Input.key = key;
		}

		// A GameObject named "Main Camera", tagged MainCamera, with a Camera.
		public static Camera BuildMainCamera()
		{
			return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		}

		public static EventSystems.EventSystem BuildEventSystem()
		{
			return new GameObject("EventSystem").AddComponent<EventSystems.EventSystem>();
		}

		internal static void Quit()
		{
			quitting = true;
			Log("== quit ==");
		}

		// Drops every object (marked destroyed, no messages), scene, coroutine, input and cached resource.
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			running.Clear();
			doomed.Clear();
			scenes.Clear();
			ClearScene();
			built.Clear();
			pendingScene = null;
			sceneName = null;
			loading = false;
			quitting = false;
			frameCount = 0;
			pointerOver = null;
			Input.Clear();
			Input.mousePosition = Input.Centre;
			EventSystems.EventSystem.current = null;
			Resources.Reset();
			Random.Reset();
			Steamworks.SteamUserStats.Reset();
		}

		// An exception in a message, coroutine or listener: one line and the first stack frame; the frame goes on.
		public static void Report(Exception e)
		{
			if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Log(e.GetType().Name + ": " + e.Message);
			string trace = e.StackTrace;
			if (!string.IsNullOrEmpty(trace)) Log("  " + trace.Split('\n')[0].Trim());
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour) behaviours.Add(c);
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			running.RemoveAll(co => co.done || co.owner.destroyed);
		}
	}
}
