/*
 * Fills and drives the knowledge-book page for one element. ShowBook activates the book, sets the
 * three sprites scaled into a 256x196 box, sets the localized name and description, and starts a
 * swipe-watching coroutine. Paging through NextElemnt, PrevElement, First or a swipe does not
 * change the page itself; it passes an element name to the game controller's SendShowElement.
 * originalName holds the element currently shown, so the next and previous elements are looked up
 * from it. OnClose stops the coroutine and resets isWaitSlide, so the next ShowBook can start it
 * again.
 */
using UnityEngine;
using System.Collections;

public class BookOfKnowledge : MonoBehaviour
{
    private const int _MAX_HEIGHT = 196;
    private const int _MAX_WIDTH = 256;

    [SerializeField]
    private GameObject Book;

    [SerializeField]
    private UISprite ImageElemnt;

    [SerializeField]
    private UISprite FirstElement;

    [SerializeField]
    private UISprite SecondElement;

    [SerializeField]
    private UILabel ElementName;

    [SerializeField]
    private UILabel ElementDescription;

    /// <summary>
    /// Prevents a second WaitSlide coroutine from starting while one is already running.
    /// </summary>
    private bool isWaitSlide = false;

    /// <summary>
    /// Unlocalized key of the element on the page. Next and previous lookups use this key, not the
    /// displayed text.
    /// </summary>
    private string originalName;
    
    private void Start()
    {
        this.Book.SetActive(false);
    }
    
    public void ShowBook(string ElementName, string ElementDescription,
                         string SpriteElementName, string SpriteFirstElement, string SpriteSecondElement, UIAtlas Atlas)
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Book", ElementName);

        // Only when the book first opens does it also call Open(false) on this object's
        // SettingsClick component.
        if (!this.Book.activeSelf)
        {
            this.Book.SetActive(true);
            this.gameObject.GetComponent<SettingsClick>().Open(false);
        }
        this.SetImage(this.ImageElemnt, Atlas, SpriteElementName);
        this.SetImage(this.FirstElement, Atlas, SpriteFirstElement);
        this.SetImage(this.SecondElement, Atlas, SpriteSecondElement);

        // Stored before localizing, because the label receives the text from Localization.Get
        // rather than the key.
        this.originalName = ElementName;
        this.ElementName.bitmapFont = FontManager.instance.GetActualFontAtlases();
        this.ElementName.text = Localization.Get(ElementName);

        this.ElementDescription.bitmapFont = FontManager.instance.GetActualFontAtlases();
        this.ElementDescription.text = Localization.Get(ElementDescription);

        if (!isWaitSlide)
        {
            isWaitSlide = true;
            StartCoroutine(WaitSlide());
        }
    }
    
    /// <summary>
    /// Sets the sprite to its native pixel size, then fits it to 196 high keeping its aspect ratio;
    /// if that is wider than 256, it refits to 256 wide. Example: a 400x200 sprite becomes 392x196,
    /// which is too wide, so it ends at 256x128.
    /// </summary>
    private void SetImage(UISprite sprite, UIAtlas atlas, string spriteName)
    {
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.MakePixelPerfect();
        float WHCoeff = (float)sprite.width / sprite.height;
        float HWCoeff = (float)sprite.height / sprite.width;
        
        sprite.height = BookOfKnowledge._MAX_HEIGHT;
        sprite.width = (int)(BookOfKnowledge._MAX_HEIGHT * WHCoeff);
        
        if (sprite.width > BookOfKnowledge._MAX_WIDTH)
        {
            sprite.width = BookOfKnowledge._MAX_WIDTH;
            sprite.height = (int)(BookOfKnowledge._MAX_WIDTH * HWCoeff);
        }
    }

    public void NextElemnt()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Book", "Next");
        string ElementNext = AlchemyPlayer.Instance.GetElementNext(this.originalName);
        this.Show(ElementNext);
    }

    public void PrevElement()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Book", "Prev");
        string ElementPrev = AlchemyPlayer.Instance.GetElementPrev(this.originalName);
        this.Show(ElementPrev);
    }

    public void First()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Book", "First");
        string ElementFirst = AlchemyPlayer.Instance.GetFirstElement();
        this.Show(ElementFirst);
    }

    private void Show(string ElementNext)
    {
        AudioList.Instance.PlayAudioClip("ScrollPage", 1);
        // A null or empty name, as when there is no next or previous element, only plays the page
        // sound.
        if (!string.IsNullOrEmpty(ElementNext))
        {
            Camera.main.GetComponentInChildren<ControllerGame_v2>().SendShowElement(ElementNext);
        }
    }

    /// <summary>
    /// Loops until stopped, measuring each press-to-release drag of the left mouse button. A
    /// horizontal drag of more than 128 pixels leftward calls PrevElement, and one rightward calls
    /// NextElemnt; shorter drags do nothing.
    /// </summary>
    private IEnumerator WaitSlide()
    {
        Vector3 mousePosition = Vector3.zero;
        while (true)
        {
            while (!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
            mousePosition = Input.mousePosition;
            while (!Input.GetMouseButtonUp(0))
            {
                yield return null;
            }
            // Press position minus release position, so a positive x means the pointer moved left.
            mousePosition = mousePosition - Input.mousePosition;
            if (mousePosition.x > 128)
            {
                this.PrevElement();
            }
            else if (mousePosition.x < -128)
            {
                this.NextElemnt();
            }
            mousePosition = Vector3.zero;
            yield return null;
        }
    }

    public void OnClose()
    {
        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Book", "Close");
        this.isWaitSlide = false;
        // Stops every coroutine on this component, not only WaitSlide.
        this.StopAllCoroutines();
    }
}
