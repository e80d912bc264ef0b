// Stand-in for NGUI's UIPopupList: a drop-down list drawn from an atlas.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public UIAtlas atlas;
}
