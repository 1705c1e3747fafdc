using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace RenreVel
{
	public class Cgp_Intro : MonoBehaviour
	{
		public AudioClip music;
		public string nextScene;
		public float fadeOutTime;
		
		/// <summary>
		/// The order matters. The next scene is preloaded one frame in, shown no sooner than six
		/// seconds later, and only then does this scene unload itself.
		/// </summary>
		IEnumerator Start ()
		{
			// Stop all looping sounds
			SoundManager.StopAllLoops(0.5f);
			
			// Send Unity Analytics event that game start
			Analytics.CustomEvent("Game Start", new Dictionary<string, object>{
				{"platform", Application.platform.ToString()},
			});
			
			// Play music
			SoundManager.PlayOneShot(music, 1f, 1f);
			
			// Wait for one frame
			yield return 1;
			
			// Preload the next scene
			SceneLoadManager.PreloadSceneAdditive(nextScene);

			// Wait a bit
			yield return new WaitForSeconds(6f);

			// Wait for load to finish and activate the scene
			yield return StartCoroutine(SceneLoadManager.WaitLoadSceneAdditive(nextScene, 3f, true));

			// Unload this scene
			SceneLoadManager.UnloadScene(gameObject.scene);
			
			// Reset resolution
			ResolutionManager.SetClosestResolution(720f, true);
		}
		
		void Update()
		{
		
		}
	}
}
