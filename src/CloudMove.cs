/*
 * Play starts every ParticleSystem on this object and its children; Update does nothing.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	void Update ()
	{
				
	}
	
	public void Play()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		if (particles!=null)
		{
			foreach(ParticleSystem one in particles)
				one.Play();
		}
	}
}
