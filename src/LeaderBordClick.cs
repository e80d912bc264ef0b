/*
 * Initializes the leaderboard on start; a click logs an event, plays the button sound and shows
 * the leaderboard.
 */
using UnityEngine;

public class LeaderBordClick : MonoBehaviour {

	void Start () {
		AndroidLeaderboard.Instance.Init();
	}
	
	void OnClick()
	{
		GameAnalistic.SendEvent("Earth:Open leaderboard");
		AudioList.Instance.PlayAudioClip("ButtonClick",1);
		AndroidLeaderboard.Instance.showLeaderBoard();
	}
}
