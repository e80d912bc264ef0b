/*
 * Back button: OnEnable clears StopAction. Each click logs and plays a sound, but only the first
 * while StopAction is false saves, sets StopAction and loads earth.
 */
using UnityEngine;

public class clickBack : MonoBehaviour {

    void OnEnable(){
        AlchemyPlayer.Instance.StopAction = false;
    }

    void OnClick(){
		GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Back to earth");
        AudioList.Instance.PlayAudioClip("Space", 1.0f);

        if (AlchemyPlayer.Instance.StopAction)
            return;

        AlchemyPlayer.Instance.Save();
        AlchemyPlayer.Instance.StopAction = true;
        MainGame.Instance.LoadEarth();
    }
}
