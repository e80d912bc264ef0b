using UnityEngine;
using System.Collections;

// класс является универсальным для работы с окнами настроек
// передает запросы на воспроизведение анимации окна
public class SettingsClick : MonoBehaviour 
{
	// окно которое следует открыть
	[SerializeField]
	private GameObject SettingsWindow = null;
	// ссылка на компонет анимации для текущего нажатия
	private Animation effect;
	
	// имя анимационного клипа для открытия
	[SerializeField]
	private string ClipOpenName = "OpenWindow";
	// имя анимационного клипа для закрытия
	[SerializeField]
	private string ClipCloseName = "CloseWindow";

	// флаг запрета игровых действий во время открытого окна
	[SerializeField]
	private bool isFreez = true;
	// флаг вычисления глубины
	[SerializeField]
	private bool isForwardFreez = true;

	// Use this for initialization
	void Awake () 
	{
		// Windows start hidden; effect stays null if the window has no Animation.
		if(null != SettingsWindow)
		{
			effect = SettingsWindow.GetComponent<Animation>();// поиск компонента анимации в окне настроек
			SettingsWindow.SetActive(false);// сокрытие окна
		}
	}// end Awake
	
	// обработчик нажатия мышкой на данный обьект
	void OnClick()
	{
		AudioList.Instance.PlayAudioClip("ButtonClick", 1);

		Open ();
	}// end OnClick

	// вход в окно
	public void Open(bool isWaitTap = false)
	{
		// SettingsWindow must be assigned, or building the event name fails.
		GameAnalistic.SendEvent ("Open window " + SettingsWindow.name);
		StartCoroutine (DelayedStart(isWaitTap));
	}// end Open

	// выход в окно
	public void Close()
	{
		AudioList.Instance.PlayAudioClip("ButtonClick", 1);

		if(null != effect)
		{
			effect.Play (ClipCloseName);// запуск анимации закрытия
		}
		StartCoroutine(WhileClose(effect));// выполнение отложения сокрытия окна в связи с продолжительностью анимации закрытия окна настроек
	}// end Close

	// завержка перед входом в окно в связи с тем что может быть активным другое окно
	IEnumerator DelayedStart(bool isWaitTap)
	{
        Debug.Log("Delayed start");

		// Waits until no other locking window is open, so lock counts and depths do not clash.
		while(AlchemyPlayer.Instance.IsFreez > 0 && isFreez)
		{
			yield return null;
		}

		SettingsWindow.SetActive(true);// активация окна настроек

		if(isForwardFreez)
			AlchemyPlayer.Instance.FreezDepth = GetMaxDepth(SettingsWindow);
		if(isFreez)
			AlchemyPlayer.Instance.IsFreez++;// блокировка действий игровочного меню
		
		if(null != effect)
		{
			effect.Play(ClipOpenName);// запуск анимации открытия
		}

		// With isWaitTap, any tap after the open animation closes the window.
		if(isWaitTap)
			StartCoroutine(WaitTapWindow(effect));
		yield break;
	}// end DelayedStart

	// получить информацию о том, выполняется ли анимация в данный момент
	public bool isPlayingAnimation
	{
		get
		{
			if(null != effect)
			{
				return effect.isPlaying;
			}
			
			return false;
		}
	}// end isPlayingAnimation

	/// <summary>
	/// Максимальная глубину между виджетами подменю настроек
	/// </summary>
	/// <returns>The max depth.</returns>
	/// <param name="settingsWindow">Settings window.</param>
	int GetMaxDepth(GameObject settingsWindow)
	{
		UIWidget[] gui = settingsWindow.GetComponentsInChildren<UIWidget> (true);
		// Returns the lowest depth minus one, or 0 with no widgets. Depths 5 and 7 give 4.
		int min = int.MaxValue;
		foreach(UIWidget wg in gui)
		{
			if(min > wg.depth)
				min = wg.depth;
		}
		return min == int.MaxValue ? 0 : min - 1;
	}// end GetMaxDepth

	// циклическое проверка на работны ли компонента анимации в данный момент
	// когда анимация закроется вступят в работу все вышеперечисленные функции закрывания
	// и в конце метод сокроет окно - список действий
	IEnumerator WhileClose(Animation a)
	{
		// The lock is released and the window hidden only after the close animation, if any, finishes.
		while(null != a && a.isPlaying)
			yield return null;

		if(isForwardFreez)
			AlchemyPlayer.Instance.FreezDepth = 0;
		if(isFreez)
			AlchemyPlayer.Instance.IsFreez--;

		SettingsWindow.SetActive(false);
		yield break;
    }// end WhileClose

	/// <summary>
	/// Waits the tap window.
	/// </summary>
	/// <returns>The tap window.</returns>
	IEnumerator WaitTapWindow(Animation a)
	{
		if(null != a)
		{
			while(a.isPlaying)
				yield return null;
		}
		// Needs a full press then release, so the tap that opened the window cannot close it.
		while(!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		while(!Input.GetMouseButtonUp(0))
		{
			yield return null;
		}

		AudioList.Instance.PlayAudioClip("ButtonClick", 1);
		if(null != a)
		{
			while(a.isPlaying)
				yield return null;
		}
		Close();

		yield break;
	}// end WaitTapWindow
}// end SettingsClick
