/*
 * Drives the difficulty-selection screen of the menu: it unlocks difficulty buttons by player
 * rank, slides the screen's widgets in and out, and starts a game once a difficulty is picked.
 * Awake looks up the scene objects by name and locks the three higher difficulties.
 * ActivateDifficultyMenu reruns the rank checks and tweens everything in, and
 * DeactivateDifficultyMenu tweens it out. Picking Easy before the initial controls were ever shown
 * opens a controls panel whose buttons store a control scheme, save it and then start. Other picks
 * go straight to the StartGame coroutine, which fades a full-screen sprite to opaque before
 * handing off to Utility.StartGame.
 */
using UnityEngine;
using System.Collections;

public class MenuDifficultyManager : MonoBehaviour
{
    // Difficulty Settings
    MenuPopupTweener btnDifficultyEasyTweener;
    MenuPopupTweener btnDifficultyNormalTweener;
    MenuPopupTweener btnDifficultyHardTweener;
    MenuPopupTweener btnDifficultyNightmareTweener;

    /// <summary>
    /// Only the three lockable difficulties keep a button reference, so each can be disabled below
    /// its rank.
    /// </summary>
    UIButton btnDifficultyNormal;
    UIButton btnDifficultyHard;
    UIButton btnDifficultyNightmare;

    /// <summary>
    /// A rank panel covers a locked button and is hidden once that rank requirement is met.
    /// </summary>
    GameObject panelDifficultyRankNormal;
    GameObject panelDifficultyRankHard;
    GameObject panelDifficultyRankNightmare;

    MenuItemTweener panelDifficultyBottomLeft;
    MenuItemTweenerWithoutAnchor lblDifficultyHeader;

    // Initial Controls
    MenuPopupTweener panelInitialControls;

    // Start Game
    GameObject panelTransparencyStartGame;
    UISprite transparentBackgroundStartGame;
    /// <summary>
    /// Alpha of the start-game fade, raised from 0 toward 1 by StartGame and kept in this field
    /// between frames of the coroutine.
    /// </summary>
    float startGamePanelAlpha = 0.0f;

    // Other
    MenuManager menuManager;
    MessageBoxManager messageBoxManager;
    AudioManager audioManager;

    private void Awake ()
    {
        // MenuManager and MessageBoxManager must sit on the same GameObject as this component,
        // while the audio manager is found by its scene name.
        menuManager = GetComponent< MenuManager >();
        messageBoxManager = GetComponent< MessageBoxManager >();

        audioManager = GameObject.Find( "Audio Manager" ).GetComponent< AudioManager >();

        // Initial Controls
        panelInitialControls = GameObject.Find( "panelInitialControls" ).GetComponent< MenuPopupTweener >();
        // The panel is found before it is deactivated because GameObject.Find only returns active
        // objects; reversing the order would make the lookup return null.
        panelInitialControls.gameObject.SetActive( false );

        panelTransparencyStartGame = GameObject.Find( "panelTransparencyStartGame" );
        transparentBackgroundStartGame = GameObject.Find( "transparentBackgroundStartGame" ).GetComponent< UISprite >();

        panelTransparencyStartGame.SetActive( false );

        // Difficulty Settings
        btnDifficultyEasyTweener = GameObject.Find( "btnDifficultyEasyHolder" ).GetComponent< MenuPopupTweener >();
        btnDifficultyNormalTweener = GameObject.Find( "btnDifficultyNormalHolder" ).GetComponent< MenuPopupTweener >();
        btnDifficultyHardTweener = GameObject.Find( "btnDifficultyHardHolder" ).GetComponent< MenuPopupTweener >();
        btnDifficultyNightmareTweener = GameObject.Find( "btnDifficultyNightmareHolder" ).GetComponent< MenuPopupTweener >();

        btnDifficultyNormal = GameObject.Find( "btnDifficultyNormal" ).GetComponent< UIButton >();
        btnDifficultyHard = GameObject.Find( "btnDifficultyHard" ).GetComponent< UIButton >();
        btnDifficultyNightmare = GameObject.Find( "btnDifficultyNightmare" ).GetComponent< UIButton >();

        panelDifficultyRankNormal = GameObject.Find( "panelDifficultyRankNormal" );
        panelDifficultyRankHard = GameObject.Find( "panelDifficultyRankHard" );
        panelDifficultyRankNightmare = GameObject.Find( "panelDifficultyRankNightmare" );

        // All three start locked, then each rank threshold unlocks its button and hides its rank
        // panel; for example rank 12 unlocks Normal and Hard, while Nightmare stays locked with
        // its rank panel shown.
        btnDifficultyNormal.isEnabled = false;
        btnDifficultyHard.isEnabled = false;
        btnDifficultyNightmare.isEnabled = false;

        if ( Globals.playerStats.rank >= 3 )
        {
            btnDifficultyNormal.isEnabled = true;
            panelDifficultyRankNormal.SetActive( false );
        }

        if ( Globals.playerStats.rank >= 12 )
        {
            btnDifficultyHard.isEnabled = true;
            panelDifficultyRankHard.SetActive( false );
        }

        if ( Globals.playerStats.rank >= 20 )
        {
            btnDifficultyNightmare.isEnabled = true;
            panelDifficultyRankNightmare.SetActive( false );
        }

        panelDifficultyBottomLeft = GameObject.Find( "panelDifficultyBottomLeft" ).GetComponent< MenuItemTweener >();
        lblDifficultyHeader = GameObject.Find( "lblDifficultyHeader" ).GetComponent< MenuItemTweenerWithoutAnchor >();
    }

