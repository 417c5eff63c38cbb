/*
 * Drives the plane's shield effect and the power-up HUD panels from
 * Globals.selectedPlane.shieldMode. Start builds one ShieldGroup per mode, keyed by mode name in a
 * Hashtable. Update watches for mode changes or extension requests each frame, times the effect,
 * blinks the shield in its last 3 seconds and sets the mode back to NoShield on expiry. UpdateGUI
 * slides one panel in from the left at a time; a new group waits as pending until the shown one
 * has slid out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// HUD panel for one mode. The constructor parks the panel at startPosX and hides it until
/// UpdateGUI slides it in.
/// </summary>
public class ShieldGroup
{
    public GameObject panel;
    public Transform panelTrans;
    public UISlider slider;
    public Color color;
    public float wearOffTime;

    public ShieldGroup(GameObject _panel, UISlider _slider, Color _color, float _wearOffTime, float startPosX)
    {
        panel = _panel;
        panelTrans = panel.transform;
        slider = _slider;
        color = _color;
        wearOffTime = _wearOffTime;

        Vector3 pos = panelTrans.localPosition;
        pos.x = startPosX;
        panelTrans.localPosition = pos;

        panel.SetActive(false);
    }
}

public class ShieldHandler : MonoBehaviour
{
    private Material shieldMat;
    private GameObject shield;
    private float shieldWearOffTimer = 0f;
    /// <summary>
    /// Left screen edge in NGUI units, taken as the negative of ScreenManager's right edge. A shown
    /// panel rests here, and a hidden one is parked at 2.4 times this value, off screen.
    /// </summary>
    private float nguiScreenLeft = -512f;
    private Hashtable shields = new Hashtable();

    private ShieldMode oldShieldMode = ShieldMode.NoShield;
    private float shieldBlinkTimer = 0f;

    private ShieldGUIMode guiMode = ShieldGUIMode.Ready;
    private ShieldGroup activeShieldGroup;
    private ShieldGroup pendingShieldGroup;

    void Awake()
    {
        nguiScreenLeft = -Globals.screenManager.nguiScreenRight;
    }

	// Use this for initialization
	void Start () 
    {
        // Power-ups last 10 s plus 1.5 s per upgrade, and power-downs last 22 s minus 1.5 s per
        // upgrade. For example, 2 magnet upgrades give 13 s and 4 skull upgrades give 16 s.
        shields.Add(ShieldMode.Invulnerable.ToString(), new ShieldGroup(GameObject.Find("panelPowerUpInvulnerable"), GameObject.Find("progPowerUpInvulnerable").GetComponent<UISlider>(), Color.white, 10f + 1.5f * Globals.playerStats.powerUpInvulnerableUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.AutoPilot.ToString(), new ShieldGroup(GameObject.Find("panelPowerUpAutoPilot"), GameObject.Find("progPowerUpAutoPilot").GetComponent<UISlider>(), Color.green, 10f + 1.5f * Globals.playerStats.powerUpAutoPilotUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.Magnet.ToString(), new ShieldGroup(GameObject.Find("panelPowerUpMagnet"), GameObject.Find("progPowerUpMagnet").GetComponent<UISlider>(), Color.cyan, 10f + 1.5f * Globals.playerStats.powerUpMagnetUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.DoubleScore.ToString(), new ShieldGroup(GameObject.Find("panelPowerUpDoubleScore"), GameObject.Find("progPowerUpDoubleScore").GetComponent<UISlider>(), Color.yellow, 10f + 1.5f * Globals.playerStats.powerUpDoubleScoreUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.HalfScore.ToString(), new ShieldGroup(GameObject.Find("panelPowerDownHalfScore"), GameObject.Find("progPowerDownHalfScore").GetComponent<UISlider>(), Color.red, 22f - 1.5f * Globals.playerStats.powerDownHalfScoreUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.Drunk.ToString(), new ShieldGroup(GameObject.Find("panelPowerDownDrunk"), GameObject.Find("progPowerDownDrunk").GetComponent<UISlider>(), Color.red, 22f - 1.5f * Globals.playerStats.powerDownDrunkUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.Skull.ToString(), new ShieldGroup(GameObject.Find("panelPowerDownSkull"), GameObject.Find("progPowerDownSkull").GetComponent<UISlider>(), Color.red, 22f - 1.5f * Globals.playerStats.powerDownSkullUpgradeCount, nguiScreenLeft * 2.4f));
        shields.Add(ShieldMode.Repel.ToString(), new ShieldGroup(GameObject.Find("panelPowerDownRepel"), GameObject.Find("progPowerDownRepel").GetComponent<UISlider>(), Color.red, 22f - 1.5f * Globals.playerStats.powerDownRepelUpgradeCount, nguiScreenLeft * 2.4f));

        shield = transform.Find("Shield").gameObject;
        shieldMat = shield.GetComponent<Renderer>().material;
        // NoShield has no group, so this only hides the shield without setting a colour.
        SetShieldMode(ShieldMode.NoShield);
        Globals.selectedPlane.isShieldWearingOff = false;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // A dead plane freezes all shield timing and clears the wearing-off state.
        if (Globals.selectedPlane.isAlive == false)
        {
            Globals.selectedPlane.isShieldWearingOff = false;
            return;
        }

        ShieldMode newShieldMode = Globals.selectedPlane.shieldMode;

        // Same mode with an extension request restarts the timer and re-shows the shield in case
        // blinking left it hidden, without touching the panels. The flag is cleared below every
        // frame, so each request extends once.
        if(newShieldMode == oldShieldMode && Globals.selectedPlane.shieldWearOffTimeToBeExtended)
        {
            SetShieldMode(newShieldMode);
            Globals.selectedPlane.isShieldWearingOff = false;
            shieldWearOffTimer = 0f;
        }
        else if(newShieldMode != oldShieldMode)
        {
            SetShieldMode(newShieldMode);
            oldShieldMode = newShieldMode;
            shieldWearOffTimer = 0f;

            // A NoShield lookup returns null, so the duration drops to 0 and nothing waits to be
            // shown.
            ShieldGroup group = shields[newShieldMode.ToString()] as ShieldGroup;
            if (group == null)
            {
                Globals.selectedPlane.shieldWearOffTime = 0f;
                pendingShieldGroup = null;
            }
            else
            {
                Globals.selectedPlane.shieldWearOffTime = group.wearOffTime;
                pendingShieldGroup = group;
            }

            Globals.selectedPlane.isShieldWearingOff = false;
        }

        Globals.selectedPlane.shieldWearOffTimeToBeExtended = false;

        if (newShieldMode == ShieldMode.NoShield)
        {
            UpdateGUI();
        }
        else
        {
            // The timer advances only while the panel is Ready, so time spent sliding in or out is
            // not counted. With a 13 s duration, wearing off, and so blinking, starts once the
            // timer reaches 10.
            if (guiMode == ShieldGUIMode.Ready)
            {
                shieldWearOffTimer += Time.deltaTime;
                if (Globals.selectedPlane.shieldWearOffTime - shieldWearOffTimer <= 3f)
                {
                    Globals.selectedPlane.isShieldWearingOff = true;
                }
            }

            // Expiry writes NoShield back to the plane. The next frame sees the mode change, hides
            // the shield and lets the panel slide out.
            if (shieldWearOffTimer >= Globals.selectedPlane.shieldWearOffTime)
            {
                Globals.selectedPlane.isShieldWearingOff = false;
                Globals.selectedPlane.shieldMode = ShieldMode.NoShield;
            }
            else if (Globals.selectedPlane.isShieldWearingOff == true)
            {
                shieldBlinkTimer += Time.deltaTime;
                // Toggling every 0.1 s gives five on-off cycles per second.
                if (shieldBlinkTimer >= 0.1f)
                {
                    shield.SetActive(!shield.activeSelf);
                    shieldBlinkTimer = 0f;
                }
            }
            else
            {
                shieldBlinkTimer = 0f;
            }

            UpdateGUI();
        }
	}

    public void SetShieldMode(ShieldMode mode)
    {
        ShieldGroup group = shields[mode.ToString()] as ShieldGroup;
        if (group != null)
        {
            SetShieldColor(group.color);
        }

        shield.SetActive(mode != ShieldMode.NoShield);
    }

    private void SetShieldColor(Color color)
    {
        shieldMat.SetColor("_Color", color);
    }

    private void UpdateGUI()
    {
        // In Ready with no panel shown, a pending group becomes active and starts sliding in. With
        // one shown, it slides out once the shield has ended or another group is waiting.
        switch (guiMode)
        {
            case ShieldGUIMode.Ready:
                if (activeShieldGroup == null)
                {
                    if (pendingShieldGroup != null)
                    {
                        pendingShieldGroup.panel.SetActive(true);
                        activeShieldGroup = pendingShieldGroup;
                        pendingShieldGroup = null;
                        guiMode = ShieldGUIMode.MovingIn;
                    }
                }
                else if (Globals.selectedPlane.shieldMode == ShieldMode.NoShield || pendingShieldGroup != null)
                {
                    guiMode = ShieldGUIMode.MovingOut;
                }
                break;
            case ShieldGUIMode.MovingIn:
                if (activeShieldGroup != null)
                {
                    Vector3 pos = activeShieldGroup.panelTrans.localPosition;
                    // nguiScreenLeft is negative, so this moves the panel right at three
                    // edge-widths per second, clamped at the edge. Example with edge -683: the
                    // panel starts at -1639 and covers 956 units at 2049 units/s, arriving in
                    // about 0.47 s.
                    pos.x = Mathf.Min(nguiScreenLeft, pos.x - nguiScreenLeft * 3f * Time.deltaTime);
                    if (pos.x >= nguiScreenLeft - 0.01f)
                    {
                        pos.x = nguiScreenLeft;
                        guiMode = ShieldGUIMode.Ready;
                    }
                    activeShieldGroup.panelTrans.localPosition = pos;
                }
                break;
            case ShieldGUIMode.MovingOut:
                if (activeShieldGroup != null)
                {
                    Vector3 pos = activeShieldGroup.panelTrans.localPosition;
                    // Slides left at the same speed to the parked position, then hides and
                    // releases the group. Returning to Ready lets a pending group start in on the
                    // next call.
                    pos.x = Mathf.Max(nguiScreenLeft * 2.4f, pos.x + nguiScreenLeft * 3f * Time.deltaTime);
                    if (pos.x <= nguiScreenLeft * 2.4f + 0.01f)
                    {
                        pos.x = nguiScreenLeft * 2.4f;
                        activeShieldGroup.panelTrans.localPosition = pos;
                        guiMode = ShieldGUIMode.Ready;
                        activeShieldGroup.panel.SetActive(false);
                        activeShieldGroup = null;
                    }
                    else
                    {
                        activeShieldGroup.panelTrans.localPosition = pos;
                    }
                }
                break;
            default:
                break;
        }

        if (activeShieldGroup != null && guiMode != ShieldGUIMode.MovingOut)
        {
            // Shows the remaining fraction using the group's own duration; 3.25 s into 13 s gives
            // 0.75.
            activeShieldGroup.slider.value = Mathf.Clamp((activeShieldGroup.wearOffTime - shieldWearOffTimer) / activeShieldGroup.wearOffTime, 0f, 1f);
        }
    }
}
