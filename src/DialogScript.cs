using System.Collections;
using UnityEngine;

/// <summary>
/// The player's lines for each moment of the story. Each shows its lines one after another on the
/// behaviour that waits, and ends when the last is closed.
/// </summary>
public static class DialogScript {
	const string PLAYER_NAME = "Me";

	public static IEnumerator WaitDisplayFindFish(MonoBehaviour behaviour){
		return WaitDisplayLines(behaviour,
			"Oh no... Goldie?",
			"Goldie is floating in the toilet. The ghosts must have done this.",
			"There is only one thing left to do for you, buddy.");
	}
	public static IEnumerator WaitDisplayFlushFish(MonoBehaviour behaviour){
		return WaitDisplayLines(behaviour,
			"Goodbye, Goldie. You were a good fish.",
			"I think I need to get out of this house.");
	}
	public static IEnumerator WaitDisplayComputerGhostInfo(MonoBehaviour behaviour){
		return WaitDisplayLines(behaviour,
			"Ghosts?! That would explain the books flying around.",
			"Maybe the internet knows how to deal with them.");
	}
	public static IEnumerator WaitDisplayComputerDone(MonoBehaviour behaviour){
		return WaitDisplayLines(behaviour,
			"Flip the light switch over and over to annoy them?",
			"Worth a try. The switch is on the wall over there.");
	}

	private static IEnumerator WaitDisplayLines(MonoBehaviour behaviour, params string[] lines){
		foreach(string line in lines){
			yield return behaviour.StartCoroutine(DialogManager.WaitDisplayText(PLAYER_NAME, line));
		}
	}
}
