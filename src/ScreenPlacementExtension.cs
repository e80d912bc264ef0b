/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchors, optionally
 * offset in pixels, using a given camera or Camera.main. Every overload forwards to
 * DoScreenPlacement. It builds the anchor's pixel point and converts it to world space with
 * Camera.ScreenToWorldPoint. The depth it passes is the object's z minus the camera's z, which
 * equals the view distance only for a camera facing along world +z.
 */
using UnityEngine;

/**
 *	Screen position extentoin for easing an access to GameObject/Transform.
 */

public static class ScreenPlacementExtension {

	/// <summary>
	/// Overloads without a camera use Camera.main; those without an offset use Vector2.zero.
	/// </summary>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position) {
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera) {
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge) {
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}


	
	/// <summary>
	/// The Transform overloads mirror the GameObject ones and pass the same defaults.
	/// </summary>
	public static void ScreenPlacement(this Transform target, ScreenPosition position) {
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera) {
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge) {
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	/// <summary>
	/// Offset rules: x moves inward from the left and right edges and rightward from the horizontal
	/// middle. y moves down from the top and from the vertical middle, and up from the bottom.
	/// Example: UpperRight with offset (20, 10) on an 800x600 screen targets pixel (780, 590).
	/// </summary>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		Vector3 newPosition = Vector3.zero;

		// ScreenToWorldPoint reads z as a distance from the camera in world units, so this
		// difference sets how far in front of the camera the result lands.
		float normalizedDistanceToCamera = -renderingCamera.transform.position.z + target.position.z;
		// A value matched by no case leaves newPosition at Vector3.zero, which moves the object to
		// the world origin.
		switch(position) {
			case ScreenPosition.UpperLeft:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, normalizedDistanceToCamera));
				break;

			case ScreenPosition.UpperMiddle:
				// Screen.width / 2 is integer division, so on an odd width such as 801 the center
				// falls at 400.
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height- pixelsFromEdge.y, normalizedDistanceToCamera));
				break;

			case ScreenPosition.UpperRight:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width -  pixelsFromEdge.x, Screen.height- pixelsFromEdge.y, normalizedDistanceToCamera));
				break;

			
			
			case ScreenPosition.Left:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 -  pixelsFromEdge.y , normalizedDistanceToCamera));
				break;
			
			case ScreenPosition.Middle:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height  / 2-  pixelsFromEdge.y, normalizedDistanceToCamera));
				break;
			
			case ScreenPosition.Right:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width -  pixelsFromEdge.x, Screen.height / 2 -  pixelsFromEdge.y, normalizedDistanceToCamera));
				break;
			

			
			case ScreenPosition.LowerLeft:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, normalizedDistanceToCamera));
				break;
			
			case ScreenPosition.LowerMiddle:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, normalizedDistanceToCamera));
				break;
			
			case ScreenPosition.LowerRight:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width -  pixelsFromEdge.x, pixelsFromEdge.y, normalizedDistanceToCamera));
				break;
			
		}
		// The object is always moved, even when newPosition is left at its default.
		target.transform.position = newPosition;

	}

	
}
