/*
 * Sets whichever of a UI Text or TextMesh is on this object to mobileText on mobile platforms, or
 * pcText otherwise, once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RenreVel
{
	public class PlatformSpecificText : MonoBehaviour 
	{
		[TextArea]
		public string mobileText;

		[TextArea]
		public string pcText;

		void Awake () 
		{
			if(Application.isMobilePlatform)
			{
				Text text = GetComponent<Text>();
				TextMesh textMesh = GetComponent<TextMesh>();
				
				// Each component is optional; both are set when both exist, and neither when none
				// does.
				if(text != null)
				{
					text.text = mobileText;
				}
				
				if(textMesh != null)
				{
					textMesh.text = mobileText;
				}
			}
			else
			{
				Text text = GetComponent<Text>();
				TextMesh textMesh = GetComponent<TextMesh>();

				if(text != null)
				{
					text.text = pcText;
				}

				if(textMesh != null)
				{
					textMesh.text = pcText;
				}
			}
		}
	}
}
