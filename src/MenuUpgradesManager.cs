/*
 * Runs the menu's upgrade shop for twelve upgrades, each shown as a progress slider, a price
 * label, a coin icon and a buy button. Awake looks up all these widgets by scene object name, and
 * Start draws each row from the upgrade counts held in Globals.playerStats. Each click handler
 * prices the next level from the current count. If coins cover it, the handler spends them, raises
 * the count, saves the stats and redraws that row through UpdateUpgrade; otherwise it hands the
 * price to PopupIAPManager. UpdateUpgrade treats a count of 8 as the top level.
 */
using UnityEngine;

/// <summary>
/// Expects MenuMissionController and PopupIAPManager on the same GameObject, since Awake fetches
/// them with GetComponent rather than searching the scene.
/// </summary>
public class MenuUpgradesManager : MonoBehaviour
{
    /// <summary>
    /// Each upgrade has the same four references: the slider filled to count / 8, the label with
    /// the next price, the buy button, and the coin icon beside the price. All are set once in
    /// Awake and only read afterward.
    /// </summary>
    private UISlider sldUpgradeSaveMe;
    private UILabel lblUpgradeSaveMeCoin;
    private UIButton btnUpgradeSaveMe;
    private GameObject imgUpgradeSaveMeCoin;

    private UISlider sldUpgradeCheaperRepair;
    private UILabel lblUpgradeCheaperRepairCoin;
    private UIButton btnUpgradeCheaperRepair;
    private GameObject imgUpgradeCheaperRepairCoin;

    private UISlider sldUpgradeGemFinder;
    private UILabel lblUpgradeGemFinderCoin;
    private UIButton btnUpgradeGemFinder;
    private GameObject imgUpgradeGemFinderCoin;

    private UISlider sldUpgradeFuel;
    private UILabel lblUpgradeFuelCoin;
    private UIButton btnUpgradeFuel;
    private GameObject imgUpgradeFuelCoin;

    private UISlider sldUpgradeInvulnerability;
    private UILabel lblUpgradeInvulnerabilityCoin;
    private UIButton btnUpgradeInvulnerability;
    private GameObject imgUpgradeInvulnerabilityCoin;

    private UISlider sldUpgradeSpeedyPilot;
    private UILabel lblUpgradeSpeedyPilotCoin;
    private UIButton btnUpgradeSpeedyPilot;
    private GameObject imgUpgradeSpeedyPilotCoin;

    private UISlider sldUpgradeDoubleScore;
    private UILabel lblUpgradeDoubleScoreCoin;
    private UIButton btnUpgradeDoubleScore;
    private GameObject imgUpgradeDoubleScoreCoin;

    private UISlider sldUpgradeCoinMagnet;
    private UILabel lblUpgradeCoinMagnetCoin;
    private UIButton btnUpgradeCoinMagnet;
    private GameObject imgUpgradeCoinMagnetCoin;

    private UISlider sldUpgradeDrunk;
    private UILabel lblUpgradeDrunkCoin;
    private UIButton btnUpgradeDrunk;
    private GameObject imgUpgradeDrunkCoin;

    private UISlider sldUpgradeSkull;
    private UILabel lblUpgradeSkullCoin;
    private UIButton btnUpgradeSkull;
    private GameObject imgUpgradeSkullCoin;

    private UISlider sldUpgradeHalfScore;
    private UILabel lblUpgradeHalfScoreCoin;
    private UIButton btnUpgradeHalfScore;
    private GameObject imgUpgradeHalfScoreCoin;

    private UISlider sldUpgradeCoinRepeller;
    private UILabel lblUpgradeCoinRepellerCoin;
    private UIButton btnUpgradeCoinRepeller;
    private GameObject imgUpgradeCoinRepellerCoin;

