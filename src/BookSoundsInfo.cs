/*
 * An asset holding the clips for book collisions, with one instance shared by every book.
 */
using UnityEngine;

public class BookSoundsInfo : ScriptableObject
{
	public AudioClip[] collisionSounds;
}
