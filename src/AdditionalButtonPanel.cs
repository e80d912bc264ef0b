/*
 * Shows or hides the Facebook and Book side bars by button name. Callers such as the book click
 * handler pass a name and a visibility flag.
 */
using UnityEngine;

public class AdditionalButtonPanel : MonoBehaviour
{
    [SerializeField]
    private ShowSideBar Facebook;

    [SerializeField]
    private ShowSideBar Book;
    
    public void AdditionalButtonControl(string NameButton, bool isShow)
    {
        // Any name other than "Facebook" or "Book", including null, applies the flag to both side
        // bars.
        switch (NameButton)
        {
            case "Facebook":
                this.Facebook.SetShow(isShow);
                break;
            case "Book":
                this.Book.SetShow(isShow);
                break;
            default:
                this.Facebook.SetShow(isShow);
                this.Book.SetShow(isShow);
                break;
        }
    }
}
