using UnityEngine;

/// <summary>
/// Floats an element's name up from a point: each call makes a label from the prefab under this
/// object.
/// </summary>
public class ElementNameShow : MonoBehaviour {

    [SerializeField]
    private GameObject labelPrefab;

    private static ElementNameShow instance = null;

    public static ElementNameShow Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(ElementNameShow)) as ElementNameShow;
            }
            return instance;
        }
    }

    public void Create(string name, Vector3 position)
    {
        GameObject label = Instantiate(labelPrefab) as GameObject;
        label.transform.parent = transform;
        label.transform.localScale = labelPrefab.transform.localScale;
        label.layer = gameObject.layer;
        label.GetComponentInChildren<LabelAnimation>().Play(name, position);
    }
}
