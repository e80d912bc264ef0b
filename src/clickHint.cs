/*
 * Element-hint button. Each LateUpdate copies elementHintProgress into the fill. The label shows
 * the remaining-time text below 1, and otherwise the localized "x" followed by the progress value.
 * A click, unless StopAction is set, needs full progress or dev mode. It then asks for a hint
 * element name, logs it, and shows that element's hint, or logs "n/a" when no name comes back.
 */
using UnityEngine;

public class clickHint : MonoBehaviour {
    [SerializeField]
    private UISprite ProgressSprite;
    private UILabel label;

	// Use this for initialization
	void Start () {
        if(null != ProgressSprite)
            ProgressSprite.fillAmount = AlchemyPlayer.Instance.elementHintProgress;

        label = GetComponentInChildren<UILabel>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if(null != ProgressSprite)
            ProgressSprite.fillAmount = AlchemyPlayer.Instance.elementHintProgress;

        if(null != label && label.enabled)
            label.text = (AlchemyPlayer.Instance.elementHintProgress < 1.0f)?
                AlchemyPlayer.Instance.elementHintTime:
                Localization.Get("x") + " " + AlchemyPlayer.Instance.elementHintProgress.ToString();
	}

    void OnClick(){
        if(AlchemyPlayer.Instance.StopAction){
            return;
        }

        if(AlchemyPlayer.Instance.elementHintProgress >= 1.0f || AlchemyPlayer.Instance.IsDevMode)
        {
            string pictogram = AlchemyPlayer.Instance.GetElementHint();

            if(null != pictogram)
            {
                GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Hint element", pictogram);
                // Needs a scene object with exactly this name that has an Element in its children.
                GameObject.Find (pictogram).GetComponentInChildren<Element> ().ShowHintElement();
            }
            else
            {
                GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Hint element", "n/a");
            }
        }
    }
}
