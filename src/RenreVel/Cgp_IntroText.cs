/*
 * Fades a Text and/or Image in, then out, on a timer through the FSM base. Awake hides both, and
 * InitStart queues the hidden state. Each state's coroutine waits, then queues the next state with
 * Go, and FsmUpdate applies it on its next update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RenreVel
{
	public class Cgp_IntroText : FSM
	{
		public float FadeInTime;
		public float fadeOutTime;

		Text text;
		Image image;

		Color startColor;
		Color endColor;

		private void Awake ()
		{
			text = GetComponent<Text>();
			image = GetComponent<Image>();

			if(text != null)
			{
				startColor = text.color;
				endColor = new Color(startColor.r, startColor.g, startColor.b, 0f);
				
				text.color = endColor;
			}

			if(image != null)
			{
				image.color = new Color(1f, 1f, 1f, 0f);
			}
		}

		protected override IEnumerator InitStart ()
		{
			Go(HiddenStart, HiddenUpdate);
			yield break;
		}

		protected override void InitUpdate ()
		{

		}

		IEnumerator HiddenStart()
		{
			yield return new WaitForSeconds(FadeInTime);

			Go(FadeInStart, FadeInUpdate);
		}

		void HiddenUpdate()
		{
		
		}

		IEnumerator FadeInStart()
		{
			// Waits only the remainder, so fade-out starts fadeOutTime seconds after the hidden
			// state began; for example, 2 and 5 give a 3 second fade-in.
			yield return new WaitForSeconds(fadeOutTime - FadeInTime);

			Go(FadeOutStart, FadeOutUpdate);
		}

		void FadeInUpdate()
		{
			if(text != null)
			{
				// Lerping by 3×deltaTime each frame eases toward full alpha without exactly
				// reaching it.
				text.color = Color.Lerp(text.color, startColor, 3f * Time.deltaTime);
			}

			if(image != null)
			{
				image.color = Color.Lerp(image.color, Color.white, 3f * Time.deltaTime);
			}
		}

		IEnumerator FadeOutStart()
		{
			yield break;
		}

		void FadeOutUpdate()
		{
			if(text != null)
			{
				text.color = Color.Lerp(text.color, endColor, 5f * Time.deltaTime);
			}

			if(image != null)
			{
				image.color = Color.Lerp(image.color, new Color(1f, 1f, 1f, 0f), 3f * Time.deltaTime);
			}
		}
	}
}
