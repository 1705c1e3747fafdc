/*
 * Destroys its own GameObject once the set number of seconds after Start has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenreVel
{
	public class DestroyAfterSeconds : MonoBehaviour
	{
		public float seconds = 2f;

		IEnumerator Start()
		{
			yield return new WaitForSeconds(seconds);
			Destroy(gameObject);
		}
	}
}
