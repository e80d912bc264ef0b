/*
 * Shows a level's start message for a limited time and then closes it. ShowStartMessage sets
 * isOpen and starts a coroutine. When the current level's score is 0, the coroutine activates the
 * given object and fills its sprite and label from this component's fields. It then opens the
 * panel and waits until TimeShow seconds pass or a full mouse click ends, and closes it. isOpen
 * stays true until the coroutine ends, so other code can poll it to wait for the message.
 */
using UnityEngine;
using System.Collections;

public class StartMessageSettings : MonoBehaviour {

    [SerializeField]
    private string text = "Start level";
    [SerializeField]
    private string spriteName = "Nature";

    [HideInInspector]
    public bool isOpen = false;
    [SerializeField]
    private float TimeShow = 6.1f;

    /// <summary>
    /// StartCoroutine runs the coroutine up to its first yield inside this call, so with a nonzero
    /// score isOpen is already false again when this returns.
    /// </summary>
    public void ShowStartMessage(GameObject StartMessageObject){
        isOpen = true;
        StartCoroutine( ShowStartMesage(StartMessageObject) );
    }

    private IEnumerator ShowStartMesage( GameObject StartMessageObject ){
        // Only shows on a level with a score of 0; isOpen is cleared on both paths.
        if(AlchemyPlayer.Instance.GetScoreLevel(Application.loadedLevelName) == 0){
            StartMessageObject.SetActive(true);
            StartMessage message = StartMessageObject.GetComponentInChildren<StartMessage>();
            SettingsClick settingsClick = message.GetComponentInChildren<SettingsClick>();
            UISprite sprite = message.sprite;
            UILabel label = message.label;
            sprite.atlas = GetAtlasActiv.Instance.Visual;
            sprite.spriteName = spriteName;
			label.bitmapFont = FontManager.instance.GetActualFontAtlases();
		    label.text = text;
            float timer = 0f;
            settingsClick.Open(false);
            // This one-second wait is not added to timer, so the message can stay up for about
            // TimeShow + 1 seconds (7.1 with the default 6.1).
            yield return new WaitForSeconds(1f);
            sprite.atlas = GetAtlasActiv.Instance.Visual;
            // Both loops share timer, so a click closes the panel only on button release. For
            // example, a press at 2.0 s and a release at 2.3 s close it at 2.3 s, and the two
            // loops together never run past TimeShow.
            while( timer < TimeShow && !Input.GetMouseButtonDown(0) ){
                timer += Time.deltaTime;
                yield return null;
            }
            while( timer < TimeShow && !Input.GetMouseButtonUp(0) ){
                timer += Time.deltaTime;
                yield return null;
            }
            settingsClick.Close();
        }
        isOpen = false;
    }
}
