/*
 * Exercises the game's small components one at a time: each test builds objects or loads the
 * house, advances the engine clock and reads positions, volumes or events back. The nested Machine
 * counts its state starts and updates and records time in state, exposing the state machine's
 * timing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenreVel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	[Fact]
	public void ToggleEasesToItsEndWithSoundsAndReversesMidway()
	{
		Play.House();
		ToggleTransform water = GameObject.Find("Water").GetComponent<ToggleTransform>();
		Assert.Contains("Sound: playing flush", Play.Capture(water.Toggle));
		Engine.Run(0.25f);
		// A quarter second in, the water is only partway up; it reaches 0.4 a second later.
		Assert.InRange(water.transform.position.y, 0.305f, 0.32f);
		Engine.Run(1);
		Assert.Equal(0.4f, water.transform.position.y, 3);

		Assert.Contains("Sound: playing drain", Play.Capture(water.Toggle));
		Engine.Run(0.5f);
		float midway = water.transform.position.y;
		Assert.InRange(midway, 0.32f, 0.38f);
		// Toggled again mid-move, it turns back from the current height with no jump, then returns
		// to 0.4.
		water.Toggle();
		Engine.Frame();
		Assert.Equal(midway, water.transform.position.y, 3);
		Engine.Run(1);
		Assert.Equal(0.4f, water.transform.position.y, 3);
	}

	static AudioSource[] Sources()
	{
		return GameObject.Find("Sound Manager").GetComponentsInChildren<AudioSource>();
	}

	static float Volume(AudioClip clip)
	{
		// Single throws unless exactly one source holds the clip.
		return Sources().Single(source => source.clip == clip).volume;
	}

	[Fact]
	public void SoundManagerPlaysOneShotsAndFadesLoopsInAndOut()
	{
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Boot");
		AudioClip music = AudioClip.Create("music", 1, 1, 1, false), rain = AudioClip.Create("rain", 1, 1, 1, false);
		string log = Play.Capture(() => { SoundManager.PlayOneShot(music, 0.5f); SoundManager.PlayOneShot(new[] { rain }, 0.25f, 1.2f); });
		Assert.Contains("Sound: playing music at volume 0.50", log);
		Assert.Contains("Sound: playing rain at volume 0.25", log);

		// Music fades to 0.8 over one second, so 0.4 at half a second; rain with no fade is at
		// full volume at once.
		SoundManager.PlayLoop(music, 1, 0.8f);
		SoundManager.PlayLoop(rain, 0);
		Engine.Run(0.5f);
		Assert.Equal(0.4f, Volume(music), 1);
		Assert.Equal(1, Volume(rain));

		// A fade that turns midway starts from the volume heard.
		SoundManager.StopLoop(music, 1);
		Engine.Frame();
		// The stop fade starts from 0.4, not 0.8, so over one second it reaches 0.2 halfway.
		Assert.Equal(0.4f, Volume(music), 1);
		Engine.Run(0.5f);
		Assert.Equal(0.2f, Volume(music), 1);

		// Rain fading from 1 over 0.5 s is at 0.5 after 0.25 s; once done, only one source
		// remains.
		SoundManager.StopAllLoops(0.5f);
		Engine.Run(0.25f);
		Assert.Equal(0.5f, Volume(rain), 1);
		Engine.Run(0.5f);
		Assert.Single(Sources());
	}

	[Fact]
	public void CamerasKeepTheReferenceWidth()
	{
		Engine.Reset();
		Camera orthographic = new GameObject("Flat", typeof(Camera)).GetComponent<Camera>();
		orthographic.orthographic = true;
		orthographic.gameObject.AddComponent<CameraMinSize>();
		Camera perspective = new GameObject("Deep").AddComponent<CameraMinSize>().GetComponent<Camera>();
		Screen.SetResolution(1024, 768, false);
		Engine.Frame();
		// At 4:3, narrower than 16:9, size 5 grows by (16/9)/(4/3) to about 6.667 to keep the
		// width, and the 60-degree field of view widens to about 75.2.
		Assert.Equal(5 * 16 / 9f / (4 / 3f), orthographic.orthographicSize, 3);
		Assert.Equal(75.2f, perspective.fieldOfView, 1);

		Screen.SetResolution(2560, 1080, false);
		Engine.Frame();
		Assert.Equal(5, orthographic.orthographicSize, 3);
		Assert.Equal(60, perspective.fieldOfView, 3);
	}

	[Fact]
	public void TriggerReportsEnterInsideAndExit()
	{
		Engine.Reset();
		// The box collider's default unit size puts its edges 0.5 from the center.
		Collider2dEvent trigger = new GameObject("Area", typeof(BoxCollider2D)).AddComponent<Collider2dEvent>();
		trigger.triggerObject = new GameObject("Point").transform;
		trigger.triggerObject.position = new Vector3(5, 0, 0);
		List<string> events = new List<string>();
		trigger.onEnter = new TriggerEvent();
		trigger.onEnter.AddListener(() => events.Add("enter"));
		trigger.onInside = new TriggerEvent();
		trigger.onInside.AddListener(() => events.Add("inside"));
		trigger.onExit = new TriggerEvent();
		trigger.onExit.AddListener(() => events.Add("exit"));

		Engine.Frame();
		trigger.triggerObject.position = new Vector3(0.2f, 0.3f, 7);
		Engine.Frame();
		Engine.Frame();
		// A y of 0.6 is past that edge, while the z of 7 above did not count against entry.
		trigger.triggerObject.position = new Vector3(0.2f, 0.6f, 0);
		Engine.Frame();
		Assert.Equal(new[] { "enter", "inside", "inside", "exit" }, events);
	}

	[Fact]
	public void PlatformTextFillsTheTextAndTheTextMesh()
	{
		Engine.Reset();
		GameObject label = new GameObject("Label", typeof(Text), typeof(TextMesh));
		// Inactive, the object holds off the component's startup until both texts are set; the
		// desktop test player gets the PC text.
		label.SetActive(false);
		PlatformSpecificText platformText = label.AddComponent<PlatformSpecificText>();
		platformText.pcText = "Click";
		platformText.mobileText = "Tap";
		label.SetActive(true);
		Assert.Equal("Click", label.GetComponent<Text>().text);
		Assert.Equal("Click", label.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ObjectDestroysItselfAfterItsSeconds()
	{
		Engine.Reset();
		GameObject thing = new GameObject("Thing");
		new GameObject("Part").transform.SetParent(thing.transform, false);
		thing.AddComponent<DestroyAfterSeconds>().seconds = 1;
		Engine.Run(0.95f);
		Assert.NotNull(GameObject.Find("Thing"));
		Engine.Run(0.1f);
		// A destroyed Unity object equals null only through its == operator, so Assert.Null cannot
		// check it.
		Assert.True(thing == null);
		Assert.Null(GameObject.Find("Part"));
	}

	class Machine : FSM
	{
		public int starts, updates;
		public float seenTime;

		protected override IEnumerator InitStart() { yield break; }
		protected override void InitUpdate() { }

		public IEnumerator CountingStart()
		{
			starts++;
			yield break;
		}
		public void CountingUpdate()
		{
			updates++;
			seenTime = timeInState;
		}
		public IEnumerator WaitingStart()
		{
			yield return new WaitForSeconds(1);
			Go(CountingStart, CountingUpdate);
		}
		public void WaitingUpdate() { }
	}

	[Fact]
	public void StateMachineSwitchesAtTheNextUpdateInItsLoop()
	{
		Engine.Reset();
		Machine machine = new GameObject("Machine").AddComponent<Machine>();
		Engine.Frame();
		// The new state starts on the next frame, whose update sees zero time in state.
		machine.Go(machine.CountingStart, machine.CountingUpdate);
		Assert.Equal(0, machine.starts);
		Engine.Frame();
		Assert.Equal(1, machine.starts);
		Assert.Equal(0, machine.seenTime);

		Engine.Run(0.5f);
		machine.Go(machine.CountingStart, machine.CountingUpdate);
		Engine.Frame();
		// Going to the running state keeps it: starts stays 1 and time has run 31 frames of 1/60
		// s.
		Assert.Equal(1, machine.starts);
		Assert.Equal(31 / 60f, machine.seenTime, 3);

		machine.updateType = FSM.UpdateType.FixedUpdate;
		int updates = machine.updates;
		Engine.Run(1);
		// Fixed updates come 50 per second.
		Assert.Equal(50, machine.updates - updates);
		Assert.Equal(1.5f, machine.seenTime, 1);

		// Disabled while its state waits, the machine starts that state again when enabled.
		machine.Go(machine.WaitingStart, machine.WaitingUpdate);
		Engine.Run(0.5f);
		machine.enabled = false;
		machine.enabled = true;
		// The restarted one-second wait ends within 1.5 s, and its switch to counting brings
		// starts to 2.
		Engine.Run(1.5f);
		Assert.Equal(2, machine.starts);
	}

	[Fact]
	public void ListAndVectorHelpers()
	{
		List<int> list = new List<int> { 1, 2, 3 };
		Assert.Equal(3, HotExtensions.Last(list));
		Assert.Equal(3, list.Pop());
		Assert.Equal(new[] { 1, 2 }, list);
		Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().Pop());
		Assert.Equal(new Vector3(1, 0, 3), new Vector3(1, 2, 3).FlattenedXZ());
	}
}
