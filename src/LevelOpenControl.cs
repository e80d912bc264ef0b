/*
 * Marks this object's level as opened or closed by swapping its renderer material, looked up by
 * the object's name. ShowLocation applies the choice again.
 */
using UnityEngine;

public class LevelOpenControl : MonoBehaviour {
	
	[SerializeField]
	Material MaterialOpened;
	[SerializeField]
	Material MaterialClosed;
	
	void Start ()
	{
		
		if (MaterialOpened!=null && MaterialClosed!=null)
		{
			if (AlchemyPlayer.Instance.IsOpenedLevel(name))
				renderer.material = MaterialOpened;
			else
				renderer.material = MaterialClosed;
		}
	}
	
	public void ShowLocation()
	{
		Start ();
	}
}
