/*
 * Handles a back click by logging an analytics event, playing a click sound, then loading the
 * stored previous level if one is set.
 */
using UnityEngine;

public class BackClick : MonoBehaviour {

    void OnClick()
    {
        GameAnalistic.SendEvent("Earth:Back click");
        AudioList.Instance.PlayAudioClip("ButtonClick", 1);

        // With a null or empty back level name, nothing loads; the event and the sound still
        // happen.
        if (!string.IsNullOrEmpty(AlchemyPlayer.Instance.BackLevelName))
        {
            MainGame.Instance.LoadGame(AlchemyPlayer.Instance.BackLevelName);
        }

        
    }
}
