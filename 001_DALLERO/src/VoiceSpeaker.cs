/*
 * Plays voice clips from files, loading each path once through WWW and caching the clip in a
 * static dictionary keyed by that path. Say plays a cached clip at once; otherwise it starts Load,
 * which caches the clip and then plays it. Each new clip replaces whatever the single AudioSource
 * was playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using DALLERO.Toollib;

public class VoiceSpeaker : MonoBehaviour 
{
    public static VoiceSpeaker Instance = null;
    public static Dictionary<string, AudioClip> m_voices = new Dictionary<string, AudioClip>();

	void Awake()
	{
		if (audio == null)
		{
			// Adds an AudioSource when none exists, so the settings below and Say have one to use.
			gameObject.AddComponent<AudioSource>();
		}
		audio.loop = false;
		audio.volume = 1;
        audio.playOnAwake = false;
        Instance = this;
	}
	
	public void Say(string url)
	{
        if (!m_voices.ContainsKey(url))
        {
            StartCoroutine(Load(url));
        }
        else
        {
            audio.volume = 1;
            audio.clip = m_voices[url];
            if (audio.clip.isReadyToPlay)
            {
                audio.Play();
            }
        }
	}

    IEnumerator Load(string url)
    {
        FileInfo info = new FileInfo(url);
        // FileInfo.FullName resolves a relative path against the process's working directory.
        string path = DisposeChinese.ChineseString(info.FullName);

        WWW www = new WWW("file://" + path);
        yield return www;
        if (www.error != null)
            Debug.Log(www.error + info.FullName);
        else
        {
            m_voices[url] = www.audioClip;
            audio.clip = m_voices[url];
            if (audio.clip.isReadyToPlay)
            {
                audio.Play();
            }
        }
    }
	
	public void Stop(){
		if (audio.clip != null)
		{
			audio.Stop();
		}
	}
}
