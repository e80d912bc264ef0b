/*
 * On click, gets the player's first element name and, if it is neither null nor empty, logs an
 * analytics event and asks the main camera's game controller to show that element.
 */
using UnityEngine;

public class ShowBookFirstElemnt : MonoBehaviour {

    void OnClick()
    {
        string nameElement = AlchemyPlayer.Instance.GetFirstElement();
        Show(nameElement);
    }

    void Show(string ElementNext)
    {
        if (!string.IsNullOrEmpty(ElementNext))
        {
            GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Show book");
            Camera.main.GetComponentInChildren<ControllerGame_v2>().SendShowElement(ElementNext);
        }
    }
}
