/*
 * Sets up one 3D text label per listed object, each named after a level, and hides any label
 * blocked from the camera's view.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelScoreLabel : MonoBehaviour {
	
	[SerializeField]
	List<GameObject> LabelList = new List<GameObject>();
	
	[SerializeField]
	Color ColorOpen = Color.white;
	[SerializeField]
	Color ColorClosed = Color.white;
	
	void Start ()
	{
		foreach(GameObject obj in LabelList)
		{
			obj.SetActive(true);
			TextMesh mesh = obj.GetComponentInChildren<TextMesh>();
			if (mesh!=null)
			{
				mesh.font = FontManager.instance.GetActualFont();
				if (AlchemyPlayer.Instance.IsOpenedLevel(obj.name))
				{
					mesh.color = ColorOpen;
					int score = (int)AlchemyPlayer.Instance.GetScoreLevel(obj.name);
					// An open level that is not finished shows its name, prefixed with "continue"
					// once it has a nonzero score; a finished level shows its score.
					if (!AlchemyPlayer.Instance.IsEndLevel(obj.name))
						mesh.text = (score == 0 ? Localization.Get(obj.name) : Localization.Get("continue")+Localization.Get(obj.name));
					else 
						mesh.text = Localization.Get("score")+" "+score.ToString();
				}
				else
				{
					mesh.color = ColorClosed;
					// Closed levels use a localization key built as "close" plus the object's
					// name.
					mesh.text = Localization.Get("close"+obj.name);
				}
			}
		}
	}
	
	void LateUpdate()
	{
		foreach(GameObject obj in LabelList)
		{
			Ray ray = new Ray(obj.transform.position,(Camera.main.transform.position-obj.transform.position).normalized);
			// Casts from each label toward the camera against layer 12 only (mask 1 << 12). A hit
			// means the label is occluded and it is hidden; a visible label has its text rotation
			// reset to identity.
			if (!Physics.Raycast(ray,Vector3.Distance(Camera.main.transform.position,obj.transform.position),1 << 12))
			{
				if (!obj.activeSelf)
					obj.SetActive(true);
				obj.GetComponentInChildren<TextMesh>().transform.rotation = Quaternion.identity;
			}
			else
			if (obj.activeSelf)
				obj.SetActive(false);
		}
	}
	
	public void Refresh()
	{
		// Runs Start again to re-read each level's state and the current font.
		Start();
	}
}
