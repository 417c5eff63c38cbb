/*
 * Plays an intro animation for a mission "OK" element. Start parks the object far above the view.
 * MoveIn then uses iTween to scale it down from 15 times its size to its original scale. When the
 * tween finishes it plays sparkles and sounds, shakes the panel and tints the background red.
 * iTween calls the string-named callbacks by name, so renaming those private methods would
 * silently break the animation.
 */
using UnityEngine;

public class MenuMissionOkTweener : MonoBehaviour {
	
	public GameObject backgroundPanel;
	private UISprite backgroundPanelScript;
	private Vector3 originPoint;
	private Vector3 originScale;
	private PanelShaker panelShaker;
	private ParticleSystem sparkles;
	private Transform sparklesTrans;
	private Transform trans;
	private AudioManager audioManager;
	
	void Start() {
		
		backgroundPanelScript = backgroundPanel.GetComponent<UISprite>();
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		panelShaker = GameObject.Find("Panel").GetComponent<PanelShaker>();
		sparkles = GameObject.FindWithTag("MenuSparkle").GetComponent<ParticleSystem>();
		sparklesTrans = sparkles.transform;
		
		// The original position and scale are saved before the object is moved to y = 30000, which
		// keeps it off screen until MoveIn runs.
		trans = transform;
		originPoint = trans.localPosition;
		originScale = trans.localScale;
		trans.localPosition = new Vector3(originPoint.x, 30000, originPoint.z);
	}
	
	void Update() {
	}
	
	public void MoveIn() {
		// With ignoretimescale set when Time.timeScale is 0.9 or less, the animation still plays
		// while the game is paused or slowed.
		iTween.ValueTo(gameObject, 
					iTween.Hash("from", originScale * 15.0f, "to", originScale, "delay", MenuGlobals.menuButtonGlobalDelay, 
					"time", MenuGlobals.menuButtonMoveInTime / 2.5f, 
					"ignoretimescale", Time.timeScale <= 0.9f,
					"easetype", iTween.EaseType.easeInQuad, "onstart", "MoveInStarted", "onupdate", "UpdateScale", 
					"oncomplete", "MoveInCompleted"));
	}
	
	/// <summary>
	/// Runs after the tween delay. Until then the object stays parked off screen, and this puts it
	/// back in view already at its enlarged size.
	/// </summary>
	private void MoveInStarted() {
		trans.localScale = originScale * 15.0f;
		trans.localPosition = originPoint;
	}
	
	private void UpdateScale(Vector3 val) {
		trans.localScale = val;
	}
	
	/// <summary>
	/// The sparkle effect is moved to this element's world position before it plays, so it bursts
	/// where the element lands.
	/// </summary>
	private void MoveInCompleted() {
		sparklesTrans.position = trans.position;
		sparkles.Play();
		audioManager.HitPlay();
		audioManager.ExplosionPlay();
		panelShaker.Shake();
		backgroundPanelScript.color = new Color(0.7f, 0.1f, 0.1f);
	}
}
