// Stand-in for NGUI's UIPanel: a plain marker component.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
