using UnityEngine;

/// <summary>
/// Flies the selected plane. The rail point startPositon runs along lookDirection at speed, at the
/// flight height 10; the plane sits strafeDist to its right (strafeDirection) and elevateDist above
/// it, within the 3x3 grid of the items (±9.2 sideways, ±5.3 up and down), and banks (rollRot) and
/// pitches (pitchRot) as it steers. On a turn tile the plane turns at the tile's centre if the
/// player steered toward the turn on the way in (the autopilot, and a just revived plane, which
/// collides with nothing, always turn); otherwise it flies on into the terrain. It burns fuel,
/// counts time, distance (miles) and score, and raises the run's difficulty by one a mile. When it
/// dies it falls and burns, the run is over, and two seconds later InGameMenuManager takes over.
/// The game scene holds the selected plane, tagged "Plane" + index.
/// </summary>
public class PlaneMover : MonoBehaviour
{
	// No inspector values: all of these are set in Start and reset by InGameMenuManager on revive.
	[HideInInspector] public Vector3 startPositon;
	[HideInInspector] public Vector3 lookDirection = new Vector3(0f, 0f, 1f);
	[HideInInspector] public Vector3 strafeDirection = new Vector3(1f, 0f, 0f);
	[HideInInspector] public float strafeDist;
	[HideInInspector] public float elevateDist;
	[HideInInspector] public float rollRot;
	[HideInInspector] public float pitchRot;
	[HideInInspector] public HorizontalMoveDirection horizontalMoveDirection = HorizontalMoveDirection.None;
	[HideInInspector] public bool turnPointPassed;
	[HideInInspector] public float speed;
	[HideInInspector] public float trivialSpeed;
	// Extra height at the start of a run or a revive, sinking to 0 at 5 units a second.
	[HideInInspector] public float startElevateDist = 10f;
	// Time and blink time of the grace period after a revive (Globals.gameStats.isNewlyReseted).
	[HideInInspector] public float resetTimer;
	[HideInInspector] public float resetBlinkTimer;

	private const float FLIGHT_HEIGHT = 10f;
	private const float MAX_STRAFE_DIST = 9.2f;
	private const float MAX_ELEVATE_DIST = 5.3f;
	private const float UNITS_PER_MILE = 1000f;
	private const float FUEL_PER_SECOND = 1.5f;
	private const float AUTOPILOT_SPEED_BONUS = 100f;
	private const float RESET_TIME = 3f;
	private const float GAME_OVER_DELAY = 2f;

	private Vector3 upDir = new Vector3(0f, 1f, 0f);
	private Transform trans;
	private LandscapeManager landscapeManager;
	private InGameInputManager inputManager;
	private InGameMenuManager inGameMenuManager;
	private Effects effects;
	private FollowCamera followCamera;
	private AudioManager audioManager;
	private Renderer[] renderers;

	private GameObject currentTerrain;
	private bool turnRequested;
	private bool crashed;
	private bool landed;
	private float fallSpeed;
	private float gameOverTimer;
	private bool gameOverCalled;
	private bool visible = true;

	void Start()
	{
		// A new run: fresh run stats, the plane full of health and fuel, and normal time (a restart
		// from the pause menu comes here paused). The showroom's planes have this script disabled.
		Globals.ResetGame();
		Globals.gamesPlayed++;
		Utility.ResumeGame();
		trans = transform;
		landscapeManager = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		inputManager = GameObject.Find("Input Manager").GetComponent<InGameInputManager>();
		inGameMenuManager = GameObject.Find("Game Manager").GetComponent<InGameMenuManager>();
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		effects = GetComponent<Effects>();
		followCamera = GetComponent<FollowCamera>();
		renderers = GetComponentsInChildren<Renderer>();

		trivialSpeed = Globals.selectedPlane.initialSpeed;
		speed = trivialSpeed;
		startPositon = landscapeManager.currentTerrainEnterPosition;
		startPositon.y = FLIGHT_HEIGHT;
		lookDirection = landscapeManager.currentTerrainEnterDirection;
		currentTerrain = landscapeManager.currentTerrain;

		audioManager.InGameMusicPlay();
		audioManager.StartLoopSfx();
		UpdateTransform();
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (!Globals.selectedPlane.isAlive)
		{
			UpdateCrash(dt);
			UpdateTransform();
			return;
		}
		if (crashed)
		{
			// Revived by InGameMenuManager, which has already put the plane back on its rail.
			crashed = false;
			turnRequested = false;
			effects.StopAllEffects();
			effects.ClearAllEffects();
		}

		UpdateSteering(dt);
		UpdateTurn();
		UpdateSpeed(dt);
		startPositon += lookDirection * speed * dt;
		startElevateDist = Mathf.Max(0f, startElevateDist - 5f * dt);
		UpdateStats(dt);
		Globals.selectedPlane.DropFuel(FUEL_PER_SECOND * dt);
		UpdateReset(dt);
		UpdateTransform();
	}

