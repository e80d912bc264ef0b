/*
 * Shows a button on iPhone only: it slides in from 400 units left of its layout position, stays
 * for up to timeShow seconds or until clicked, then slides back out. Click marks the press and
 * opens an external link. The symbol defined here applies to this file only.
 */
#define StreetHooligans

using UnityEngine;
using System.Collections;

public class StreetHooligans : MonoBehaviour
{
    #region assets
    [SerializeField]
    private UIButton button;

    private bool isPress;

    [SerializeField]
    private float timeOpen = 0.61f;
    [SerializeField]
    private float timeShow = 6.1f;

    private Vector3 startPosition = Vector3.zero;
    #endregion;

    #region unity_cycle

    void Start()
    {
        if (button != null)
        {
            startPosition = button.transform.localPosition;
            // The button is moved off its layout position on every platform, but only iPhone runs
            // the coroutine that brings it in.
            button.transform.localPosition = startPosition + Vector3.left * 400;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                StartCoroutine(ShowButton());
            }
        }
    }
    #endregion

    #region coroutines
    IEnumerator ShowButton()
    {
        float t = 0;
        Vector3 endPosition = startPosition + Vector3.left * 400;
        while (t <= timeOpen)
        {
            t += Time.deltaTime;
            button.transform.localPosition = Vector3.Lerp(endPosition, startPosition, t / timeOpen);
            yield return null;
        }
        t = 0;

        // A click ends the wait early, so the button starts sliding out on the next frame.
        while (t <= timeShow && !isPress)
        {
            t += Time.deltaTime;
            yield return null;
        }
        t = 0;

        while (t <= timeOpen)
        {
            t += Time.deltaTime;
            button.transform.localPosition = Vector3.Lerp(startPosition, endPosition, t / timeOpen);
            yield return null;
        }
    }
    #endregion
    #region UIMessages

    public void Click()
    {
        isPress = true;
        Application.OpenURL("https://itunes.apple.com/us/app/street-hooligans/id829787464");
    }
    #endregion
}
