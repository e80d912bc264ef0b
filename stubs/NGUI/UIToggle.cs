// Stand-in for NGUI's UIToggle: a checkbox with its state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
}
