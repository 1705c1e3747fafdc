/*
 * Plays collision clips when an impact's impulse exceeds 0.5, louder for harder hits and quieter
 * farther from the player camera, but only after a one-second delay from Start; grabbing plays the
 * same clips at a fixed 0.3 volume.
 */
using System.Collections;
using RenreVel;
using UnityEngine;

public class BookSounds : MonoBehaviour {
	public BookSoundsInfo info;

	private bool initialized = false;

	private IEnumerator Start(){
		yield return new WaitForSeconds(1);
		initialized = true;
	}

	private void OnCollisionEnter(Collision col){
		if(initialized) {
			float speed = col.impulse.magnitude;
			if(speed > 0.5f) {
				float volume = HotFuncs.LerpScale(0.5f, 10f, 0, 0.5f, speed);
				float distance = Vector3.Distance(transform.position, PlayerEyes.cam.transform.position);
				float distanceFactor = HotFuncs.LerpScale(2, 7, 1, 0.1f, distance);
				SoundManager.PlayOneShot(info.collisionSounds, volume * distanceFactor, Random.Range(0.8f, 1.2f));
			}
		}
	}
	private void OnGrabbed(){
		SoundManager.PlayOneShot(info.collisionSounds, 0.3f, Random.Range(0.8f, 1.2f));
	}
}