    /// <summary>
    /// Found by scene name in Awake and used only to play the purchase sound.
    /// </summary>
    AudioManager audioManager;
    MenuMissionController menuMissionController;      //menu mission controller
    /// <summary>
    /// Used when a tap costs more than totalCoins; it receives the price plus this GameObject and
    /// the class and handler names as strings.
    /// </summary>
    PopupIAPManager popupIAPManager;

    void Awake()
    {
        // GetComponent looks only on this GameObject. If either component is missing, the field
        // stays null and the first purchase or shortfall throws when it is used.
        menuMissionController = GetComponent<MenuMissionController>();
        popupIAPManager = GetComponent<PopupIAPManager>();

        // GameObject.Find searches active objects by exact name, so "Audio Manager" must exist and
        // be active when Awake runs. Otherwise GetComponent is called on null, Awake throws, and
        // every widget field below stays unset.
        audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();

        // Sliders use the prog prefix while the other three use lbl, btn and img, and each name
        // must match the scene exactly. The coin icon is kept as a bare GameObject because
        // UpdateUpgrade only switches it on and off.
        sldUpgradeSaveMe = GameObject.Find("progUpgradeSaveMe").GetComponent<UISlider>();
        lblUpgradeSaveMeCoin = GameObject.Find("lblUpgradeSaveMeCoin").GetComponent<UILabel>();
        btnUpgradeSaveMe = GameObject.Find("btnUpgradeSaveMe").GetComponent<UIButton>();
        imgUpgradeSaveMeCoin = GameObject.Find("imgUpgradeSaveMeCoin");

        sldUpgradeCheaperRepair = GameObject.Find("progUpgradeCheaperRepair").GetComponent<UISlider>();
        lblUpgradeCheaperRepairCoin = GameObject.Find("lblUpgradeCheaperRepairCoin").GetComponent<UILabel>();
        btnUpgradeCheaperRepair = GameObject.Find("btnUpgradeCheaperRepair").GetComponent<UIButton>();
        imgUpgradeCheaperRepairCoin = GameObject.Find("imgUpgradeCheaperRepairCoin");

        sldUpgradeGemFinder = GameObject.Find("progUpgradeGemFinder").GetComponent<UISlider>();
        lblUpgradeGemFinderCoin = GameObject.Find("lblUpgradeGemFinderCoin").GetComponent<UILabel>();
        btnUpgradeGemFinder = GameObject.Find("btnUpgradeGemFinder").GetComponent<UIButton>();
        imgUpgradeGemFinderCoin = GameObject.Find("imgUpgradeGemFinderCoin");

        sldUpgradeFuel = GameObject.Find("progUpgradeFuel").GetComponent<UISlider>();
        lblUpgradeFuelCoin = GameObject.Find("lblUpgradeFuelCoin").GetComponent<UILabel>();
        btnUpgradeFuel = GameObject.Find("btnUpgradeFuel").GetComponent<UIButton>();
        imgUpgradeFuelCoin = GameObject.Find("imgUpgradeFuelCoin");

        sldUpgradeInvulnerability = GameObject.Find("progUpgradeInvulnerability").GetComponent<UISlider>();
        lblUpgradeInvulnerabilityCoin = GameObject.Find("lblUpgradeInvulnerabilityCoin").GetComponent<UILabel>();
        btnUpgradeInvulnerability = GameObject.Find("btnUpgradeInvulnerability").GetComponent<UIButton>();
        imgUpgradeInvulnerabilityCoin = GameObject.Find("imgUpgradeInvulnerabilityCoin");

        sldUpgradeSpeedyPilot = GameObject.Find("progUpgradeSpeedyPilot").GetComponent<UISlider>();
        lblUpgradeSpeedyPilotCoin = GameObject.Find("lblUpgradeSpeedyPilotCoin").GetComponent<UILabel>();
        btnUpgradeSpeedyPilot = GameObject.Find("btnUpgradeSpeedyPilot").GetComponent<UIButton>();
        imgUpgradeSpeedyPilotCoin = GameObject.Find("imgUpgradeSpeedyPilotCoin");

        sldUpgradeDoubleScore = GameObject.Find("progUpgradeDoubleScore").GetComponent<UISlider>();
        lblUpgradeDoubleScoreCoin = GameObject.Find("lblUpgradeDoubleScoreCoin").GetComponent<UILabel>();
        btnUpgradeDoubleScore = GameObject.Find("btnUpgradeDoubleScore").GetComponent<UIButton>();
        imgUpgradeDoubleScoreCoin = GameObject.Find("imgUpgradeDoubleScoreCoin");

        sldUpgradeCoinMagnet = GameObject.Find("progUpgradeCoinMagnet").GetComponent<UISlider>();
        lblUpgradeCoinMagnetCoin = GameObject.Find("lblUpgradeCoinMagnetCoin").GetComponent<UILabel>();
        btnUpgradeCoinMagnet = GameObject.Find("btnUpgradeCoinMagnet").GetComponent<UIButton>();
        imgUpgradeCoinMagnetCoin = GameObject.Find("imgUpgradeCoinMagnetCoin");

        sldUpgradeDrunk = GameObject.Find("progUpgradeDrunk").GetComponent<UISlider>();
        lblUpgradeDrunkCoin = GameObject.Find("lblUpgradeDrunkCoin").GetComponent<UILabel>();
        btnUpgradeDrunk = GameObject.Find("btnUpgradeDrunk").GetComponent<UIButton>();
        imgUpgradeDrunkCoin = GameObject.Find("imgUpgradeDrunkCoin");

        sldUpgradeSkull = GameObject.Find("progUpgradeSkull").GetComponent<UISlider>();
        lblUpgradeSkullCoin = GameObject.Find("lblUpgradeSkullCoin").GetComponent<UILabel>();
        btnUpgradeSkull = GameObject.Find("btnUpgradeSkull").GetComponent<UIButton>();
        imgUpgradeSkullCoin = GameObject.Find("imgUpgradeSkullCoin");

        sldUpgradeHalfScore = GameObject.Find("progUpgradeHalfScore").GetComponent<UISlider>();
        lblUpgradeHalfScoreCoin = GameObject.Find("lblUpgradeHalfScoreCoin").GetComponent<UILabel>();
        btnUpgradeHalfScore = GameObject.Find("btnUpgradeHalfScore").GetComponent<UIButton>();
        imgUpgradeHalfScoreCoin = GameObject.Find("imgUpgradeHalfScoreCoin");

        sldUpgradeCoinRepeller = GameObject.Find("progUpgradeCoinRepeller").GetComponent<UISlider>();
        lblUpgradeCoinRepellerCoin = GameObject.Find("lblUpgradeCoinRepellerCoin").GetComponent<UILabel>();
        btnUpgradeCoinRepeller = GameObject.Find("btnUpgradeCoinRepeller").GetComponent<UIButton>();
        imgUpgradeCoinRepellerCoin = GameObject.Find("imgUpgradeCoinRepellerCoin");
    }

