// Stand-in for NGUI's UIButton: a clickable widget whose isEnabled switches its collider.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = value;
            }
        }
    }
}
