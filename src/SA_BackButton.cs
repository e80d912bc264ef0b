/*
 * Back button that persists across scenes and returns to the first scene it was created in. It
 * hides itself while that scene is loaded.
 */
using UnityEngine;

public class SA_BackButton : DefaultPreviewButton {
	public static string firstLevel = string.Empty;
	// Use this for initialization
	void Start () {
		// firstLevel is static, so any button created after the first one destroys itself and the
		// first one stays alive.
		if(firstLevel != string.Empty) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(transform.gameObject);
			if(firstLevel == string.Empty) {
				firstLevel = Application.loadedLevelName;
			}
		}

	}
	
	/// <summary>
	/// Compared against the current scene name every physics step; the renderer and collider are
	/// toggled together.
	/// </summary>
	void FixedUpdate() {
		if(Application.loadedLevelName.Equals(firstLevel)) {
			renderer.enabled = false;
			collider.enabled = false;
		} else {

			renderer.enabled = true;
			collider.enabled = true;
		}
	}


    protected override void OnClick() 
    {
        base.OnClick();
        GoBack();
    }
	

	
	private void GoBack() {
        SA_Singleton<SALevelLoader>.instance.LoadLevel(firstLevel);
	}
}
