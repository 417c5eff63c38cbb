// Stand-in for NGUI's UIPanel (UI library): a group of widgets that keeps its alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
