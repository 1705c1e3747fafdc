using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

////**
// Turn off the eventsystem highlight when using mouse.
// Turn it on again when the vertical or horizontal keys are pressed.
////**

namespace RenreVel
{
	public class UiInputSwitcher : MonoBehaviour
	{
		public CanvasRenderer defaultMenuChoice;
		public bool startMouseMode;

		IEnumerator Start ()
		{
			// Choosing the mode one frame later means it is applied after every object's first
			// Start.
			yield return 1;
			
			if(Application.isMobilePlatform || startMouseMode)
			{
				EnableMouseMode();
			}
			else
			{
				EnableKeyboardMode();
			}
		}
		
		/// <summary>
		/// Both checks run every frame. If keys and mouse move together, mouse mode wins because it
		/// is applied last.
		/// </summary>
		void Update () 
		{
			// When arrow keys pressed, set back to default UI setting
			if(Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f)
			{
				EnableKeyboardMode();
			}
			
			// When mouse movement, set to mouse mode
			if(Mathf.Abs(Input.GetAxis("Mouse X")) > 0.1f || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.1f)
			{
				EnableMouseMode();
			}
		}

		void EnableKeyboardMode()
		{
			// The default is only selected when nothing is selected, so keyboard navigation keeps
			// the current choice. defaultMenuChoice must be assigned.
			if(EventSystem.current.currentSelectedGameObject == null)
			{
				EventSystem.current.SetSelectedGameObject(defaultMenuChoice.gameObject);
			}
		}

		public void EnableMouseMode()
		{
			if(EventSystem.current.currentSelectedGameObject != null)
			{
				EventSystem.current.SetSelectedGameObject(null);
			}
		}
	}
}
