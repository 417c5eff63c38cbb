using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hints shown on the loading screen. Each activation shows the next hint in turn, starting
/// from a random one.
/// </summary>
public class HintManager
{
	List<string> hints = new List<string>();
	int currentHint = -1;

	public void InitializeHints()
	{
		hints.Clear();
		for (int i = 0; i < LanguageHelper.GetHintCount(); i++)
		{
			hints.Add(LanguageHelper.GetHintText(i));
		}

		if (currentHint < 0)
		{
			currentHint = Random.Range(0, hints.Count);
		}
	}

	public void ActivateCurrentHint()
	{
		UILabel lblLoadingHint = GameObject.Find("lblLoadingHint").GetComponent<UILabel>();
		lblLoadingHint.text = hints[currentHint];

		currentHint = (currentHint + 1) % hints.Count;
	}
}
