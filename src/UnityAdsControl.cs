/*
 * Drives a rewarded video ad. A polling coroutine enables or disables the serialized buttons
 * whenever ad availability changes. ShowVideo registers the show, hide and fetch-failed callbacks,
 * shows the default zone and increments IsFreez. UnityAdsHide decrements IsFreez and grants 50
 * money with a message when a show callback came after the last hide or failure. Each message
 * slides up from the MessageWindow template, stays three seconds, slides down and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class UnityAdsControl : MonoBehaviour
{
    [SerializeField]
    private UIButton[] button = new UIButton[0];
    [SerializeField]
    private GameObject MessageWindow;
    
    /// <summary>
    /// Counts show callbacks since the last hide or fetch failure, and a reward needs it above 0.
    /// </summary>
    private int     countShow = 0;
    private readonly string  defaultZone = "defaultVideoAndPictureZone";

    // Use this for initialization
    void Start () {
        StartCoroutine_Auto(ButtonEnable());
    }

    private IEnumerator ButtonEnable() {
        // Starting at false leaves the buttons as they were set up until ads first become
        // available. After that they are set on each change.
        bool isAvilable = false;
        while(true) {
            if((UnityAds.canShow() && UnityAds.canShowAds()) != isAvilable) {
                isAvilable = UnityAds.canShow() && UnityAds.canShowAds();
                ButtonSetEnabled(isAvilable);
            }
            yield return null;
        }
    }

    public void UnityAdsCampaignsFetchFailed()
    {
        // Clears the count from UnityAdsShow so a failed fetch earns no reward.
        countShow = 0;
        
        StartCoroutine_Auto(ShowMessages(Localization.Get("errorFreeMoney")));
        
        Debug.Log("ADS: CAMPAIGNS FETCH FAILED!");
    }

    public void UnityAdsShow()
    {
        countShow++;
        
        Debug.Log("ADS: SHOW");
    }

    public void UnityAdsHide()
    {
        AlchemyPlayer.Instance.IsFreez--;

        if(countShow > 0)
        {
            // The grant is 50 however many shows came before this hide, and the message says so.
            AlchemyPlayer.Instance.IncMoney(50);
        
            StartCoroutine_Auto(ShowMessages(string.Format(Localization.Get("incFreeMoney"), 50)));
        }
        
        countShow = 0;
        
        Debug.Log("ADS: HIDE");
    }

    private void ButtonSetEnabled(bool isEnabled) {
        foreach(UIButton b in button) {
            b.isEnabled = isEnabled;
        }
    }

    public void ShowVideo()
    {
        if(UnityAds.canShow() && UnityAds.canShowAds())
        {
            UnityAds.setHideDelegate(new UnityAds.UnityAdsHide(UnityAdsHide));
            UnityAds.setShowDelegate(new UnityAds.UnityAdsShow(UnityAdsShow));
            UnityAds.setCampaignsFetchFailedDelegate(new UnityAds.UnityAdsCampaignsFetchFailed(UnityAdsCampaignsFetchFailed));
            UnityAds.show(defaultZone);
            // Incremented only when a show was actually requested, and the hide callback
            // decrements it.
            AlchemyPlayer.Instance.IsFreez++;
        }
    }

    private IEnumerator ShowMessages(string messages)
    {
        GameObject step = Instantiate ( MessageWindow, MessageWindow.transform.position, Quaternion.identity ) as GameObject;
        // The window is parented under the nearest UIPanel above this object.
        step.transform.parent = gameObject.GetComponentInParent<UIPanel>().transform;
        step.transform.localScale = Vector3.one;
        step.transform.localPosition = MessageWindow.transform.localPosition;

        UISprite sprite = step.GetComponentInChildren<UISprite>();
        if( null != sprite ){
            sprite.atlas = LoadAtlasFromResources.Instance.Atlas;
            sprite.gameObject.layer = gameObject.layer;
        }

        UILabel label = step.GetComponentInChildren<UILabel> ();
        if(null != label){
            label.bitmapFont = FontManager.instance.GetActualFontAtlases();
            label.text = messages;
            label.gameObject.layer = gameObject.layer;
        }

        float t = 0;
        Vector3 ep = step.transform.localPosition;
        // Starts one sprite height below the template position and eases up over 1.2 s. Lerping
        // from the current position moves it fastest at the start.
        step.transform.localPosition = step.transform.localPosition - Vector3.up * step.GetComponent<UISprite> ().height;
        float time = 1.2f;
        while (t < time) {
            t += Time.deltaTime;
            step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
            yield return null;
        }

        yield return new WaitForSeconds (3);

        t = 0;
        ep = step.transform.localPosition - 2 * Vector3.up * step.GetComponent<UISprite> ().height;
        while (t < time) {
            t += Time.deltaTime;
            step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
            yield return null;
        }

        // The clone is destroyed once it has slid two heights down.
        Destroy(step);
    }
}
