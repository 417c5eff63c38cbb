/// <summary>
/// The state of the current run; Globals.ResetGame replaces it with a fresh one.
/// </summary>
public class GameStats
{
	public float score;
	public float flyDistance;
	public float elapsedTime;

	public int selectedDifficulty;
	public int difficulty;

	public int pickedCoin;
	public int pickedCoinWithCoinMagnet;
	public int pickedGem;
	public int pickedFuel;
	public int pickedPowerUp;
	public int killedBossCount;
	public int rocksHitWhileInvulnerable;
	public int usedSaveMeCount;

	public bool isInBossMode;
	public bool isNewlyReseted;

	public bool startedWithNoPowerDown;
	public bool startedWithHeadStart;
	public bool startedWithDoubleCoins;
	public bool startedWithScoreBooster;
}
