using UnityEngine;
using System.Collections;
using System;

namespace RenreVel
{	
	/// <summary>
	/// A state is a start coroutine plus a per-frame action. Go only records the request. The
	/// switch happens at the next FsmUpdate, in the loop chosen by updateType.
	/// </summary>
	public abstract class FSM : MonoBehaviour 
	{
		public enum UpdateType
		{
			Update,
			FixedUpdate,
			LateUpdate
		}
		
		[HideInInspector]
		public UpdateType updateType;

		Func<IEnumerator> currentStateStart;
		Action currentStateUpdate;
		
		Func<IEnumerator> desiredStateStart;
		Action desiredStateUpdate;
		
		bool initialized;

		protected abstract IEnumerator InitStart();
		protected abstract void InitUpdate();

		protected float timeInState;
		
		/// <summary>
		/// Queues the init state. timeInState stays infinite until the first switch resets it.
		/// </summary>
		public FSM()
		{
			timeInState = Mathf.Infinity;
			Go (InitStart, InitUpdate);
		}
		
		protected void OnDisable()
		{
			//Stop the current state - If it has a coroutine going
			if(currentStateStart != null)
			{
				StopCoroutine(currentStateStart.Method.Name);
				// Forgotten, so the state starts again when the component is enabled.
				currentStateStart = null;
			}
		}
		
		protected void OnEnable()
		{
			if(initialized)
			{
				FsmUpdate ();
			}
		}
		
		private void Start()
		{
			initialized = true;
		}
	
		private void FsmUpdate () 
		{
			// Delegates compare by method and target, so calling Go with the current state does
			// not restart it.
			if(desiredStateStart != currentStateStart || desiredStateUpdate != currentStateUpdate)
			{
				//Stop the current state - If it has a coroutine going
				if(currentStateStart != null)
				{
					StopCoroutine(currentStateStart.Method.Name);
				}
				
				currentStateStart = desiredStateStart;
				currentStateUpdate = desiredStateUpdate;
				
				timeInState = 0f;
				
				//Start the desired state			
				if(currentStateStart != null)
				{
					// Starting and stopping by method name requires state start methods to be
					// methods of this component with distinct names.
					StartCoroutine(currentStateStart.Method.Name);
				}
			}

			AllUpdate();
			
			//Update the cuurent state - If it has an update function
			if(currentStateUpdate != null)
			{
				currentStateUpdate();
			}

			// Counts from the switch, so timeInState is 0 during a new state's first update.
			timeInState += updateType == UpdateType.FixedUpdate ? Time.fixedDeltaTime : Time.deltaTime;
		}

		public void Update()
		{
			if(updateType == UpdateType.Update) 
			{
				FsmUpdate();
			}
		}

		public void FixedUpdate()
		{
			if(updateType == UpdateType.FixedUpdate) 
			{
				FsmUpdate();
			}
		}
		
		public void LateUpdate()
		{
			if(updateType == UpdateType.LateUpdate) 
			{
				FsmUpdate();
			}
		}
		
		public void Go(Func<IEnumerator> newStateStart, Action newStateUpdate)
		{
			desiredStateStart = newStateStart;
			desiredStateUpdate = newStateUpdate;
		}
		
		public Func<IEnumerator> GetStateStart()
		{
			return desiredStateStart;
		}
		
		public Action GetStateUpdate()
		{
			return desiredStateUpdate;
		}

		protected virtual void AllUpdate()
		{
			//Override this to add functions to every single state
		}
	}
}
