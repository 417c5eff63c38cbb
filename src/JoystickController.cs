/*
 * Turns a drag, by mouse or by the first touch, into two axis values, measured from where the
 * press began and divided by the screen height. On release both axes ease back to zero.
 * Globals.controlSettings.useMouse chooses the input source every frame.
 */
using UnityEngine;
public class JoystickController : MonoBehaviour
{
	[HideInInspector] public float verticalAxis = 0.0f;
	[HideInInspector] public float horizontalAxis = 0.0f;
	private bool screenTouched = false;
	private float xDiff = 0.0f;
	private float yDiff = 0.0f;
	private Vector2 startPos = new Vector2(0.0f, 0.0f);
	private float screenHeight = 0.0f;
	private float returnDamping = 7.0f;

	private void Start()
	{
		screenHeight = Screen.height;
	}

	private void Update()
	{
		// Maneuverability 80 gives 3 + 80/20 = 7, so each frame Lerp removes 7 × deltaTime of the
		// remaining axis value.
		returnDamping = 3.0f + Globals.selectedPlane.maneuverability / 20.0f;
		if (Globals.controlSettings.useMouse)
		{
			CheckMouseInput();
		}
		else
		{
			CheckTouchInput();
		}
	}

	private void CheckMouseInput()
	{
		if (Input.GetMouseButton(0))
		{
			// The first frame of a press only records the anchor, so the axes keep their previous
			// values until the next frame.
			if (!screenTouched)
			{
				screenTouched = true;
				startPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			}
			else
			{
				xDiff = (Input.mousePosition.x - startPos.x);
				yDiff = (Input.mousePosition.y - startPos.y);
				// Both axes use the height, so equal pixel drags give equal values: 540 px on a
				// 1080 px-high screen gives 0.5 either way.
				verticalAxis = yDiff / screenHeight;
				horizontalAxis = xDiff / screenHeight;
			}
		}
		else
		{
			screenTouched = false;
			verticalAxis = Mathf.Lerp(verticalAxis, 0.0f, Time.deltaTime * returnDamping);
			horizontalAxis = Mathf.Lerp(horizontalAxis, 0.0f, Time.deltaTime * returnDamping);
		}
	}

	private void CheckTouchInput()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
				// Stationary and Ended phases leave the axes as they are; easing to zero starts
				// only when no touch remains.
				case TouchPhase.Began:
					startPos = touch.position;
					break;
				case TouchPhase.Moved:
					xDiff = (touch.position.x - startPos.x);
					yDiff = (touch.position.y - startPos.y);
					verticalAxis = yDiff / screenHeight;
					horizontalAxis = xDiff / screenHeight;
					break;
				default:
					break;
			}
		}
		else
		{
			verticalAxis = Mathf.Lerp(verticalAxis, 0.0f, Time.deltaTime * returnDamping);
			horizontalAxis = Mathf.Lerp(horizontalAxis, 0.0f, Time.deltaTime * returnDamping);
		}
	}
}
