// The start: does Unity's part for the game's scripts. Reads the options, loads the saved
// PlayerPrefs, builds the menu and then runs the player's commands from standard input.
//   dotnet run --project example [-- --platform Android|WindowsPlayer]
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public const string PlayerPrefsFileName = "PlayerPrefs.playerprefs";

	public static int Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.Android;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform" && i + 1 < args.Length)
			{
				string p = args[++i];
				if (p.Equals("WindowsPlayer", StringComparison.OrdinalIgnoreCase)) platform = RuntimePlatform.WindowsPlayer;
				else if (p.Equals("Android", StringComparison.OrdinalIgnoreCase)) platform = RuntimePlatform.Android;
				else { Console.Error.WriteLine("unknown platform: " + p + " (Android or WindowsPlayer)"); return 2; }
			}
			else
			{
				Console.Error.WriteLine("usage: Example [--platform Android|WindowsPlayer]");
				return 2;
			}
		}
		// The device's language: German for a German culture, English otherwise.
		SystemLanguage language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de"
			|| CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "de" ? SystemLanguage.German : SystemLanguage.English;

		Host.Output += Console.WriteLine;
		Host.PlayerPrefsFile = Path.Combine(Directory.GetCurrentDirectory(), PlayerPrefsFileName);
		PlayerPrefs.Load(Host.PlayerPrefsFile);

		Commands.Print = Console.WriteLine;
		Commands.Boot(platform, language);

		string line;
		while (!Commands.Finished && (line = Console.ReadLine()) != null)
		{
			Commands.Execute(line);
		}
		if (Host.QuitRequested) Console.WriteLine("application quit");
		// Unity writes the preferences when the player closes.
		PlayerPrefs.Save();
		return 0;
	}
}
