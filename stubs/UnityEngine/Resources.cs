// Stand-in for UnityEngine.Resources (Unity engine): TextAssets from the Resources folder next to the build output; for a path with no
// file, a blank placeholder named after the path's last part (a prefab GameObject, or a new object of the asked type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Resources
	{
		// Sprites in a sheet loaded with LoadAll when there is no file.
		const int SheetSize = 256;
		static Dictionary<string, string> files;
		static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

		public static Object Load(string path)
		{
			return Load<Object>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			string key = path + "|" + typeof(T).Name;
			if (!loaded.TryGetValue(key, out object asset))
			{
				asset = Make(path, typeof(T));
				loaded[key] = asset;
			}
			return asset as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string key = path + "|*" + typeof(T).Name;
			if (!loaded.TryGetValue(key, out object sheet))
			{
				var all = new T[typeof(T) == typeof(TextAsset) || typeof(T).IsAbstract ? 0 : SheetSize];
				for (int i = 0; i < all.Length; i++)
				{
					all[i] = (T)New(typeof(T), LastPart(path) + "_" + i);
				}
				sheet = all;
				loaded[key] = sheet;
			}
			return (T[])sheet;
		}

		static Object Make(string path, Type type)
		{
			if (File(path) is string file)
			{
				return new TextAsset(System.IO.File.ReadAllText(file)) { name = LastPart(path) };
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var prefab = new GameObject(LastPart(path), true) { placeholder = true };
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.FindComponent(type) ?? Engine.AddOnRequest(prefab, type);
			}
			if (type.IsAbstract || type == typeof(TextAsset)) return null;
			return New(type, LastPart(path));
		}

		// A blank engine object of the type (its constructor run when it has a parameterless one).
		internal static Object New(Type type, string name)
		{
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			}
			o.name = name;
			return o;
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		// The file for a path without extension, matched without regard to case as the engine does.
		static string File(string path)
		{
			if (files == null)
			{
				files = new Dictionary<string, string>();
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(root))
				{
					foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
						string name = Path.ChangeExtension(relative, null).ToLowerInvariant();
						if (!files.ContainsKey(name)) files[name] = file;
					}
				}
			}
			files.TryGetValue(path.ToLowerInvariant(), out string found);
			return found;
		}

		internal static void Reset()
		{
			loaded.Clear();
			files = null;
		}
	}
}
