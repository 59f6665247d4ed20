/*
 * Keeps one AudioSource per loaded clip on this object, found by group and then by clip name, and
 * one volume per group. A group must be created before its clips can load. setVolume may come
 * before or after loading, because new sources take the stored volume (1 if none is stored) and
 * existing sources change at once. Calls with an unknown group or name do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named sound groups ("BGM", "EFFECT") of AudioSources loaded from Resources/Sounds, with one volume per group.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

	private Dictionary<string, Dictionary<string, AudioSource>> m_groupDic = new Dictionary<string, Dictionary<string, AudioSource>>();
	private Dictionary<string, float> m_volumeDic = new Dictionary<string, float>();

	public void createGroup(string group) {
		if(!m_groupDic.ContainsKey(group)) {
			m_groupDic.Add(group, new Dictionary<string, AudioSource>());
		}
	}

	public void loadResourcesSound(string group, string name) {
		if(!m_groupDic.ContainsKey(group)) {
			return;
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Sounds/" + name);
		source.volume = m_volumeDic.ContainsKey(group) ? m_volumeDic[group] : 1f;
		// Loading a name twice adds a second AudioSource, and this entry then points to the newer
		// one.
		m_groupDic[group][name] = source;
	}

	public void setVolume(string group, float v) {
		m_volumeDic[group] = v;
		if(m_groupDic.ContainsKey(group)) {
			foreach(AudioSource source in m_groupDic[group].Values) {
				source.volume = v;
			}
		}
	}

	public void play(string group, string name, bool loop) {
		AudioSource source = GetSource(group, name);
		if(source != null) {
			source.loop = loop;
			source.Play();
		}
	}

	public void stop(string group, string name) {
		AudioSource source = GetSource(group, name);
		if(source != null) {
			source.Stop();
		}
	}

	public void playOneShot(string group, string name) {
		AudioSource source = GetSource(group, name);
		if(source != null) {
			// PlayOneShot lets repeated plays of one clip overlap, while play restarts the source.
			source.PlayOneShot(source.clip);
		}
	}

	public void playDontOverride(string group, string name, bool loop) {
		AudioSource source = GetSource(group, name);
		// Skips a source that is already playing, so a running track is not restarted.
		if(source != null && !source.isPlaying) {
			play(group, name, loop);
		}
	}

	private AudioSource GetSource(string group, string name) {
		AudioSource source = null;
		if(m_groupDic.ContainsKey(group)) {
			m_groupDic[group].TryGetValue(name, out source);
		}
		return source;
	}
}
