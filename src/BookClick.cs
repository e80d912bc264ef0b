/*
 * Handles a click on the book button. It logs an analytics event, resets the game controller's
 * element and hides the book side bar. If an element name is pending, it also asks the controller
 * to show that element, once.
 */
using UnityEngine;

public class BookClick : MonoBehaviour
{
    private string ElementName;
    private bool isSetElement;
    /// <summary>
    /// Write-only. A null or empty value clears the pending flag but leaves the last stored name in
    /// place.
    /// </summary>
    public string elementName
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.isSetElement = true;
                this.ElementName = value;
            }
            else
            {
                this.isSetElement = false;
            }
        }
    }
    private AdditionalButtonPanel panel;

    private void Start()
    {
        panel = FindObjectOfType(typeof(AdditionalButtonPanel)) as AdditionalButtonPanel;
    }

    private void OnClick()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Show book right button");
        ControllerGame_v2 ElementController = Camera.main.GetComponentInChildren<ControllerGame_v2>();
        if(null != ElementController)
        {
            ElementController.ResetElement();
        }

        AudioList.Instance.PlayAudioClip("ButtonClick", 1);
        panel.AdditionalButtonControl("Book", false);
        if (this.isSetElement)
        {
            // The flag is cleared after use, so a later click shows an element only if elementName
            // is set again.
            Camera.main.GetComponentInChildren<ControllerGame_v2>().SendShowElement(this.ElementName);
            this.isSetElement = false;
        }
    }
}
