/*
 * Base for click actions: on Awake it subscribes OnClick to the "click" event of a
 * DefaultPreviewButton on the same object.
 */
using UnityEngine;

public abstract class SAOnClickAction : MonoBehaviour  {
	void Awake() {
		DefaultPreviewButton button = GetComponent<DefaultPreviewButton>();
		// Without such a button, the subclass OnClick is never wired up.
		if(button != null) {

			button.addEventListener("click", OnClick);
		}
	}

	protected abstract void OnClick(); 
}
