/*
 * Converts the real screen size into units of a 768-high layout for NGUI placement.
 */
using UnityEngine;

public class ScreenManager
{
    public float screenWidth = 1024f;
    public float screenWidthDiff;
    public float screenHeight = 768f;
    public float screenHeightDiff;

    public float nguiCoeff = 1f;
    public float nguiScreenRight = 1024f;

    public ScreenManager()
    {
        InitializeScreen();
    }

    public void InitializeScreen()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // Example at 1920x1080: actualWidth = 1365.3, screenWidthDiff = 682.7, nguiCoeff = 0.711
        // and nguiScreenRight = 1365.3 - 682.7 = 682.7, which is half the scaled width.
        float actualWidth = screenWidth * 768f / screenHeight;
        screenWidthDiff = actualWidth / 2f;

        screenHeightDiff = 384f;

        nguiCoeff = 768f / screenHeight;
        nguiScreenRight = nguiCoeff * screenWidth - screenWidthDiff;
    }
}
