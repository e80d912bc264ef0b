/*
 * Halves this object's scale once at start on screens narrower than 1536 pixels.
 */
using UnityEngine;

public class ScaleForDpi : MonoBehaviour {

	void Start () {
        if (Screen.width < 1536)
        {
            transform.localScale *= 0.5f;
        }
	}
	
	void Update () {
	}
}
