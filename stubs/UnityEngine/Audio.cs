// Stands in for the Unity engine: audio (sources keep play state and time; no sound).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Time, m_Delay;
		public bool isPlaying { get { return m_Playing && !m_Paused && m_Delay <= 0f; } }
		public float time { get { return m_Time; } set { m_Time = Mathf.Max(0f, value); } }
		public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; m_Delay = 0f; m_Time = 0f; }
		public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() { Stop(); }
		internal override void EngineUpdate()
		{
			if (!m_Playing || m_Paused || (AudioListener.pause && !ignoreListenerPause)) return;
			float dt = Time.unscaledDeltaTime;
			if (m_Delay > 0f) { m_Delay -= dt; return; }
			// A negative pitch still moves time forward here; Unity plays the clip backwards.
			m_Time += dt * Mathf.Abs(pitch);
			float len = clip != null ? clip.length : 0f;
			if (m_Time < len) return;
			if (loop && len > 0f) m_Time %= len;
			else { m_Playing = false; m_Time = 0f; }
		}
	}
}
