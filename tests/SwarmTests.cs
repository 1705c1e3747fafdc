/*
 * Checks the book swarm's lift, glow and fade-out, and the volume of a dropped book's hit, read
 * from the sound lines of captured console output.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SwarmTests
{
	[Fact]
	public void SwarmLiftsAndCirclesTheBooksThenFadesOut()
	{
		Play.House();
		Rigidbody[] books = GameObject.Find("Book Swarm").GetComponent<BookSwarm>().books.ToArray();
		Vector3[] shelved = books.Select(book => book.transform.position).ToArray();
		Light light = GameObject.Find("Book Swarm").GetComponent<Light>();
		string log = Play.Capture(() => { BookSwarm.StartSwarming(); Engine.Run(6); });
		Assert.Contains("Sound: looping magic", log);
		// Every book is over 0.3 from its shelf place while the light holds 1.5 and changes color
		// within a second.
		Assert.All(books.Zip(shelved), pair => Assert.True(Vector3.Distance(pair.First.transform.position, pair.Second) > 0.3f));
		Assert.Equal(1.5f, light.intensity, 3);
		Color hue = light.color;
		Engine.Run(1);
		Assert.NotEqual(hue, light.color);

		BookSwarm.StopSwarming();
		Engine.Run(5);
		// After stopping, the light returns to 1 and no source holds the magic clip.
		Assert.Equal(1.0f, light.intensity, 1);
		Assert.DoesNotContain(GameObject.Find("Sound Manager").GetComponentsInChildren<AudioSource>(), source => source.clip != null && source.clip.name == "magic");
	}

	static float Drop(Rigidbody book, float height)
	{
		string log = Play.Capture(() => { book.transform.position += Vector3.up * height; Engine.Run(2); });
		Match sound = Regex.Match(log, "book hit \\d at volume ([0-9.]+)");
		// The invariant culture keeps the dot as decimal mark; no hit line gives 0.
		return sound.Success ? float.Parse(sound.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
	}

	[Fact]
	public void BooksAreSilentAtFirstThenSoundByImpactAndDistance()
	{
		Play.House(0.1f);
		Rigidbody book = GameObject.Find("Book 1").GetComponent<Rigidbody>();
		// Just after loading, drops are silent.
		Assert.Equal(0, Drop(book, 1));

		// Strength and nearness count up to a limit: a hard hit close by plays at half volume.
		Assert.Equal(0.5f, Drop(book, 6));
		float near = Drop(book, 1);
		Player.Get().transform.position = new Vector3(4, 0, 0);
		float far = Drop(book, 1);
		// A one-unit drop beside the player is 0.15 to 0.25, four units away at most half that.
		Assert.InRange(near, 0.15f, 0.25f);
		Assert.InRange(far, 0.02f, near / 2);
		Assert.Equal(0, Drop(book, 0.01f));
	}
}
