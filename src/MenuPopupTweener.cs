/*
 * Opens and closes popups by scaling them between a near-zero size and their original scale with
 * iTween. When closed, the popup is parked far above the view. Awake saves the editor position and
 * scale, so MoveIn and MoveOut work even when called from another object's Start. isIn is set as
 * soon as a tween is requested, not when it ends.
 */
using UnityEngine;

public class MenuPopupTweener : MonoBehaviour {
	
	private Vector3 inPos;
	private Vector3 outPos;
	public MenuPopupStartLocation menuPopupStartLocation = MenuPopupStartLocation.StartOutside;
	public bool isIn = true;
	/// <summary>
	/// Replaced in Awake by the real local scale; the initial value is only a default.
	/// </summary>
	private Vector3 startScale = new Vector3(1f, 1f, 1f);

	void Awake() {
		
		inPos = transform.localPosition;
		outPos = new Vector3(0.0f, 30000.0f, 0.0f);
		startScale = transform.localScale;
		
		if (menuPopupStartLocation == MenuPopupStartLocation.StartOutside) {
			transform.localPosition = outPos;
			isIn = false;
		}
	}
	
	/// <summary>
	/// Passing true for forceDontIgnoreTimeScale keeps the tween on scaled time even when
	/// Time.timeScale is 0.9 or less.
	/// </summary>
	public void MoveOut(bool forceDontIgnoreTimeScale = false) {
		// The popup shrinks to 0.01 rather than 0, and easeInBack makes it grow slightly before it
		// shrinks.
		iTween.ValueTo(gameObject, 
					iTween.Hash("from", startScale, "to", new Vector3(0.01f, 0.01f, 0.01f), "delay", MenuGlobals.menuButtonGlobalDelay, 
					"time", MenuGlobals.menuButtonMoveOutTime, 
					"ignoretimescale", (Time.timeScale <= 0.9f && forceDontIgnoreTimeScale != true),
					"easetype", iTween.EaseType.easeInBack, "onupdate", "UpdateScale", 
					"oncomplete", "MoveOutFinished"));
		isIn = false;
	}
	
	// The second parameter is only ever given its default (false): InGameMenuManager's calls were
	// written out with their defaults filled in. It changes nothing.
	public void MoveIn(bool forceDontIgnoreTimeScale = false, bool unused = false) {
		// MoveIn has no oncomplete, so the popup keeps its final scale. The onstart callback puts
		// it back at inPos once the delay has passed.
		iTween.ValueTo(gameObject, 
					iTween.Hash("from", new Vector3(0.01f, 0.01f, 0.01f), "to", startScale, "delay", MenuGlobals.menuButtonGlobalDelay, 
					"time", MenuGlobals.menuButtonMoveInTime, 
					"ignoretimescale", (Time.timeScale <= 0.9f && forceDontIgnoreTimeScale != true),
					"easetype", iTween.EaseType.easeOutBack, "onstart", "MoveInStarted", "onupdate", "UpdateScale"));
		isIn = true;
	}

	private void UpdateScale(Vector3 val) {
		transform.localScale = val;
	}
	
	private void MoveInStarted() {
		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		transform.localPosition = inPos;
	}
	
	private void MoveOutFinished() {
		transform.localPosition = outPos;
	}
}
