/*
 * Reaction-hint button. Its progress display matches the element hint but reads
 * reactionHintProgress. A click with full progress or in dev mode gets a pair of element names and
 * logs them. It then clears the controller's selection, marks the matching scene elements with
 * pictograms and makes a virtual click on the pair to combine them.
 */
using UnityEngine;
using System.Collections.Generic;

public class clickHintElement : MonoBehaviour {
    [SerializeField]
    private UISprite ProgressSprite;
    private UILabel label;
    /// <summary>
    /// Filled by ShowPictogram in scene search order, not in element1/element2 order, and cleared
    /// before each hint.
    /// </summary>
    List<GameObject> elements = new List<GameObject>();

	// Use this for initialization
	void Start () {
        if(null != ProgressSprite)
            ProgressSprite.fillAmount = AlchemyPlayer.Instance.reactionHintProgress;

        label = GetComponentInChildren<UILabel>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if(null != ProgressSprite)
            ProgressSprite.fillAmount = AlchemyPlayer.Instance.reactionHintProgress;

        if(null != label && label.enabled)
            label.text = (AlchemyPlayer.Instance.reactionHintProgress < 1.0f)?
                AlchemyPlayer.Instance.reactionHintTime:
                Localization.Get("x") + " " + AlchemyPlayer.Instance.reactionHintProgress.ToString();
	}

    void OnClick(){
        if(AlchemyPlayer.Instance.StopAction){
            return;
        }

        if(AlchemyPlayer.Instance.reactionHintProgress >= 1.0f || AlchemyPlayer.Instance.IsDevMode)
        {
            string element1 = null, element2 = null;
            AlchemyPlayer.Instance.GetReactionHint(out element1, out element2);

            if(null != element1 && null != element2)
            {
                GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Hint reaction", element1 + " | " + element2);

                Camera.main.GetComponentInChildren<ControllerGame_v2>().ResetElement();

                elements.Clear();
                ShowPictogram (element1, element2);

                // The pair is combined only when ShowPictogram found two elements: a pair of the
                // same element, or one missing from the scene, leaves the pictogram shown.
                if (elements.Count > 1)
                    Camera.main.GetComponentInChildren<ControllerGame_v2>().VirtualClickElement(elements[0],  elements[1]);
            }
            else
            {
                GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Hint reaction", "n/a");
            }
        }
    }

    /// <summary>
    /// Scans every Element in the scene and nulls a name once it matches, so that name is not
    /// matched again. The scan ends at the first non-matching element after both names have
    /// matched. For example, with "water" and "fire" over [fire, stone, water, x]: fire matches
    /// element2, water matches element1, and x returns. The list is then [fire, water].
    /// </summary>
    private void ShowPictogram(string element1, string element2){
        Element[] array = FindObjectsOfType(typeof(Element)) as Element[];
        foreach(Element element in array){

            if (element.name == element1) {
                element.SetActivePictogram(element.gameObject.transform.position);
                elements.Add(element.gameObject);
                element1 = null;
            }
            else if (element.name == element2) {
                element.SetActivePictogram(element.gameObject.transform.position);
                elements.Add(element.gameObject);
                element2 = null;
            }
            else if (null == element1 && null == element2) {
                return;
            }
        }
    }
}
