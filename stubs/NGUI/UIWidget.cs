// Stand-in for NGUI's UIWidget (UI library): the base of labels, sprites and textures; keeps colour and size, draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
}
