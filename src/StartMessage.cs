/*
 * Shows a localized message on a sprite that slides from -1024 up to -512 local y over TimeMove,
 * waits up to TimeDisplay seconds or until a mouse press, and then slides back down. Show sets the
 * atlas, sprite name, font and text before starting the coroutine.
 */
using UnityEngine;
using System.Collections;

public class StartMessage : MonoBehaviour {

	[SerializeField]
	private float TimeMove = 0.61f;
	[SerializeField]
	private float TimeDisplay = 3f;
	[SerializeField]
	public UISprite sprite;
	[SerializeField]
	public UILabel label;
	
	public void Show(UIAtlas atlas, string spriteName, string text)
	{
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		label.bitmapFont = FontManager.instance.GetActualFontAtlases();
		label.text = Localization.Get(text);
		// The coroutine runs up to its first yield inside this call, so it replaces this position
		// with its start point right away.
		sprite.transform.localPosition = Vector3.down * 2048f;
		StartCoroutine_Auto(ShowMessage());
	}
	
	IEnumerator ShowMessage()
	{
		float t = 0f;
		float timer = TimeMove;
		Vector3 start = Vector3.down * 1024f;
		Vector3 end = Vector3.down * 512f;
		sprite.transform.localPosition = start;
		while(t < timer)
        {
            t += Time.deltaTime;
            sprite.transform.localPosition = Vector3.Lerp(start,end, t / timer);
			yield return null;
        }
		t = 0f;
		timer = TimeDisplay;
		// GetMouseButtonDown is true only in the frame of the press, and it is checked once per
		// frame, so a press ends the wait early.
		while(t < timer && !Input.GetMouseButtonDown(0))
		{
            t += Time.deltaTime;
			yield return null;
		}
		t = 0f;
		timer = TimeMove;
		while(t < timer)
        {
            t += Time.deltaTime;
            sprite.transform.localPosition = Vector3.Lerp(end, start, t / timer);
            yield return null;
        }
	}
	
}
