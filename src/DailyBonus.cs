/*
 * Rebuilds a seven-day bonus strip each time the object is enabled and credits today's coins. Old
 * day objects are destroyed first. Days before NumderDay use the EnableDay prefab and the rest use
 * DisableDay.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {

	const int deltaCoint = 5;
	
	[SerializeField]
	GameObject EnableDay;
	[SerializeField]
	GameObject DisableDay;
	[SerializeField]
	float DayObjWidth = 256f;
	[SerializeField]
	float DayObjOffset = -768f;
	
	DayDailyBonus[] daysObj = new DayDailyBonus[7];	
	
	public void OnEnable ()
	{
		int numder = AlchemyPlayer.Instance.NumderDay;
		
		foreach(DayDailyBonus one in daysObj)
		{
			if (one!=null)
			{
				Destroy(one.gameObject);
			}
		}
		
		for(int i = 0; i < 7; i++)
		{
			GameObject obj = Instantiate(i < numder ? EnableDay : DisableDay) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			// With the default values, day i = 0 sits at x = -768 and i = 6 at x = 768.
			obj.transform.localPosition = Vector3.right * (DayObjOffset + i * DayObjWidth);
			UISprite[] sprites = obj.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite one in sprites)
				one.atlas = LoadAtlasFromResources.Instance.Atlas;
			DayDailyBonus child = obj.GetComponent<DayDailyBonus>();
			if (child!=null)
			{
				int day = i+1;
				// Day d pays (5 + 5d)·d: day 1 pays 10, day 3 pays 60 and day 7 pays 280. The
				// credit below uses the same formula, so NumderDay 0 credits nothing.
				child.SetDayDailyBonus((deltaCoint+deltaCoint*day)*day,day);
				daysObj[i] = child;
				GameAnalistic.SendEvent("Earth:Day bonus "+day.ToString());
			}
		}
		AlchemyPlayer.Instance.IncMoney((deltaCoint+deltaCoint*numder)*numder);
	}
}
