// The start: stands in for launching the game on a phone. Options --seed N, --lang ko|en and
// --data DIR (where PlayerPrefs are kept); then one command a line from standard input.
using System.Text;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		int seed = System.Environment.TickCount;
		SystemLanguage language = SystemLanguage.English;
		string data = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--seed": seed = int.Parse(args[i + 1]); break;
			case "--lang": language = args[i + 1] == "ko" ? SystemLanguage.Korean : SystemLanguage.English; break;
			case "--data": data = System.IO.Path.GetFullPath(args[i + 1]); break;
			}
		}
		UnityPlayer.Boot(data ?? Application.persistentDataPath, language, seed);
		System.Console.Write(UnityPlayer.ScreenText());
		string line;
		while ((line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine("> " + line.Trim());
			StringBuilder output = new StringBuilder();
			bool goOn = UnityPlayer.Command(line, output);
			System.Console.Write(output);
			if (!goOn) break;
		}
	}
}
