using UnityEngine;

// класс управления общими настройками игры
public class Settings : MonoBehaviour 
{
	// ссылка на переключатели со сттройками воспроизведения вступления и звукового сопровождения
	[SerializeField]
	private UIToggle sound;
	[SerializeField]
	private UIToggle music;
	[SerializeField]
	private UIToggle fb;
	[SerializeField]
	private UIToggle dm;
	// ссылка на окно о нас
	[SerializeField]
	private SettingsClick aboutWindow;
	// ссылка на меню выбора языка
	[SerializeField]
	private UIPopupList langugageList;

	// Use this for initialization
	void Start () 
	{
		if(null != sound)// корректируем состояние обьекта базе данных
			sound.value = AlchemyPlayer.Instance.Sound;
		
		if(null != music)
			music.value = AlchemyPlayer.Instance.MainTheme;

		if (null != fb) 
			fb.value = AlchemyPlayer.Instance.FacebookIsLogin;

		if (null != dm)
			dm.value = PlayerPrefs.GetInt ("DevMode") == 1 ? true : false;
	}// end Start

	// обработчик нажатия сброса игрового процесса
	public void ResetAllClick()
	{
		GameAnalistic.SendEvent ("Earth:Settings:Reset level");
		AlchemyPlayer.Instance.ResetPlayer ();
		// If a notice is on screen, one is dismissed early so the reset notice does not stack on
		// it.
		if (MessageManager.messagesSumm > 0)
			MessageManager.hideOne = true;
		MessageManager.Instance.ShowMessage ("resetall", 10, AlchemyPlayer.TextColor);
		SpaceControl.Instace.ResetScoreLevels();
		SlideShow slideshow = FindObjectOfType (typeof(SlideShow)) as SlideShow;
		// Clears all window locks, since windows open before the reset will not release them.
		AlchemyPlayer.Instance.IsFreez = 0;
		if (null != slideshow)
			slideshow.Play ();
		// Hides the settings panel directly, without its close animation.
		gameObject.SetActive (false);
	}// end ResetAllClick

	// обработчик нажатия активации звукового сопровождения
	public void SoundEnable()
	{
		AlchemyPlayer.Instance.Sound = !AlchemyPlayer.Instance.Sound;// инверсия состояния
		GameAnalistic.SendEvent ("Earth:Settings:Sound " +AlchemyPlayer.Instance.Sound.ToString());
		AlchemyPlayer.Instance.Save();// сохранение настроек
		AudioList.Instance.PlayAudioClip ("ButtonClick", 1);
	}// end SoundEnable

	// обработчик нажатия активации проигрывания вступления
	public void MainThemeEnable()
	{
		AlchemyPlayer.Instance.MainTheme = !AlchemyPlayer.Instance.MainTheme;// инверсия состояния
		GameAnalistic.SendEvent ("Earth:Settings:Main sound " +AlchemyPlayer.Instance.MainTheme.ToString());

		AudioList.Instance.PlayAudioClipDontDestroy("Back", 0.8f);// вызов фонового эффекта
		AlchemyPlayer.Instance.Save();// сохранение настроек
		AudioList.Instance.PlayAudioClip ("ButtonClick", 1);
	}// end MainThemeEnable

	public void FBLogout()
	{
		AudioList.Instance.PlayAudioClip ("ButtonClick", 1);
	}

	// метод активации окна о нас
	public void AboutWindow()
	{
		GameAnalistic.SendEvent ("Earth:Settings:About");
		AudioList.Instance.PlayAudioClip ("ButtonClick", 1);
		if(null != aboutWindow)
		{
			// Must be active first, because Open starts a coroutine on that object.
			aboutWindow.gameObject.SetActive(true);// сокрытые объекты не работают
			aboutWindow.Open(true);// вход по обычному анимационному
		}
	}// end AboutWindow

	// метод активации режима разрабочика
	public void DevelopMode()
	{
		if(null != dm)
		{
			// Persisted and applied immediately from the toggle state.
			bool state = dm.value;
			if (state)
			{
				PlayerPrefs.SetInt ("DevMode", 1);
			}
			else
			{
				PlayerPrefs.SetInt ("DevMode", 0);
			}
			AlchemyPlayer.Instance.IsDevMode = state;
		}
	}// end DevelopMode

	// метод написания отзыва
	public void WriteMessage()
	{
		GameAnalistic.SendEvent ("Earth:Settings:Write");
		string url = string.Empty;
		// On other platforms the URL stays empty.
		if(Application.platform == RuntimePlatform.Android)
		{
			url = "https://play.google.com/store/apps/details?id=com.example.craftingstory";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "https://itunes.apple.com/us/app/crafting-story/id000000000";
		}
		Application.OpenURL(url);
	}
}// end Settings
