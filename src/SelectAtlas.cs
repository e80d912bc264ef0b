/*
 * At start, gives the sprite on this object, if it has one, the atlas held by
 * GetAtlasActiv.Instance.Visual.
 */
using UnityEngine;

public class SelectAtlas : MonoBehaviour {


	void Start () {
		UISprite sprite = GetComponent<UISprite>();
		if (null != sprite)
		{
			sprite.atlas = GetAtlasActiv.Instance.Visual;
			
		}
	}
}
