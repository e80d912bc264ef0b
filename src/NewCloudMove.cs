using UnityEngine;

// скриптовое сопровождение закрытия и открытия облаков
public class NewCloudMove : MonoBehaviour {

	// обьект с верхним и правым облаком(он функционает как самостоятельный объект для привязки)
	[SerializeField]
	private Transform UpRightCloud;
	// обьект с нижним и левым облаком(он функционает как самостоятельный объект для привязки)
	[SerializeField]
	private Transform DownLeftCloud;
	// текст загружается ...
	[SerializeField]
	private TextMesh TextLoad;

	// продолжительность открытия и закрытия облаков
	[SerializeField]
	private float timePlay = 1;

	// внутреняя переменная перемещение верхнего и правого облака
	private Vector3 UpRight = Vector3.zero;
	// внутреняя переменная перемещение нижнего и леовго облака
	private Vector3 DownLeft = Vector3.zero;
	
	// таймер текущей анимации облаков
	private float timer;

	// состояния, приостановки и воспроизведения облаков
	private bool play = false;
	private bool back = false;

	// Use this for initialization
	void Start () 
	{
		// Shifts the text along x in proportion to screen aspect. For 16:9 and y = -0.4, pos ≈
		// 0.711, then 0.005 is taken off.
		float pos = - (float)Screen.width / Screen.height * TextLoad.transform.localPosition.y;
		TextLoad.transform.localPosition = new Vector3(pos - 0.005f, TextLoad.transform.localPosition.y, TextLoad.transform.localPosition.z);

		TextLoad.text = string.Empty;// лейбл проинициализирован как пустая строка

		// The closed-off offset is about 3.1 times the cloud scale. Z is zeroed so the clouds stay
		// on the z = 0 plane.
		UpRight = 3.1f*UpRightCloud.localScale;// определяем не точное метроположение закрытых плоскостей
		UpRight = new Vector3(UpRight.x, UpRight.y, 0.0f);
		DownLeft = -3.1f*DownLeftCloud.localScale;// определяем не точное метроположение закрытых плоскостей 
		DownLeft = new Vector3(DownLeft.x, DownLeft.y, 0.0f);
		
		UpRightCloud.position = UpRight;// устанавливаем в  начальное положение 
		DownLeftCloud.position = DownLeft;// устанаваливаем в начальное положение
	}// end Start
	
	// Update is called once per frame
	void Update () 
	{
		// Play and Resume each reset timer, so both phases run from 0 to timePlay.
		if(play)// запускаем покаытие облаков
		{
			// The !back guard stops closing once opening has been requested.
			if(timer < timePlay && !back)
			{
				timer += Time.deltaTime;
				float t = timer / timePlay;

				UpRightCloud.position = Vector3.Lerp(UpRight, Vector3.zero, t);// линейная лернинг анимация
				DownLeftCloud.position = Vector3.Lerp(DownLeft, Vector3.zero, t);// линейная лернинг анимация

				ShowText(t);// разрешить вывести лейбл
			}
			else
			{
				play = false;
				timer = 0;

				// Runs once, because play is cleared just before it; the clouds now cover the
				// screen.
				MainGame.Instance.Load();// активировать главную сцену(сцену активных кнопок)
			}
		}// закрытие облаков

		if(back)// открываем покаытие облаков
		{
			if(timer < timePlay)
			{
				timer += Time.deltaTime;
				float t = timer / timePlay;

				UpRightCloud.position = Vector3.Lerp(Vector3.zero, UpRight, t);// линейная лернинг анимация
				DownLeftCloud.position = Vector3.Lerp(Vector3.zero, DownLeft, t);// линейная лернинг анимация

				HideText(t);// закрыть лейбл
			}
			else
			{
				TextLoad.text = string.Empty;// очищаем лейбл

				play = false;
				back = false;
				timer = 0;

				// Completion and new-location notices wait until the clouds are fully open.
				if (AlchemyPlayer.Instance.isLevelComplete)
					LevelComplete.Instance.Show ();
				if (AlchemyPlayer.Instance.isNewLockation) {
					MessageManager.Instance.ShowMessage ("newLocation", 60, AlchemyPlayer.TextColor);
					AlchemyPlayer.Instance.isNewLockation = false;
				}

				// Unloading and collecting after the transition keeps the pause hidden behind the
				// finished animation.
				Resources.UnloadUnusedAssets ();
				System.GC.Collect ();
			}
		}
	}// end Update

	// метод настраивает показ лейбла в сцене загрузки
	void ShowText(float dp)
	{
		// The label appears only after 80% of the closing, once the clouds hide the text's font
		// swap.
		if(string.IsNullOrEmpty(TextLoad.text) && dp > 0.8f)
		{
			TextLoad.font = FontManager.instance.GetActualFont();// после закрытия устанавливаем верный шрифт
			TextLoad.text = Localization.Get("loading");// переводим
		}
	}// end ShowText

	// метод настраивает закрытие лейбла в сцене старта
	void HideText(float db)
	{
		// The label is cleared early, at 20% of the opening.
		if(!string.IsNullOrEmpty(TextLoad.text) && db > 0.2f) 
			TextLoad.text = string.Empty;// очищаем лейбл
	}// end HideText

	// метод простая активация покрывания облаков
	public void Play()
	{
		timer = 0;
		play = true;
		back = false;
	}// end Play

	// метод простая активация открытия облаков
	public void Resume()
	{
		timer = 0;
		play = false;
		back = true;
	}// end Resume
}// end NewCloudMove
