// Stand-in for Easy Save 2 (ES2Writer/ES2Reader): tagged values in a real file. A relative path is a file in
// Application.persistentDataPath, as in Easy Save. The file is the stand-in's own format: one JSON object,
// tag -> value (a 2-D array as an array of rows). Save merges: tags written replace the file's tags of the same
// name and the file's other tags stay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class ES2Writer : IDisposable
{
	readonly string path;
	readonly Dictionary<string, JsonNode> tags = new Dictionary<string, JsonNode>();

	ES2Writer(string path)
	{
		this.path = path;
	}

	public static ES2Writer Create(string path) => new ES2Writer(ES2File.FullPath(path));

	public void Write<T>(T param, string tag) => tags[tag] = JsonSerializer.SerializeToNode(param);
	public void Write<T>(T[] param, string tag) => tags[tag] = JsonSerializer.SerializeToNode(param);
	public void Write<T>(List<T> param, string tag) => tags[tag] = JsonSerializer.SerializeToNode(param);
	public void Write<TKey, TValue>(Dictionary<TKey, TValue> param, string tag) => tags[tag] = JsonSerializer.SerializeToNode(param);

	public void Write<T>(T[,] param, string tag)
	{
		T[][] rows = new T[param.GetLength(0)][];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new T[param.GetLength(1)];
			for (int j = 0; j < rows[i].Length; j++)
			{
				rows[i][j] = param[i, j];
			}
		}
		tags[tag] = JsonSerializer.SerializeToNode(rows);
	}

	public void Save()
	{
		JsonObject file = File.Exists(path) ? ES2File.Load(path) : new JsonObject();
		foreach (KeyValuePair<string, JsonNode> entry in tags)
		{
			file[entry.Key] = entry.Value?.DeepClone();
		}
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}

	public void Dispose()
	{
	}
}

public class ES2Reader : IDisposable
{
	readonly JsonObject file;

	ES2Reader(JsonObject file)
	{
		this.file = file;
	}

	public static ES2Reader Create(string path) => new ES2Reader(ES2File.Load(ES2File.FullPath(path)));

	public bool TagExists(string tag) => file.ContainsKey(tag);

	public T Read<T>(string tag) => Get(tag).Deserialize<T>();
	public T[] ReadArray<T>(string tag) => Get(tag).Deserialize<T[]>();
	public List<T> ReadList<T>(string tag) => Get(tag).Deserialize<List<T>>();
	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>(string tag) => Get(tag).Deserialize<Dictionary<TKey, TValue>>();

	public T[,] Read2DArray<T>(string tag)
	{
		T[][] rows = Get(tag).Deserialize<T[][]>();
		T[,] result = new T[rows.Length, rows.Length > 0 ? rows[0].Length : 0];
		for (int i = 0; i < rows.Length; i++)
		{
			for (int j = 0; j < rows[i].Length; j++)
			{
				result[i, j] = rows[i][j];
			}
		}
		return result;
	}

	// As Easy Save does, reading a tag the file does not hold is an error.
	JsonNode Get(string tag)
	{
		if (!file.TryGetPropertyValue(tag, out JsonNode node))
		{
			throw new KeyNotFoundException("Easy Save: tag \"" + tag + "\" does not exist in the file.");
		}
		return node;
	}

	public void Dispose()
	{
	}
}

static class ES2File
{
	public static string FullPath(string path) => Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);

	public static JsonObject Load(string path) => JsonNode.Parse(File.ReadAllText(path)).AsObject();
}
