/*
 * Builds each scene in code: Register maps the four scene names to builder methods, and Start
 * registers them, loads Boot and then adds Intro beside it. The builders make objects through
 * Make, Box, Label, Use and Toggle, and fill the components' fields as a scene file would, with
 * Set writing fields by name through reflection. The House builder wires the story together by
 * handing the same ComputerManager, PlayerHands and DeadFish to the click handlers of the books,
 * the shelf spot, the light switch and the toilet.
 */
using System;
using RenreVel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes from its own classes, with the fields that their scene files would
/// set. Art is missing: clips are blank placeholders and texts are plain.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene("Boot", BuildBoot);
		Engine.AddScene("Intro", BuildIntro);
		Engine.AddScene("House", BuildHouse);
		// Ending's builder adds nothing, so that scene loads empty.
		Engine.AddScene("Ending", () => { });
	}

	/// <summary>Boot is loaded first and kept; the intro follows.</summary>
	public static void Start()
	{
		// Register has to run first, because it fills Engine's table of builders, keyed by the
		// names that the loads below use.
		Register();
		SceneManager.LoadScene("Boot");
		// Loaded as Additive, so Boot's Sound Manager and Event System stay while Intro is built
		// beside them.
		SceneManager.LoadScene("Intro", LoadSceneMode.Additive);
	}

	static void BuildBoot()
	{
		new GameObject("Sound Manager").AddComponent<SoundManager>();
		new GameObject("Event System").AddComponent<EventSystem>();
	}

	static void BuildIntro()
	{
		Cgp_Intro intro = new GameObject("Intro").AddComponent<Cgp_Intro>();
		intro.music = Clip("intro music");
		// Must match a name given to AddScene in Register.
		intro.nextScene = "House";
		intro.fadeOutTime = 1;

		Transform canvas = Make("Intro Canvas", null, Vector3.zero, typeof(Canvas)).transform;
		Cgp_IntroText title = Label("Title", canvas, "A house, a computer and some ghosts").gameObject.AddComponent<Cgp_IntroText>();
		title.FadeInTime = 1;
		title.fadeOutTime = 4;
		PlatformSpecificText hint = Label("Controls Hint", canvas, "").gameObject.AddComponent<PlatformSpecificText>();
		hint.pcText = "Mouse to look, WASD to walk, click to use things, Esc to pause";
		hint.mobileText = "Drag to look, tap to use things";
	}

	static void BuildHouse()
	{
		// A floor 1 m thick, centred at y -0.5, puts its top face at y 0, which is the level of
		// the player's origin and Feet.
		Box(Make("Floor", null, new Vector3(0, -0.5f, 0)), new Vector3(20, 1, 20));

		// The player stands at the origin, looking along +z.
		GameObject playerObject = Make("Player", null, Vector3.zero);
		// At 1.4 m tall and centred 1.1 m up, the collider spans y 0.4 to 1.8, so the bottom 0.4 m
		// above the floor has no collider.
		Box(playerObject, new Vector3(0.6f, 1.4f, 0.6f)).center = new Vector3(0, 1.1f, 0);
		Rigidbody body = playerObject.AddComponent<Rigidbody>();
		body.useGravity = false;
		Player player = playerObject.AddComponent<Player>();
		PlayerHands hands = playerObject.AddComponent<PlayerHands>();
		playerObject.AddComponent<InteractableManager>();
		GameObject head = Make("Head", playerObject.transform, new Vector3(0, 1.6f, 0), typeof(Camera));
		head.AddComponent<PlayerEyes>();
		head.AddComponent<CameraMinSize>();
		// A child of the head, so the hand follows the view, 0.5 m ahead of the eyes and 0.3 m
		// below them.
		hands.handTransform = Make("Hand", head.transform, new Vector3(0, -0.3f, 0.5f)).transform;
		// A fresh instance carries PlayerInfo's field initialisers as the player's tuning.
		player.info = ScriptableObject.CreateInstance<PlayerInfo>();
		player.headCamera = head.GetComponent<Camera>();
		player.body = body;
		player.feetPos = Make("Feet", playerObject.transform, Vector3.zero).transform;

		GameObject pause = Make("Pause", null, Vector3.zero, typeof(Canvas));
		GameObject menu = Make("Pause Menu", pause.transform, Vector3.zero);
		Label("Paused", menu.transform, "Paused");
		UiInputSwitcher switcher = menu.AddComponent<UiInputSwitcher>();
		// The CanvasRenderer added to the Resume label is what the switcher gets as its default
		// choice.
		switcher.defaultMenuChoice = Label("Resume", menu.transform, "Resume").gameObject.AddComponent<CanvasRenderer>();
		// PauseScreen.Awake deactivates menu, so menu must be set before Awake runs; Engine holds
		// Awake until the scene has been built, so this assignment comes in time.
		pause.AddComponent<PauseScreen>().menu = menu;

		// The computer's screen faces the player, 3 m ahead at eye height.
		GameObject computerObject = Make("Computer", null, new Vector3(0, 1.5f, 3));
		// The box's front face is at z 2.9, and measured from the head at z 0 that is past
		// InteractableManager's 2.5 m reach, so the player must walk at least 0.4 m forward before
		// the computer highlights.
		Box(computerObject, new Vector3(0.8f, 0.6f, 0.2f));
		ComputerManager computer = computerObject.AddComponent<ComputerManager>();
		// The method group becomes the click listener, so a click calls computer.PlayerInteract
		// with the computer's Interactable.
		Interactable computerUse = Use(computerObject, computer.PlayerInteract);
		Transform screen = Make("Screen", computerObject.transform, Vector3.zero, typeof(Canvas)).transform;
		computer.searchBar = Make("Search Bar", screen, Vector3.zero);
		computer.searchField = Label("Search Field", computer.searchBar.transform, "");
		computer.suggestionsBox = Make("Suggestions", screen, Vector3.zero);
		computer.suggestionsBack = Make("Suggestions Back", computer.suggestionsBox.transform, Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		computer.searchSuggestionText = new Text[5];
		computer.searchSuggestionHighlight = new Image[5];
		// Text i and highlight i share an index, and Program.Show marks suggestion i as chosen
		// while highlight i is active, so both arrays must keep the same length and order.
		for (int i = 0; i < 5; i++)
		{
			computer.searchSuggestionHighlight[i] = Make("Highlight " + (i + 1), computer.suggestionsBox.transform, Vector3.zero, typeof(Image)).GetComponent<Image>();
			computer.searchSuggestionText[i] = Label("Suggestion " + (i + 1), computer.suggestionsBox.transform, "");
		}
		computer.yahooPage = Make("Page", screen, Vector3.zero);
		computer.yahooShortQuestion = Label("Page Title", computer.yahooPage.transform, "");
		computer.yahooLongQuestion = Label("Page Question", computer.yahooPage.transform, "");
		computer.yahooAnswer = Label("Page Answer", computer.yahooPage.transform, "");
		computer.blankSearchPage = Label("Home Page", screen, "Ask anything").gameObject;
		computer.computerControls = Label("Computer Controls", screen, "Up/Down choose, Return searches, Backspace goes back, Esc leaves").gameObject;
		// The chair spot is on the floor, 0.8 m in front of the computer's centre.
		computer.playerStandLoc = Make("Chair", null, new Vector3(0, 0, 2.2f)).transform;
		Set(computer, "interactable", computerUse);
		Set(computer, "keySounds", new[] { Clip("key 1"), Clip("key 2"), Clip("key 3") });

		// Made after the pause menu and the computer, so that they update before it and don't take
		// the key that closes a dialog.
		GameObject dialog = Make("Dialog", null, Vector3.zero, typeof(Canvas));
		DialogManager dialogManager = dialog.AddComponent<DialogManager>();
		dialogManager.canvas = dialog.GetComponent<Canvas>();
		dialogManager.nameText = Label("Speaker", dialog.transform, "");
		dialogManager.dialogText = Label("Line", dialog.transform, "");
		dialogManager.instructions = Label("Continue", dialog.transform, "Press a key to continue").gameObject;

		// The shelf is on the left wall; its books stand at eye height, and the spot to put one
		// back is beside them.
		Box(Make("Shelf", null, new Vector3(-1.6f, 1.4f, 0.5f)), new Vector3(0.4f, 0.05f, 2));
		GameObject spot = Make("Shelf Spot", null, new Vector3(-1.65f, 1.65f, 0.8f));
		Box(spot, new Vector3(0.1f, 0.2f, 0.3f));
		// The spot acts only while something is held, and then the held object goes to this spot's
		// transform.
		Use(spot, use => { if (PlayerHands.IsHoldingObject()) hands.DropObject(spot.transform); });

		GameObject swarmObject = Make("Book Swarm", null, new Vector3(-0.8f, 1.5f, 0.5f));
		BookSwarm swarm = swarmObject.AddComponent<BookSwarm>();
		// Program.Show prints this light's intensity as the swarm light.
		swarm.light = swarmObject.AddComponent<Light>();
		Set(swarm, "magicSound", Clip("magic"));
		BookSoundsInfo bookSounds = ScriptableObject.CreateInstance<BookSoundsInfo>();
		bookSounds.collisionSounds = new[] { Clip("book hit 1"), Clip("book hit 2") };
		for (int i = 0; i < 3; i++)
		{
			// For i = 0, 1 and 2 the books stand at z -0.2, 0 and 0.2. Each is 0.3 m tall and
			// centred at y 1.58, so its bottom (1.43) sits just above the shelf's top face
			// (1.425).
			GameObject book = Make("Book " + (i + 1), null, new Vector3(-1.6f, 1.58f, -0.2f + 0.2f * i));
			Box(book, new Vector3(0.2f, 0.3f, 0.06f));
			// Each book's Rigidbody joins the swarm's list, and all three books share one
			// BookSoundsInfo.
			swarm.books.Add(book.AddComponent<Rigidbody>());
			book.AddComponent<BookSounds>().info = bookSounds;
			Use(book, use =>
			{
				// With the hands full a click does nothing, so only one book is held at a time.
				if (PlayerHands.IsHoldingObject()) return;
				// Disabled so that InteractableManager no longer highlights the book while it is
				// held.
				use.Disable();
				hands.HoldObject(book);
				// Sent on every pickup, including when a book is taken a second time.
				computer.HandleEvent("unlockBooks");
			});
		}

		// The light switch is on the right wall.
		GameObject lightSwitch = Make("Light Switch", null, new Vector3(1.5f, 1.6f, 0));
		Box(lightSwitch, new Vector3(0.05f, 0.15f, 0.1f));
		// Use returns the switch's Interactable, which goes into the computer's lightSwitch field;
		// a click on the switch calls BookSwarm.StopSwarming.
		Set(computer, "lightSwitch", Use(lightSwitch, use => BookSwarm.StopSwarming()));

		// The toilet is behind the player, to the right.
		GameObject toilet = Make("Toilet", null, new Vector3(0.8f, 0, -2));
		DeadFish deadFish = toilet.AddComponent<DeadFish>();
		GameObject lid = Make("Toilet Lid", toilet.transform, new Vector3(0, 0.45f, 0));
		Box(lid, new Vector3(0.4f, 0.05f, 0.5f));
		Use(lid, use => deadFish.DiscoverFish());
		GameObject flusher = Make("Flusher", toilet.transform, new Vector3(0, 0.9f, -0.3f));
		Box(flusher, new Vector3(0.3f, 0.4f, 0.1f));
		Set(deadFish, "flusherInteractable", Use(flusher, use => deadFish.FlushFish()));
		// The goldfish moves from y 0.35 down to -0.5 over 2 s with no sounds, while the water
		// rises from y 0.3 to 0.4 over 1 s with the flush and drain clips.
		Set(deadFish, "goldfish", Toggle("Goldfish", toilet.transform, new Vector3(0.8f, 0.35f, -2), new Vector3(0.8f, -0.5f, -2), 2, null, null));
		Set(deadFish, "water", Toggle("Water", toilet.transform, new Vector3(0.8f, 0.3f, -2), new Vector3(0.8f, 0.4f, -2), 1, Clip("flush"), Clip("drain")));
		Set(deadFish, "endingMusic", Clip("ending music"));
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		GameObject gameObject = new GameObject(name, components);
		// SetParent with false keeps the local values, so the position set next is relative to the
		// parent, or to the world when parent is null.
		gameObject.transform.SetParent(parent, false);
		gameObject.transform.localPosition = localPosition;
		return gameObject;
	}

	static BoxCollider Box(GameObject gameObject, Vector3 size)
	{
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Make(name, parent, Vector3.zero, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Interactable Use(GameObject gameObject, UnityAction<Interactable> action)
	{
		Interactable interactable = gameObject.AddComponent<Interactable>();
		// Interactable leaves onInteract unset, so without this line Interact would call Invoke on
		// null.
		interactable.onInteract = new InteractEvent();
		interactable.onInteract.AddListener(action);
		return interactable;
	}

	static ToggleTransform Toggle(string name, Transform parent, Vector3 start, Vector3 end, float moveTime, AudioClip openSound, AudioClip closeSound)
	{
		ToggleTransform toggle = Make(name, parent, Vector3.zero).AddComponent<ToggleTransform>();
		toggle.startPosition = start;
		toggle.endPosition = end;
		// Both rotations are the identity, so the toggle only moves and never turns.
		toggle.startRotation = toggle.endRotation = Quaternion.identity;
		toggle.moveTime = moveTime;
		Set(toggle, "openSound", openSound);
		Set(toggle, "closeSound", closeSound);
		return toggle;
	}

	static AudioClip Clip(string name)
	{
		// 44100 samples at 44100 Hz in one channel make a one-second clip.
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	/// <summary>Sets a serialized field, private or not, as a scene file does.</summary>
	static void Set(object component, string field, object value)
	{
		// GetField returns null for a name the type does not declare, and SetValue then throws a
		// NullReferenceException, so the strings passed to Set must match the field names exactly.
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
	}
}
