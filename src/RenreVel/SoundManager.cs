/*
 * Plays one-shot effects through the object's own AudioSource, and plays looping clips on extra
 * AudioSources, one per clip. FadeLoop creates a silent looping source the first time a clip is
 * used and then sets a new fade target. Update moves every fade forward each frame and destroys
 * sources that have faded to zero. The static methods all go through the instance stored in Awake,
 * so Awake must run before any of them is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenreVel
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(AudioListener))]
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Fade state for one looping clip: volume moves from startFadeVolume to endFadeVolume as
        /// fadeT goes from 0 to 1.
        /// </summary>
        class MusicSource
        {
            public AudioSource audioSource;

            public float startFadeVolume;
            public float endFadeVolume;

            public float fadeT;
            public float fadeDuration;
        }

        AudioSource audioSource;

        static SoundManager instance;

        Dictionary<AudioClip, MusicSource> musicSources = new Dictionary<AudioClip, MusicSource>();

		void Awake()
		{
            instance = this;
            audioSource = GetComponent<AudioSource>();
			audioSource.spatialBlend = 0;
			audioSource.playOnAwake = false;
		}

        void Update()
        {
            var clipsToRemove = new List<AudioClip>();
            foreach (var pair in musicSources)
            {
                MusicSource source = pair.Value;
                // Progress grows by deltaTime/fadeDuration and is clamped to 0..1. For example, a
                // duration of 2 and a deltaTime of 0.5 adds 0.25. A zero duration with a positive
                // deltaTime jumps straight to 1.
                source.fadeT = Mathf.Clamp01(source.fadeT + Time.deltaTime / source.fadeDuration);
                source.audioSource.volume = Mathf.Lerp(
                    source.startFadeVolume,
                    source.endFadeVolume,
                    source.fadeT);

                //check if we to remove this clip as the source has faded out
                if (Mathf.Approximately(source.fadeT, 1) && source.endFadeVolume == 0)
                {
                    // Keys are collected here and removed after the loop, because changing the
                    // dictionary while enumerating it throws.
                    clipsToRemove.Add(pair.Key);
                }
            }

            //remove clips from source
            foreach (var clip in clipsToRemove)
            {
                // Destroys the component that FadeLoop added, then drops the entry, so a later
                // FadeLoop builds a fresh source.
                Destroy(musicSources[clip].audioSource);
                musicSources.Remove(clip);
            }
        }

        public static void PlayOneShot(AudioClip clip, float volume = 1, float pitch = 1)
        {
            // Pitch belongs to the shared source, so it applies to everything that source plays,
            // not just this clip.
            instance.audioSource.pitch = pitch;
            instance.audioSource.PlayOneShot(clip, volume);
        }

        public static void PlayOneShot(AudioClip[] clips, float volume = 1, float pitch = 1)
        {
            instance.audioSource.pitch = pitch;
            // The integer Random.Range excludes its upper bound, so any index can be picked. An
            // empty array makes the index out of range.
            instance.audioSource.PlayOneShot(clips[Random.Range(0, clips.Length)], volume);
        }

        public static void FadeLoop(AudioClip clip, float volume, float fadeTime)
		{
			if (!instance.musicSources.ContainsKey(clip))
			{
				MusicSource newSource = new MusicSource();

				newSource.startFadeVolume = 0;
				newSource.endFadeVolume = 0;
				// A finished fade from 0 to 0 makes the start-volume calculation below give 0 for
				// a new source.
				newSource.fadeT = 1.0f;
				newSource.fadeDuration = 0;

				newSource.audioSource = instance.gameObject.AddComponent<AudioSource>();
				newSource.audioSource.clip = clip;
				newSource.audioSource.volume = 0;
				newSource.audioSource.spatialBlend = 0.0f;
				newSource.audioSource.loop = true;
				newSource.audioSource.Play();

				instance.musicSources.Add(clip, newSource);
			}

            MusicSource source = instance.musicSources[clip];
			// Starts from the current interpolated volume, so an interrupted fade continues
			// without a jump. For example, start 0, end 1 and fadeT 0.5 give a new start of 0.5.
			source.startFadeVolume = Mathf.Lerp(source.startFadeVolume, source.endFadeVolume, source.fadeT);
			source.fadeT = 0;
			source.endFadeVolume = volume;
			source.fadeDuration = fadeTime;
		}

        public static void PlayLoop(AudioClip clip, float fadeTime = 1, float volume = 1)
        {
			FadeLoop(clip, volume, fadeTime);
        }


        public static void StopLoop(AudioClip clip, float fadeTime = 1)
		{
			FadeLoop(clip, 0.0f, fadeTime);
        }

        public static void StopAllLoops(float fadeTime = 1)
        {
            // FadeLoop only updates entries that already exist here, so the dictionary is not
            // changed during this loop.
            foreach (var pair in instance.musicSources)
            {
                FadeLoop(pair.Key, 0, fadeTime);
            }
        }
    }
}
