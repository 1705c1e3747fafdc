/*
 * Plays the first-person player in the loaded house: walking and looking through axis input,
 * keeping to the ground and falling past its edge, using and carrying objects by clicking, and how
 * Escape and menu selection behave in each mode.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerWalksLooksFollowsTheGroundAndFalls()
	{
		Play.House();
		Transform player = Player.Get().transform, eyes = PlayerEyes.cam.transform;
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

		Engine.SetAxis("Vertical", 1);
		Engine.Run(1);
		Engine.SetAxis("Vertical", 0);
		Engine.SetAxis("Mouse X", 1);
		// Mouse Y of -10 for a second tilts the view to its 80-degree downward limit, while Mouse
		// X turns the player's body toward +x.
		Engine.SetAxis("Mouse Y", -10);
		Engine.Run(1);
		Assert.InRange(player.position.z, 1.5f, 2.5f);
		Assert.Equal(0, player.position.y, 2);
		Assert.Equal(-Math.Sin(80 * Mathf.Deg2Rad), eyes.forward.y, 3);
		Assert.True(player.forward.x > 0.9f);

		Engine.SetAxis("Mouse X", 0);
		// Lifted 0.2, the player settles back to height 0; at x=30 there is no floor below and it
		// falls.
		player.position = new Vector3(0, 0.2f, 0);
		Engine.Run(1);
		Assert.Equal(0, player.position.y, 2);

		player.position = new Vector3(30, 0, 0);
		Engine.Run(0.5f);
		Assert.True(player.position.y < -0.5f);

		// In script mode the position freezes, falling included, even with forward held.
		Player.SetScriptMode();
		Engine.Run(0.1f);
		Vector3 held = player.position;
		Engine.SetAxis("Vertical", 1);
		Engine.Run(0.5f);
		Assert.Equal(held, player.position);
	}

	[Fact]
	public void ClickUsesOnlyAnEnabledInteractableAheadWithinReach()
	{
		Play.House();
		Interactable computer = GameObject.Find("Computer").GetComponent<Interactable>();
		// From the start position the computer is too far to highlight.
		Play.Face(computer.transform.position);
		Assert.False(InteractableManager.IsInteractHighlighted());

		Player.Get().transform.position = new Vector3(0, 0, 1);
		// Disabled, it neither highlights nor opens, even within reach.
		computer.Disable();
		Play.Click();
		Assert.False(InteractableManager.IsInteractHighlighted());
		Assert.False(ComputerManager.IsActive());

		computer.Enable();
		// The highlight returns one frame after enabling, and using the computer takes control
		// from the player.
		Engine.Frame();
		Assert.True(InteractableManager.IsInteractHighlighted());
		Play.Click();
		Assert.True(ComputerManager.IsActive());
		Assert.False(Player.IsPlayerControlled());
	}

	[Fact]
	public void BookIsPickedUpPlacedOnTheSpotThenThrown()
	{
		Play.House();
		GameObject book = GameObject.Find("Book 2");
		Play.Face(book.transform.position);
		string log = Play.Capture(Play.Click);
		Assert.Contains("Sound: playing book hit", log);
		Engine.Run(1);
		Assert.True(PlayerHands.IsHoldingObject());
		// The picked-up book rests within 0.05 of the hand.
		Assert.True(Vector3.Distance(book.transform.position, GameObject.Find("Hand").transform.position) < 0.05f);

		// A click on the highlighted spot places the book rather than throwing it.
		Transform spot = GameObject.Find("Shelf Spot").transform;
		Play.Face(spot.position);
		Play.Click();
		Engine.Run(1);
		Assert.False(PlayerHands.IsHoldingObject());
		Assert.True(Vector3.Distance(book.transform.position, spot.position) < 0.1f);
		Assert.True(book.GetComponent<Interactable>().enabled);

		Play.Face(book.transform.position);
		Play.Click();
		Assert.True(PlayerHands.IsHoldingObject());
		// Thrown toward a point behind the start, the book lands past z=-2 at about 0.15 high and
		// stays usable.
		Play.Face(new Vector3(0, 1.6f, -5));
		Play.Click();
		Engine.Run(2);
		Assert.False(PlayerHands.IsHoldingObject());
		Assert.True(book.transform.position.z < -2);
		Assert.Equal(0.15f, book.transform.position.y, 1);
		Assert.True(book.GetComponent<Interactable>().enabled);
	}

	[Fact]
	public void EscapePausesTheWalkButLeavesTheComputer()
	{
		Play.House();
		Transform player = Player.Get().transform;
		Play.Press(KeyCode.Escape);
		// Pausing frees the cursor, and axis input neither moves nor turns the player.
		Assert.True(PauseScreen.IsActive());
		Assert.Equal(CursorLockMode.None, Cursor.lockState);

		Engine.SetAxis("Vertical", 1);
		Engine.SetAxis("Mouse X", 1);
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, player.position);
		Assert.Equal(1, player.forward.z, 3);
		Engine.SetAxis("Vertical", 0);
		Engine.SetAxis("Mouse X", 0);

		DialogManager.DisplayText("Me", "Hello");
		Engine.Run(1);
		Play.Press(KeyCode.Return);
		Engine.Run(1);
		// While paused, Return does not close the dialog.
		Assert.False(DialogManager.IsInactive());

		Play.Press(KeyCode.Escape);
		Engine.Run(1);
		Assert.False(PauseScreen.IsActive());
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

		Play.SitAtComputer();
		// At the computer, Escape leaves it and returns control instead of pausing.
		Play.Press(KeyCode.Escape);
		Assert.False(ComputerManager.IsActive());
		Assert.True(Player.IsPlayerControlled());
		Assert.False(PauseScreen.IsActive());
	}

	[Fact]
	public void MenuKeysSelectTheDefaultChoiceAndTheMouseClearsIt()
	{
		Play.House();
		Play.Press(KeyCode.Escape);
		GameObject resume = GameObject.Find("Resume");
		Assert.Equal(resume, EventSystem.current.currentSelectedGameObject);

		Engine.SetAxis("Mouse X", 1);
		// Mouse movement clears the default Resume selection; a key axis brings it back.
		Engine.Frame();
		Assert.Null(EventSystem.current.currentSelectedGameObject);

		Engine.SetAxis("Mouse X", 0);
		Engine.SetAxis("Vertical", 1);
		Engine.Frame();
		Assert.Equal(resume, EventSystem.current.currentSelectedGameObject);
	}
}
