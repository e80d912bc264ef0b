/*
 * Scrolls four texture layers of this object's material as the main camera moves, giving a
 * parallax starfield.
 */
using UnityEngine;

public class GalaxyEffect : MonoBehaviour { 
    Transform cameraTransform;
	Material spaceMaterial;
	
	float backgroundDistance = 10000.0f;
	float smallStarsDistance = 5000.0f;
	float mediumStarsDistance = 2500.0f;
	float bigStarsDistance = 1000.0f;
	[SerializeField]
	float speed = 100;
	
	Vector2 delta = Vector2.zero;
	Vector3 prevPos = Vector3.zero;
   
    void Start ()
	{
       cameraTransform = Camera.main.transform;
       spaceMaterial = renderer.material;
		prevPos = cameraTransform.position;
    }
     
    void LateUpdate ()
	{
		if (prevPos!=cameraTransform.position)
		{
			prevPos = cameraTransform.position;
			// Only the camera's z position drives the offset, applied along the texture's x axis.
			// Each layer divides by its distance, so nearer layers shift more. With speed 100 and
			// z = 5, delta.x is 500: the background shifts by 0.05 and the big stars by 0.5.
			delta = Vector2.right * (prevPos.z)* speed;
	        spaceMaterial.SetTextureOffset ("_Background", delta / backgroundDistance);
	        spaceMaterial.SetTextureOffset ("_SmallStars", delta / smallStarsDistance);
	        spaceMaterial.SetTextureOffset ("_MediumStars", delta / mediumStarsDistance);
	        spaceMaterial.SetTextureOffset ("_BigStars", delta / bigStarsDistance);
		}
    }
}
