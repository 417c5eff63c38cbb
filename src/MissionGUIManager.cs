/*
 * Drives the post-run mission and progression popups: it shows the three active missions, swaps
 * out the finished ones, turns score and finished missions into experience, and then plays a chain
 * of animations for a level-up and a rank-up. HandleCompletedMissions starts the chain and hands
 * its accumulated delay to HandleLevel. HandleLevel writes the new stats to Globals.playerStats at
 * once and then starts an iTween sequence. Each iTween completion callback, named by string,
 * starts the next step. Buttons registered through AddButtonToDisable stay disabled from the start
 * of the chain until its last step, and the optional tired panel is then shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every UI reference is found by GameObject name in Awake, so the scene must contain objects with
/// exactly these names.
/// </summary>
public class MissionGUIManager : MonoBehaviour
{
	// level sparkles
    ParticleSystem sparkles;
    Transform sparklesTrans;

	// general
    UIPanel panelTransparency2;

    // popup menu mission objectives
    UILabel lblPopupMenuObjective1Current;
    UILabel lblPopupMenuObjective2Current;
    UILabel lblPopupMenuObjective3Current;

    UISlider progPopupMenuObjective1Current;
    UISlider progPopupMenuObjective2Current;
    UISlider progPopupMenuObjective3Current;

    GameObject imgPopupMenuObjective1CurrentOk;
    GameObject imgPopupMenuObjective2CurrentOk;
    GameObject imgPopupMenuObjective3CurrentOk;

    UILabel lblPopupMenuObjective1New;
    UILabel lblPopupMenuObjective2New;
    UILabel lblPopupMenuObjective3New;

    GameObject panelPopupMenuObjective1Current;
    GameObject panelPopupMenuObjective2Current;
    GameObject panelPopupMenuObjective3Current;
    GameObject panelPopupMenuObjective1New;
    GameObject panelPopupMenuObjective2New;
    GameObject panelPopupMenuObjective3New;

    PanelShaker panelShaker;
    
    // popup menu level
    UILabel lblPopupMenuLevelValue;
    /// <summary>
    /// Kept so the level label can shrink and grow back to its original size after the level number
    /// changes.
    /// </summary>
    Vector3 lblPopupMenuLevelValueInitialScale;
    Transform lblPopupMenuLevelValueTrans;

    UISlider progPopupMenuLevel;
    
    MenuPopupTweener panelLevelAward;
    UILabel lblLevelAwardCoinValue;
    UILabel lblLevelAwardText;
    
    // popup menu rank
    Transform panelPopupMenuRankTrans;

    UILabel lblPopupMenuRank;					// text label displaying the current rank

    GameObject imgPopupMenuRank0;
    GameObject imgPopupMenuRank1;
    GameObject imgPopupMenuRank2;
    GameObject imgPopupMenuRank3;
    GameObject imgPopupMenuRank4;
    GameObject imgPopupMenuRank5;
    GameObject imgPopupMenuRank6;
    GameObject imgPopupMenuRank7;
    GameObject imgPopupMenuRank8;
    GameObject imgPopupMenuRank9;
    GameObject imgPopupMenuRank10;
    GameObject imgPopupMenuRank11;
    GameObject imgPopupMenuRank12;
    GameObject imgPopupMenuRank13;
    GameObject imgPopupMenuRank14;
    GameObject imgPopupMenuRank15;
    GameObject imgPopupMenuRank16;
    GameObject imgPopupMenuRank17;
    GameObject imgPopupMenuRank18;
    GameObject imgPopupMenuRank19;
    GameObject imgPopupMenuRank20;

    MenuPopupTweener panelRankAward;
    UILabel lblRankAwardCoinValue;
    UILabel lblRankAwardGemValue;
    UILabel lblRankAwardText1;
    UILabel lblRankAwardText2;

    UILabel lblPopupMenuMultiplierValue;		// label displaying the current score multiplier in the Level award screen

    // level / rank up state
    int levelBefore;
    /// <summary>
    /// Level-up and rank-up results are computed once in HandleLevel and then read by the later
    /// animation callbacks, so these fields must stay unchanged until the chain ends.
    /// </summary>
    int expBefore;
    int expAnimateTo;
    int expToNextLevel;
    bool isLevelUp;
    int levelAfter;
    int expAfter;

    /// <summary>
    /// isRankUp can only be true when isLevelUp is true, so the rank sequence always comes after
    /// the level award.
    /// </summary>
    int rankBefore;
    bool isRankUp;
    int rankAfter;

	// tired panel
	public bool hasTiredPanel;
	/// <summary>
	/// Set on each HandleCompletedMissions call; it also decides whether OnDestroy unsubscribes
	/// from the video event.
	/// </summary>
	bool showTiredPanel;
	List<UIButton> buttonsToDisable = new List<UIButton>();
	MenuItemTweenerWithoutAnchor panelTired;
	/// <summary>
	/// Allows one 500-coin video reward each time the tired panel is shown; it is reset to true
	/// when the panel moves in.
	/// </summary>
	bool isVideoAwardPermitted = true;

	// extras
	MissionManager missionManager;
	AudioManager audioManager;
	MessageBoxManager messageBoxManager;

    /// <summary>
    /// GameObject.Find returns only active objects, so each panel is looked up first and only
    /// hidden after its lookup.
    /// </summary>
    void Awake()
    {
		missionManager = GameObject.Find("Main Manager").GetComponent<MissionManager>();
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		messageBoxManager = GetComponent<MessageBoxManager>();

        lblPopupMenuLevelValue = GameObject.Find("lblPopupMenuLevelValue").GetComponent<UILabel>();
        // The initial scale is read before any tween changes it, so later tweens restore this
        // exact size.
        lblPopupMenuLevelValueInitialScale = GameObject.Find("lblPopupMenuLevelValue").transform.localScale;
        lblPopupMenuLevelValueTrans = GameObject.Find("lblPopupMenuLevelValue").transform;

        progPopupMenuLevel = GameObject.Find("progPopupMenuLevel").GetComponent<UISlider>();

        panelLevelAward = GameObject.Find("panelLevelAward").GetComponent<MenuPopupTweener>();
        lblLevelAwardCoinValue = GameObject.Find("lblLevelAwardCoinValue").GetComponent<UILabel>();
        lblLevelAwardText = GameObject.Find("lblLevelAwardText").GetComponent<UILabel>();
        // The level award panel starts hidden and is activated only in OnExperienceGainBarComplete
        // when a level-up happens.
        panelLevelAward.gameObject.SetActive(false);

        panelPopupMenuRankTrans = GameObject.Find("panelPopupMenuRank").transform;

        lblPopupMenuRank = GameObject.Find("lblPopupMenuRank").GetComponent<UILabel>();

        // All 21 rank images are found before any is deactivated, because GameObject.Find could no
        // longer reach a hidden one.
        imgPopupMenuRank0 = GameObject.Find("imgPopupMenuRank0");
        imgPopupMenuRank1 = GameObject.Find("imgPopupMenuRank1");
        imgPopupMenuRank2 = GameObject.Find("imgPopupMenuRank2");
        imgPopupMenuRank3 = GameObject.Find("imgPopupMenuRank3");
        imgPopupMenuRank4 = GameObject.Find("imgPopupMenuRank4");
        imgPopupMenuRank5 = GameObject.Find("imgPopupMenuRank5");
        imgPopupMenuRank6 = GameObject.Find("imgPopupMenuRank6");
        imgPopupMenuRank7 = GameObject.Find("imgPopupMenuRank7");
        imgPopupMenuRank8 = GameObject.Find("imgPopupMenuRank8");
        imgPopupMenuRank9 = GameObject.Find("imgPopupMenuRank9");
        imgPopupMenuRank10 = GameObject.Find("imgPopupMenuRank10");
        imgPopupMenuRank11 = GameObject.Find("imgPopupMenuRank11");
        imgPopupMenuRank12 = GameObject.Find("imgPopupMenuRank12");
        imgPopupMenuRank13 = GameObject.Find("imgPopupMenuRank13");
        imgPopupMenuRank14 = GameObject.Find("imgPopupMenuRank14");
        imgPopupMenuRank15 = GameObject.Find("imgPopupMenuRank15");
        imgPopupMenuRank16 = GameObject.Find("imgPopupMenuRank16");
        imgPopupMenuRank17 = GameObject.Find("imgPopupMenuRank17");
        imgPopupMenuRank18 = GameObject.Find("imgPopupMenuRank18");
        imgPopupMenuRank19 = GameObject.Find("imgPopupMenuRank19");
        imgPopupMenuRank20 = GameObject.Find("imgPopupMenuRank20");

        imgPopupMenuRank0.SetActive(false);
        imgPopupMenuRank1.SetActive(false);
        imgPopupMenuRank2.SetActive(false);
        imgPopupMenuRank3.SetActive(false);
        imgPopupMenuRank4.SetActive(false);
        imgPopupMenuRank5.SetActive(false);
        imgPopupMenuRank6.SetActive(false);
        imgPopupMenuRank7.SetActive(false);
        imgPopupMenuRank8.SetActive(false);
        imgPopupMenuRank9.SetActive(false);
        imgPopupMenuRank10.SetActive(false);
        imgPopupMenuRank11.SetActive(false);
        imgPopupMenuRank12.SetActive(false);
        imgPopupMenuRank13.SetActive(false);
        imgPopupMenuRank14.SetActive(false);
        imgPopupMenuRank15.SetActive(false);
        imgPopupMenuRank16.SetActive(false);
        imgPopupMenuRank17.SetActive(false);
        imgPopupMenuRank18.SetActive(false);
        imgPopupMenuRank19.SetActive(false);
        imgPopupMenuRank20.SetActive(false);

        panelRankAward = GameObject.Find("panelRankAward").GetComponent<MenuPopupTweener>();
        lblRankAwardCoinValue = GameObject.Find("lblRankAwardCoinValue").GetComponent<UILabel>();
        lblRankAwardGemValue = GameObject.Find("lblRankAwardGemValue").GetComponent<UILabel>();
        lblRankAwardText1 = GameObject.Find("lblRankAwardText1").GetComponent<UILabel>();
        lblRankAwardText2 = GameObject.Find("lblRankAwardText2").GetComponent<UILabel>();
        panelRankAward.gameObject.SetActive(false);

        lblPopupMenuMultiplierValue = GameObject.Find("lblPopupMenuMultiplierValue").GetComponent<UILabel>();
        // The multiplier is shown with an "X" suffix; with a multiplier of 15 the label reads
        // "15X".
        lblPopupMenuMultiplierValue.text = Globals.playerStats.scoreMultiplier.ToString() + "X";

        panelTransparency2 = GameObject.Find("panelTransparency2").GetComponent<UIPanel>();

		// hasTiredPanel is a public, serialized flag, so panelTired exists only in scenes that
		// enable it, and every use of panelTired sits behind showTiredPanel.
		if (hasTiredPanel)
        	panelTired = GameObject.Find("panelTired").GetComponent<MenuItemTweenerWithoutAnchor>();

        AwakeActiveMissions();
    }

    /// <summary>
    /// Caches the per-mission widgets and fills them from the first three entries of
    /// activeMissionList, which must hold at least three valid indexes into missionList.
    /// </summary>
    void AwakeActiveMissions()
    {
        panelPopupMenuObjective1Current = GameObject.Find("panelPopupMenuObjective1Current");
        panelPopupMenuObjective2Current = GameObject.Find("panelPopupMenuObjective2Current");
        panelPopupMenuObjective3Current = GameObject.Find("panelPopupMenuObjective3Current");
        panelPopupMenuObjective1New = GameObject.Find("panelPopupMenuObjective1New");
        panelPopupMenuObjective2New = GameObject.Find("panelPopupMenuObjective2New");
        panelPopupMenuObjective3New = GameObject.Find("panelPopupMenuObjective3New");

        lblPopupMenuObjective1Current = GameObject.Find("lblPopupMenuObjective1Current").GetComponent<UILabel>();
        lblPopupMenuObjective2Current = GameObject.Find("lblPopupMenuObjective2Current").GetComponent<UILabel>();
        lblPopupMenuObjective3Current = GameObject.Find("lblPopupMenuObjective3Current").GetComponent<UILabel>();
        lblPopupMenuObjective1New = GameObject.Find("lblPopupMenuObjective1New").GetComponent<UILabel>();
        lblPopupMenuObjective2New = GameObject.Find("lblPopupMenuObjective2New").GetComponent<UILabel>();
        lblPopupMenuObjective3New = GameObject.Find("lblPopupMenuObjective3New").GetComponent<UILabel>();

        Mission mis1 = missionManager.missionList[missionManager.activeMissionList[0]];
        Mission mis2 = missionManager.missionList[missionManager.activeMissionList[1]];
        Mission mis3 = missionManager.missionList[missionManager.activeMissionList[2]];
        lblPopupMenuObjective1Current.text = LanguageHelper.GetMissionText(mis1.missionType, mis1.targetCount);
        lblPopupMenuObjective2Current.text = LanguageHelper.GetMissionText(mis2.missionType, mis2.targetCount);
        lblPopupMenuObjective3Current.text = LanguageHelper.GetMissionText(mis3.missionType, mis3.targetCount);

        progPopupMenuObjective1Current = GameObject.Find("progPopupMenuObjective1Current").GetComponent<UISlider>();
        progPopupMenuObjective2Current = GameObject.Find("progPopupMenuObjective2Current").GetComponent<UISlider>();
        progPopupMenuObjective3Current = GameObject.Find("progPopupMenuObjective3Current").GetComponent<UISlider>();

        imgPopupMenuObjective1CurrentOk = GameObject.Find("imgPopupMenuObjective1CurrentOk");
        imgPopupMenuObjective2CurrentOk = GameObject.Find("imgPopupMenuObjective2CurrentOk");
        imgPopupMenuObjective3CurrentOk = GameObject.Find("imgPopupMenuObjective3CurrentOk");

        panelShaker = GameObject.Find("Panel").GetComponent<PanelShaker>();

        // Also fills the progress bars, which the label assignments above do not set.
        UpdateActiveMissions();
    }

	/// <summary>
	/// Buttons registered here are switched off while the reward animations run and switched back
	/// on at the end of the chain.
	/// </summary>
	public void AddButtonToDisable(UIButton button)
	{
		buttonsToDisable.Add(button);
	}

	/// <summary>
	/// Passing true also moves in the tired panel when this run asked for it, so the panel appears
	/// only after the whole award chain has finished.
	/// </summary>
	void SetButtonsEnabled(bool enabled)
	{
		foreach(UIButton button in buttonsToDisable)
			button.isEnabled = enabled;

		if (showTiredPanel && enabled)
		{
			isVideoAwardPermitted = true;

			// The global delay is cleared so that the tired panel's move-in is not held back by a
			// value left over from the mission tweens.
			MenuGlobals.menuButtonGlobalDelay = 0;
			panelTired.MoveIn();
		}
	}

    /// <summary>
    /// A progress bar's value is currentCount / targetCount; for example, 3 of 10 gives 0.3.
    /// </summary>
    public void UpdateActiveMissions()
    {
        Mission mis1 = missionManager.missionList[missionManager.activeMissionList[0]];
        Mission mis2 = missionManager.missionList[missionManager.activeMissionList[1]];
        Mission mis3 = missionManager.missionList[missionManager.activeMissionList[2]];
        lblPopupMenuObjective1Current.text = LanguageHelper.GetMissionText(mis1.missionType, mis1.targetCount);
        lblPopupMenuObjective2Current.text = LanguageHelper.GetMissionText(mis2.missionType, mis2.targetCount);
        lblPopupMenuObjective3Current.text = LanguageHelper.GetMissionText(mis3.missionType, mis3.targetCount);

        progPopupMenuObjective1Current.value = (float)mis1.currentCount / (float)mis1.targetCount;
        progPopupMenuObjective2Current.value = (float)mis2.currentCount / (float)mis2.targetCount;
        progPopupMenuObjective3Current.value = (float)mis3.currentCount / (float)mis3.targetCount;
    }

	/// <summary>
	/// Unsubscribes only when showTiredPanel is set, which matches the subscription made in
	/// HandleCompletedMissions.
	/// </summary>
	void OnDestroy()
	{
		if (showTiredPanel)
			TPVideoManager.videoCompleted -= OnVideoCompleted;
	}

    /// <summary>
    /// For each completed mission slot it schedules three tweens: the check mark moves in at
    /// currentDelay, the old panel moves out 0.8 s later, and the new panel moves in 1.3 s later.
    /// It then replaces the slot's entry in activeMissionList. For example, with delay 1 and
    /// missions 1 and 3 completed, slot 1 runs at 1, 1.8 and 2.3 s and slot 3 runs at 3, 3.8 and
    /// 4.3 s. HandleLevel then starts at 4.5 s.
    /// </summary>
    public void HandleCompletedMissions(float delay, bool showTired=false)
    {
		showTiredPanel = showTired;

		if (showTiredPanel)
			TPVideoManager.videoCompleted += OnVideoCompleted;

		// The call that enables buttons again is made in OnExperienceGainBarComplete,
		// OnLevelAwardCloseClicked or OnRankAwardCloseClicked, depending on whether a level-up and
		// a rank-up occurred.
		SetButtonsEnabled(false); // disallow any button interaction during the awards/animation.

        Mission mis1 = missionManager.missionList[missionManager.activeMissionList[0]];
        Mission mis2 = missionManager.missionList[missionManager.activeMissionList[1]];
        Mission mis3 = missionManager.missionList[missionManager.activeMissionList[2]];

        // Counts finished missions; each one adds a fifth of the experience required for the next
        // level in HandleLevel.
        int numCompletedMissions = 0;
        float currentDelay = delay;

        if (mis1.isCompleted)
        {
            numCompletedMissions++;
            // The replacement mission's index is taken before its "new" label is filled, so that
            // the panel moving in already shows the next objective.
            int mis1New = missionManager.GetNextAvailableMissionIndex();
            Mission mis1NewObject = missionManager.missionList[mis1New];
            lblPopupMenuObjective1New.text = LanguageHelper.GetMissionText(mis1NewObject.missionType, mis1NewObject.targetCount);

            MenuMissionOkTweener tweenImgPopupMenuObjective1CurrentOkIn = imgPopupMenuObjective1CurrentOk.GetComponent<MenuMissionOkTweener>();
            // Before each tween call, menuButtonGlobalDelay is set to that tween's own offset from
            // currentDelay.
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0f;
            tweenImgPopupMenuObjective1CurrentOkIn.MoveIn();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective1CurrentOut = panelPopupMenuObjective1Current.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0.8f;
            tweenPanelPopupMenuObjective1CurrentOut.MoveOut();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective1NewIn = panelPopupMenuObjective1New.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 1.3f;
            tweenPanelPopupMenuObjective1NewIn.MoveIn();

            // The new index is written only after the old mission object has been read above; the
            // current panels keep showing the old text until UpdateActiveMissions runs again.
            missionManager.activeMissionList[0] = mis1New;
            currentDelay += 2f; // this ensures that each successive replacement has a delay of minimum 2 secs
        }

        if (mis2.isCompleted)
        {
            numCompletedMissions++;
            int mis2New = missionManager.GetNextAvailableMissionIndex();
            Mission mis2NewObject = missionManager.missionList[mis2New];
            lblPopupMenuObjective2New.text = LanguageHelper.GetMissionText(mis2NewObject.missionType, mis2NewObject.targetCount);

            MenuMissionOkTweener tweenImgPopupMenuObjective2CurrentOkIn = imgPopupMenuObjective2CurrentOk.GetComponent<MenuMissionOkTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0f;
            tweenImgPopupMenuObjective2CurrentOkIn.MoveIn();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective2CurrentOut = panelPopupMenuObjective2Current.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0.8f;
            tweenPanelPopupMenuObjective2CurrentOut.MoveOut();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective2NewIn = panelPopupMenuObjective2New.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 1.3f;
            tweenPanelPopupMenuObjective2NewIn.MoveIn();

            missionManager.activeMissionList[1] = mis2New;
            currentDelay += 2f; // this ensures that each successive replacement has a delay of minimum 2 secs
        }

        if (mis3.isCompleted)
        {
            numCompletedMissions++;
            int mis3New = missionManager.GetNextAvailableMissionIndex();
            Mission mis3NewObject = missionManager.missionList[mis3New];
            lblPopupMenuObjective3New.text = LanguageHelper.GetMissionText(mis3NewObject.missionType, mis3NewObject.targetCount);

            MenuMissionOkTweener tweenImgPopupMenuObjective3CurrentOkIn = imgPopupMenuObjective3CurrentOk.GetComponent<MenuMissionOkTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0f;
            tweenImgPopupMenuObjective3CurrentOkIn.MoveIn();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective3CurrentOut = panelPopupMenuObjective3Current.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 0.8f;
            tweenPanelPopupMenuObjective3CurrentOut.MoveOut();

            MenuMissionPanelTweener tweenPanelPopupMenuObjective3NewIn = panelPopupMenuObjective3New.GetComponent<MenuMissionPanelTweener>();
            MenuGlobals.menuButtonGlobalDelay = currentDelay + 1.3f;
            tweenPanelPopupMenuObjective3NewIn.MoveIn();

            missionManager.activeMissionList[2] = mis3New;
            // The last slot adds only 1.5 s, so the experience bar starts shortly after the third
            // new panel moves in at +1.3 s.
            currentDelay += 1.5f;
        }

        // The accumulated delay makes the experience bar wait until all mission swaps have been
        // scheduled.
        HandleLevel(currentDelay, numCompletedMissions);
    }

    /// <summary>
    /// Computes the new level, experience and rank, and commits them with their coin and gem awards
    /// before any animation plays. The bar then animates from the old experience to the capped new
    /// value.
    /// </summary>
    void HandleLevel(float delay, int numCompletedMissions)
    {
        levelBefore = Globals.playerStats.level;
        expBefore = Globals.playerStats.experience;
        expToNextLevel = Utility.CalculateExpToNextLevel(levelBefore);
        // Multiplication binds before division, so the term is (missions × required) / 5. Example:
        // 300 exp, score 150, 2 missions and 1000 required give 300 + 150 + 400 = 850.
        expAnimateTo = expBefore + (int)(Globals.gameStats.score) + numCompletedMissions * expToNextLevel / 5; // 1 mission = 20% of required exp
        isLevelUp = expAnimateTo >= expToNextLevel;
        // The target is clamped to the bar's maximum. For example, 700 + 200 + 200 = 1100 against
        // 1000 means a level-up, and the bar stops at 1000.
        expAnimateTo = Mathf.Min(expAnimateTo, expToNextLevel);
        levelAfter = isLevelUp ? levelBefore + 1 : levelBefore;
        // After a level-up the experience restarts at 0, so anything beyond the requirement (100
        // in the example above) is not carried over.
        expAfter = isLevelUp ? 0 : expAnimateTo;

        rankBefore = Globals.playerStats.rank;
        // A rank is gained only when the new level is a multiple of 3 and the rank is below 20.
        // For example, going from level 5 to 6 at rank 4 gives rank 5.
        isRankUp = isLevelUp && rankBefore < 20 && levelAfter % 3 == 0;
        rankAfter = isRankUp ? rankBefore + 1 : rankBefore;

        // update player stats
        Globals.playerStats.level = levelAfter;
        Globals.playerStats.experience = expAfter;
        Globals.playerStats.rank = rankAfter;
        // The multiplier follows the rank directly; rank 5 gives 15.
        Globals.playerStats.scoreMultiplier = 10 + rankAfter;

        // coin award of current level
        if (isLevelUp)
        {
            // The coin award is added to both the spendable and the lifetime totals. The same
            // award is recalculated later for the label in OnLevelValueMoveInComplete.
            int levelAwardCoin = Utility.CalculateLevelAwardCoin(levelAfter);
            Globals.playerStats.totalCoins += levelAwardCoin;
            Globals.playerStats.lifetimeCoins += levelAwardCoin;
        }

        // coin and gem award of current rank
        if (isRankUp)
        {
            int rankAwardCoin = Utility.CalculateRankAwardCoin(rankAfter);
            Globals.playerStats.totalCoins += rankAwardCoin;
            Globals.playerStats.lifetimeCoins += rankAwardCoin;
            int rankAwardGem = Utility.CalculateRankAwardGem(rankAfter);

            Globals.playerStats.totalGems += rankAwardGem;
            Globals.playerStats.lifetimeGems += rankAwardGem;
        }

        // label display
        lblPopupMenuLevelValue.text = levelBefore.ToString();

        // progress bar display
        progPopupMenuLevel.value = (float)expBefore / (float)expToNextLevel;

        // The rank panel shows the old rank first; the new rank appears only during the rank-up
        // animation.
        UpdateRankPanel(rankBefore);

        // experience bar animation; bar keeps animating till expAnimateTo, maximum = expToNextLevel
        iTween.ValueTo(gameObject,
            iTween.Hash("from", (float)expBefore,
                "to", (float)expAnimateTo,
                "delay", delay,
                "time", (float)(expAnimateTo - expBefore) / (float)expToNextLevel * 2.0f,
                "ignoretimescale", Time.timeScale <= 0.9f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "OnExperienceGainBarUpdate",
                "oncomplete", "OnExperienceGainBarComplete"
            ));
    }

    /// <summary>
    /// Receives the tweened experience value and turns it into a fraction of the bar.
    /// </summary>
    void OnExperienceGainBarUpdate(float val)
    {
        progPopupMenuLevel.value = val / (float)expToNextLevel;
    }

    /// <summary>
    /// Without a level-up the chain ends here. With a level-up the level label shrinks, then its
    /// number changes, then it grows back.
    /// </summary>
    void OnExperienceGainBarComplete()
    {
        if (isLevelUp)
        {
            panelLevelAward.gameObject.SetActive(true);
            MenuGlobals.isPanelLevelAwardActive = true;

            // Shrinks the label to a near-zero scale over 0.6 s. The tween uses unscaled time
            // whenever the game's timeScale is at or below 0.9.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", lblPopupMenuLevelValueInitialScale,
                    "to", new Vector3(0.01f, 0.01f, 0.01f),
                    "time", 0.6f,
                    "ignoretimescale", Time.timeScale <= 0.9f,
                    "easetype", iTween.EaseType.easeInBack,
                    "onupdate", "OnLevelValueMoveOutUpdate",
                    "oncomplete", "OnLevelValueMoveOutComplete"
                ));
        }
        else
        {
            // This equals the value the bar was animated to, because expAfter equals expAnimateTo
            // when there is no level-up.
            progPopupMenuLevel.value = (float)expAfter / (float)expToNextLevel;
			SetButtonsEnabled(true);
        }
    }

    /// <summary>
    /// iTween sends each interpolated Vector3 here to drive the label's scale.
    /// </summary>
    void OnLevelValueMoveOutUpdate(Vector3 val)
    {
        lblPopupMenuLevelValueTrans.localScale = val;
    }

    /// <summary>
    /// The number and the reset bar change while the label is almost invisible. The label then
    /// shrinks from 15 times its size back to normal.
    /// </summary>
    void OnLevelValueMoveOutComplete()
    {
        progPopupMenuLevel.value = (float)expAfter / (float)expToNextLevel;
        lblPopupMenuLevelValue.text = levelAfter.ToString();

        iTween.ValueTo(gameObject,
            iTween.Hash("from", lblPopupMenuLevelValueInitialScale * 15f,
                "to", lblPopupMenuLevelValueInitialScale,
                "time", MenuGlobals.menuButtonMoveInTime / 2.5f,
                "ignoretimescale", Time.timeScale <= 0.9f,
                "easetype", iTween.EaseType.easeInQuad,
                "onupdate", "OnLevelValueMoveInUpdate",
                "oncomplete", "OnLevelValueMoveInComplete"
            ));
    }

    void OnLevelValueMoveInUpdate(Vector3 val)
    {
        lblPopupMenuLevelValueTrans.localScale = val;
    }

    /// <summary>
    /// The yields split the sequence: impact effects come first, the award panel follows 0.6 s
    /// later, and the level-up sound 0.15 s after that.
    /// </summary>
    IEnumerator OnLevelValueMoveInComplete()
    {
        sparklesTrans.position = lblPopupMenuLevelValueTrans.position;
        sparkles.Play();
        audioManager.HitPlay();
        audioManager.ExplosionPlay();
        panelShaker.Shake();

        // This pause lets the sparkles and the screen shake play before the overlay and the award
        // panel cover them.
        yield return new WaitForSeconds(0.6f);

        BringTransparentPanelFront();

        MenuGlobals.menuButtonGlobalDelay = 0;
        lblLevelAwardText.text = LanguageHelper.GetLevelAwardText(levelAfter);
        // The format inserts group separators, so 1500 is shown as "1,500" in cultures that use
        // commas, and zero is shown as "0".
        lblLevelAwardCoinValue.text = string.Format("{0:#,###0}", Utility.CalculateLevelAwardCoin(levelAfter));
        panelLevelAward.MoveIn(false);
        MenuGlobals.menuAnimationTimer = 0;

        yield return new WaitForSeconds(0.15f);
        audioManager.LevelUpPlay(); // play now that user sees the level award screen        
    }

    /// <summary>
    /// Closes the level award. When a rank-up is also due, it starts the rank panel animation;
    /// otherwise it ends the chain by enabling the buttons again.
    /// </summary>
    public void OnLevelAwardCloseClicked()
    {
        // Clicks are ignored while menuButtonMode is not Ready.
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        MenuGlobals.menuAnimationTimer = 0;
        SendTransparentPanelBack();

        MenuGlobals.menuButtonGlobalDelay = 0;
        MenuGlobals.isPanelLevelAwardActive = false;
        MenuGlobals.menuGarbageCollectorTimer = 0;
        panelLevelAward.MoveOut(false);

        if (isRankUp)
        {
            panelRankAward.gameObject.SetActive(true);
            MenuGlobals.isPanelRankAwardActive = true;

            // Moves the rank panel up to y 500 over 0.6 s. OnRankPanelMoveOutComplete then swaps
            // the rank and brings the panel back.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", new Vector3(0.0f, 0.0f, 0.0f),
                    "to", new Vector3(0.0f, 500.0f, 0.0f),
                    "time", 0.6f,
                    "ignoretimescale", Time.timeScale <= 0.9f,
                    "easetype", iTween.EaseType.easeInBack,
                    "onupdate", "OnRankPanelMoveUpdate",
                    "oncomplete", "OnRankPanelMoveOutComplete"
                ));
        }
        else
			SetButtonsEnabled(true);
    }

    void OnRankPanelMoveUpdate(Vector3 val)
    {
        panelPopupMenuRankTrans.localPosition = val;
    }

    /// <summary>
    /// The rank image and text switch to the new rank while the panel is at its highest position.
    /// </summary>
    void OnRankPanelMoveOutComplete()
    {
        UpdateRankPanel(rankAfter);

        iTween.ValueTo(gameObject,
            iTween.Hash("from", new Vector3(0.0f, 500.0f, 0.0f),
                "to", new Vector3(0.0f, 0.0f, 0.0f),
                "time", 0.6f,
                "ignoretimescale", Time.timeScale <= 0.9f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "OnRankPanelMoveUpdate",
                "oncomplete", "OnRankPanelMoveInComplete"
            ));
    }

    /// <summary>
    /// It repeats the level-up reveal for the rank: effects and the updated multiplier come first,
    /// the rank award panel 0.8 s later, and the rank-up sound 0.15 s after that.
    /// </summary>
    IEnumerator OnRankPanelMoveInComplete()
    {
        // The sparkles are placed 12 units above the rank label.
        sparklesTrans.position = lblPopupMenuRank.transform.position + new Vector3(0, 12, 0);
        sparkles.Play();

        // The label is refreshed here because HandleLevel already raised scoreMultiplier, but the
        // display keeps the value Awake set until this point.
        lblPopupMenuMultiplierValue.text = Globals.playerStats.scoreMultiplier.ToString() + "X";

        audioManager.HitPlay();
        audioManager.ExplosionPlay();
        panelShaker.Shake();

        yield return new WaitForSeconds(0.8f);

        BringTransparentPanelFront();

        MenuGlobals.menuButtonGlobalDelay = 0;
        lblRankAwardText1.text = LanguageHelper.GetRankAwardText1(rankAfter);
        lblRankAwardText2.text = LanguageHelper.GetRankAwardText2(Globals.playerStats.scoreMultiplier);
        lblRankAwardCoinValue.text = string.Format("{0:#,###0}", Utility.CalculateRankAwardCoin(rankAfter));
        lblRankAwardGemValue.text = string.Format("{0:#,###0}", Utility.CalculateRankAwardGem(rankAfter));
        panelRankAward.MoveIn(false);
        MenuGlobals.menuAnimationTimer = 0;

        yield return new WaitForSeconds(0.15f);
        audioManager.RankUpPlay(); // play now that he sees the rank award screen        
    }

    /// <summary>
    /// This is the final step of a rank-up chain. It uses the same Ready-mode guard as the level
    /// award close handler and enables the buttons again.
    /// </summary>
    public void OnRankAwardCloseClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        MenuGlobals.menuAnimationTimer = 0;
        SendTransparentPanelBack();

        MenuGlobals.menuButtonGlobalDelay = 0;
        MenuGlobals.isPanelRankAwardActive = false;
        MenuGlobals.menuGarbageCollectorTimer = 0;
        panelRankAward.MoveOut(false);
		SetButtonsEnabled(true);
    }

    /// <summary>
    /// Shows exactly one rank image for ranks 0 to 20. Image 20 stands for any rank of 20 or more,
    /// and a negative rank shows none.
    /// </summary>
    public void UpdateRankPanel(int rank)
    {
        lblPopupMenuRank.text = LanguageHelper.GetRankText(rank);

        imgPopupMenuRank0.SetActive(rank == 0);
        imgPopupMenuRank1.SetActive(rank == 1);
        imgPopupMenuRank2.SetActive(rank == 2);
        imgPopupMenuRank3.SetActive(rank == 3);
        imgPopupMenuRank4.SetActive(rank == 4);
        imgPopupMenuRank5.SetActive(rank == 5);
        imgPopupMenuRank6.SetActive(rank == 6);
        imgPopupMenuRank7.SetActive(rank == 7);
        imgPopupMenuRank8.SetActive(rank == 8);
        imgPopupMenuRank9.SetActive(rank == 9);
        imgPopupMenuRank10.SetActive(rank == 10);
        imgPopupMenuRank11.SetActive(rank == 11);
        imgPopupMenuRank12.SetActive(rank == 12);
        imgPopupMenuRank13.SetActive(rank == 13);
        imgPopupMenuRank14.SetActive(rank == 14);
        imgPopupMenuRank15.SetActive(rank == 15);
        imgPopupMenuRank16.SetActive(rank == 16);
        imgPopupMenuRank17.SetActive(rank == 17);
        imgPopupMenuRank18.SetActive(rank == 18);
        imgPopupMenuRank19.SetActive(rank == 19);
        imgPopupMenuRank20.SetActive(rank >= 20);
    }

    /// <summary>
    /// Refreshes the level label, bar and rank panel from the stored stats without animating them
    /// or changing any value.
    /// </summary>
    public void UpdateLevelPanel()
    {
        levelBefore = Globals.playerStats.level;
        expBefore = Globals.playerStats.experience;
        expToNextLevel = Utility.CalculateExpToNextLevel(levelBefore);
        rankBefore = Globals.playerStats.rank;

        lblPopupMenuLevelValue.text = levelBefore.ToString();
        progPopupMenuLevel.value = (float)expBefore / (float)expToNextLevel;
        UpdateRankPanel(rankBefore);
    }

    /// <summary>
    /// Must be called before a level-up or rank-up animation finishes, because the reveal
    /// coroutines move and play these references.
    /// </summary>
    public void SetSparkles(ParticleSystem sprk, Transform sprkTrans)
    {
        sparkles = sprk;
        sparklesTrans = sprkTrans; // Transform component is not editable, so need to keep ref
    }

    void BringTransparentPanelFront()
    {
        panelTransparency2.gameObject.SetActive(true);
    }

    void SendTransparentPanelBack()
    {
        panelTransparency2.gameObject.SetActive(false);
    }

	/// <summary>
	/// Marks the ad request as coming from the game-over screen so that OnVideoCompleted accepts
	/// the completion event.
	/// </summary>
	public void OnTiredWatchClicked()
	{
		Globals.videoAdLocation = VideoAdLocation.GameOver;
		TPVideoManager.DisplayAd();
	}

	/// <summary>
	/// Ignores completions from other ad locations. It pays 500 coins only when the ad was watched
	/// to the end and no award has yet been given while the tired panel was showing.
	/// </summary>
	void OnVideoCompleted()
	{
		if (Globals.videoAdLocation != VideoAdLocation.GameOver)
			return;

		if (TPVideoManager.HasWatchedCompletely() && isVideoAwardPermitted)
		{
			// Cleared before the award is given, so a second completion event does not pay again
			// until SetButtonsEnabled(true) shows the panel once more.
			isVideoAwardPermitted = false;
			panelTired.MoveOut();

			Globals.playerStats.totalCoins += 500;
			Globals.playerStats.lifetimeCoins += 500;

			// The award is saved right away together with the player actions and the full game
			// data.
			SaveManager.SavePlayerStats();
			SaveManager.SavePlayerActions();
			SaveManager.SaveAllGameData();

			messageBoxManager.MoveIn(
				MessageBoxType.Info,
				LanguageHelper.GetMessageBoxAwardCoinsText(500),
				LanguageHelper.GetMessageBoxOKText(),
				false, true, false);
		}
	}
}
