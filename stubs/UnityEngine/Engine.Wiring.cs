// Stand-in for Unity's scene and prefab loading (not a Unity type): scene objects wired as a scene file would hold them,
// placeholders filled on request, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		// Per scene, as the host names them: array sizes, fields sharing one object, objects made inactive.
		// Keys are "Type.field" or "field".
		static readonly Dictionary<string, int> sizes = new Dictionary<string, int>();
		static readonly Dictionary<string, int> shared = new Dictionary<string, int>();
		static readonly Dictionary<int, GameObject> sharedObjects = new Dictionary<int, GameObject>();
		static readonly HashSet<string> inactive = new HashSet<string>();
		// Fields whose object sits under another field's object (a panel; see Panel for where that field is found).
		static readonly Dictionary<string, string> panels = new Dictionary<string, string>();
		// Fields whose button or bar calls a method of the component, as a scene file joins them.
		static readonly Dictionary<string, string> joins = new Dictionary<string, string>();
		static Dictionary<string, Type> typesByName;

		public static void Size(string field, int size)
		{
			sizes[field] = size;
		}

		public static void Share(params string[] fields)
		{
			int group = shared.Count == 0 ? 0 : shared.Values.Max() + 1;
			foreach (string field in fields)
			{
				shared[field] = group;
			}
		}

		public static void Inactive(params string[] fields)
		{
			inactive.UnionWith(fields);
		}

		// The panel: a field of the same component ("field"), of the named component on that object or one higher up
		// ("Type.field"), or down a path of fields from there ("Type.field/part").
		public static void Under(string panel, params string[] fields)
		{
			foreach (string field in fields)
			{
				panels[field] = panel;
			}
		}

		// The field's button (its onClick) or bar (its onValueChanged) calls the component's method.
		public static void Join(string field, string method)
		{
			joins[field] = method;
		}

		static void ClearScene()
		{
			sizes.Clear();
			shared.Clear();
			sharedObjects.Clear();
			inactive.Clear();
			panels.Clear();
			joins.Clear();
		}

		// A root object carrying the components, each wired, then woken (after the whole scene when a scene is loading).
		public static GameObject Build(string name, params Type[] components)
		{
			var root = new GameObject(name);
			var added = components.Select(root.AddRequired).ToList();
			foreach (Component c in added)
			{
				Wire(c, new List<GameObject> { root });
			}
			WakeTree(root);
			return root;
		}

		public static T Build<T>(string name) where T : Component
		{
			return (T)Build(name, typeof(T)).FindComponent(typeof(T));
		}

		static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Engine).Assembly;
		}

		static bool Marked(MemberInfo member, string attribute)
		{
			return member.GetCustomAttributes(true).Any(a => a.GetType().Name == attribute);
		}

		// The fields a scene file holds for a game type: public or [SerializeField], not static, readonly or [NonSerialized].
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !IsStandIn(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || Marked(f, "SerializeField"))) continue;
					if (Serializable(f.FieldType)) yield return f;
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsInterface
				|| (t.IsValueType && IsStandIn(t)) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool Named<T>(IDictionary<string, T> table, Component c, FieldInfo f, out T value)
		{
			return table.TryGetValue(c.GetType().Name + "." + f.Name, out value) || table.TryGetValue(f.DeclaringType.Name + "." + f.Name, out value)
				|| table.TryGetValue(f.Name, out value);
		}

		static bool Wireable(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) || t.IsInterface;
		}

		// Fills the unset fields of a game component as a scene file would: engine objects get a child named after the field.
		// chain: the objects from the root down to the component's own.
		static void Wire(Component c, List<GameObject> chain)
		{
			if (IsStandIn(c.GetType())) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (Marked(f, "HideInInspector") && !Named(shared, c, f, out int _) && !Named(sizes, c, f, out _))
				{
					// Not set in a scene file unless the host names it (shared group or size): only made non-null.
					if (f.GetValue(c) == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.GetValue(c) == null && f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
					continue;
				}
				Type type = f.FieldType;
				object value = f.GetValue(c);
				if (type.IsArray)
				{
					Type element = type.GetElementType();
					bool sized = Named(sizes, c, f, out int size);
					var array = value as Array;
					if (sized || array == null) array = Array.CreateInstance(element, sized ? size : 0);
					for (int i = 0; i < array.Length && Wireable(element); i++)
					{
						if (array.GetValue(i) == null) array.SetValue(Make(element, f.Name + "[" + i + "]", c, f, chain, false), i);
					}
					f.SetValue(c, array);
				}
				else if (type.IsGenericType)
				{
					var list = (IList)(value ?? Activator.CreateInstance(type));
					Type element = type.GetGenericArguments()[0];
					if (list.Count == 0 && Named(sizes, c, f, out int size))
					{
						for (int i = 0; i < size; i++)
						{
							list.Add(Wireable(element) ? Make(element, f.Name + "[" + i + "]", c, f, chain, false) : Activator.CreateInstance(element));
						}
					}
					f.SetValue(c, list);
				}
				else if (value == null && Wireable(type))
				{
					f.SetValue(c, Make(type, f.Name, c, f, chain, true));
					if (Named(joins, c, f, out string method)) Join(f.GetValue(c), c, method);
				}
			}
		}

		static object Make(Type type, string name, Component c, FieldInfo f, List<GameObject> chain, bool single)
		{
			// A back-reference: an object higher up already carries the (game) type.
			if (single && !IsStandIn(type) && (type.IsInterface || typeof(Component).IsAssignableFrom(type)))
			{
				for (int i = chain.Count - 1; i >= 0; i--)
				{
					Component up = chain[i].FindComponent(type);
					if (up != null) return up;
				}
			}
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsInterface || type.IsAbstract) return null;
				return Resources.New(type, name);
			}
			if (single && Named(shared, c, f, out int group) && sharedObjects.TryGetValue(group, out GameObject same))
			{
				return type == typeof(GameObject) ? same : Carry(same, type);
			}
			if (type.IsAbstract) return null;
			// Like a prefab placeholder, a wired object gets the components asked of it.
			GameObject child = AddChild(Named(panels, c, f, out string panel) ? Panel(c, panel, chain) : chain[chain.Count - 1], name);
			child.placeholder = true;
			if (single && Named(shared, c, f, out group)) sharedObjects[group] = child;
			if (Listed(inactive, c, f)) child.active = false;
			return type == typeof(GameObject) ? child : Carry(child, type);
		}

		// The object of the panel field, wired first if it is not yet: the component's own, or that of the component of the
		// named type on the same object or one higher up (labels of one script under another script's panels); then each
		// part of a path, a field of a component on the object reached so far (a panel of that script's screen).
		static GameObject Panel(Component c, string panel, List<GameObject> chain)
		{
			string[] path = panel.Split('/');
			panel = path[0];
			int dot = panel.LastIndexOf('.');
			for (int i = chain.Count - 1; i >= 0 && dot > 0; i--)
			{
				Component named = chain[i].components.FirstOrDefault(o => o.GetType().Name == panel.Substring(0, dot));
				if (named == null) continue;
				c = named;
				chain = chain.GetRange(0, i + 1);
				break;
			}
			panel = panel.Substring(dot + 1);
			FieldInfo f = null;
			for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
			{
				f = t.GetField(panel, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (f.GetValue(c) == null) f.SetValue(c, Make(f.FieldType, panel, c, f, chain, true));
			object value = f.GetValue(c);
			foreach (string part in path.Skip(1))
			{
				Component owner = (value as GameObject ?? ((Component)value).owner).components.First(o => o.GetType().GetField(part) != null);
				value = owner.GetType().GetField(part).GetValue(owner);
			}
			return value as GameObject ?? ((Component)value).owner;
		}

		static void Join(object field, Component c, string method)
		{
			GameObject g = field as GameObject ?? (field as Component)?.owner;
			if (g == null) return;
			var events = g.FindComponent(typeof(UI.Scrollbar)) is UI.Scrollbar bar ? (Events.UnityEventBase)bar.onValueChanged : ((UI.Button)Carry(g, typeof(UI.Button))).onClick;
			events.persistent.Add(new KeyValuePair<Object, string>(c, method));
		}

		static bool Listed(HashSet<string> table, Component c, FieldInfo f)
		{
			return table.Contains(c.GetType().Name + "." + f.Name) || table.Contains(f.DeclaringType.Name + "." + f.Name) || table.Contains(f.Name);
		}

		// The component of the type on the object, added and wired if missing.
		static Component Carry(GameObject g, Type type)
		{
			Component found = g.FindComponent(type);
			if (found != null || type.IsAbstract) return found;
			Component added = g.AddRequired(type);
			Wire(added, Chain(g));
			return added;
		}

		static List<GameObject> Chain(GameObject g)
		{
			var chain = new List<GameObject>();
			for (Transform t = g.transform; t != null; t = t.parent)
			{
				chain.Insert(0, t.owner);
			}
			return chain;
		}

		// A child object, in the scene or in the prefab asset as its parent is.
		internal static GameObject AddChild(GameObject parent, string name)
		{
			var child = new GameObject(name, parent.asset) { placeholder = parent.placeholder };
			child.transform.parentTransform = parent.transform;
			parent.transform.children.Add(child.transform);
			return child;
		}

		// A component asked of a placeholder: added and wired (for an interface or abstract class, the class named like the prefab), then woken.
		internal static Component AddOnRequest(GameObject g, Type type)
		{
			if (type.IsInterface || type.IsAbstract)
			{
				string name = g.name.Replace("(Clone)", "");
				type = ClassNamed(char.ToUpperInvariant(name[0]) + name.Substring(1), type);
			}
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			Component c = g.AddRequired(type);
			Wire(c, Chain(g));
			WakeTree(g);
			return c;
		}

		static Type ClassNamed(string name, Type wanted)
		{
			if (typesByName == null)
			{
				typesByName = new Dictionary<string, Type>();
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (assembly.IsDynamic || assembly.FullName.StartsWith("System") || assembly.FullName.StartsWith("Microsoft")) continue;
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					foreach (Type t in types)
					{
						typesByName.TryAdd(t.Name, t);
					}
				}
			}
			if (typesByName.TryGetValue(name, out Type found) && wanted.IsAssignableFrom(found)) return found;
			// Else the concrete class of that kind named most like the prefab (helpPanel gives HelpTip).
			int best = 0;
			found = null;
			foreach (Type t in typesByName.Values)
			{
				if (t.IsAbstract || !wanted.IsAssignableFrom(t)) continue;
				int n = 0;
				while (n < name.Length && n < t.Name.Length && char.ToLowerInvariant(name[n]) == char.ToLowerInvariant(t.Name[n])) n++;
				if (n > best)
				{
					best = n;
					found = t;
				}
			}
			return found;
		}

		// Instantiate: a copy of the object with its children and components; references into the copied tree point to the copies.
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.owner;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			WakeTree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			GameObject copy = parent == null ? new GameObject(source.name) : AddChild(parent, source.name);
			copy.active = source.active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.placeholder = source.placeholder;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddRaw(c.GetType());
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CopyTree(child.owner, copy, map);
			}
			return copy;
		}

		// Game types: their serialized fields. Stand-in types: their plain values and engine-object references.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsLiteral) continue;
					if (IsStandIn(t))
					{
						Type type = f.FieldType;
						if (f.GetValue(source) is Events.UnityEventBase events)
						{
							var copied = ((Events.UnityEventBase)f.GetValue(copy)).persistent;
							copied.AddRange(events.persistent.Select(p => new KeyValuePair<Object, string>((Object)Remap(p.Key, map), p.Value)));
						}
						if (!(type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))) continue;
					}
					else if (!(f.IsPublic || Marked(f, "SerializeField")) || !Serializable(f.FieldType))
					{
						continue;
					}
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array array when array.Rank == 1:
					var newArray = (Array)array.Clone();
					for (int i = 0; i < array.Length; i++)
					{
						newArray.SetValue(Remap(array.GetValue(i), map), i);
					}
					return newArray;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
					{
						newList.Add(Remap(item, map));
					}
					return newList;
				default:
					return value;
			}
		}
	}
}
