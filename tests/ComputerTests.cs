/*
 * Drives the computer's search screen in the house scene with simulated key presses and checks
 * what the screen shows. Computer finds the ComputerManager on the object named "Computer".
 * Suggestions and Highlight read that manager's fixed arrays of suggestion texts and highlight
 * images. The first test walks down the tree of searches and back up with Backspace, then checks
 * both ways out. The second sends HandleEvent unlock events, each twice, and checks the posts,
 * dialog lines and scene objects they bring.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComputerTests
{
	static ComputerManager Computer()
	{
		return GameObject.Find("Computer").GetComponent<ComputerManager>();
	}

	static string[] Suggestions()
	{
		// Only entries whose own object is active count, so unused slots of the fixed array drop
		// out; the order is the array's order.
		return Computer().searchSuggestionText.Where(text => text.gameObject.activeSelf).Select(text => text.text).ToArray();
	}

	static int Highlight()
	{
		// FindIndex gives the first active highlight image, or -1 when none is active.
		return System.Array.FindIndex(Computer().searchSuggestionHighlight, image => image.gameObject.activeSelf);
	}

	[Fact]
	public void SearchGroupsRefinesOpensAPageAndGoesBack()
	{
		Play.House();
		Play.SitAtComputer();
		Assert.Equal(new[] { "why don't my ...", "i ...", "how do i ..." }, Suggestions());
		Assert.Equal(0, Highlight());
		// Three suggestions and four presses end at 2 (0, 1, 2, 2, 2), so the highlight stops at
		// the last entry rather than wrapping, which would end at 1.
		for (int i = 0; i < 4; i++) Play.Press(KeyCode.DownArrow);
		Assert.Equal(2, Highlight());
		// W moves the highlight up one, from 2 to 1, which is why the Return below opens "i ..."
		// and not "how do i ...".
		Play.Press(KeyCode.W);

		Play.Press(KeyCode.Return);
		Assert.Equal("i ...", Play.Text("Search Field"));
		Assert.Equal(new[] { "i have a painful lump in armpit?", "i can't get my dog to stop barking?", "i can't stop feeling bad", "i have dreams where im driving and breaks dont work" }, Suggestions());
		Assert.Equal(0, Highlight());
		// S moves the highlight down one, from 0 to 1, onto the dog question; the page title shows
		// it with a capital first letter.
		Play.Press(KeyCode.S);
		Play.Press(KeyCode.Return);
		Assert.Equal("I can't get my dog to stop barking?", Play.Text("Page Title"));
		Assert.False(Computer().suggestionsBox.activeSelf);

		// Backspace restores each level with its highlight, and leaves at the root.
		Play.Press(KeyCode.Backspace);
		Assert.Equal("i ...", Play.Text("Search Field"));
		Assert.Equal(1, Highlight());
		Play.Press(KeyCode.Backspace);
		Assert.Equal("...", Play.Text("Search Field"));
		Assert.Equal(1, Highlight());
		Play.Press(KeyCode.Backspace);
		Assert.False(ComputerManager.IsActive());
		Assert.True(Player.IsPlayerControlled());

		// Return opens a level, and Escape then leaves; the field reads "..." afterwards, so
		// Escape does not keep the level that Return opened.
		Play.SitAtComputer();
		Play.Press(KeyCode.Return);
		Play.Press(KeyCode.Escape);
		Assert.False(ComputerManager.IsActive());
		Assert.Equal("...", Play.Text("Search Field"));
	}

	[Fact]
	public void SearchEventsAddPostsStartTheSwarmAndTheSwitchOnce()
	{
		Play.House();
		ComputerManager computer = Computer();
		Interactable lightSwitch = GameObject.Find("Light Switch").GetComponent<Interactable>();
		// Each unlock event is sent twice. The four entries and the two dialog lines checked below
		// must still hold after the repeat.
		computer.HandleEvent("unlockBooks");
		computer.HandleEvent("unlockBooks");
		Play.SitAtComputer();
		Play.Press(KeyCode.Return);
		Assert.Equal(4, Suggestions().Length);
		Assert.Contains("why don't my books stay on my shelf?", Suggestions());

		computer.HandleEvent("unlockGhosts");
		computer.HandleEvent("unlockGhosts");
		// Both ghost events together leave two dialog lines, and they must have lit the Book
		// Swarm's light.
		Assert.Equal(2, Play.ReadDialog().Count);
		Assert.True(GameObject.Find("Book Swarm").GetComponent<Light>().intensity > 0);
		Play.Press(KeyCode.Backspace);
		// After the unlocks, the first group at the root is labelled "why don't ..." rather than
		// "why don't my ...".
		Assert.Equal("why don't ...", Suggestions()[0]);

		// The light switch post, left with Escape: its conversation keeps the player at the desk.
		Assert.False(lightSwitch.enabled);
		// The route to the ghost page is a fixed key sequence, so it depends on the order of the
		// suggestions at each level it passes.
		Play.Press(KeyCode.DownArrow);
		for (int i = 0; i < 3; i++) Play.Press(KeyCode.Return);
		Play.Press(KeyCode.DownArrow);
		Play.Press(KeyCode.DownArrow);
		Play.Press(KeyCode.Return);
		Assert.Equal("I have a ghost I want to piss off?", Play.Text("Page Title"));
		Play.Press(KeyCode.Escape);
		Assert.True(lightSwitch.enabled);
		Assert.Equal(2, Play.ReadDialog().Count);
		// Once the switch event arrives, no more dialog is queued, the computer stays open, and
		// the player still has no control.
		computer.HandleEvent("lightSwitch");
		Assert.Empty(Play.ReadDialog());
		Assert.True(ComputerManager.IsActive());
		Assert.False(Player.IsPlayerControlled());
	}
}
