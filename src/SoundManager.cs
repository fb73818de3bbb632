/*
 * Plays looping background music and one-shot effects through AudioSources attached to the object
 * holding the scene's AudioListener, and creates a listener on a camera if none exists. The lazily
 * built singleton reads the music and effect switches from PlayerPrefs on first access and writes
 * them back whenever they change. Clips are loaded from Resources by name and cached, and sources
 * are pooled in a list that getOneNewAudioSource reuses or grows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundManager {
	private static SoundManager _instance;

	private AudioSource music ;
	private string currentMusicName;
	private AudioListener mListener;
	private float currentMusicVolume = 1f;

	private bool musicOn = true;
	private bool effectOn = true;

	public static SoundManager Instance {
		get {
			if(_instance == null)
			{
				_instance = new SoundManager();
				_instance.readSetting();
			}
			return _instance;
		}
	}

	private Dictionary<string,AudioClip> audioCache = new Dictionary<string, AudioClip> ();
	List<AudioSource> cache = new List<AudioSource>();
	

	private void readSetting()
	{
		int intMusicOn = PlayerPrefs.GetInt("musicOn", 1);
		musicOn = (intMusicOn == 0) ? false : true;

		int intEffectOn = PlayerPrefs.GetInt("effectOn", 1);
		effectOn = (intEffectOn == 0) ? false : true;
	}

	private void saveSetting()
	{
		PlayerPrefs.SetInt("musicOn", musicOn?1:0);
		PlayerPrefs.SetInt("effectOn", effectOn?1:0);

		PlayerPrefs.Save();
	}


	public AudioSource playMusic(string name = null, float volume = 0.6f)
	{	
		Debug.Log ("current music "+name);
		// Requesting the recorded track again returns the current source without restarting it or
		// applying the volume argument.
		if (name == currentMusicName) {
			return music;
		}

		// While music is off the name is only recorded, so revertMusic can later start it through
		// the null-name path below.
		if (!musicOn) {
			currentMusicName = name;
			return null;
		}

		if(name == null)
		{
			name = currentMusicName;
		}


		AudioClip clip = getClip (name);
		AudioSource player = music;
		// If the clip cannot be loaded nothing changes and the existing source, possibly null, is
		// returned.
		if (clip) {
			if(player == null)
			{
				player = getOneNewAudioSource();
				if (player == null)
					return null;
				music = player;
			}
			else
			{
				player.Stop();
			}
			player.clip =  clip;
			player.loop = true;
			// Out-of-range volumes keep the last accepted one: playMusic("x", 2f) after
			// playMusic("y", 0.4f) plays at 0.4.
			if(volume >=0 && volume <=1)
			{
				currentMusicVolume = volume;	
			}
			player.volume =  currentMusicVolume;
			player.Play ();

			currentMusicName = name;
		}
		return player;
	}

	public void setMusicVolume(float volume)
	{
		currentMusicVolume = volume;

		if(music != null)
		{
			music.volume = currentMusicVolume;

		}		
	}

	public void stopMusic()
	{
		// The switch is only turned off and saved when a music source exists.
		if(music != null)
		{
			music.Stop();
			
			musicOn = false;
			
			saveSetting();
		}	
	}
	
	public void revertMusic()
	{		
		musicOn = true;
		playMusic ();

		saveSetting();
	}

	

	
	public bool isMusicOn()
	{
		return musicOn;
	}

	public AudioSource playEffect(string name,float volume = 1)
	{
		if(!effectOn)
		{
			return null;
		}

		AudioClip clip = getClip (name);
		AudioSource player = null;
		player = getOneNewAudioSource();
		if (player != null)
			player.PlayOneShot(clip,volume);
		
		return player;
	}
	
	public AudioSource playEffect(AudioClip clip,float volume = 1)
	{
		if(!effectOn)
		{
			return null;
		}
		
		AudioSource player = getOneNewAudioSource ();
		if (player != null)
			player.PlayOneShot(clip,volume);

		return player;
	}
	
	public void stopEffect()
	{

		effectOn = false;

		saveSetting();
	}
	
	public void revertEffect()
	{
		effectOn = true;
        saveSetting();
	}
	
	public bool isEffectOn()
	{
		return effectOn;
	}
	


	public void clearCache()
	{
		// The index only advances past kept sources, because Remove shifts the later entries down.
		for (int i = 0; i < cache.Count; ) {
			AudioSource one = cache [i];
			if (!one.isPlaying) {
				cache.Remove (one);
				MonoBehaviour.Destroy (one);
			} else {
				i++;
			}
		}
	}

	private AudioClip getClip(string name){
		AudioClip clip = null;
		audioCache.TryGetValue (name, out clip);
		// Only successful loads are cached, so a missing clip is looked up in Resources on every
		// call.
		if (clip == null) {
			clip = Resources.Load(name) as AudioClip;
			if(clip != null)
			{
				if(audioCache.ContainsKey(name))
				{
					audioCache[name] = clip;
				}
				else
				{
					audioCache.Add(name, clip);
				}
			}
		}
		return clip;
	}


	private AudioSource getOneNewAudioSource(bool useForOneShot = false)
	{
		// Reuses the listener while it is enabled and active, otherwise searches the scene and
		// then falls back to the main camera or any camera.
		if (mListener == null || !GetActive (mListener)) {	
			mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

			if (mListener == null) {
				Camera cam = Camera.main;
				
				if (cam == null) {
					cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
				}
				
				if (cam != null) {
					mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}
		}

		// With the default useForOneShot of false this returns the first idle source on the
		// listener's object; dead or inactive entries are dropped without advancing i.
		for (int i = 0; i < cache.Count;) {
			AudioSource one = cache [i];
			// remove null
			if (one == null || !GetActive (one)) {
				cache.Remove (one);
			} else if (useForOneShot != one.isPlaying) {
				i ++;
				continue;
			} else if(one.gameObject != mListener.gameObject){
				i ++;
				continue;
			} else {
				return one;
			}
		
		}

		// no suitable exist find one new
		if (mListener != null && mListener.enabled && GetActive(mListener.gameObject)) {
			AudioSource source= mListener.gameObject.AddComponent<AudioSource>();
			cache.Add (source);
			return source;
		}


		return null;
	}


	private bool GetActive (Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Convenience function.
	/// </summary>
	
	private bool GetActive (GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	
}
