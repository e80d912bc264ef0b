// Stand-in for NGUI's UIFont: a bitmap font asset that labels draw with.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
