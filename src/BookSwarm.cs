/*
 * Moves a list of rigidbody books through a flying state and a stopped state, switched by static
 * calls on the one registered instance. While flying, each book is pushed toward a bobbing height,
 * pulled toward the swarm centre and pushed sideways, with every force ramped in over the first
 * five seconds, while a light brightens and cycles through hues. Stopping fades the magic loop and
 * slowly dims the light.
 */
using System.Collections;
using System.Collections.Generic;
using RenreVel;
using UnityEngine;

public class BookSwarm : FSM {
	public List<Rigidbody> books = new List<Rigidbody>();
	public Light light;

	//Sound
	[SerializeField] private AudioClip magicSound;

	/// <summary>
	/// Set in Awake; StartSwarming and StopSwarming need a BookSwarm to have awoken first.
	/// </summary>
	private static BookSwarm instance;

	public static void StartSwarming(){
		instance.Go(instance.FlyingBooksStart, instance.FlyingBooksUpdate);
	}
	public static void StopSwarming(){
		instance.Go(instance.StoppedStart, instance.StoppedUpdate);
	}
	private void Awake(){
		instance = this;
	}
	protected override IEnumerator InitStart(){
		light.intensity = 0;
		yield break;
	}
	protected override void InitUpdate(){
		
	}
	private IEnumerator FlyingBooksStart(){
		SoundManager.PlayLoop(magicSound, 2.0f, 0.5f);
		yield break;
	}
	private void FlyingBooksUpdate(){
		float ramp = HotFuncs.SmoothLerpScale(0, 5, 0.0f, 1.0f, timeInState);
		foreach(Rigidbody book in books){
			// Reseeding with the sibling index makes every Random.Range below return the same
			// values for a given book each frame, so each book keeps a stable speed, phase and
			// strength instead of jittering.
			Random.InitState(book.transform.GetSiblingIndex());

			float targetHeight = transform.position.y + Mathf.Sin(timeInState * Random.Range(0.5f, 1.5f) + Random.Range(-Mathf.PI, Mathf.PI));
			float heightForce = Random.Range(15f, 25f) * (targetHeight - book.worldCenterOfMass.y);
			book.AddForce(Vector3.up * heightForce * ramp, ForceMode.Acceleration);

			Vector3 pullDir = (transform.position - book.worldCenterOfMass).FlattenedXZ().normalized;
			float pullMultiplier = Random.Range(7.5f, 12.5f) * HotFuncs.LerpScale(-1, 1, 0.75f, 1.25f, Mathf.Sin(timeInState * Random.Range(0.5f, 1.5f) + Random.Range(-Mathf.PI, Mathf.PI)));
			Vector3 pullForce = pullMultiplier * pullDir;
			book.AddForce(pullForce * ramp, ForceMode.Acceleration);

			// Crossing the inward direction with up gives a horizontal tangent, so this force
			// circles the books around the centre.
			Vector3 spinDir = Vector3.Cross(pullDir, Vector3.up);
			Vector3 spinForce = Random.Range(1.0f, 2.5f) * spinDir;
			book.AddForce(spinForce * ramp, ForceMode.Acceleration);
		}
		light.intensity = Mathf.Clamp(light.intensity + Time.deltaTime * 0.5f, 0, 1.5f);
		light.color = Color.HSVToRGB((timeInState * 0.05f) % 1.0f, 1.0f, 1.0f);
	}
	private IEnumerator StoppedStart(){
		SoundManager.StopLoop(magicSound, 1.0f);
		yield break;
	}
	private void StoppedUpdate(){
		light.intensity = Mathf.Clamp(light.intensity - Time.deltaTime * 0.1f, 0, 1.5f);
	}
}
