using UnityEngine;

/// <summary>
/// One element of the level: its tappable Visual and its Pictogram for the board are children of
/// this object, which is named by the element's key and stays active while the element is hidden.
/// </summary>
public class Element : MonoBehaviour {

    private Visual visual;
    private Pictogram pictogram;

    void Start()
    {
        visual = gameObject.GetComponentInChildren<Visual>(true);
        pictogram = gameObject.GetComponentInChildren<Pictogram>(true);
        if (null != visual)
        {
            visual.Init();
        }
        if (null != pictogram)
        {
            pictogram.Init();
        }
        // Visual.Init deactivates a hidden element, so only visible ones join the animations.
        if (null != visual && visual.gameObject.activeSelf)
        {
            RandomPlayAnimation random = FindObjectOfType(typeof(RandomPlayAnimation)) as RandomPlayAnimation;
            if (null != random)
            {
                random.AddVisualList(visual);
            }
        }
    }

    public void SetActivePictogram(Vector3 position)
    {
        // A pictogram already on the board is not counted again.
        if (pictogram.gameObject.activeSelf)
        {
            return;
        }
        pictogram.gameObject.SetActive(true);
        pictogram.NullPosition = position;
        pictogram.Show();
        Camera.main.GetComponentInChildren<ControllerGame_v2>().selectCount++;
    }

    public void ShowHintElement()
    {
        ElementNameShow.Instance.Create(name, transform.position);
    }
}
