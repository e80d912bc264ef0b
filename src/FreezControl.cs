/*
 * Shows an overlay object while the player's freeze counter is above zero and keeps its widget
 * depth equal to FreezDepth. Start caches the widget that Update relies on.
 */
using UnityEngine;

public class FreezControl : MonoBehaviour {
	
	[SerializeField]
	GameObject  FreezObject;
	
	UIWidget widgetFreez;
	
	int isFreez;
	
	void Start () {
		if (FreezObject!=null)
		{
			FreezObject.SetActive(isFreez>0);
			widgetFreez = FreezObject.GetComponent<UIWidget>();
		}
	}
	
	void Update () {
		if (FreezObject==null)
			return;
		if (isFreez!=AlchemyPlayer.Instance.IsFreez)
		{
			isFreez = AlchemyPlayer.Instance.IsFreez;
			FreezObject.SetActive(isFreez>0);
		}
		if (AlchemyPlayer.Instance.FreezDepth!=widgetFreez.depth)
			widgetFreez.depth = AlchemyPlayer.Instance.FreezDepth;
				
	}
}
