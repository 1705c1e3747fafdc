/*
 * Fires UnityEvents as a tracked transform's position enters, stays in, or leaves this 2D
 * collider, by testing the point every Update.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RenreVel
{
	[System.Serializable]
	public class TriggerEvent : UnityEvent
	{
	}
	
	public class Collider2dEvent : MonoBehaviour
	{
		public Transform triggerObject;

		public TriggerEvent onEnter;
		public TriggerEvent onInside;
		public TriggerEvent onExit;

		bool inside = false;

		Collider2D myCollider;

		void Awake ()
		{
			myCollider = GetComponent<Collider2D>();	
		}
		
		void Update ()
		{
			// Comparing last frame's result with this one fires enter or exit only on the changing
			// frame.
			var wasInside = inside;
			inside = myCollider.OverlapPoint(triggerObject.position);

			if (!wasInside && inside) 
			{
				onEnter.Invoke ();
			}
			if (wasInside && !inside) 
			{
				onExit.Invoke ();
			}
			if (inside) 
			{
				onInside.Invoke();
			}
		}
	}
}
