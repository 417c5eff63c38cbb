using UnityEngine;

/// <summary>
/// Shakes the UI root panel for a moment around its resting place (mission stamps, new high
/// score). Runs on real time, so it also shakes while the game is paused.
/// </summary>
public class PanelShaker : MonoBehaviour
{
	public float shakeTime = 0.4f;
	public float shakeAmount = 12f;
	
	private Vector3 restPosition;
	private float shakeTimer;
	
	void Awake ()
	{
		restPosition = transform.localPosition;
	}
	
	public void Shake ()
	{
		shakeTimer = shakeTime;
	}
	
	void Update ()
	{
		if (shakeTimer <= 0f)
		{
			return;
		}
		
		shakeTimer -= Time.unscaledDeltaTime;
		if (shakeTimer > 0f)
		{
			// The offset fades out with the remaining time.
			float amount = shakeAmount * (shakeTimer / shakeTime);
			transform.localPosition = restPosition + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
		}
		else
		{
			transform.localPosition = restPosition;
		}
	}
}
