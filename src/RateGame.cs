using UnityEngine;

// класс управляет окном голосования за игру
public class RateGame : MonoBehaviour 
{
	[SerializeField]
	private SettingsClick settingsClick;

	// Use this for initialization
	void Start () 
	{
		if(null == settingsClick)
			settingsClick = GetComponent<SettingsClick>();
	}
	
	// функция показа экрана
	public void Show()
	{
		if(null != settingsClick)
			settingsClick.Open();
	}// end Show

	// функция сокрытия окна
	public void Close()
	{
		if(null != settingsClick)
			settingsClick.Close();
	}// end Close

	// игровка нажала хорошо
	public void RateOk()
	{
		AudioList.Instance.PlayAudioClip("ButtonClick", 1);
		AlchemyPlayer.Instance.Rate = (int)AlchemyPlayer.GameRate.rate;
		Close();
		string url = "http://game-studio.example";
		// Platforms other than Android and iOS open the studio page.
		if(Application.platform == RuntimePlatform.Android)
		{
			url = "https://play.google.com/store/apps/details?id=com.example.craftingstory";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "https://itunes.apple.com/us/app/crafting-story/id000000000"; 
		}
		Application.OpenURL(url);
	}// end RateOk

	// игровка нажала не
	public void RateCancel()
	{
		AudioList.Instance.PlayAudioClip("ButtonClick", 1);
		AlchemyPlayer.Instance.Rate = (int)AlchemyPlayer.GameRate.no;
		Close ();
	}// end RateCancel

	// пока нет(нет ответа)
	public void RateWait()
	{
		AudioList.Instance.PlayAudioClip("ButtonClick", 1);
		AlchemyPlayer.Instance.Rate = (int)AlchemyPlayer.GameRate.waitRate;
		Close();
	}// end RateWait
}// end RateGame