	/// <summary>
	/// The input moves the plane sideways and up or down at a rate set by maneuverability; the
	/// autopilot flies back to the middle.
	/// </summary>
	void UpdateSteering(float dt)
	{
		float h = inputManager.horizontalTilt;
		float v = inputManager.verticalTilt;
		if (Globals.selectedPlane.shieldMode == ShieldMode.AutoPilot)
		{
			h = Mathf.Clamp(-2f * strafeDist / MAX_STRAFE_DIST, -1f, 1f);
			v = Mathf.Clamp(-2f * elevateDist / MAX_ELEVATE_DIST, -1f, 1f);
		}
		float moveSpeed = 10f + Globals.selectedPlane.maneuverability / 4f;
		strafeDist = Mathf.Clamp(strafeDist + h * moveSpeed * dt, -MAX_STRAFE_DIST, MAX_STRAFE_DIST);
		elevateDist = Mathf.Clamp(elevateDist + v * 0.6f * moveSpeed * dt, -MAX_ELEVATE_DIST, MAX_ELEVATE_DIST);

		if (h > 0.1f)
		{
			horizontalMoveDirection = HorizontalMoveDirection.Right;
		}
		else if (h < -0.1f)
		{
			horizontalMoveDirection = HorizontalMoveDirection.Left;
		}
		else
		{
			horizontalMoveDirection = HorizontalMoveDirection.None;
		}

		// Banks up to 30 degrees into the move and pitches up to 15 degrees.
		rollRot = Mathf.Lerp(rollRot, -30f * h, 5f * dt);
		pitchRot = Mathf.Lerp(pitchRot, -15f * v, 5f * dt);
	}

	/// <summary>
	/// LandscapeManager's current tile is the one the plane is on. A turn tile turns at its centre.
	/// The plane keeps its place: its sideways offset becomes part of the new rail, which then runs
	/// along the tile's exit centre line.
	/// </summary>
	void UpdateTurn()
	{
		if (landscapeManager.currentTerrain != currentTerrain)
		{
			currentTerrain = landscapeManager.currentTerrain;
			turnPointPassed = false;
			turnRequested = false;
		}
		TerrainDirection terrainDirection = landscapeManager.currentTerrainDirection;
		if (turnPointPassed || terrainDirection == TerrainDirection.Straight)
		{
			return;
		}
		if ((terrainDirection == TerrainDirection.Left && horizontalMoveDirection == HorizontalMoveDirection.Left)
			|| (terrainDirection == TerrainDirection.Right && horizontalMoveDirection == HorizontalMoveDirection.Right)
			|| Globals.selectedPlane.shieldMode == ShieldMode.AutoPilot
			|| Globals.gameStats.isNewlyReseted)
		{
			turnRequested = true;
		}
		if (Vector3.Dot(startPositon - landscapeManager.currentTerrainCenter, lookDirection) < 0f)
		{
			return;
		}
		turnPointPassed = true;
		if (!turnRequested)
		{
			return;
		}
		startPositon += strafeDirection * strafeDist;
		strafeDist = 0f;
		lookDirection = landscapeManager.currentTerrainExitDirection;
	}

