using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: what a player does, and what the screen shows as text. Output goes to Engine.Log.
/// </summary>
public static class Commands
{
	// The object the pointer rests on after a click.
	static GameObject hovered;

	/// <summary>
	/// Runs one command line; false for quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "":
				break;
			case "wait":
				Engine.RunSeconds(Number(arg));
				break;
			case "click":
				Click(arg);
				break;
			case "key":
				KeyCode key = arg == "" ? KeyCode.None : Enum.Parse<KeyCode>(arg, true);
				Engine.KeyDown(key);
				Engine.Frame();
				Engine.KeyUp(key);
				Engine.Frame();
				break;
			case "bar":
				int space = arg.LastIndexOf(' ');
				Bar(arg.Substring(0, space), Number(arg.Substring(space + 1)));
				break;
			case "rclick":
				Press(1);
				break;
			case "mouse":
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Leave();
				Engine.pointerOver = null;
				Engine.mousePosition = ToScreen(Number(xy[0]), Number(xy[1]));
				Press(0);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Engine.Log("unknown command: " + line);
				break;
		}
		return true;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// The screen pixel under a world point, through the main camera (its centre and orthographic size).
	static Vector3 ToScreen(float x, float y)
	{
		Camera camera = Camera.main;
		float unit = 2 * camera.orthographicSize / Screen.height;
		Vector3 centre = camera.transform.position;
		return new Vector3(Screen.width / 2f + (x - centre.x) / unit, Screen.height / 2f + (y - centre.y) / unit, 0);
	}

	static void Press(int button)
	{
		Engine.MouseDown(button);
		Engine.Frame();
		Engine.MouseUp(button);
		Engine.Frame();
	}

	/// <summary>
	/// The active object a name points to: NAME (or its copy), NAME#K (the K-th of that name, from 0), or a path of
	/// such names from an object down through its children (saveLoadCtrl/slots[3]/selectButton).
	/// </summary>
	static GameObject Find(string path)
	{
		GameObject found = null;
		foreach (string part in path.Split('/'))
		{
			string[] nameIndex = part.Split('#');
			int index = nameIndex.Length > 1 ? int.Parse(nameIndex[1]) : 0;
			IEnumerable<GameObject> among = Engine.Objects;
			if (found != null)
			{
				var children = new List<GameObject>();
				for (int i = 0; i < found.transform.childCount; i++)
				{
					children.Add(found.transform.GetChild(i).gameObject);
				}
				among = children;
			}
			found = among.Where(g => g != null && g.activeInHierarchy && (g.name == nameIndex[0] || g.name == nameIndex[0] + "(Clone)")).ElementAtOrDefault(index);
			if (found == null)
			{
				Engine.Log("no active object named " + path);
				return null;
			}
		}
		return found;
	}

	/// <summary>
	/// Presses the active object that the name points to: pointer enter, down, a frame, up, the buttons' onClick, a frame.
	/// </summary>
	static void Click(string name)
	{
		GameObject target = Find(name);
		if (target == null) return;
		var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
		if (hovered != target)
		{
			Leave();
			hovered = target;
			Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
		}
		Engine.pointerOver = target;
		Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
		Engine.Frame();
		Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		foreach (Button button in target.GetComponents<Button>())
		{
			if (button.enabled && button.interactable && target.activeInHierarchy) Handle(() => button.onClick.Invoke());
		}
		Engine.Frame();
	}

	/// <summary>
	/// Drags the active bar that the name points to, to the value (0 to 1), then a frame.
	/// </summary>
	static void Bar(string name, float value)
	{
		Scrollbar bar = Find(name)?.GetComponent<Scrollbar>();
		if (bar == null)
		{
			Engine.Log("no bar named " + name);
			return;
		}
		if (bar.enabled && bar.interactable) Handle(() => bar.value = value);
		Engine.Frame();
	}

	static void Leave()
	{
		if (hovered != null)
		{
			var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
			Send<IPointerExitHandler>(hovered, h => h.OnPointerExit(data));
		}
		hovered = null;
	}

	// To each enabled handler on the object, as the event system does.
	static void Send<T>(GameObject target, Action<T> call)
	{
		foreach (T handler in target.GetComponents<T>())
		{
			if (handler is Behaviour b && (!b.enabled || !b.gameObject.activeInHierarchy)) continue;
			Handle(() => call(handler));
		}
	}

	static void Handle(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Engine.Report(e);
		}
	}

	/// <summary>
	/// The active texts in hierarchy order, and the current state of each active state machine.
	/// </summary>
	static void Show()
	{
		foreach (GameObject g in Engine.Objects)
		{
			if (g.transform.parent == null && g.activeInHierarchy) Show(g);
		}
	}

	static void Show(GameObject g)
	{
		if (!g.activeSelf || g == null) return;
		foreach (Text text in g.GetComponents<Text>())
		{
			if (text.enabled && !string.IsNullOrEmpty(text.text)) Engine.Log(text.text);
		}
		foreach (Scrollbar bar in g.GetComponents<Scrollbar>())
		{
			if (bar.enabled) Engine.Log("[bar " + g.name + " " + bar.value.ToString(CultureInfo.InvariantCulture) + "]");
		}
		foreach (StateMachine machine in g.GetComponents<StateMachine>())
		{
			if (machine.enabled) Engine.Log("[state " + (machine.CurrentState == null ? "none" : machine.CurrentState.GetType().Name) + "]");
		}
		for (int i = 0; i < g.transform.childCount; i++)
		{
			Show(g.transform.GetChild(i).gameObject);
		}
	}
}
