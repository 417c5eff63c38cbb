/*
 * Static helpers for loading scenes through a loading scene, pausing by time scale, squared
 * distances, and the economy and difficulty formulas. The per-plane tables are indexed by the
 * selected plane's index and the difficulty tables by the selected difficulty, so both must stay
 * within the arrays' bounds.
 */
using UnityEngine;

public class Utility : MonoBehaviour
{
    /// <summary>
    /// The first three tables have 15 entries, one per plane index; the difficulty tables have 4.
    /// </summary>
    static int[] upgradeCounts = { 4, 5, 6, 7, 8, 8, 8, 9, 9, 9, 9, 9, 10, 10, 10 };
    static int[] repairCoeffs = { 1, 2, 4, 6, 8, 10, 10, 12, 12, 15, 15, 15, 18, 18, 18 };
    static int[] planeCosts = { 0, 10000, 25000, 40000, 85000, 125000, 140000, 150000, 175000, 200000, 220000, 250000, 300000, 325000, 350000 };
    static int[] saveMePrices = { 1, 2, 4, 8, 12, 18, 30, 45, 60 };
    static float[] damagesByDifficulty = { 0.8f, 1.2f, 1.6f, 2.2f };
    static float[] scoresByDifficulty = { 0.6f, 1.6f, 4f, 8f };
    static int[] startDifficultyByDifficulty = { 0, 12, 24, 36 };

    public static void LoadScene(string scene, bool showHint)
    {
        // The destination and hint flag are stored in Globals before switching to the
        // "loadingScene" scene.
        Globals.sceneToBeLoaded = scene;
        Globals.showHintOnLoading = showHint;
        Application.LoadLevel("loadingScene");
    }

    public static void StartGame()
    {
        AudioManager audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
        audioManager.MenuMusicStop();

        LoadScene("gameScene", false);
    }

    public static void PauseGame()
    {
        // A near-zero scale rather than zero, which slows time-scaled updates to almost nothing.
        Time.timeScale = 0.0000001f;
    }
    public static void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public static float DistSquare(Vector3 v1, Vector3 v2)
    {
        float dx = v1[0] - v2[0];
        float dy = v1[1] - v2[1];
        float dz = v1[2] - v2[2];
        return dx * dx + dy * dy + dz * dz;
    }
    public static float DistSquareHorizontal(Vector3 v1, Vector3 v2)
    {
        float dx = v1[0] - v2[0];
        float dz = v1[2] - v2[2];
        return dx * dx + dz * dz;
    }

    public static int CalculateUpgradeCost(int startVal, int maxVal)
    {
        int upgradeCount = upgradeCounts[Globals.selectedPlane.index];
        // Integer division: plane index 0 (count 4) with start 20 and max 50 gives residual 4 - 3
        // = 1 and a cost of 1000; a residual of 0 or less leaves 500.
        int residual = upgradeCount - (maxVal - startVal) / 10;
        int cost = 500;
        for (int i = 0; i < residual; i++)
        {
            cost *= 2;
        }

        return cost;
    }

    public static int CalculateRepairCost(int currentVal, int startVal)
    {
        int repairCoeff = repairCoeffs[Globals.selectedPlane.index];
        // Each cheaper-repair upgrade takes off 5 percent; e.g. coefficient 4, restoring 30 points
        // with 2 upgrades gives (int)(4 * 30 * 90 / 300) = 36.
        return (int)(repairCoeff * (startVal - currentVal) * (100f - Globals.playerStats.cheaperRepairUpgradeCount * 5f) / 300f);
    }

    public static int CalculatePlaneCost()
    {
        return planeCosts[Globals.selectedPlane.index];
    }

    public static int CalculateShopUgradeCost(int startVal)
    {
        int cost = 500;
        // The cost is 500 * 2^startVal, e.g. startVal 3 gives 4000.
        for (int i = 0; i < startVal; i++)
        {
            cost *= 2;
        }

        return cost;
    }

    public static int CalculateLevelAwardCoin(int lvl)
    {
        return 300 + lvl * 100;
    }

    public static int CalculateRankAwardCoin(int rnk)
    {
        return rnk * 500;
    }

    public static int CalculateRankAwardGem(int rnk)
    {
        return Mathf.Min(5, rnk);
    }

    public static int CalculateExpToNextLevel(int level)
    {
        // e.g. level 2 needs 1000 + 5000 + 2000 = 8000.
        return 1000 + level * 2500 + level * level * 500;
    }

    public static int CalculateSaveMePrice(int usedSaveMeCount)
    {
        // Indexed directly by the number of uses, so the 9 prices cover counts 0 to 8.
        return saveMePrices[usedSaveMeCount];
    }

    public static float GetDamageCoeffByDifficulty()
    {
        return damagesByDifficulty[Globals.gameStats.selectedDifficulty];
    }
    public static float GetScoreCoeffByDifficulty()
    {
        return scoresByDifficulty[Globals.gameStats.selectedDifficulty];
    }
    public static int GetStartDifficultyByDifficulty()
    {
        return startDifficultyByDifficulty[Globals.gameStats.selectedDifficulty];
    }
}
