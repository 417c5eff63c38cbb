/*
 * Turns mouse, touch-drag or accelerometer input into horizontalTilt and verticalTilt, each in
 * -1..1, recomputed every frame. A drag is stored as its offset from the touch start point in
 * fractions of screen height and eases back to zero after release. Tilt reads the accelerometer
 * minus the stored calibration. Modes, inversion and sensitivity come from
 * Globals.controlSettings.
 */
using UnityEngine;

public class MenuInputManager : MonoBehaviour 
{
	public float horizontalTilt;
	public float verticalTilt;
	public UnityEngine.Vector3 screenTouchStartPoint = new UnityEngine.Vector3(0,0,0);
	public bool screenTouched;
	
    public UnityEngine.Vector3 InputPosition
    {
        get
        {
            if (Globals.controlSettings.useMouse)
            {
                return Input.mousePosition;
            }
            else if (Input.touchCount > 0)
            {
                return Input.touches[0].position;
            }
            return new UnityEngine.Vector3(0, 0, 0);
        }
    }
	
	private float verticalAxis;
	private float horizontalAxis;
	private float screenWidth;
	private float screenHeight;
	private float xDiff;
	private float yDiff;
	private float joystickSize = 0.25f;
	private float returnDamping = 7;
	
	public UnityEngine.Vector3 screenTouchLimitedPoint = new UnityEngine.Vector3(0,0,0);
	
	void Start()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	void Update()
	{
		// Higher maneuverability recentres released drags faster: maneuverability 80 gives 3 + 4 =
		// 7, so at 60 fps each frame removes about 12% of the remaining offset.
		returnDamping = 3 + Globals.selectedPlane.maneuverability/20;
		
		var touchPositionX = 0f; 
		var touchPositionY = 0f;
		
		if(Globals.controlSettings.useMouse)
		{
			var clampedX = Mathf.Clamp(Input.mousePosition.x, 0, screenWidth);
			var clampedY = Mathf.Clamp(Input.mousePosition.y, 0, screenHeight);
			
			// Maps the pointer to -1..1 across the screen; on a 1000-pixel-wide screen x = 250
			// gives 2 * 0.25 - 1 = -0.5.
			touchPositionX = 2 * (clampedX / screenWidth) - 1.0f;
			touchPositionY = 2 * (clampedY / screenHeight) - 1.0f;
			
			if (Input.GetMouseButton(0)) 
			{ 
				if(!screenTouched) 
				{
					screenTouched = true;
					screenTouchStartPoint = Input.mousePosition;
				}
				else
				{
					xDiff = Input.mousePosition.x - screenTouchStartPoint.x;
					yDiff = Input.mousePosition.y - screenTouchStartPoint.y;
					
					verticalAxis = yDiff/screenHeight;
					// Both axes divide by screen height, so drags of equal pixel length give equal
					// values in either direction.
					horizontalAxis = xDiff/screenHeight;
					
				}
			}
			else
			{
				screenTouched = false;
				verticalAxis = Mathf.Lerp(verticalAxis, 0, Time.deltaTime * returnDamping);
				horizontalAxis = Mathf.Lerp(horizontalAxis, 0, Time.deltaTime * returnDamping);
			}
			
		}
		else if(Input.touchCount > 0)
		{
			// Only the first touch is tracked; phases other than Began and Moved leave the axes at
			// their last values.
			Touch lastTouch = Input.touches[0];
			
			switch(lastTouch.phase)
			{
				case TouchPhase.Began:
				{
					screenTouchStartPoint = lastTouch.position;
					screenTouched = true;
					break;
				}
				case TouchPhase.Moved:
				{
					xDiff = lastTouch.position.x - screenTouchStartPoint.x;
					yDiff = lastTouch.position.y - screenTouchStartPoint.y;
					
					verticalAxis = yDiff/screenHeight;
					horizontalAxis = xDiff/screenHeight;
					
					break;
				}
			}
			
		}
		else
		{
			screenTouched = false;
			verticalAxis = Mathf.Lerp(verticalAxis, 0, Time.deltaTime * returnDamping);
			horizontalAxis = Mathf.Lerp(horizontalAxis, 0, Time.deltaTime * returnDamping);
		}
		
		float sensitivityCoeff = Globals.controlSettings.GetSensitivityCoeff();
		
		float invSensitivityCoeff = 1f / sensitivityCoeff;
		float invJoystickSize = 1f/joystickSize;
		
		// Starts at the touch origin with z = -1; only the joystick branches move x or y, so in
		// tilt or mouse mode the point stays at the origin.
		screenTouchLimitedPoint = screenTouchStartPoint;
		screenTouchLimitedPoint.z =-1;
		
		//HORIZONTAL CONTROLLER
		if(Globals.controlSettings.useMouse)
		{
			horizontalTilt = touchPositionX;
		}
		else
		{
			if(Globals.controlSettings.horizontalControllerMode == ControllerMode.Tilt)
			{
				// Acceleration 0.2 past calibration becomes 0.6, is clamped to ±sensitivityCoeff
				// and divided by it, so a coefficient of 0.5 yields full tilt 1.0 while 1.0 yields
				// 0.6.
				horizontalTilt = Mathf.Clamp((Input.acceleration.x - Globals.controlSettings.calibrationOffsetX) * 3, 
						-sensitivityCoeff, sensitivityCoeff) * invSensitivityCoeff;
			}
			else
			{
				// Deviation is capped at 0.25 of screen height and scaled by 4, so a 135-pixel
				// drag on a 540-pixel-high screen reaches full deflection.
				var joystickDeviationX = Mathf.Clamp(horizontalAxis, -joystickSize, joystickSize);
				horizontalTilt = invJoystickSize * joystickDeviationX;
				screenTouchLimitedPoint.x = screenTouchStartPoint.x + joystickDeviationX * screenHeight;
			}
		}
		
		//VERTICAL CONTROLLER
		if(Globals.controlSettings.useMouse)
		{
			verticalTilt = touchPositionY;
		}
		else
		{
			if(Globals.controlSettings.verticalControllerMode == ControllerMode.Tilt)
			{
				verticalTilt = Mathf.Clamp((Input.acceleration.y - Globals.controlSettings.calibrationOffsetY) * 3, 
						-sensitivityCoeff, sensitivityCoeff) * invSensitivityCoeff;
			}
			else
			{
				var joystickDeviationY = Mathf.Clamp(verticalAxis, -joystickSize, joystickSize);
				verticalTilt = invJoystickSize * joystickDeviationY;
				screenTouchLimitedPoint.y = screenTouchStartPoint.y + joystickDeviationY * screenHeight;
			}
		}
		
		
		// Applied last, so inversion affects mouse, tilt and joystick alike.
		if(Globals.controlSettings.verticalInvert)
		{
			verticalTilt = -verticalTilt;
		}
		
	}
}
