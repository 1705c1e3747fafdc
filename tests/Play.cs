using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as a person would, through the example's scenes.</summary>
public static class Play
{
	/// <summary>Boot and House, as the intro leaves them.</summary>
	public static void House(float seconds = 1)
	{
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Boot");
		SceneManager.LoadScene("House", LoadSceneMode.Additive);
		Engine.Run(seconds);
	}

	public static void Press(KeyCode key)
	{
		Engine.Press(key);
		Engine.Run(0.2f);
	}

	public static void Click()
	{
		Press(KeyCode.Mouse0);
	}

	/// <summary>Turns the player toward target, and the mouse tilts the view onto it.</summary>
	public static void Face(Vector3 target)
	{
		Transform player = Player.Get().transform, eyes = PlayerEyes.cam.transform;
		player.rotation = Quaternion.LookRotation((target - player.position).FlattenedXZ(), Vector3.up);
		Vector3 toTarget = target - eyes.position;
		double wanted = Math.Atan2(toTarget.y, toTarget.FlattenedXZ().magnitude);
		for (int i = 0; i < 200 && Math.Abs(Math.Asin(eyes.forward.y) - wanted) > 0.005; i++)
		{
			Engine.SetAxis("Mouse Y", (float)((wanted - Math.Asin(eyes.forward.y)) * Mathf.Rad2Deg / 4));
			Engine.Frame();
		}
		Engine.SetAxis("Mouse Y", 0);
	}

	public static void SitAtComputer()
	{
		Player.Get().transform.position = new Vector3(0, 0, 1);
		Face(GameObject.Find("Computer").transform.position);
		Click();
		Engine.Run(1.5f);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	/// <summary>Shows each line of the dialog whole, with a key where it still types, reads it and
	/// closes it with another.</summary>
	public static List<string> ReadDialog()
	{
		List<string> lines = new List<string>();
		Engine.Run(0.4f);
		while (GameObject.Find("Line") != null && !DialogManager.IsInactive() && lines.Count < 10)
		{
			if (Text("Line") == "" || Text("Line").Contains("<color"))
			{
				Press(KeyCode.Return);
				continue;
			}
			lines.Add(Text("Line"));
			Press(KeyCode.Return);
			Engine.Run(0.6f);
		}
		return lines;
	}

	/// <summary>What the game writes to the console meanwhile: its sounds and scene changes.</summary>
	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return writer.ToString();
	}

	public static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}
}
