/*
 * Shows a status message on a title TextMesh and a shadow TextMesh. The static text property finds
 * the bar in the scene, so code can set the status without holding a reference.
 */
using UnityEngine;

/**
 *	Simple class for displaying status messages
 */

public class SA_StatusBar : MonoBehaviour {
	public TextMesh title;
	public TextMesh shadow;
	
	
	public void SetText(string text) {
		

		title.text = text;
		shadow.text = text;
		
	}

	/// <summary>
	/// With no bar in the scene, setting does nothing and getting returns an empty string.
	/// </summary>
	public static string text {
		set {
			SA_StatusBar bar = FindObjectOfType(typeof(SA_StatusBar)) as SA_StatusBar;
			if(bar == null)  {
				return;
			}

			bar.SetText(value);
		} get {
			SA_StatusBar bar = FindObjectOfType(typeof(SA_StatusBar)) as SA_StatusBar;
			if(bar == null) {
				return string.Empty;
			}
			
			return bar.title.text;
		}
	}


	
}