    private void Start ()
    {
    }

    private void FixedUpdate ()
    {
        // Until the initial controls have been shown, every physics step adds one accelerometer y
        // sample to a global running sum and adds one to the sample count; at a 0.02 s fixed step,
        // 10 seconds in the menu gives a count of 500.
        if ( Globals.playerActions.everShownInitialControls == false )
        {
            Globals.yCalibrationCountForInitialControl += 1;
            Globals.yCalibrationForInitialControl += Input.acceleration.y;
        }
    }

    // Difficulty Screen
    public void ActivateDifficultyMenu ( float delay )
    {
        // The checks repeat here because rank may have risen since Awake; they only unlock, so a
        // button unlocked earlier stays unlocked.
        if ( Globals.playerStats.rank >= 3 )
        {
            btnDifficultyNormal.isEnabled = true;
            panelDifficultyRankNormal.SetActive( false );
        }

        if ( Globals.playerStats.rank >= 12 )
        {
            btnDifficultyHard.isEnabled = true;
            panelDifficultyRankHard.SetActive( false );
        }

        if ( Globals.playerStats.rank >= 20 )
        {
            btnDifficultyNightmare.isEnabled = true;
            panelDifficultyRankNightmare.SetActive( false );
        }

        // The same timer reset and global delay precede every MoveIn or MoveOut group in this
        // class, with a delay of 0 where a popup must appear at once.
        MenuGlobals.menuAnimationTimer = 0.0f;
        MenuGlobals.menuButtonGlobalDelay = delay;
        MenuGlobals.menuState = MenuState.DifficultyMenu;

        panelDifficultyBottomLeft.MoveIn( false );
        btnDifficultyEasyTweener.MoveIn( false );
        btnDifficultyNormalTweener.MoveIn( false );
        btnDifficultyHardTweener.MoveIn( false );
        btnDifficultyNightmareTweener.MoveIn( false );
        lblDifficultyHeader.MoveIn();
    }

    public void DeactivateDifficultyMenu ( float delay )
    {
        MenuGlobals.menuAnimationTimer = 0.0f;
        MenuGlobals.menuButtonGlobalDelay = delay;

        panelDifficultyBottomLeft.MoveOut( false );
        btnDifficultyEasyTweener.MoveOut( false );
        btnDifficultyNormalTweener.MoveOut( false );
        btnDifficultyHardTweener.MoveOut( false );
        btnDifficultyNightmareTweener.MoveOut( false );
        lblDifficultyHeader.MoveOut();
    }

    public void OnEasyClicked ()
    {
        // Easy is never rank-locked, so there is no rank check; the difficulty index, from 0 to 3,
        // is stored before either start path runs.
        Globals.gameStats.selectedDifficulty = 0; // Easy

        // A first-time player is routed through the controls panel instead of starting; the
        // panel's buttons start the game themselves.
        if ( Globals.playerActions.everShownInitialControls == true )
        {
            StartCoroutine( "StartGame" );
        }
        else
        {
            // Zero delay lets the controls popup tween in immediately over the transparent
            // background.
            MenuGlobals.menuAnimationTimer = 0.0f;
            MenuGlobals.menuButtonGlobalDelay = 0.0f;

            menuManager.ActivateTransparentBackground();

            panelInitialControls.gameObject.SetActive( true );
            panelInitialControls.MoveIn( false );
            MenuGlobals.isPanelInitialControlsActive = true;
        }
    }

