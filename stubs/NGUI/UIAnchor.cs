// Stand-in for NGUI's UIAnchor (UI library): keeps the relative screen offset it anchors its object to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
	public bool runOnlyOnce;
}
