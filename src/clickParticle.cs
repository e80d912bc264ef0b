using UnityEngine;

public class clickParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {
        particleSystem.Play();
	}
	
	// Update is called once per frame
	void Update () {
        // The object destroys itself once the particles stop, so each click effect is cleaned up
        // by itself.
        if(!particleSystem.isPlaying)
            Destroy(this.gameObject);
	}
}
