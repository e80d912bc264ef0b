using UnityEngine;

/**
 *	Class for easy displaying of any data in Unity window. 
 *	All text operations are applied to child of game object where data is located.
 */

public class SA_Label : MonoBehaviour {
	
	public string text {
		get {
            // Reads only the first child TextMesh, while the setter writes to every one.
            TextMesh renderer = gameObject.GetComponentInChildren<TextMesh>();
			return renderer.text;
		} set {
            TextMesh [] renderers = gameObject.GetComponentsInChildren<TextMesh>();
            
            foreach(TextMesh renderer in renderers) {
                renderer.text = value;
            }
		}
	}


}
