/*
 * Keeps a registry of named audio clips and plays them, either as one-shot sounds or as a single
 * looping background theme. Names and clips sit in two parallel lists that are always changed
 * together at the same index. A one-shot play clones the Audio prefab, plays the clip on its
 * AudioSource and destroys the clone when playback stops. The theme uses one persistent
 * AudioSource. PlayAudioClipDontDestroy creates that source once and switches its clip directly,
 * while PitchMainTheme crossfades to a new clip. LateUpdate keeps the theme's playing state
 * matched to the player's MainTheme setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioList : MonoBehaviour {
	
	/// <summary>
	/// Prefab that every one-shot clone and the theme player are instantiated from; its AudioSource
	/// may sit on the root or on a child.
	/// </summary>
	[SerializeField]
	public GameObject Audio;
	
	/// <summary>
	/// Parallel to AudioNameList: entry i of each list describes the same sound, so every add,
	/// replace and remove touches both lists at the same index.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private List<AudioClip> AudioClipList = new List<AudioClip>();
	[HideInInspector]
	[SerializeField]
	private List<string> AudioNameList = new List<string>();
	
	public static AudioList Instance
	{
		get
		{
			// Searches the scene on every access with no caching, and throws rather than returning
			// null.
			AudioList result = FindObjectOfType(typeof(AudioList)) as AudioList;
			if(result == null) throw new UnityException("Audio list is not found");
			return result;
		}
	}
	public int Count
	{
		get
		{
			// If the two lists have drifted to different lengths, both are replaced with empty
			// lists and 0 is returned, so a loop over 0..Count-1 never indexes past the shorter
			// list.
			if (AudioNameList.Count == AudioClipList.Count)
			  return AudioNameList.Count;		
			else
			{
				AudioClipList = new List<AudioClip>();
				AudioNameList = new List<string>();
				return 0;
			}
		}
	}
	
	public void AddEditAudioClip(AudioClip audioClip, string audioName)
	{
		// Null clips and null or empty names are ignored. A known name has its clip replaced in
		// place and keeps its index; a new name is appended to both lists.
		if (audioClip !=null && (!string.IsNullOrEmpty(audioName)))
		{
			int index = AudioNameList.FindIndex( obj => obj == audioName );
			if (index < 0)
			{
				AudioClipList.Add(audioClip);
				AudioNameList.Add(audioName);
			}
			else
			{
				AudioClipList[index] = audioClip;
				AudioNameList[index] = audioName;
			}
		}
	}
	
	public void RemoveByName(string audioName)
	{
		if (!string.IsNullOrEmpty(audioName))
		{
			int index = AudioNameList.FindIndex( obj => obj == audioName );
			if (index>=0)
			{
				AudioClipList.RemoveAt(index);
				AudioNameList.RemoveAt(index);
			}
		}
	}
	
	public void RemoveByIndex(int index)
	{
		// An out-of-range index is ignored without error.
		if (index >= 0 && (index < AudioNameList.Count))
		{
			AudioNameList.RemoveAt(index);
			AudioClipList.RemoveAt(index);
		}
	}
	
	public AudioClip GetAudioClip(int index)
	{
		// Index lookups return null when out of range and, unlike the name overload, ignore the
		// Sound setting.
		if (index >= 0 && (index < AudioClipList.Count))
			return AudioClipList[index];
		else
			return null;
	}
	
	public string GetAudioClipName(int index) 
	{
		if (index >= 0 && (index < AudioNameList.Count))
			return AudioNameList[index];
		else
			return null;
	}
	
	public AudioClip GetAudioClip(string audioName)
	{
		// Returns null when sound is off as well as when the name is not registered.
		if (AlchemyPlayer.Instance.Sound)
		{
			int index = AudioNameList.FindIndex( obj => obj == audioName );
			if (index > -1)
			{
				return AudioClipList[index];
			}
		}
		
		return null;
	}
	
	public void PlayAudioClip(string audioName,float volume = 1)
	{	
		
		if (AlchemyPlayer.Instance.Sound && Audio!=null)
		{
			int index = AudioNameList.FindIndex( obj => obj == audioName );
			if (index > -1)
			{
				// Each call makes its own clone, so the same clip can overlap itself.
				// DontDestroyOnLoad keeps the clone across scene loads until DestroyAfterPlay
				// removes it.
				GameObject sound = Instantiate(Audio, Vector3.zero, Quaternion.identity) as GameObject;
				AudioSource source = sound.GetComponentInChildren<AudioSource>();
				if (source!=null)
				{
					source.clip = AudioClipList[index];
					source.volume = volume;
					source.Play();
					StartCoroutine(DestroyAfterPlay(source));
				}
				DontDestroyOnLoad(sound);
			}
		}
				
	}
	
	public void PlayAudioClipDontDestroy(string audioName, float volume)
	{
		
		// The theme player is created only once, because backSound stays true afterwards; later
		// calls just retarget the same MainTheme source.
		if (AlchemyPlayer.Instance.MainTheme && Audio!=null && !backSound)
		{
		    GameObject sound = Instantiate(Audio) as GameObject;
		    MainTheme = sound.GetComponentInChildren<AudioSource>();
			backSound = true;
			DontDestroyOnLoad(sound);
		}
		int index = AudioNameList.FindIndex( a => a == audioName );
		// Skipped when the requested clip is already loaded, so asking again for the current theme
		// does not restart it.
		if (index>-1 && MainTheme != null && AlchemyPlayer.Instance.MainTheme && MainTheme.clip != AudioClipList[index])
		{
			MainTheme.Stop();
			MainTheme.clip = AudioClipList[index];
		    MainTheme.volume = volume;
			MainTheme.loop = true;
			MainTheme.Play();
		}
				
	}
	 
	/// <summary>
	/// Handle of the running crossfade; it is stopped before a new one starts so two fades never
	/// fight over MainTheme.volume.
	/// </summary>
	Coroutine pitch;

	public void PitchMainTheme(string ThemeName, float Volume)
	{
		if (pitch != null)
			StopCoroutine(pitch);
		int index = AudioNameList.FindIndex( a => a == ThemeName );
		if (index>-1)
		    pitch = StartCoroutine(PitchMainTheme(index,Volume));
	}
	
	public IEnumerator PitchMainTheme(int index, float volume)
	{
		if (MainTheme != null && AlchemyPlayer.Instance.MainTheme)
		{
			// Fades out over 3.6 s, swaps the clip, then fades in over 3.6 s. The fade-out lerps
			// from the current volume each frame, so it falls faster than linear. The fade-in is
			// linear: with a target of 0.8, it reaches 0.4 after 1.8 s.
			float t = 0;
			float time = 3.6f;
			
			while (t <= time)
			{
				t += Time.deltaTime;
				MainTheme.volume = Mathf.Lerp(MainTheme.volume, 0f, t / time);
				yield return null;
			}
			MainTheme.Stop();
			t = 0;
			MainTheme.clip = AudioClipList[index];
			MainTheme.volume = 0f;
			MainTheme.Play(); 
			while (t <= time)
			{
				t += Time.deltaTime;
				MainTheme.volume = Mathf.Lerp(0,volume, t / time);
				yield return null;
			}
			
		}
	}
	
	bool backSound;
	
	/// <summary>
	/// Runs every frame: stops the theme while the setting is off, and plays it again whenever the
	/// setting is on and the theme is not playing.
	/// </summary>
	void LateUpdate()
	{
		if (MainTheme!=null)
		{
			if ((MainTheme.isPlaying && !AlchemyPlayer.Instance.MainTheme))
				MainTheme.Stop();
			if (!MainTheme.isPlaying && AlchemyPlayer.Instance.MainTheme)
				MainTheme.Play(); 
		}
	}
	
	IEnumerator DestroyAfterPlay(AudioSource audioSource)
	{
		// Polls once per frame until the source stops playing.
		while (audioSource!=null && audioSource.isPlaying)
		{
			yield return null;
		}
		Destroy(audioSource.gameObject);
	}
	
	AudioSource MainTheme = null;
}
