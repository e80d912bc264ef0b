/*
 * Menu button. Start gives each showButton this object's position and the RotateButton this
 * object's rotation. A click resets the controller's selection and plays a sound. Unless the
 * tutorial is running on "Nature", it clears MenuIsHide and forwards Click to every button.
 */
using UnityEngine;

public class clickOther : MonoBehaviour {

    public showButton[] buttonArray;
    public RotateButton Other;

	// Use this for initialization
	void Start () {

		if (null != this.buttonArray) {

						foreach (showButton sb in this.buttonArray) {
					
								if (null != sb) {
										sb.SetNullPos (this.gameObject.transform.position);
								}
						}
				}

        if(null != Other){
            Other.SetNullPos(this.gameObject.transform.rotation);
        }
	}

    void OnClick(){
        ControllerGame_v2 controll = Camera.main.GetComponentInChildren<ControllerGame_v2>();
        if(null != controll)
        {
            controll.ResetElement();
        }

        AudioList.Instance.PlayAudioClip("ButtonClick");

        // This check reads AlchemyPlayer's levelName, not the loaded scene name.
        if (AlchemyPlayer.Instance.IsTutorial && AlchemyPlayer.Instance.levelName == "Nature") {
			return;
		}

        AlchemyPlayer.Instance.MenuIsHide = false;
        
		if(null != this.buttonArray){
				
			foreach( showButton sb in this.buttonArray ){

				if( null != sb ){
					sb.Click();
				}
			}
		}

        if(null != Other){
            Other.Click();
        }
	}
}
