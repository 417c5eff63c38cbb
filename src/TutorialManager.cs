/*
 * Holds one flag per tutorial prompt, recording whether that prompt has already been shown; it has
 * no logic of its own.
 */
using UnityEngine;

public class TutorialManager
{
    public bool shownPutFingerTutorial;
    public bool shownMoveHorizontalTutorial;
    public bool shownMoveVerticalTutorial;
    public bool shownTurnLeftTutorial;
    public bool shownTurnRightTutorial;
    public bool shownLowFuelTutorial;
    public bool shownFuelAheadTutorial;
    public bool shownLowHitPointTutorial;
    public bool shownLowArmorTutorial;
    public bool shownBossTutorial;
    public bool shownBossTutorial2;
    public bool shownPowerUpTutorial;
    public bool shownPowerDownTutorial;
}
