/*
 * Plays the story at three scales: a full run of Program.Main fed from a walkthrough file, the
 * intro scene alone, and single story moments in the house. Captured console output is the main
 * evidence, with scene order checked by comparing positions of lines in the log.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
	[Fact]
	public void WalkthroughPlaysTheGameToItsEnding()
	{
		Engine.Reset();
		TextReader input = Console.In;
		// Main reads the walkthrough file as its console input; the original reader is put back
		// after.
		Console.SetIn(new StringReader(File.ReadAllText("walkthrough.txt")));
		string output = Play.Capture(Program.Main);
		Console.SetIn(input);

		Assert.Contains("Page Title: \"Why don't my parents want to talk to me?\"", output);
		Assert.Contains("Sound: looping magic", output);
		Assert.Contains("Line: \"Worth a try. The switch is on the wall over there.\"", output);
		Assert.Contains("Sound: playing flush", output);
		Assert.True(output.IndexOf("Scene loaded: Ending") < output.IndexOf("Scene unloaded: House"));
	}

	[Fact]
	public void IntroFadesItsTextAndHandsOverToTheHouse()
	{
		Engine.Reset();
		string log = Play.Capture(() => { Scenes.Start(); Engine.Run(3); });
		Assert.Contains("Analytics: Game Start platform=LinuxPlayer", log);
		Assert.Contains("Sound: playing intro music", log);
		Text title = GameObject.Find("Title").GetComponent<Text>();
		// The title is near full opacity at 3 s and below 0.1 by 5.5 s, with the house not yet
		// loaded.
		Assert.True(title.color.a > 0.9f);

		Engine.Run(2.5f);
		Assert.True(title.color.a < 0.1f);
		Assert.False(SceneManager.GetSceneByName("House").IsValid());

		log = Play.Capture(() => Engine.Run(1));
		string[] order = { "Scene loaded: House", "Active scene: House", "Screen: 1280x720", "Scene unloaded: Intro" };
		int[] places = order.Select(line => log.IndexOf(line)).ToArray();
		// Positions match their sorted order only if the lines came as listed, and no -1 means
		// each appeared.
		Assert.Equal(places.OrderBy(place => place), places);
		Assert.DoesNotContain(-1, places);
		Assert.Equal("House", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("Title"));
	}

	[Fact]
	public void FishIsFoundThenFlushedAndTheEndingFollows()
	{
		Play.House();
		DeadFish deadFish = GameObject.Find("Toilet").GetComponent<DeadFish>();
		Interactable flusher = GameObject.Find("Flusher").GetComponent<Interactable>();
		Transform water = GameObject.Find("Water").transform, goldfish = GameObject.Find("Goldfish").transform;
		float waterLevel = water.position.y, fishDepth = goldfish.position.y;
		// The flusher stays unusable until finding the fish, which shows three lines and enables
		// it.
		Assert.False(flusher.enabled);

		string log = Play.Capture(() => { deadFish.DiscoverFish(); Engine.Run(0.5f); Assert.Equal(3, Play.ReadDialog().Count); Engine.Run(4); });
		Assert.Contains("Sound: looping ending music", log);
		Assert.True(flusher.enabled);

		log = Play.Capture(() =>
		{
			deadFish.FlushFish();
			Engine.Run(1.6f);
			Assert.False(flusher.enabled);
			float raised = water.position.y;
			Assert.True(raised > waterLevel + 0.09f);
			Assert.Equal(2, Play.ReadDialog().Count);
			Assert.True(water.position.y < raised - 0.02f);
			// The two flush lines close with the water falling from its raised height and the fish
			// more than 0.8 below its start.
			Assert.True(goldfish.position.y < fishDepth - 0.8f);
			Engine.Run(0.5f);
		});
		Assert.True(log.IndexOf("Scene loaded: Ending") < log.IndexOf("Scene unloaded: House"));
		// The player is gone with the house.
		Assert.Null(GameObject.Find("Player"));
	}

	[Fact]
	public void EachStoryMomentShowsItsLinesAndEndsWhenTheLastCloses()
	{
		Play.House();
		MonoBehaviour waiter = GameObject.Find("Toilet").GetComponent<DeadFish>();
		Func<MonoBehaviour, IEnumerator>[] moments = { DialogScript.WaitDisplayFindFish, DialogScript.WaitDisplayFlushFish, DialogScript.WaitDisplayComputerGhostInfo, DialogScript.WaitDisplayComputerDone };
		foreach (Func<MonoBehaviour, IEnumerator> moment in moments)
		{
			bool done = false;
			// Then sets done only after the moment's coroutine ends, so done shows it finished
			// when its last line closed.
			waiter.StartCoroutine(Play.Then(moment(waiter), () => done = true));
			string[] lines = Play.ReadDialog().ToArray();
			Assert.True(lines.Length >= 2);
			Assert.Equal(lines.Distinct(), lines);
			Assert.True(done);
		}
	}
}
