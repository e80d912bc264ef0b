/*
 * On Awake, stores the loaded scene's name as the player's level name. From then on, every three
 * seconds it plays one Visual picked at random from those registered through AddVisualList, once
 * at least one has been added.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomPlayAnimation : MonoBehaviour {

	float playTime = 3f;
    float timer = 0f;
	List<Visual> visualList = new List<Visual>();
	   
    void Awake()
	{
		AlchemyPlayer.Instance.levelName = Application.loadedLevelName;
	}

    void Update()
    {
		if (visualList.Count != 0)
		{
			if (timer <= playTime)
			{
				timer += Time.deltaTime;
			}
			else
			{
				timer = 0f;
				// Random.Range with ints excludes the upper bound, so every index from 0 to Count
				// - 1 can be picked.
				visualList[Random.Range(0, visualList.Count)].Play();
			}
		}

    }

    public void AddVisualList(Visual visual)
    {
        visualList.Add(visual);
    }
}
