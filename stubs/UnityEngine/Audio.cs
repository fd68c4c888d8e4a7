// Stand-in for the Unity engine: AudioSource, AudioListener, AudioClip (no sound; play state follows the simulated clock).
namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	/// <summary>A blank clip: no samples; length is 0 unless set.</summary>
	public class AudioClip : Object {
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length;
		public int frequency = 44100, channels = 2;
		public int samples { get { return (int)(length * frequency); } }
		public bool LoadAudioData() { return true; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
		public static bool pause;
	}

	/// <summary>Keeps its settings; a non-looping clip "plays" for clip.length / pitch seconds of the simulated clock.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, panStereo, minDistance = 1f, maxDistance = 500f, spread, dopplerLevel = 1f, time;
		public bool loop, mute, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume, bypassEffects;
		public int priority = 128;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		bool playing, paused;
		float startedAt, pausedAt;

		public bool isPlaying {
			get {
				if (!playing || paused) return false;
				if (loop || clip == null) return playing && clip != null;
				if (Time.unscaledTime - startedAt >= clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch))) playing = false;
				return playing;
			}
		}
		public void Play() { Play(0); }
		/// <summary>
		/// The delay argument is ignored and the clip counts as started at once, unlike Unity's
		/// Play(ulong), which holds playback back by that many samples.
		/// </summary>
		public void Play(ulong delay) { playing = clip != null; paused = false; startedAt = Time.unscaledTime; }
		public void PlayDelayed(float delay) { Play(); startedAt += delay; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
		public void UnPause() { if (paused) { paused = false; startedAt += Time.unscaledTime - pausedAt; } }
		/// <summary>
		/// This does nothing here, whereas Unity spawns a temporary GameObject with an AudioSource
		/// at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}
}