    public void OnNormalClicked ()
    {
        // The handler repeats the rank check, so a click reaching a locked button still cannot
        // start that difficulty; for example, rank 2 returns here without changing
        // selectedDifficulty.
        if ( Globals.playerStats.rank < 3 )
        {
            return;
        }

        Globals.gameStats.selectedDifficulty = 1; // Normal
        // StartCoroutine with a string looks the method up by name, so renaming StartGame breaks
        // these calls without a compile error.
        StartCoroutine( "StartGame" );
    }

    public void OnHardClicked ()
    {
        if ( Globals.playerStats.rank < 12 )
        {
            return;
        }

        Globals.gameStats.selectedDifficulty = 2; // Hard
        StartCoroutine( "StartGame" );
    }

    public void OnNightmareClicked ()
    {
        if ( Globals.playerStats.rank < 20 )
        {
            return;
        }

        Globals.gameStats.selectedDifficulty = 3; // Nightmare
        StartCoroutine( "StartGame" );
    }

    // Initial Controls
    public void OnInitialControlsCloseClicked ()
    {
        // Button input is ignored unless the menu is in Ready button mode, for example while an
        // animation is still running.
        if ( MenuGlobals.menuButtonMode != MenuButtonMode.Ready )
        {
            return;
        }

        // Zero delay makes the controls panel tween out immediately, together with the transparent
        // background removed below.
        MenuGlobals.menuAnimationTimer = 0.0f;
        MenuGlobals.menuButtonGlobalDelay = 0.0f;

        menuManager.DeactivateTransparentBackground();

        panelInitialControls.MoveOut( false );
        MenuGlobals.isPanelInitialControlsActive = false;

        MenuGlobals.menuGarbageCollectorTimer = 0.0f;
    }

    public void OnInitialControls3Clicked ()
    {
        if ( MenuGlobals.menuButtonMode != MenuButtonMode.Ready )
        {
            return;
        }

        // Option 3 stores touch for vertical and tilt for horizontal control; option 2 below
        // stores touch for both.
        Globals.controlSettings.verticalControllerMode = ControllerMode.Touch;
        Globals.controlSettings.horizontalControllerMode = ControllerMode.Tilt;

        // The shown flag is set before saving so the next Easy click starts directly; the three
        // saves persist the settings, the flag and the remaining game data before the fade begins.
        Globals.playerActions.everShownInitialControls = true;
        SaveManager.SaveSettings();
        SaveManager.SavePlayerActions();
        SaveManager.SaveAllGameData();

        StartCoroutine( "StartGame" );
    }
    
    public void OnInitialControls2Clicked ()
    {
        if ( MenuGlobals.menuButtonMode != MenuButtonMode.Ready )
        {
            return;
        }

        Globals.controlSettings.verticalControllerMode = ControllerMode.Touch;
        Globals.controlSettings.horizontalControllerMode = ControllerMode.Touch;

        Globals.playerActions.everShownInitialControls = true;
        SaveManager.SaveSettings();
        SaveManager.SavePlayerActions();
        SaveManager.SaveAllGameData();

        StartCoroutine( "StartGame" );
    }
    
    public void OnInitialControls1Clicked ()
    {
        if ( MenuGlobals.menuButtonMode != MenuButtonMode.Ready )
        {
            return;
        }

        // Option 1 sets neither the controls nor the shown flag here; it only opens a
        // CalibrateAndGo message box with the calibrate text and a play label.
        messageBoxManager.MoveIn( MessageBoxType.CalibrateAndGo, LanguageHelper.GetInitialControlsCalibrateText(), LanguageHelper.GetPlayText(), true, true, false );
	}

    private IEnumerator StartGame ()
    {
        // The fade panel is switched on first so the sprite is visible while its alpha rises.
        panelTransparencyStartGame.SetActive( true );
        audioManager.FadeOutMenuMusic();

        // Alpha grows by 2 × deltaTime per frame, capped at 1, so from 0 it passes 0.98 after
        // about 0.49 s, or about 30 frames at 60 fps; the loop yields once per frame.
        while ( startGamePanelAlpha < 0.98f )
        {
            startGamePanelAlpha = Mathf.Min( 1.0f, startGamePanelAlpha + ( Time.deltaTime * 2.0f ) );

            Color colour = transparentBackgroundStartGame.color;
            colour.a = startGamePanelAlpha;

            transparentBackgroundStartGame.color = colour;

            yield return null;
        }

        // The scene hand-off runs only after the fade loop has finished.
        Utility.StartGame();
    }
}
