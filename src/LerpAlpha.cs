/*
 * Fades a child sprite's alpha toward maxAlpha while the freeze counter is positive, and back
 * toward zero when it is zero, rounding to hundredths.
 */
using UnityEngine;

public class LerpAlpha : MonoBehaviour {
	
	[SerializeField]
	float maxAlpha;
	
	UISprite sprite;
	
	float a;
	
	void Start()
	{
		sprite = GetComponentInChildren<UISprite>();
		if (sprite!=null)
		{
			a = 0;
		}
	}
	
	void Update()
	{
		if (AlchemyPlayer.Instance.IsFreez > 0 && a!=maxAlpha)
		{
			a = Mathf.Round(Mathf.Lerp(a,maxAlpha,Time.deltaTime) * 100 + 0.5f)/100;
		    sprite.alpha = a;
			Debug.Log(a);
			
		}
		if (AlchemyPlayer.Instance.IsFreez  == 0 && a!=0)
		{
			// Each frame the alpha becomes a·deltaTime, so it collapses within a few frames: 0.5
			// at 0.02 s becomes 0.01, then 0.
			a = Mathf.Round(Mathf.Lerp(0,a,Time.deltaTime) * 100)/100;
			sprite.alpha = a;
			Debug.Log(a);
			
		}
		
	}
}