	/// <summary>
	/// The speed eases toward the plane's own speed plus the run's difficulty, 100 more on
	/// autopilot.
	/// </summary>
	void UpdateSpeed(float dt)
	{
		float targetSpeed = trivialSpeed + Globals.gameStats.difficulty;
		if (Globals.selectedPlane.shieldMode == ShieldMode.AutoPilot)
		{
			targetSpeed += AUTOPILOT_SPEED_BONUS;
		}
		speed = Mathf.Lerp(speed, targetSpeed, dt);
	}

	/// <summary>
	/// Score is distance times the player's score multiplier and the difficulty's score
	/// coefficient, a hundredth a unit: at multiplier 10, Normal (1.6) and speed 160, about 26 a
	/// second. Double score and the score booster double it, half score halves it.
	/// </summary>
	void UpdateStats(float dt)
	{
		float step = speed * dt;
		Globals.gameStats.elapsedTime += dt;
		Globals.gameStats.flyDistance += step / UNITS_PER_MILE;
		Globals.gameStats.difficulty = Utility.GetStartDifficultyByDifficulty() + (int)Globals.gameStats.flyDistance;

		float scoreCoeff = Globals.playerStats.scoreMultiplier * Utility.GetScoreCoeffByDifficulty() / 100f;
		if (Globals.selectedPlane.shieldMode == ShieldMode.DoubleScore)
		{
			scoreCoeff *= 2f;
		}
		else if (Globals.selectedPlane.shieldMode == ShieldMode.HalfScore)
		{
			scoreCoeff *= 0.5f;
		}
		if (Globals.gameStats.startedWithScoreBooster)
		{
			scoreCoeff *= 2f;
		}
		Globals.gameStats.score += step * scoreCoeff;
	}

	/// <summary>
	/// After a revive the plane blinks and collisions are ignored for 3 seconds.
	/// </summary>
	void UpdateReset(float dt)
	{
		if (!Globals.gameStats.isNewlyReseted)
		{
			return;
		}
		resetTimer += dt;
		resetBlinkTimer += dt;
		if (resetBlinkTimer > 0.1f)
		{
			resetBlinkTimer = 0f;
			SetVisible(!visible);
		}
		if (resetTimer > RESET_TIME)
		{
			Globals.gameStats.isNewlyReseted = false;
			SetVisible(true);
		}
	}

	/// <summary>
	/// The run ends at once; the plane glides to a stop while it falls, explodes and burns on the
	/// ground, and the game-over menu (save me or the summary) comes two seconds after the crash.
	/// </summary>
	void UpdateCrash(float dt)
	{
		if (!crashed)
		{
			crashed = true;
			landed = false;
			fallSpeed = 0f;
			gameOverTimer = 0f;
			gameOverCalled = false;
			Globals.gameState = GameState.Over;
			horizontalMoveDirection = HorizontalMoveDirection.None;
			SetVisible(true);
			effects.ExplodeBig1();
			audioManager.ExplosionBigPlay();
		}

		speed = Mathf.Max(0f, speed - 60f * dt);
		startPositon += lookDirection * speed * dt;
		fallSpeed += 20f * dt;
		elevateDist -= fallSpeed * dt;
		pitchRot = Mathf.Lerp(pitchRot, 30f, dt);
		if (startPositon.y + elevateDist + startElevateDist <= 1f)
		{
			elevateDist = 1f - startPositon.y - startElevateDist;
			speed = 0f;
			if (!landed)
			{
				landed = true;
				effects.ExplodeBiggest();
				effects.BurnFire();
				followCamera.ShakeCamera();
				audioManager.ExplosionBigPlay();
			}
		}

		gameOverTimer += dt;
		if (!gameOverCalled && gameOverTimer > GAME_OVER_DELAY)
		{
			gameOverCalled = true;
			inGameMenuManager.OnGameOver();
		}
	}

	void UpdateTransform()
	{
		strafeDirection = Vector3.Cross(upDir, lookDirection).normalized;
		trans.position = startPositon + strafeDirection * strafeDist + upDir * (elevateDist + startElevateDist);
		trans.rotation = Quaternion.LookRotation(lookDirection) * Quaternion.Euler(pitchRot, 0f, rollRot);
	}

	void SetVisible(bool isVisible)
	{
		visible = isVisible;
		foreach (Renderer rend in renderers)
		{
			rend.enabled = isVisible;
		}
	}
}
