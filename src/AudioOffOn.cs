/*
 * Starts or stops the first child AudioSource whenever the player's Sound setting changes,
 * checking once per frame.
 */
using UnityEngine;

public class AudioOffOn : MonoBehaviour {
	
	bool on;
	AudioSource audioSource;
	
	void Start()
	{
		audioSource = GetComponentInChildren<AudioSource>();
	}
	
	void Update()
	{
		if (audioSource!=null && on!=AlchemyPlayer.Instance.Sound)
		{
			on = AlchemyPlayer.Instance.Sound;
			if (on)
				audioSource.Play();
			else
				audioSource.Stop();
		}
		
	}
}
