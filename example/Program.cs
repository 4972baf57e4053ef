// The Unity player's part: the scenes are built, SplashScene is loaded and the commands typed on
// standard input are played (see README.md).
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Player.Launch("SplashScene");
string line;
while (!Player.Quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 2);
	string name = words.Length > 1 ? words[1].Trim() : "";
	bool done = true;
	switch (words[0])
	{
	case "tap": done = Player.Touch(name, true) && Player.Touch(name, false); break;
	case "press": done = Player.Touch(name, true); break;
	case "release": done = Player.Touch(name, false); break;
	case "key":
		done = Enum.TryParse(name, out KeyCode key);
		if (done) Player.Key(key);
		break;
	case "wait": Player.Run(float.Parse(name, CultureInfo.InvariantCulture)); break;
	case "show":
		Console.WriteLine("scene " + Player.Scene);
		foreach (GameObject go in Player.Objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label && label.enabled && label.text != "") Console.WriteLine(go.name + ": " + label.text.Replace("\n", "\\n"));
		}
		break;
	}
	if (!done) Console.WriteLine("no " + name);
}
PlayerPrefs.Save();
