// Stand-ins for Unity's runtime services: Debug, Time, Resources, PlayerPrefs (memory, optionally a file), SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class Debug {
	public static void Log (object message) { Console.WriteLine(message); }
	public static void LogError (object message) { Console.Error.WriteLine(message); }
}

public static class Time {
	internal static double now;

	/// <summary>
	/// Always the fixed step; in Unity it is the measured length of the last frame.
	/// </summary>
	public static float deltaTime { get { return Engine.FixedStep; } }
	public static float time { get { return (float)now; } }
	public static int frameCount { get; internal set; }
}

public class TextAsset : Object {
	public string text { get; private set; }

	internal TextAsset (string name, string text) {
		this.name = name;
		this.text = text;
	}
}

public static class Resources {
	// Resources/<path>.txt beside the running program; null when missing.
	public static Object Load (string path, Type systemTypeInstance) {
		// Ignores the type and loads only text files; Unity loads any asset kind.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
		return File.Exists(file) ? new TextAsset(Path.GetFileName(path), File.ReadAllText(file)) : null;
	}
}

public static class PlayerPrefs {
	static readonly Dictionary<string, string> store = new Dictionary<string, string>();
	static string filePath;

	// Host: setting it loads that file (when it exists); every change writes the whole store to it.
	public static string FilePath {
		get { return filePath; }
		set {
			filePath = value;
			store.Clear();
			if (value == null || !File.Exists(value)) return;
			foreach (string line in File.ReadAllLines(value)) {
				int tab = line.IndexOf('\t');
				if (tab >= 0) store[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
	}

	public static string GetString (string key, string defaultValue = "") { return store.TryGetValue(key, out string v) ? v : defaultValue; }
	/// <summary>
	/// Ints are kept as text, so GetString reads them and GetInt parses strings; Unity keeps each
	/// type apart.
	/// </summary>
	public static int GetInt (string key, int defaultValue = 0) { return store.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
	public static bool HasKey (string key) { return store.ContainsKey(key); }

	public static void SetString (string key, string value) {
		store[key] = value;
		Save();
	}

	public static void SetInt (string key, int value) { SetString(key, value.ToString()); }

	public static void DeleteAll () {
		store.Clear();
		Save();
	}

	static void Save () {
		if (filePath == null) return;
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> p in store) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
		File.WriteAllText(filePath, sb.ToString());
	}

	static string Escape (string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

	static string Unescape (string s) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length) {
				c = s[++i];
				c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}

public static class SystemInfo {
	// This machine's memory in MB.
	public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
}
