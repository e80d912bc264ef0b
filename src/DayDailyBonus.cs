/*
 * Fills one day cell with the current bitmap font, a "+ N" coin amount and a localized day label.
 * Days above 6 show "> 6", and nothing changes if either label is unassigned.
 */
using UnityEngine;

public class DayDailyBonus : MonoBehaviour {
	
	[SerializeField]
	UILabel Count;
	[SerializeField]
	UILabel Day;
	
	public void SetDayDailyBonus(int SumCount,int NumDay)
	{
		if (Count!=null && Day!=null)
		{
			Count.bitmapFont = FontManager.instance.GetActualFontAtlases();
			Count.text = "+ "+SumCount.ToString();
			Day.bitmapFont = FontManager.instance.GetActualFontAtlases();
			Day.text = (NumDay > 6 ? "> 6" : NumDay.ToString()) + " "+ Localization.Get("day"); 
		}
	}
	
}
