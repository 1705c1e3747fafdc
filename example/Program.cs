using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part for the game: builds its scenes, runs the frames and takes commands
/// from standard input, one a line: a KeyCode name pressed for one frame, "axis NAME VALUE" held,
/// or "wait SECONDS". After each it prints what changed on the screen.
/// </summary>
public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string>();

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Start();
		Engine.Frame();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + string.Join(" ", words));
			if (words[0] == "wait" && words.Length == 2) Engine.Run(float.Parse(words[1]));
			else if (words[0] == "axis" && words.Length > 2) Engine.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1]));
			else if (words.Length == 1 && Enum.TryParse(words[0], out KeyCode key))
			{
				Engine.Press(key);
				Engine.Frame();
			}
			else Console.WriteLine("Unknown command; use a KeyCode name, axis NAME VALUE or wait SECONDS");
			Show();
		}
	}

	/// <summary>
	/// Prints each visible text, the player's place and view, where each book and moving part
	/// stands, and the swarm light, where they changed since the last time.
	/// </summary>
	static void Show()
	{
		Dictionary<string, string> now = new Dictionary<string, string>();
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		ComputerManager computer = Object.FindObjectsOfType<ComputerManager>().FirstOrDefault();
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			if (!text.GetComponentInParent<Canvas>().enabled || text.color.a < 0.05f) continue;
			int suggestion = computer == null ? -1 : Array.IndexOf(computer.searchSuggestionText, text);
			bool marked = text.gameObject == selected || suggestion >= 0 && computer.searchSuggestionHighlight[suggestion].gameObject.activeInHierarchy;
			now[text.name] = (marked ? "> \"" : "\"") + Regex.Replace(text.text, "<color=#00000000>.*?</color>", "") + "\"";
		}
		foreach (Player player in Object.FindObjectsOfType<Player>())
		{
			Vector3 look = player.headCamera.transform.forward;
			now["Player"] = string.Format("at {0}, looking {1:0}° round and {2:0}° up", player.transform.position, Math.Atan2(look.x, look.z) * Mathf.Rad2Deg, Math.Asin(look.y) * Mathf.Rad2Deg);
		}
		foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => b.GetComponent<Player>() == null))
			now[body.name] = "at " + body.transform.position;
		foreach (ToggleTransform toggle in Object.FindObjectsOfType<ToggleTransform>())
			now[toggle.name] = "at " + toggle.transform.position;
		foreach (BookSwarm swarm in Object.FindObjectsOfType<BookSwarm>())
			now["Swarm light"] = string.Format("intensity {0:0.0}", swarm.light.intensity);

		foreach (KeyValuePair<string, string> pair in now)
			if (!shown.TryGetValue(pair.Key, out string before) || before != pair.Value) Console.WriteLine(pair.Key + ": " + pair.Value);
		foreach (string gone in shown.Keys.Except(now.Keys)) Console.WriteLine(gone + ": gone");
		shown = now;
	}
}
