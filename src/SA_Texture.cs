using UnityEngine;


/**
 *	Simple util to easily change texture on a 3d mesh
 */

public class SA_Texture : MonoBehaviour {
	public Texture texture {
		set {
			renderer.material.mainTexture = value;
		} get {
			return renderer.material.mainTexture;
		}
	}

	void Awake() {
		// Gives this object its own material copy so texture changes stay local.
		renderer.material = new Material(renderer.sharedMaterial);
	}

	
}
