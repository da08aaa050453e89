using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects by handle and music by kind, one piece of music per kind, each through an
/// AudioSource of its own. Sounds/NAME in Resources is the clip; fades run in Update.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SOUND_KIND
	{
		BGM_00,
	}

	public class Sound
	{
		public string name;
		public AudioSource source;
		/// <summary>
		/// The volume a fade-in ends at.
		/// </summary>
		public float volume;
		/// <summary>
		/// Volume change per second: above 0 fades in, below 0 fades out and stops.
		/// </summary>
		public float fadeSpeed;
		public bool paused;
	}

	public float defaultVolume = 1.0f;

	private Dictionary<int, Sound> m_SE = new Dictionary<int, Sound>();
	private Sound[] m_BGM = new Sound[System.Enum.GetValues(typeof(SOUND_KIND)).Length];
	private int m_LastHandle;

	/// <summary>
	/// A volume below 0 plays at defaultVolume. Returns the handle for PauseSE and SetVolume.
	/// </summary>
	public int PlaySE(string name, float volume, float fadeTime, bool loop)
	{
		m_SE[++m_LastHandle] = Play(name, volume, fadeTime, loop);
		return m_LastHandle;
	}

	/// <summary>
	/// Stops every effect of that name.
	/// </summary>
	public void StopSE(string name, float fadeTime)
	{
		foreach (Sound se in m_SE.Values) {
			if (se.name == name) {
				Stop(se, fadeTime);
			}
		}
	}

	public void PauseSE(int handle, bool pause)
	{
		Sound se;
		if (m_SE.TryGetValue(handle, out se)) {
			Pause(se, pause);
		}
	}

	public void SetVolume(int handle, float volume)
	{
		Sound se;
		if (m_SE.TryGetValue(handle, out se) && se.fadeSpeed >= 0) {
			se.volume = volume;
			if (se.fadeSpeed == 0) {
				se.source.volume = volume;
			}
		}
	}

	public void SetPitch(string name, float pitch)
	{
		foreach (Sound se in m_SE.Values) {
			if (se.name == name) {
				se.source.pitch = pitch;
			}
		}
	}

	/// <summary>
	/// Replaces the music of that kind, fading the new one in over fadeTime.
	/// </summary>
	public void PlayBGM(string name, float fadeTime, SOUND_KIND kind)
	{
		if (m_BGM[(int)kind] != null) {
			// Replaced music leaves m_BGM now, so Update won't give back its source.
			Stop(m_BGM[(int)kind], 0.0f);
			Destroy(m_BGM[(int)kind].source);
		}
		m_BGM[(int)kind] = Play(name, -1.0f, fadeTime, true);
	}

	/// <summary>
	/// Stops the music of that kind when it is the named one.
	/// </summary>
	public void StopBGM(string name, float fadeTime, SOUND_KIND kind)
	{
		Sound bgm = m_BGM[(int)kind];
		if (bgm != null && bgm.name == name) {
			Stop(bgm, fadeTime);
		}
	}

	public void PauseBGM(string name, bool pause, SOUND_KIND kind)
	{
		Sound bgm = m_BGM[(int)kind];
		if (bgm != null && bgm.name == name) {
			Pause(bgm, pause);
		}
	}

	public void StopAll()
	{
		foreach (Sound sound in Playing()) {
			Stop(sound, 0.0f);
		}
	}

	/// <summary>
	/// Every sound that has not ended yet, paused ones too.
	/// </summary>
	public List<Sound> Playing()
	{
		List<Sound> sounds = new List<Sound>(m_SE.Values);
		foreach (Sound bgm in m_BGM) {
			if (bgm != null) {
				sounds.Add(bgm);
			}
		}
		return sounds;
	}

	private Sound Play(string name, float volume, float fadeTime, bool loop)
	{
		Sound sound = new Sound();
		sound.name = name;
		sound.volume = volume < 0 ? defaultVolume : volume;
		sound.fadeSpeed = fadeTime > 0 ? sound.volume / fadeTime : 0.0f;
		sound.source = gameObject.AddComponent<AudioSource>();
		sound.source.clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
		sound.source.loop = loop;
		sound.source.volume = fadeTime > 0 ? 0.0f : sound.volume;
		sound.source.Play();
		return sound;
	}

	private void Stop(Sound sound, float fadeTime)
	{
		if (fadeTime > 0 && sound.source.volume > 0) {
			sound.fadeSpeed = -sound.source.volume / fadeTime;
		}
		else {
			sound.source.Stop();
			sound.paused = false;
		}
	}

	private void Pause(Sound sound, bool pause)
	{
		sound.paused = pause;
		if (pause) {
			sound.source.Pause();
		}
		else {
			sound.source.UnPause();
		}
	}

	void Update()
	{
		foreach (Sound sound in Playing()) {
			if (sound.fadeSpeed != 0 && !sound.paused) {
				float volume = sound.source.volume + sound.fadeSpeed * Time.deltaTime;
				if (sound.fadeSpeed > 0 && volume >= sound.volume) {
					volume = sound.volume;
					sound.fadeSpeed = 0;
				}
				else if (volume <= 0) {
					volume = 0;
					sound.source.Stop();
				}
				sound.source.volume = volume;
			}
		}
		// Ended sounds give back their sources.
		foreach (KeyValuePair<int, Sound> se in new List<KeyValuePair<int, Sound>>(m_SE)) {
			if (Ended(se.Value)) {
				m_SE.Remove(se.Key);
			}
		}
		for (int i = 0; i < m_BGM.Length; i++) {
			if (m_BGM[i] != null && Ended(m_BGM[i])) {
				m_BGM[i] = null;
			}
		}
	}

	private bool Ended(Sound sound)
	{
		if (sound.paused || sound.source.isPlaying) {
			return false;
		}
		Destroy(sound.source);
		return true;
	}
}
