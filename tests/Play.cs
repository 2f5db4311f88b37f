// Test helpers: start the program as a player would, from a fresh process state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static List<KeyValuePair<FieldInfo, object>> initial;

	/// <summary>Puts every static field of the game's assembly back to its value at process start,
	/// so each test begins as a fresh launch.</summary>
	static void RestoreStatics()
	{
		Type[] types = typeof(MainGame).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToArray();
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in types)
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (var pair in initial)
		{
			if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, Copy(pair.Value));
			else if (pair.Value is IList list)
			{
				IList live = (IList)pair.Key.GetValue(null);
				live.Clear();
				foreach (object item in list) live.Add(item);
			}
			else if (pair.Value is IDictionary map)
			{
				IDictionary live = (IDictionary)pair.Key.GetValue(null);
				live.Clear();
				foreach (DictionaryEntry e in map) live.Add(e.Key, e.Value);
			}
		}
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is ICollection && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>A fresh launch on the platform: empty PlayerPrefs, the menu scene loaded.</summary>
	public static void Boot(RuntimePlatform platform = RuntimePlatform.Android, SystemLanguage language = SystemLanguage.English)
	{
		RestoreStatics();
		Host.PlayerPrefsFile = null;
		PlayerPrefs.DeleteAll();
		Commands.Print = null;
		Commands.Boot(platform, language);
	}

	/// <summary>Quits and launches again as the start does: the PlayerPrefs written to their file,
	/// the process state fresh, the file read back, the menu scene loaded.</summary>
	public static void Relaunch(RuntimePlatform platform)
	{
		Host.PlayerPrefsFile = System.IO.Path.GetTempFileName();
		PlayerPrefs.Save();
		RestoreStatics();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Load(Host.PlayerPrefsFile);
		System.IO.File.Delete(Host.PlayerPrefsFile);
		Host.PlayerPrefsFile = null;
		Commands.Boot(platform);
	}

	/// <summary>Runs command lines as typed at the start; returns what they printed.</summary>
	public static List<string> Do(params string[] lines)
	{
		List<string> output = new List<string>();
		foreach (string line in lines) output.AddRange(Commands.Execute(line));
		return output;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static void NoExceptions()
	{
		Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
	}
}
