// Stand-in for NGUI's UIButton (UI library): keeps whether the button can be pressed.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
