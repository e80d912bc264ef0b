/*
 * Shows a localized popup by cloning MessageObject under this object, reskinning its sprites and
 * label, then running ShowWindow to slide it up, hold it and slide it back down before destroying
 * it. messagesSumm counts the messages currently on screen and sets each new message's stacking
 * height. Setting hideOne ends the hold of one waiting message early. Instance looks the component
 * up in the scene on first use and throws if none exists.
 */
using UnityEngine;
using System.Collections;

// Скрипт описывает общий вывод сообщений
public class MessageManager : MonoBehaviour 
{
	public GameObject MessageObject;// ссылка на объект оболочку окна

	[SerializeField]
	public float TimeOpened = 2.0f;// время анимации всплывания сообщений
	[SerializeField]
	public float HeightWindow = 288.0f;// высота сообщения

	public static bool hideOne = false;
	public static int messagesSumm = 0;

	// ссылка на текущий экземпляр класса
	private static MessageManager instance = null;
	public static MessageManager Instance
	{
		get
		{
			if(null == instance)
			{
				instance = FindObjectOfType(typeof(MessageManager)) as MessageManager;
				if(null == instance)
					throw new UnityException ("Message manager not found");
			}
			return instance;
		}
	}// end Instacne

	public void ShowMessage(string MessageText, float TimeLife, Color TextColor)
	{
		if(null != MessageObject)
		{
			GameObject newMessage = Instantiate(MessageObject, Vector3.zero, Quaternion.identity) as GameObject;
			newMessage.transform.parent = transform;
			newMessage.transform.localScale = Vector3.one;
			newMessage.transform.localPosition = Vector3.down * HeightWindow;

			UISprite[] sprites = newMessage.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sprite in sprites)
			{
				sprite.atlas = LoadAtlasFromResources.Instance.Atlas;
			}

			UILabel label = newMessage.GetComponentInChildren<UILabel>();
			if(null != label)
			{
				label.color = TextColor;
				label.bitmapFont = FontManager.instance.GetActualFontAtlases(); 
				label.text = Localization.Get(MessageText);
			}
			else
				Debug.LogWarning("Window message label not found");

			messagesSumm++;
			// messageNum is the count after increment, so with one message already showing the new
			// one gets 2 and slides to local height 2.
			StartCoroutine(ShowWindow(newMessage, TimeLife, messagesSumm));
		}
		else
			Debug.LogWarning("Message object not found");
	}

	IEnumerator ShowWindow(GameObject wnd, float TimeLife, int messageNum)
	{
		float timer = 0;
		Vector3 upPos = Vector3.up * messageNum;
		while(timer <= TimeOpened)
		{
			timer += Time.deltaTime;
			// Lerping from the current position eases the window in, and the final pass with timer
			// past TimeOpened puts it exactly on upPos.
			wnd.transform.localPosition = Vector3.Lerp(wnd.transform.localPosition, upPos, timer / TimeOpened);
			yield return null;
		}

		timer = 0;
		while(timer <= TimeLife && !hideOne)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		// Resetting here means only the first waiting message to see hideOne closes early.
		hideOne = false;
		messagesSumm--;

		timer = 0;
		Vector3 downPos = Vector3.down * HeightWindow;

		while(timer <= TimeOpened)
		{
			timer += Time.deltaTime;
			wnd.transform.localPosition = Vector3.Lerp(wnd.transform.localPosition, downPos, timer / TimeOpened);
			yield return null;
		}
		Destroy(wnd);
	}// end ShowWindow
}
