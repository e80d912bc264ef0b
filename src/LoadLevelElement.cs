/*
 * On the first LateUpdate only, instantiates the prefab that matches the player's current level
 * name as a child of this object, with unit scale and the prefab's own local position and
 * rotation. Only "Nature" maps to a prefab, at index 0. Any other name, a short array or an empty
 * slot loads nothing, and isLoad stops further attempts in every case.
 */
using UnityEngine;

public class LoadLevelElement : MonoBehaviour {
	[SerializeField]
	GameObject [] levelArray = null;
	bool isLoad = false;	
	
	void Start () {
	}
	
	void LateUpdate () {
		if (!isLoad)
		{
			int index = GetLevelIndex(AlchemyPlayer.Instance.levelName);
			if (index != -1 && index < levelArray.Length && null != levelArray[index])
			{
				GameObject obj = Instantiate(levelArray[index], Vector3.zero, Quaternion.identity) as GameObject;
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = levelArray[index].transform.localPosition;
				obj.transform.localRotation = levelArray[index].transform.localRotation;
			}
			isLoad = true;
		}
	}
	
	int GetLevelIndex(string levelName)
	{
		switch(levelName)
		{
		case "Nature":
			return 0;
		default:
			return -1;
		}
	}
}
