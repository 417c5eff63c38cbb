/*
 * Slides a menu panel in from the left and out to the right with iTween. Start saves the resting
 * position and derives positions 1000 units to either side. After sliding out, the panel is parked
 * at a fixed point far above the view. MoveIn starts from the left position and MoveOut starts
 * from the resting position, so each slide starts from a known place wherever the panel was. The
 * iTween callbacks are called by name, so their method names must stay in step with the strings.
 */
using UnityEngine;

public enum MenuPopupStartLocation { StartAtOriginalPosition, StartOutside}

public class MenuMissionPanelTweener : MonoBehaviour {

	private Vector3 inPos;
	private Vector3 outPos;
	private Vector3 leftPos;
	private Vector3 targetPos;
	public MenuPopupStartLocation menuPopupStartLocation = MenuPopupStartLocation.StartOutside;
	private AudioManager audioManager;
	private PanelShaker panelShaker;

	// Use this for initialization
	void Start () {
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		panelShaker = GameObject.Find("Panel").GetComponent<PanelShaker>();
		
		// inPos is read before the panel is parked outside, so it always holds the editor-placed
		// position.
		inPos = transform.localPosition;
		
		leftPos = new Vector3(inPos.x - 1000.0f, inPos.y, inPos.z);
		targetPos = new Vector3(inPos.x + 1000.0f, inPos.y, inPos.z);
		// outPos is an absolute local position, not an offset from inPos, so every panel using
		// this class parks at the same point.
		outPos = new Vector3(0f, 30000f, 0f);
		
		if (menuPopupStartLocation == MenuPopupStartLocation.StartOutside) {
			transform.localPosition = outPos;
		}
	}
	
	public void MoveOut() {
		// Both slides take a quarter of the shared menu move time and use local coordinates, to
		// match the local positions computed in Start.
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "delay", MenuGlobals.menuButtonGlobalDelay, "time", MenuGlobals.menuButtonMoveOutTime / 4.0f, "ignoretimescale", Time.timeScale <= 0.9f, "easetype", iTween.EaseType.linear, "onstart", "MoveOutStarted", "oncomplete", "MoveOutFinished", "islocal", true));
	}
	
	public void MoveIn() {
		iTween.MoveTo(gameObject, iTween.Hash("position", inPos, "delay", MenuGlobals.menuButtonGlobalDelay, "time", MenuGlobals.menuButtonMoveInTime / 4.0f, "ignoretimescale", Time.timeScale <= 0.9f, "easetype", iTween.EaseType.linear, "onstart", "MoveInStarted", "oncomplete", "MoveInFinished", "islocal", true));
	}
	
	private void MoveOutStarted() {
		audioManager.Swoosh1Play();
		transform.localPosition = inPos;
	}
	
	/// <summary>
	/// Once it has slid off to the right, the panel jumps to the far parking point, so the next
	/// MoveIn must start from leftPos.
	/// </summary>
	private void MoveOutFinished() {
		transform.localPosition = outPos;
	}
	
	private void MoveInStarted() {
		transform.localPosition = leftPos;
	}
	
	private void MoveInFinished() {
		audioManager.HitPlay();
		panelShaker.Shake();	
	}
}
