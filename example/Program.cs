// The start: plays the engine's part for the game's scripts on the console. It boots the game, then reads commands
// from standard input (tap, doubletap, press, release, drag, slide, key, keyup, tilt, wait, show) and ends at Quit or
// at the end of its input. PlayerPrefs are kept in the file named by the first argument, playerprefs.txt by default.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.Open(args.Length > 0 ? args[0] : "playerprefs.txt");
		Scenes.Boot();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Console.WriteLine("> " + line);
				Command(words);
			}
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Command(string[] words)
	{
		GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
		switch (words[0]) {
		case "wait":
			Host.Run(Number(words[1]));
			return;
		case "show":
			Show();
			return;
		case "key":
		case "keyup":
			if (!Host.Key(words[1], words[0] == "key"))
				Console.WriteLine("no key " + words[1] + " is read by the game");
			return;
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
			return;
		}
		if (target == null) {
			Console.WriteLine(words.Length > 1 ? "no active object " + words[1] : "commands: tap, doubletap, press, release, drag, slide, key, keyup, tilt, wait, show");
		} else if (words[0] == "tap") {
			Host.Tap(target);
		} else if (words[0] == "doubletap") {
			target.SendMessage("OnDoubleClick");
		} else if (words[0] == "slide") {
			UISlider slider = target.GetComponent<UISlider>();
			if (slider == null)
				Console.WriteLine("no slider " + words[1]);
			else
				slider.value = Number(words[2]);
		} else if (words[0] == "press" || words[0] == "release") {
			Host.Press(target, words[0] == "press");
		} else if (words[0] == "drag") {
			Host.Drag(target, new Vector2(Number(words[2]), Number(words[3])));
		}
	}

	/// <summary>The game's state, then the active objects as a tree, with label texts and sprite states.</summary>
	static void Show()
	{
		GameManager manager = GameManager.Instance;
		// GameManager makes its StateManager in Start, which runs in the first frame.
		Console.WriteLine("state " + (manager.stateManager == null ? "none yet" : manager.stateManager.GetCurrentState().GetType().Name)
			+ ", level " + manager.currentLevelIndex + ", time scale " + Time.timeScale + ", play " + PlayerInfo.currentPlay);
		GameObject vehicle = GameObject.FindGameObjectWithTag("VEHICLE");
		if (vehicle != null) {
			Vector3 p = vehicle.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "vehicle at ({0:F0}, {1:F0}, {2:F0}), heading {3:F0}, camera mode {4}, orbit {5:F0}",
				p.x, p.y, p.z, vehicle.transform.eulerAngles.y, PlaneController.cameraMode, SmoothFollow.Instance.userRotationY));
		}
		foreach (GameObject root in Host.Objects().Where(go => go.transform.parent == null))
			Show(root.transform, "");
	}

	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		string text = indent + t.name;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		if (label != null)
			text += " \"" + label.text + "\"" + (label.enabled ? "" : " (hidden)");
		if (sprite != null)
			text += " sprite alpha " + sprite.alpha + (sprite.enabled ? "" : " (hidden)");
		Console.WriteLine(text);
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}
}
