// Stand-in for UnityEngine.GameObject (Unity engine): a node of the scene graph holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		// A prefab asset (from Resources): outside the scene, its components never wake.
		internal bool asset;
		// Made up for a prefab the project has no file for: components and children are added on request.
		internal bool placeholder;
		// Kept through scene loads (DontDestroyOnLoad).
		internal bool keep;

		public Transform transform { get; }

		public GameObject gameObject => this;

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				for (GameObject g = this; g != null; g = g.transform.parent == null ? null : g.transform.parent.owner)
				{
					if (!g.active || g.asset) return false;
				}
				return true;
			}
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			transform = (Transform)AddRaw(typeof(RectTransform));
			if (!asset) Engine.Register(this);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddRequired(componentType);
			Engine.Wake(this);
			return c;
		}

		// Adds the component and the ones its RequireComponent attributes name, with no life-cycle call.
		internal Component AddRequired(Type componentType)
		{
			foreach (object attribute in componentType.GetCustomAttributes(true))
			{
				if (attribute.GetType().Name != "RequireComponent") continue;
				foreach (var f in attribute.GetType().GetFields())
				{
					if (f.FieldType == typeof(Type) && f.GetValue(attribute) is Type required && FindComponent(required) == null) AddRequired(required);
				}
				foreach (var p in attribute.GetType().GetProperties())
				{
					if (p.PropertyType == typeof(Type) && p.GetValue(attribute) is Type required && FindComponent(required) == null) AddRequired(required);
				}
			}
			return AddRaw(componentType);
		}

		internal Component AddRaw(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			if (!asset) Engine.Register(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed) return found;
			}
			if (placeholder && Engine.AddOnRequest(this, typeof(T)) is T added) return added;
			return default;
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed) found.Add(t);
			}
			return found.ToArray();
		}

		// Depth first over this object and its active children.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			if (all.Length > 0) return all[0];
			return GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found)
		{
			if (!g.active) return;
			foreach (Component c in g.components)
			{
				if (c is T t && !c.destroyed) found.Add(t);
			}
			foreach (Transform child in g.transform.children)
			{
				Collect(child.owner, found);
			}
		}

		// The first active object in the scene with this name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.Objects)
			{
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}
	}
}