	/// <summary>
	/// Start runs after this object's Awake, so all widget fields are filled before the first draw.
	/// Each row is paired with its own count field, and the names differ from the widget names in
	/// places: SpeedyPilot reads powerUpAutoPilotUpgradeCount and CoinRepeller reads
	/// powerDownRepelUpgradeCount. The same pairing is repeated in the matching click handler.
	/// </summary>
	void Start()
	{
		// A count of 3, for example, fills the slider to 0.375 and labels the row with
		// CalculateShopUgradeCost(3), the amount the next tap will charge.
		UpdateUpgrade(sldUpgradeSaveMe, lblUpgradeSaveMeCoin, btnUpgradeSaveMe, imgUpgradeSaveMeCoin, Globals.playerStats.saveMeUpgradeCount);
		UpdateUpgrade(sldUpgradeCheaperRepair, lblUpgradeCheaperRepairCoin, btnUpgradeCheaperRepair, imgUpgradeCheaperRepairCoin, Globals.playerStats.cheaperRepairUpgradeCount);
		UpdateUpgrade(sldUpgradeGemFinder, lblUpgradeGemFinderCoin, btnUpgradeGemFinder, imgUpgradeGemFinderCoin, Globals.playerStats.gemFinderUpgradeCount);
		UpdateUpgrade(sldUpgradeFuel, lblUpgradeFuelCoin, btnUpgradeFuel, imgUpgradeFuelCoin, Globals.playerStats.fuelUpgradeCount);
		UpdateUpgrade(sldUpgradeInvulnerability, lblUpgradeInvulnerabilityCoin, btnUpgradeInvulnerability, imgUpgradeInvulnerabilityCoin, Globals.playerStats.powerUpInvulnerableUpgradeCount);
		UpdateUpgrade(sldUpgradeSpeedyPilot, lblUpgradeSpeedyPilotCoin, btnUpgradeSpeedyPilot, imgUpgradeSpeedyPilotCoin, Globals.playerStats.powerUpAutoPilotUpgradeCount);
		UpdateUpgrade(sldUpgradeDoubleScore, lblUpgradeDoubleScoreCoin, btnUpgradeDoubleScore, imgUpgradeDoubleScoreCoin, Globals.playerStats.powerUpDoubleScoreUpgradeCount);
		UpdateUpgrade(sldUpgradeCoinMagnet, lblUpgradeCoinMagnetCoin, btnUpgradeCoinMagnet, imgUpgradeCoinMagnetCoin, Globals.playerStats.powerUpMagnetUpgradeCount);
		UpdateUpgrade(sldUpgradeDrunk, lblUpgradeDrunkCoin, btnUpgradeDrunk, imgUpgradeDrunkCoin, Globals.playerStats.powerDownDrunkUpgradeCount);
		UpdateUpgrade(sldUpgradeSkull, lblUpgradeSkullCoin, btnUpgradeSkull, imgUpgradeSkullCoin, Globals.playerStats.powerDownSkullUpgradeCount);
		UpdateUpgrade(sldUpgradeHalfScore, lblUpgradeHalfScoreCoin, btnUpgradeHalfScore, imgUpgradeHalfScoreCoin, Globals.playerStats.powerDownHalfScoreUpgradeCount);
		UpdateUpgrade(sldUpgradeCoinRepeller, lblUpgradeCoinRepellerCoin, btnUpgradeCoinRepeller, imgUpgradeCoinRepellerCoin, Globals.playerStats.powerDownRepelUpgradeCount);
	}

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Buys one SaveMe level. Every handler below follows the same steps in the same order and
    /// differs only in the count field and widgets it uses, so a change to one usually belongs in
    /// all twelve.
    /// </summary>
    public void OnUpgradeSaveMeClicked()
    {
        // Taps are ignored unless the menu buttons are in the Ready mode. This keeps purchases from
        // going through while another menu state is active. Every upgrade handler below starts
        // with the same guard.
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        // The price comes from the count before it is raised, the same argument UpdateUpgrade
        // passes when filling the label, so the shown price and the charged price match.
        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.saveMeUpgradeCount);
        // Using >= lets an exact balance buy: with 500 coins and a price of 500, the purchase goes
        // through and leaves 0. The handler does not compare the count with 8; purchases stop only
        // because UpdateUpgrade disables the button at that level.
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			// The mission controller is told about the upgrade and the amount spent before
			// totalCoins is reduced, so any balance it reads during these calls is the
			// pre-purchase value.
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            // Since the check above required totalCoins to cover the cost, this subtraction leaves
            // a balance of zero or more.
            Globals.playerStats.totalCoins -= ugradeCost;
            audioManager.BuyPlay();
            // The count is raised before saving so the stored stats already include the new level.
            Globals.playerStats.saveMeUpgradeCount++;
            // Saving comes before the redraw. The redraw reads the raised count, moving the slider
            // up one eighth and showing the next price, or hiding price and button once the count
            // reaches 8.
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeSaveMe, lblUpgradeSaveMeCoin, btnUpgradeSaveMe, imgUpgradeSaveMeCoin, Globals.playerStats.saveMeUpgradeCount);

        } else {
            // The two strings are this class's name and this handler's name as plain text, and the
            // compiler does not update them if either is renamed. Nothing is spent or saved on
            // this path.
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeSaveMeClicked");
        }
    }

    /// <summary>
    /// Same steps as OnUpgradeSaveMeClicked, using cheaperRepairUpgradeCount and the CheaperRepair
    /// row.
    /// </summary>
    public void OnUpgradeCheaperRepairClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.cheaperRepairUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {

			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);

            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.cheaperRepairUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeCheaperRepair, lblUpgradeCheaperRepairCoin, btnUpgradeCheaperRepair, imgUpgradeCheaperRepairCoin, Globals.playerStats.cheaperRepairUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeCheaperRepairClicked");
        }
    }

    /// <summary>
    /// Same steps, using gemFinderUpgradeCount and the GemFinder row.
    /// </summary>
    public void OnUpgradeGemFinderClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.gemFinderUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.gemFinderUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeGemFinder, lblUpgradeGemFinderCoin, btnUpgradeGemFinder, imgUpgradeGemFinderCoin, Globals.playerStats.gemFinderUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeGemFinderClicked");
        }
    }

    /// <summary>
    /// Same steps, using fuelUpgradeCount and the Fuel row.
    /// </summary>
    public void OnUpgradeFuelClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.fuelUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
            menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.fuelUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeFuel, lblUpgradeFuelCoin, btnUpgradeFuel, imgUpgradeFuelCoin, Globals.playerStats.fuelUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeFuelClicked");
        }
    }

    /// <summary>
    /// The Invulnerability row stores its level in powerUpInvulnerableUpgradeCount.
    /// </summary>
    public void OnUpgradeInvulnerabilityClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerUpInvulnerableUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerUpInvulnerableUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeInvulnerability, lblUpgradeInvulnerabilityCoin, btnUpgradeInvulnerability, imgUpgradeInvulnerabilityCoin, Globals.playerStats.powerUpInvulnerableUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeInvulnerabilityClicked");
        }
    }

    /// <summary>
    /// The SpeedyPilot row reads and raises powerUpAutoPilotUpgradeCount, matching the pairing used
    /// in Start.
    /// </summary>
    public void OnUpgradeSpeedyPilotClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerUpAutoPilotUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerUpAutoPilotUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeSpeedyPilot, lblUpgradeSpeedyPilotCoin, btnUpgradeSpeedyPilot, imgUpgradeSpeedyPilotCoin, Globals.playerStats.powerUpAutoPilotUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeSpeedyPilotClicked");
        }
    }

    /// <summary>
    /// Same steps, using powerUpDoubleScoreUpgradeCount and the DoubleScore row.
    /// </summary>
    public void OnUpgradeDoubleScoreClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerUpDoubleScoreUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerUpDoubleScoreUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeDoubleScore, lblUpgradeDoubleScoreCoin, btnUpgradeDoubleScore, imgUpgradeDoubleScoreCoin, Globals.playerStats.powerUpDoubleScoreUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeDoubleScoreClicked");
        }
    }

    /// <summary>
    /// The CoinMagnet row reads and raises powerUpMagnetUpgradeCount.
    /// </summary>
    public void OnUpgradeCoinMagnetClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerUpMagnetUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerUpMagnetUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeCoinMagnet, lblUpgradeCoinMagnetCoin, btnUpgradeCoinMagnet, imgUpgradeCoinMagnetCoin, Globals.playerStats.powerUpMagnetUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeCoinMagnetClicked");
        }
    }

    /// <summary>
    /// The Drunk, Skull, HalfScore and CoinRepeller handlers use the powerDown count fields but are
    /// priced and capped exactly like the power-up rows.
    /// </summary>
    public void OnUpgradeDrunkClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerDownDrunkUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerDownDrunkUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeDrunk, lblUpgradeDrunkCoin, btnUpgradeDrunk, imgUpgradeDrunkCoin, Globals.playerStats.powerDownDrunkUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeDrunkClicked");
        }
    }

    public void OnUpgradeSkullClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerDownSkullUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerDownSkullUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeSkull, lblUpgradeSkullCoin, btnUpgradeSkull, imgUpgradeSkullCoin, Globals.playerStats.powerDownSkullUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeSkullClicked");
        }
    }

    public void OnUpgradeHalfScoreClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerDownHalfScoreUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);
            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerDownHalfScoreUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeHalfScore, lblUpgradeHalfScoreCoin, btnUpgradeHalfScore, imgUpgradeHalfScoreCoin, Globals.playerStats.powerDownHalfScoreUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeHalfScoreClicked");
        }
    }

    /// <summary>
    /// The CoinRepeller row reads and raises powerDownRepelUpgradeCount, matching the pairing used
    /// in Start.
    /// </summary>
    public void OnUpgradeCoinRepellerClicked()
    {
        if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
            return;

        int ugradeCost = Utility.CalculateShopUgradeCost(Globals.playerStats.powerDownRepelUpgradeCount);
        if (Globals.playerStats.totalCoins >= ugradeCost)
        {
			menuMissionController.HandleUpgradeAbility();
			menuMissionController.HandleCoinsSpent(ugradeCost);

            Globals.playerStats.totalCoins -= ugradeCost;
			audioManager.BuyPlay();
            Globals.playerStats.powerDownRepelUpgradeCount++;
            SaveManager.SavePlayerStats();
            UpdateUpgrade(sldUpgradeCoinRepeller, lblUpgradeCoinRepellerCoin, btnUpgradeCoinRepeller, imgUpgradeCoinRepellerCoin, Globals.playerStats.powerDownRepelUpgradeCount);

        } else {
            popupIAPManager.HandleCoinPopup(ugradeCost, this.gameObject, "MenuUpgradesManager", "OnUpgradeCoinRepellerClicked");
        }
    }

    /// <summary>
    /// Redraws one upgrade row from its count. A count below 8 shows the row as buyable with the
    /// next price, and 8 or more shows it as complete. Start calls it for every row, and each
    /// handler calls it for its own row after a purchase.
    /// </summary>
    void UpdateUpgrade(UISlider sld, UILabel lbl, UIButton btn, GameObject img, int val)
    {
        // Float division maps the count onto 0 to 1 in eighths: 0 gives 0, 3 gives 0.375 and 8
        // gives 1. Without the cast, integer division would give 0 for every count under 8.
        sld.value = (float)val / 8f;

        // 8 is the top level; the slider is exactly full at this count.
        if (val < 8)
        {
            // Each toggle is checked before it is written, so state changes only when needed. This
            // branch also restores the button, icon and label if an earlier call had switched them
            // off.
            if (btn.isEnabled == false)
            {
                btn.isEnabled = true;
            }

            if (img.activeSelf == false)
            {
                img.SetActive(true);
            }

            if (lbl.gameObject.activeSelf == false)
            {
                lbl.gameObject.SetActive(true);
            }

            // Shows CalculateShopUgradeCost(val), the price of the next tap. The format groups
            // thousands and always prints at least one digit, so 1500 becomes 1,500 and 0 becomes
            // 0, with the group separator taken from the current culture.
            lbl.text = string.Format("{0:#,###0}", Utility.CalculateShopUgradeCost(val));
        }
        else
        {
            // At 8 or above, the button is disabled and the price label and coin icon are hidden,
            // leaving only the full slider.
            if(btn.isEnabled == true)
            {
                btn.isEnabled = false;
            }

            if(img.activeSelf == true)
            {
                img.SetActive(false);
            }

            if(lbl.gameObject.activeSelf == true)
            {
                lbl.gameObject.SetActive(false);
            }
        }
    }
}
