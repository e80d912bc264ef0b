/*
 * Reads the mouse each frame and turns it into board actions. A press first tries to grab a
 * pictogram on layer 8, and otherwise remembers the element hit on any other layer. While the
 * button is held, the grabbed pictogram follows the pointer at its own depth. On release, a short
 * move counts as a click and a longer one sends the pictogram home; a tap that starts and ends on
 * the same element puts that element's pictogram on the board. selectCount is raised by
 * Element.SetActivePictogram and zeroed by ResetElement, so a third tap clears the board first.
 * CreateNewElement marks an element visible, updates the scene's optional helpers and saves.
 */
using UnityEngine;

/// <summary>
/// The level board: taps put an element's pictogram on the board, pictograms are dragged onto
/// each other to combine, and a new element is shown once a pair has reacted.
/// </summary>
public class ControllerGame_v2 : MonoBehaviour {

    // Click effect prefab, carries clickParticle.
    [SerializeField]
    private GameObject clickParticle;
    // Length of the rays through the camera.
    [SerializeField]
    private float distance = 1000f;
    // A release closer than this many pixels to the press is a click, not a drag.
    private const float _ClickDistance = 10f;

    /// <summary>
    /// Counts pictograms put on the board since the last ResetElement; Element increments it.
    /// </summary>
    public int selectCount = 0;

    /// <summary>
    /// At most one of dragged and tapped is set after a press, because Press clears both and then
    /// sets one.
    /// </summary>
    private Pictogram dragged = null;
    private Vector3 pressPosition;
    private Vector3 dragStart;
    private Vector3 dragOffset;
    private Element tapped = null;

    void Update()
    {
        // Press, follow and release are all skipped while the game is stopped or frozen.
        if (AlchemyPlayer.Instance.StopAction || AlchemyPlayer.Instance.IsFreez > 0)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Press();
        }

