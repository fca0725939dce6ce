/*
 * Plays music, ambient and effect clips through three AudioMixer groups and keeps each channel's
 * mute flag in PlayerPrefs. Clips are registered by id with AddAudioClip. Each play adds a new
 * AudioSource component to this GameObject and tracks it in that channel's list. The source is
 * destroyed when its clip ends, when it is stopped, or after it fades out. Music and ambient keep
 * one looping clip at a time and fade in and out, while effects play without fades.
 * LoadMixerSettings applies the default volumes and then the stored mutes, and ambient follows the
 * effects flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Briletec
{
	public class SoundService : MonoBehaviour
	{
		private const string PlayerPrefsPrefix = "PP_Mixer_";
		private const string MasterVolume = "MasterVolume";
		private const string MusicVolume = "MusicVolume";
		private const string SfxVolume = "SfxVolume";
		private const string AmbientVolume = "AmbientVolume";
		/// <summary>
		/// -80 dB is the mixer's silence floor; any exposed value at or below it counts as muted.
		/// </summary>
		private const float MuteVolume = -80f;

		public AudioMixer AudioMixer;
		public AudioMixerGroup MusicMixerGroup;
		public AudioMixerGroup SfxMixerGroup;
		public AudioMixerGroup AmbientMixerGroup;

		/// <summary>
		/// Volumes in decibels restored on unmute; MasterVolume has no entry, so
		/// GetDefaultMixerVolume returns 0 for it.
		/// </summary>
		private readonly Dictionary<string, float> defaultVolumes = new Dictionary<string, float>
		{
			{ MusicVolume, -15f },
			{ SfxVolume, 0f },
			{ AmbientVolume, -10f }
		};

		/// <summary>
		/// Fade rates in volume units per second; at 2, a fade between 0 and 0.9 takes about 0.45
		/// seconds.
		/// </summary>
		private readonly float musicFade = 2f;
		private readonly float ambientFade = 2f;
		private readonly List<AudioSource> musicAudioSources = new List<AudioSource>();
		private readonly List<AudioSource> sfxAudioSources = new List<AudioSource>();
		private readonly List<AudioSource> ambientAudioSources = new List<AudioSource>();
		private readonly Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
		private readonly Dictionary<AudioSource, Coroutine> returnToPoolCoroutineList = new Dictionary<AudioSource, Coroutine>();
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so StopCoroutineFromList removes a source's
		/// earlier fade entry before a new one is added.
		/// </summary>
		private readonly Dictionary<AudioSource, Coroutine> fadeCoroutineList = new Dictionary<AudioSource, Coroutine>();

		/// <summary>
		/// Volumes are set first so that SetMixerMute compares against defaults. Example: a stored
		/// flag of 1 for SfxVolume then drops both effects and ambient to -80.
		/// </summary>
		public void LoadMixerSettings()
		{
			SetMixerVolume(MusicVolume, GetDefaultMixerVolume(MusicVolume));
			SetMixerVolume(SfxVolume, GetDefaultMixerVolume(SfxVolume));
			SetMixerVolume(AmbientVolume, GetDefaultMixerVolume(AmbientVolume));

			bool muteMusic = PlayerPrefs.GetInt(PlayerPrefsPrefix + MusicVolume, 0) == 1;
			SetMixerMute(MusicVolume, muteMusic);

			bool muteSfx = PlayerPrefs.GetInt(PlayerPrefsPrefix + SfxVolume, 0) == 1;
			SetMixerMute(SfxVolume, muteSfx);
			// Ambient is driven by the effects flag, matching ToggleMuteSfx.
			SetMixerMute(AmbientVolume, muteSfx);
		}

		public void AddAudioClip(string soundId, AudioClip audioClip)
		{
			audioClips[soundId] = audioClip;
		}

		public AudioClip GetAudioClip(string soundId)
		{
			// Null or empty ids log a warning and return null; an unknown id returns null without
			// a warning.
			if (string.IsNullOrEmpty(soundId))
			{
				Debug.LogWarning("soundId: " + soundId + " not found");
				return null;
			}

			audioClips.TryGetValue(soundId, out var audioClip);
			return audioClip;
		}

		public bool IsMusicMute => IsMixerMute(MusicVolume);
		public bool IsSfxMute => IsMixerMute(SfxVolume);

		public void ToggleMuteMusic()
		{
			ToggleMixerMute(MusicVolume);
		}

		public void ToggleMuteSfx()
		{
			ToggleMixerMute(SfxVolume);
			// Each mixer flips on its own current state; they stay in step when both were set from
			// the same flag.
			ToggleMixerMute(AmbientVolume);
		}

		private void ToggleMixerMute(string mixer)
		{
			if (IsMixerMute(mixer))
			{
				UnmuteMixer(mixer);
			}
			else
			{
				MuteMixer(mixer);
			}
		}

		private void SetMixerMute(string mixer, bool mute)
		{
			// If the mixer is already in the requested state, nothing changes and PlayerPrefs is
			// not rewritten.
			if (IsMixerMute(mixer) == mute)
			{
				return;
			}

			if (mute)
			{
				MuteMixer(mixer);
			}
			else
			{
				UnmuteMixer(mixer);
			}
		}

		private void MuteMixer(string mixer)
		{
			SetMixerVolume(mixer, MuteVolume);
			// The flag key is the prefix plus the exposed parameter name, for example
			// PP_Mixer_MusicVolume.
			PlayerPrefs.SetInt(PlayerPrefsPrefix + mixer, 1);
		}

		private void UnmuteMixer(string mixer)
		{
			// Unmuting restores the default volume from defaultVolumes, not an earlier custom
			// level.
			SetMixerVolume(mixer, GetDefaultMixerVolume(mixer));
			PlayerPrefs.SetInt(PlayerPrefsPrefix + mixer, 0);
		}

		private void SetMixerVolume(string mixer, float volume)
		{
			AudioMixer.SetFloat(mixer, volume);
		}

		private float GetDefaultMixerVolume(string mixer)
		{
			defaultVolumes.TryGetValue(mixer, out var volume);
			return volume;
		}

		public bool IsMixerMute(string mixer)
		{
			// A parameter the mixer does not expose reports as muted.
			if (!AudioMixer.GetFloat(mixer, out var volume))
			{
				return true;
			}

			return volume <= MuteVolume;
		}

		/// <summary>
		/// Adds a new AudioSource component on every call, and ReturnAudioSourceToPool destroys it;
		/// null is returned only if gameObject is null.
		/// </summary>
		private AudioSource GetAudioSourceFromPool()
		{
			return gameObject == null ? null : gameObject.AddComponent<AudioSource>();
		}

		private void ReturnAudioSourceToPool(AudioSource audioSource)
		{
			Destroy(audioSource);
		}

		private void StartReturnCoroutine(AudioSource audioSource, float delay)
		{
			if (audioSource == null)
				return;

			// Example: a 3 s clip with a delay of 0.5 is destroyed after 3 + 0.5 + 0.2 = 3.7
			// seconds.
			returnToPoolCoroutineList.Add(audioSource, StartCoroutine(RemoveReturnAudioSource(audioSource, audioSource.clip.length + delay)));
		}

		private void StopCoroutineFromList(AudioSource audioSource, Dictionary<AudioSource, Coroutine> coroutineList)
		{
			if (audioSource == null)
				return;

			if (gameObject != null)
			{
				// With no stored entry the coroutine is null, so only the key removal runs.
				coroutineList.TryGetValue(audioSource, out var coroutine);
				if (coroutine != null)
				{
					StopCoroutine(coroutine);
				}
				coroutineList.Remove(audioSource);
			}
		}

		private AudioSource PlayPooledAudioClip(string soundId, bool loop, float delay, List<AudioSource> audioSourceList, AudioMixerGroup audioMixerGroup, float fade = 0f)
		{
			var audioClip = GetAudioClip(soundId);
			if (audioClip != null)
			{
				var audioSource = GetAudioSourceFromPool();
				if (audioSource != null)
				{
					audioSourceList.Add(audioSource);
					audioSource.Stop();
					audioSource.clip = audioClip;
					audioSource.outputAudioMixerGroup = audioMixerGroup;
					audioSource.loop = loop;

					if (delay > 0)
						audioSource.PlayDelayed(delay);
					else
						audioSource.Play();

					// Looping sources get no return timer; they stay until a Stop call removes
					// them.
					if (!loop)
						StartReturnCoroutine(audioSource, delay);

					if (fade > 0)
					{
						// Volume starts at 0 so that FadeIn can ramp it up; with no fade, the
						// source keeps its default volume of 1.
						audioSource.volume = 0;
						StopCoroutineFromList(audioSource, fadeCoroutineList);
						fadeCoroutineList.Add(audioSource, StartCoroutine(FadeIn(audioSource, fade)));
					}

					return audioSource;
				}
			}

			return null;
		}

		private void StopPooledAudioClip(string soundId, List<AudioSource> audioSourceList, float fade = 0f)
		{
			var audioClip = GetAudioClip(soundId);
			if (audioClip != null)
			{
				// FindAll works on a copy, so the sources can be removed from audioSourceList
				// inside the loop; null entries are skipped.
				var foundElements = audioSourceList.FindAll(a => a != null && a.clip == audioClip);
				foreach (var audioSource in foundElements)
				{
					audioSourceList.Remove(audioSource);
					if (fade > 0)
					{
						StopCoroutineFromList(audioSource, fadeCoroutineList);
						fadeCoroutineList.Add(audioSource, StartCoroutine(FadeOut(audioSource, fade)));
					}
					else
					{
						ReturnAudioSourceToPool(audioSource);
					}
				}
			}
		}

		private void StopAllPooledAudioClips(List<AudioSource> audioSourceList, float fade = 0f)
		{
			// Each source is faded or destroyed, and the list is cleared only after the loop so it
			// is not changed while being iterated.
			foreach (var audioSource in audioSourceList)
			{
				if (fade > 0)
				{
					StopCoroutineFromList(audioSource, fadeCoroutineList);
					fadeCoroutineList.Add(audioSource, StartCoroutine(FadeOut(audioSource, fade)));
				}
				else
				{
					ReturnAudioSourceToPool(audioSource);
				}
			}
			audioSourceList.Clear();
		}
		
		private IEnumerator RemoveReturnAudioSource(AudioSource audioSource, float duration)
		{
			yield return new WaitForSeconds(duration + 0.2f);
			ReturnAudioSourceToPool(audioSource);
		}

		private IEnumerator FadeOut(AudioSource audioSource, float fadeRate)
		{
			// Example: at fadeRate 2 and 60 fps, each frame removes about 0.033, so volume falls
			// from 1 to below 0.1 in about 27 frames.
			while (audioSource.volume > 0.1)
			{
				audioSource.volume -= fadeRate * Time.deltaTime;
				yield return null;
			}

			ReturnAudioSourceToPool(audioSource);
		}

		private IEnumerator FadeIn(AudioSource audioSource, float fadeRate)
		{
			while (audioSource.volume < 0.9)
			{
				audioSource.volume += fadeRate * Time.deltaTime;
				yield return null;
			}

			// Drops its own entry once the ramp ends, then snaps to full volume, since the loop
			// stops anywhere from 0.9 upward.
			StopCoroutineFromList(audioSource, fadeCoroutineList);
			audioSource.volume = 1;
		}

		public void PlayMusic(string soundId)
		{
			var audioClip = GetAudioClip(soundId);
			if (audioClip != null)
			{
				// Search if it playing already
				var foundElement = musicAudioSources.Find(a => a.clip == audioClip);
				if (foundElement == null)
				{
					StopAllMusic();
					PlayPooledAudioClip(soundId, true, 0, musicAudioSources, MusicMixerGroup, musicFade);
				}
			}
		}

		public void StopMusic(string soundId)
		{
			StopPooledAudioClip(soundId, musicAudioSources, musicFade);
		}

		public void StopAllMusic()
		{
			StopAllPooledAudioClips(musicAudioSources, musicFade);
		}

		public void PlayAmbient(string soundId)
		{
			var audioClip = GetAudioClip(soundId);
			if (audioClip != null)
			{
				// Search if it playing already
				var foundElement = ambientAudioSources.Find(a => a.clip == audioClip);
				if (foundElement == null)
				{
					StopAllAmbient();
					PlayPooledAudioClip(soundId, true, 0, ambientAudioSources, AmbientMixerGroup, ambientFade);
				}
			}
		}

		public void StopAmbient(string soundId)
		{
			StopPooledAudioClip(soundId, ambientAudioSources, ambientFade);
		}

		public void StopAllAmbient()
		{
			StopAllPooledAudioClips(ambientAudioSources, ambientFade);
		}

		/// <summary>
		/// One-shot effect with no delay; its return timer destroys the source after the clip ends.
		/// </summary>
		public AudioSource PlaySfx(string soundId)
		{
			return PlaySfx(soundId, false, 0);
		}

		public AudioSource PlaySfx(string soundId, bool loop, float delay = 0)
		{
			return PlayPooledAudioClip(soundId, loop, delay, sfxAudioSources, SfxMixerGroup);
		}

		public void StopSfx(string soundId)
		{
			// Effects pass no fade, so matching sources are destroyed at once.
			StopPooledAudioClip(soundId, sfxAudioSources);
		}

		public void StopAllSfx()
		{
			StopAllPooledAudioClips(sfxAudioSources);
		}
	}
}
