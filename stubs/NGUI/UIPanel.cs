// Stand-in for NGUI's UIPanel: the container that widgets below it are drawn by.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
