// Stand-in for NGUI's UISlider: a bar with a value from 0 to 1 and a thumb.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public Transform thumb;
    [SerializeField]
    private float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