        if (null != dragged)
        {
            // Only x and y follow the pointer; the pictogram keeps its z.
            Vector3 pos = PointerWorld(dragged.transform.position) + dragOffset;
            dragged.transform.position = new Vector3(pos.x, pos.y, dragged.transform.position.z);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Release();
        }
    }

    void Press()
    {
        dragged = null;
        tapped = null;
        pressPosition = Input.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Layer 8 holds the pictograms on the board; they take the press before the elements.
        if (Physics.Raycast(ray, out hit, distance, 1 << 8))
        {
            // The pictogram is looked up from the hit collider upward, so a hit on a child
            // collider still grabs it.
            dragged = hit.collider.GetComponentInParent<Pictogram>();
            if (null != dragged)
            {
                dragStart = dragged.transform.position;
                // The offset keeps the grab point under the pointer: with the pictogram at x 2 and
                // the pointer at x 1.5, the offset is 0.5, so a pointer at 3 puts it at 3.5.
                dragOffset = dragStart - PointerWorld(dragStart);
            }
        }
        else
        {
            tapped = HitElement(ray);
        }
    }

    void Release()
    {
        if (null != dragged)
        {
            Pictogram pictogram = dragged;
            dragged = null;
            // The distance is in screen pixels: a release 6 px from the press is a click and
            // restores the start position, while 40 px sends the pictogram Home.
            if (Vector3.Distance(Input.mousePosition, pressPosition) < _ClickDistance)
            {
                pictogram.transform.position = dragStart;
                pictogram.Click();
            }
            else
            {
                pictogram.Home();
            }
        }
        else if (null != tapped)
        {
            // The ray is cast again at release, so a press on one element and a release on another
            // does nothing.
            Element element = HitElement(Camera.main.ScreenPointToRay(Input.mousePosition));
            if (element == tapped)
            {
                if (selectCount >= 2)
                {
                    // With two pictograms already placed, the board is cleared and the count goes
                    // to 0, so this tap leaves it at 1.
                    ResetElement();
                }
                element.SetActivePictogram(element.transform.position);
            }
            tapped = null;
        }
    }

    Element HitElement(Ray ray)
    {
        RaycastHit hit;
        // Every layer except the pictogram layer 8 can hold an element.
        if (Physics.Raycast(ray, out hit, distance, ~(1 << 8)))
        {
            return hit.collider.GetComponentInParent<Element>();
        }
        return null;
    }

    // The pointer in the world, at the depth of the given point.
    Vector3 PointerWorld(Vector3 at)
    {
        // The screen-space z of the point is its depth from the camera, so converting back with it
        // lands the pointer on the plane through that point.
        float depth = Camera.main.WorldToScreenPoint(at).z;
        Vector3 mouse = Input.mousePosition;
        return Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, depth));
    }

    public void ResetElement()
    {
        // FindObjectsOfType returns only active pictograms, so only those on the board are reset
        // and hidden.
        Pictogram[] pictograms = FindObjectsOfType(typeof(Pictogram)) as Pictogram[];
        foreach (Pictogram pictogram in pictograms)
        {
            pictogram.Reset();
            pictogram.gameObject.SetActive(false);
        }
        // Any drag in progress is dropped, because its pictogram has just been hidden.
        dragged = null;
        selectCount = 0;
    }

    public void SendShowElement(string name)
    {
        BookOfKnowledge book = FindObjectOfType(typeof(BookOfKnowledge)) as BookOfKnowledge;
        if (null == book)
        {
            return;
        }
        string first = string.Empty;
        string second = string.Empty;
        string reaction = AlchemyPlayer.Instance.GetElementReaction(name);
        if (!string.IsNullOrEmpty(reaction))
        {
            // A reaction "A+B" gives A and B; one without '+' leaves the second empty, and an
            // empty reaction leaves both empty.
            string[] parts = reaction.Split('+');
            first = parts[0];
            second = parts.Length > 1 ? parts[1] : string.Empty;
        }
        book.ShowBook(name, AlchemyPlayer.Instance.GetElementDescription(name), name, first, second, GetAtlasActiv.Instance.Visual);
    }

    public void VirtualClickElement(GameObject first, GameObject second)
    {
        first.GetComponentInChildren<Pictogram>().Centr();
        second.GetComponentInChildren<Pictogram>().Centr();
    }

    public void CreateParticleClick(Vector3 position)
    {
        if (null != clickParticle)
        {
            // The effect takes the prefab's own rotation and only the given position.
            Instantiate(clickParticle, position, clickParticle.transform.rotation);
        }
    }

    public void CreateNewElement(string name)
    {
        // Both pictograms of a pair call this; only the first call finds the element hidden.
        if (AlchemyPlayer.Instance.ElementIsVisible(name))
        {
            return;
        }
        // The flag is set before anything else, so the second pictogram's call returns early.
        AlchemyPlayer.Instance.SetElementVisible(name, true);

        GameObject element = GameObject.Find(name);
        if (null != element)
        {
            // The true argument finds the Visual even though a hidden element's Visual is
            // inactive.
            Visual visual = element.GetComponentInChildren<Visual>(true);
            if (null != visual)
            {
                visual.gameObject.SetActive(true);
                visual.Create();
                RandomPlayAnimation random = FindObjectOfType(typeof(RandomPlayAnimation)) as RandomPlayAnimation;
                if (null != random)
                {
                    random.AddVisualList(visual);
                }
            }
            ElementNameShow.Instance.Create(name, element.transform.position);
        }

        // The progress bar, book button and button panel are each optional and are skipped if the
        // scene has none.
        ProgressBarController progress = FindObjectOfType(typeof(ProgressBarController)) as ProgressBarController;
        if (null != progress)
        {
            progress.incValue();
        }
        BookClick bookClick = FindObjectOfType(typeof(BookClick)) as BookClick;
        if (null != bookClick)
        {
            bookClick.elementName = name;
        }
        AdditionalButtonPanel panel = FindObjectOfType(typeof(AdditionalButtonPanel)) as AdditionalButtonPanel;
        if (null != panel)
        {
            panel.AdditionalButtonControl("Book", true);
        }
        // The save comes last, after the visible flag and the scene changes above.
        AlchemyPlayer.Instance.Save();
    }
}
