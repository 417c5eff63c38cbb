/*
 * Turns a touch or mouse drag into one swipe direction along the single axis set in swipeAxis,
 * picking the input source from Globals.controlSettings.useMouse each frame. The result goes into
 * lastSwipe while that is None, otherwise into nextSwipe, so a second swipe can queue behind one
 * not yet read. Touch reports a swipe during movement as soon as the thresholds are met, while
 * mouse reports only on button release.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    public enum SwipeDirection
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
    public enum SwipeAxis
    {
        Horizontal = 0,
        Vertical = 1
    }
    /// <summary>
    /// comfortZone is the off-axis drift in pixels that cancels a gesture, minSwipeDist is the
    /// on-axis distance it must exceed, and maxSwipeTime is the limit in seconds from press.
    /// </summary>
    public float comfortZone = 15f;
    public float minSwipeDist = 4f;
    public float maxSwipeTime = 1.8f;
    private float startTime;
    private Vector2 startPos;
    /// <summary>
    /// Gesture state shared by the touch and mouse paths; a press start resets it.
    /// </summary>
    private bool couldBeSwipeX = false;
    private bool couldBeSwipeY = false;

    private bool mouseClicked = false;
    private bool readyToSwipe = false;

    public SwipeDirection lastSwipe = SwipeDirection.None;
    public SwipeDirection nextSwipe = SwipeDirection.None;

    public SwipeAxis swipeAxis = SwipeAxis.Horizontal;

    void Update()
    {

        if (lastSwipe == SwipeDirection.None)
        {
            if (Globals.controlSettings.useMouse)
            {
                CheckMouseInput(ref lastSwipe);
            }
            else
            {
                CheckTouchInput(ref lastSwipe);
            }
        }
        else
        {
            if (Globals.controlSettings.useMouse)
            {
                CheckMouseInput(ref nextSwipe);
            }
            else
            {
                CheckTouchInput(ref nextSwipe);
            }
        }
    }

    private void CheckTouchInput(ref SwipeDirection swipe)
    {
        //Input was detected
        if (Input.touchCount > 0)
        {
            // Only the first touch is read, so extra fingers are ignored.
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    readyToSwipe = true;
                    // A new touch clears the slot being filled, so a queued nextSwipe is dropped
                    // when another gesture begins.
                    swipe = SwipeDirection.None;
                    if (swipeAxis == SwipeAxis.Horizontal)
                    {
                        couldBeSwipeX = true;
                        couldBeSwipeY = false;
                    }
                    else
                    {
                        couldBeSwipeX = false;
                        couldBeSwipeY = true;
                    }
                    startPos = touch.position;
                    startTime = Time.time;
                    break;

                case TouchPhase.Moved:
                    // Drifting sideways beyond comfortZone disqualifies the gesture until the next
                    // touch begins.
                    if (swipeAxis == SwipeAxis.Vertical)
                    {
                        if (Mathf.Abs(touch.position.x - startPos.x) > comfortZone)
                        {
                            couldBeSwipeY = false;
                        }
                    }
                    if (swipeAxis == SwipeAxis.Horizontal)
                    {
                        if (Mathf.Abs(touch.position.y - startPos.y) > comfortZone)
                        {
                            couldBeSwipeX = false;
                        }
                    }

                    // readyToSwipe goes false once a swipe is reported, so each touch yields at
                    // most one swipe.
                    if (readyToSwipe == true && couldBeSwipeY == true)
                    {
                        float elapsedTime = Time.time - startTime;
                        // The vector magnitude reduces to the absolute difference on one axis.
                        // From y 100 to y 90 gives 10, which exceeds 4, and a negative sign means
                        // Down, since screen y grows upward.
                        float swipeDist = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                        // Time is measured from the press, so a slow drag past maxSwipeTime never
                        // counts, even if it later covers the distance.
                        if (elapsedTime < maxSwipeTime && swipeDist > minSwipeDist)
                        {
                            var swipeValue = Mathf.Sign(touch.position.y - startPos.y);
                            if (swipeValue > 0)
                            {
                                swipe = SwipeDirection.Up;
                            }
                            else if (swipeValue < 0)
                            {
                                swipe = SwipeDirection.Down;
                            }
                            readyToSwipe = false;
                        }
                    }
                    else if (readyToSwipe == true && couldBeSwipeX == true)
                    {
                        float elapsedTime = Time.time - startTime;
                        float swipeDist = (new Vector3(0, touch.position.x, 0) - new Vector3(0, startPos.x, 0)).magnitude;
                        if (elapsedTime < maxSwipeTime && swipeDist > minSwipeDist)
                        {
                            var swipeValue = Mathf.Sign(touch.position.x - startPos.x);
                            if (swipeValue > 0)
                            {
                                swipe = SwipeDirection.Right;
                            }
                            else if (swipeValue < 0)
                            {
                                swipe = SwipeDirection.Left;
                            }
                            readyToSwipe = false;
                        }
                    }
                    break;
            }
        }
    }

    private void CheckMouseInput(ref SwipeDirection swipe)
    {
        if (Input.GetMouseButton(0))
        {
            // The first frame with the button held marks the press start.
            if (mouseClicked == false)
            {
                swipe = SwipeDirection.None;

                if (swipeAxis == SwipeAxis.Horizontal)
                {
                    couldBeSwipeX = true;
                    couldBeSwipeY = false;
                }
                else
                {
                    couldBeSwipeX = false;
                    couldBeSwipeY = true;
                }
                startPos = Input.mousePosition;
                startTime = Time.time;
            }
            else
            {
                if (swipeAxis == SwipeAxis.Vertical)
                {
                    if (Mathf.Abs(Input.mousePosition.x - startPos.x) > comfortZone)
                    {
                        couldBeSwipeY = false;
                    }
                }
                if (swipeAxis == SwipeAxis.Horizontal)
                {
                    if (Mathf.Abs(Input.mousePosition.y - startPos.y) > comfortZone)
                    {
                        couldBeSwipeX = false;
                    }
                }
            }

            mouseClicked = true;
        }
        else
        {
            // The release frame evaluates the whole drag once; mouseClicked is cleared right
            // after, so later frames do nothing until the next press.
            if (mouseClicked == true)
            {
                if (couldBeSwipeY == true)
                {
                    float elapsedTime = Time.time - startTime;
                    float swipeDist = (new Vector3(0, Input.mousePosition.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                    if (elapsedTime < maxSwipeTime && swipeDist > minSwipeDist)
                    {
                        var swipeValue = Mathf.Sign(Input.mousePosition.y - startPos.y);
                        if (swipeValue > 0)
                        {
                            swipe = SwipeDirection.Up;
                        }
                        else if (swipeValue < 0)
                        {
                            swipe = SwipeDirection.Down;
                        }
                    }
                }
                else if (couldBeSwipeX == true)
                {
                    float elapsedTime = Time.time - startTime;
                    float swipeDist = (new Vector3(0, Input.mousePosition.x, 0) - new Vector3(0, startPos.x, 0)).magnitude;
                    if (elapsedTime < maxSwipeTime && swipeDist > minSwipeDist)
                    {
                        var swipeValue = Mathf.Sign(Input.mousePosition.x - startPos.x);
                        if (swipeValue > 0)
                        {
                            swipe = SwipeDirection.Right;
                        }
                        else if (swipeValue < 0)
                        {
                            swipe = SwipeDirection.Left;
                        }
                    }
                }
            }
            mouseClicked = false;
        }
    }
}
