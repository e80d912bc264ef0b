/*
 * Rescales the object so the width reported by PreviewScreenUtil.getObjectBounds matches XMaxSize
 * percent of Screen.width. This runs on Awake and, unless calulateStartOnly is set, on every
 * physics step.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;
	public float XMaxSize = 10f;
	// Use this for initialization
	void Awake () {
		Calculate();
	}
	
	void FixedUpdate () {
		if(!calulateStartOnly) {
			Calculate();
		}
	}

	public void Calculate() {
		Rect meshBound = PreviewScreenUtil.getObjectBounds(gameObject);

		
		float XSizeInPixels = (Screen.width / 100f) * XMaxSize;
		
		
		// With scaleDownOnly set, objects already narrower than the target are left alone, so the
		// object can only shrink.
		if(meshBound.width < XSizeInPixels && scaleDownOnly == true) {
			return;
		}
		
		
		// Example: on a 1000-pixel screen with XMaxSize 10, the target is 100; a bound 200 wide
		// halves the current scale.
		float scaleOffset = XSizeInPixels / meshBound.width;
		
		transform.localScale = transform.localScale * scaleOffset;
	}
}
