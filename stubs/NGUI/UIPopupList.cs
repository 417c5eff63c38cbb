// Stand-in for NGUI's UIPopupList (UI library): a drop-down list keeping its selected value.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public string value = "";
}
