/*
 * Loads the interface atlas suited to the screen and assigns it to the child sprites and popup
 * lists. Both the lazily found Instance and Start call UpdateAtlas. UpdateAtlas picks the retina
 * prefab when screen height is above 768 pixels, then forces a collection and unloads unreferenced
 * assets. On Android the atlas texture is replaced with a PNG read from persistent storage.
 */
using UnityEngine;
using System.IO;

public class LoadAtlasFromResources : MonoBehaviour {
	
	UIAtlas atlas;
	
	[SerializeField]
    string RetinaAtlasName = string.Empty;
	[SerializeField]
	string NormalAtlasName = string.Empty;
	[SerializeField]
	string ImageName = string.Empty;
	
	private static LoadAtlasFromResources instance = null;
	
	public static LoadAtlasFromResources Instance
	{
	    get
	    {
	      // Once an instance is found it is cached; if none exists, the search runs again on the
	      // next access.
	      if (null ==  instance)
		  {
		    instance = FindObjectOfType<LoadAtlasFromResources>();
			if (null != instance)
			    instance.UpdateAtlas();
		  }
		  return instance;
    	}
	}
	
	// Use this for initialization
	void Start () {
		UpdateAtlas();
		UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
		foreach(UISprite one in sprites)
			one.atlas = atlas;
		UIPopupList[] popup = GetComponentsInChildren<UIPopupList>(true);
		foreach(UIPopupList one in popup)
			one.atlas = atlas;
	}
	
	void UpdateAtlas()
	{
		// For example, a 1080-pixel-high screen loads "Interface/" plus RetinaAtlasName, while a
		// 768-pixel-high one uses NormalAtlasName.
		atlas = LoadAtlas("Interface/"+ (Screen.height > 768 ? RetinaAtlasName : NormalAtlasName),ImageName);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	public UIAtlas Atlas
	{
		get
		{
			return atlas;
		}
	}
	
	public static UIAtlas LoadAtlas(string Path, string ImageName)
	{
	    GameObject obj = Resources.Load(Path, typeof(GameObject)) as GameObject;
	    if (null != obj)
	    {
			if (Application.platform == RuntimePlatform.Android)
			{
				// The file name joins ImageName with the player's version number. If the file is
				// absent or LoadImage cannot decode it, execution falls through and null is
				// returned. The 4×4 size is only a start size, since LoadImage resizes the texture
				// to fit the image.
				string imageFile = Application.persistentDataPath+"/"+ImageName+AlchemyPlayer.version.ToString()+".png";
			    if (File.Exists(imageFile))
			    {
					  byte[] byteImage = File.ReadAllBytes(imageFile);
					  Texture2D result = new Texture2D(4,4,TextureFormat.ARGB32,false);
					  if (result.LoadImage(byteImage))
				      {
						  UIAtlas res = obj.GetComponent<UIAtlas>();
						  if (null != res)
			                  res.spriteMaterial.mainTexture = result;
						  return res;
					    }
						
			    }
			}
			else
			{
				return obj.GetComponent<UIAtlas>();	
			}
		}
		
		return null;
	}
}
