// Stand-in for NGUI's UISlider (UI library): a slider or progress bar keeping its value in 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp(value, 0f, 1f); }
	}
}
