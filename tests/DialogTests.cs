/*
 * Drives one dialog line from typing through Space, which completes it, to the continue prompt
 * about five seconds later and a click that hides the canvas before the manager goes idle.
 */
using UnityEngine;
using Xunit;

public class DialogTests
{
	[Fact]
	public void DialogTypesSkipsShowsTheHintAndCloses()
	{
		Play.House();
		GameObject dialog = GameObject.Find("Dialog");
		string line = new string('a', 90);
		DialogManager.DisplayText("Me", line);
		Engine.Run(0.25f + 1);
		Assert.True(dialog.GetComponent<Canvas>().enabled);
		Assert.Equal("Me", Play.Text("Speaker"));
		// The color tag marks the untyped rest.
		Assert.InRange(Play.Text("Line").IndexOf("<color"), 28, 31);

		Play.Press(KeyCode.Space);
		Assert.Equal(line, Play.Text("Line"));
		Engine.Run(4.5f);
		Assert.Null(GameObject.Find("Continue"));
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("Continue"));

		Play.Press(KeyCode.Mouse0);
		Assert.False(dialog.GetComponent<Canvas>().enabled);
		Assert.False(DialogManager.IsInactive());
		Engine.Run(0.4f);
		Assert.True(DialogManager.IsInactive());
	}
}
