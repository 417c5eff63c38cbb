using UnityEngine;
using System;

/// <summary>
/// The boss boat swings in from the plane's side, strafes ahead of it while firing, and when its
/// health runs out it drifts, climbs and sinks, with timed explosions.
/// </summary>
public class BossBoat : MonoBehaviour {
    private const float EXPLOSION_1_DELAY = 0.0f;
    private const float EXPLOSION_2_DELAY = 1.8f;
    /// <summary>
    /// The last explosion fires once the sinking boat drops to this height in world units.
    /// </summary>
    private const float EXPLOSION_3_HEIGHT = 0.1f; // The height of the boat is used to try and time this explosion properly.

    private const float MAX_STRAFE_DIST = 9.0f;
    private const int MAX_ADD_STRAFE = 4;

    private const float DYING_FORWARD_MOVE_SCALE = 15.0f;
    private const float DYING_STRAFE_MOVE_SCALE = 7.0f;
    private const float DYING_VERTICAL_MOVE_SCALE = 10.0f;

    /// <summary>
    /// Incoming ends just short of 90 degrees, because the per-frame step may never land exactly on
    /// 90. The angle is then snapped to 90.
    /// </summary>
    private const float MAX_INCOMING_ROTATE = 89.9f;

    private const int NUM_EXPLOSIONS_1_2 = 2;

    private const float BULLET_DAMAGE_SCALE = 60.0f;
    private const float BULLET_DAMAGE_CONST = 1.5f;

    private const float BOAT_INIT_HEALTH_PER_LEVEL = 100.0f;

    // Max health based on the game state right now.
    private float startHealth = 100.0f;

    // Current health of the ship.
    private float currentHealth = 100.0f;

    /// <summary>
    /// Update reads this flag to run Initialize again the first frame after the boat is re-enabled.
    /// </summary>
    private bool initialized;

    // Distance from still field of strafing and driving.
    private float driveDistance = 150.0f;

    // Boat transform.
    private Transform bossTrans;

    // This plane's object transform.
    private Transform planeObjTrans;

    // Our plane mover script attached to the plane.
    private PlaneMover planeMover;

    // Our follow camera script attached to the plane.
    private FollowCamera followCamera;

    // The boss manager script for this game.
    private BossManager bossManager;

    // Launcher transforms.
    private TurretLauncher turretLauncher1;
    private TurretLauncher turretLauncher2;

    // Explosion objects.
    public GameObject explosionPrefab;
    public GameObject explosionBig1Prefab;
    public GameObject explosionBig2Prefab;
    public GameObject explosionBiggestPrefab;
    private ParticleSystem explosion1;
    private ParticleSystem explosion2;
    private ParticleSystem explosionBig1;
    private ParticleSystem explosionBig2;
    private ParticleSystem explosionBiggest;
    private Transform explosion1Trans;
    private Transform explosion2Trans;
    private int explosionId;

    // Boat wake prefab.
    public GameObject boatWakePrefab;

    // Boat wake object.
    private ParticleSystem boatWake;

    // Our global audio manager.
    private AudioManager audioManager;

    // State of the boss object.
    private BoatBossState boatBossState;

    // Elapsed time since initialization.
    private float elapsedTime;

    // Boss state variables.
    private Vector3 initialIncomingPosVec;
    /// <summary>
    /// The swing speed is in degrees per second, so the 90-degree swing takes about 6 seconds after
    /// the initial 2-second wait.
    /// </summary>
    private float incomingMoveSpeed = 15.0f;
    private float incomingAngle;

    // Strafing variables.
    private float strafeMoveSpeed = 5.0f;
    private Vector3 currentDirection = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 targetDirection = new Vector3(0.0f, 0.0f, 0.0f);

    // Dying variables.
    private float elapsedTimeSinceDeath;
    private bool explosionBig1Completed;
    private bool explosionBig2Completed;
    private bool explosionBiggestCompleted;

    // Awake places all objects with defaults and gets reference to launchers.
    void Awake () {
        // Get transform.
        bossTrans = this.transform;
        bool first = true;

        // Get the two launcher objects.
        for (int i = 0; i < bossTrans.childCount; i++) {
            Transform child = bossTrans.GetChild(i);
            // The first child tagged Launcher becomes launcher 1 and the second becomes launcher
            // 2. Awake needs both, or setting ceaseFire fails.
            if (child.tag == "Launcher") {
                if (first) {
                    turretLauncher1 = child.GetComponent<TurretLauncher>();
                    first = false;
                } else {
                    turretLauncher2 = child.GetComponent<TurretLauncher>();
                }
            }
        }

        // Always start cease fire.
        turretLauncher1.ceaseFire = true;
        turretLauncher2.ceaseFire = true;

        // Initialize the explosions.
        explosion1 = Instantiate(explosionPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity).GetComponent<ParticleSystem>();
        explosion2 = Instantiate(explosionPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity).GetComponent<ParticleSystem>();
        explosion1Trans = explosion1.gameObject.transform;
        explosion2Trans = explosion2.gameObject.transform;
        explosion1Trans.parent = bossTrans;
        explosion2Trans.parent = bossTrans;

        // Initialize the larger death explosions. 
        explosionBig1 = Instantiate(explosionBig1Prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        explosionBig2 = Instantiate(explosionBig2Prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        explosionBiggest = Instantiate(explosionBiggestPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        explosionBig1.transform.parent = bossTrans;
        explosionBig1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        explosionBig2.transform.parent = bossTrans;
        explosionBig2.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        explosionBiggest.transform.parent = bossTrans;
        explosionBiggest.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        // Initialize the boat wake.
        Transform wakeTrans = this.transform.Find("WakePoint");
        boatWake = Instantiate(boatWakePrefab).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        boatWake.transform.parent = wakeTrans;
        boatWake.transform.position = wakeTrans.position;
    }

    // Use this for initialization
    void Start () {}
    
    // Update is called once per frame
    void Update () {
        if (!IsPlaneAvailable()) {
            return;
        }

        if (!initialized) {
            Initialize();
        }

        // Increment elapsed time.
        elapsedTime += Time.deltaTime;
        
        // Act within different boss states.
        switch (boatBossState) {
            // If we're incoming, lerp between the x and z depending on angular traversal.
            case (BoatBossState.Incoming): {
                // The boss holds its side position for 2 seconds before it swings in.
                if (elapsedTime > 2.0f) {
                    incomingAngle += incomingMoveSpeed * Time.deltaTime;
                    if (incomingAngle >= MAX_INCOMING_ROTATE) {
                        turretLauncher1.ceaseFire = false;
                        turretLauncher2.ceaseFire = false;
                        // Snapping to 90 leaves the boat directly ahead, where the strafing state
                        // places it.
                        incomingAngle = 90.0f;
                        currentDirection = new Vector3(0.0f, 0.0f, 0.0f);

                        boatBossState = BoatBossState.Strafing;
                    }

                    // Rotate the incoming positional vector.
                    Vector3 incomingPosVec = Quaternion.Euler(0.0f, -incomingAngle, 0.0f) * initialIncomingPosVec;

                    // Update boat position from rotated vector from initial plane position.
                    bossTrans.position = GetStartPosition() + incomingPosVec;
                }

                break;
            }

            // If we're strafing, lerp randomly between the max strafe direction vectors.
            case (BoatBossState.Strafing): {
                // Try to move to target direction.
                Vector3 strafeDir = targetDirection - currentDirection;

                // Calculate distance to target point.
                float distToTarget = strafeDir.magnitude;

                // Convert to time.
                float addStrafeDist = strafeMoveSpeed * Time.deltaTime;

                // If we're at the end of our initial move, set and start lerping to the next position.
                if (distToTarget <= 0.01f || (addStrafeDist - distToTarget >= -0.01f)) {
                    currentDirection = targetDirection;
                    SelectRandomDirection();
                } else {
                    currentDirection += strafeDir.normalized * addStrafeDist;
                }

                // Update boat position.
                bossTrans.position = GetStartPosition() + driveDistance * planeMover.lookDirection + currentDirection;

                break;
            }

            // If we're dying, continue strafing and advance with an increasing speed. Move up whilst rotating the z axis negative.
            case (BoatBossState.Dying): {
                elapsedTimeSinceDeath += Time.deltaTime;

                // Some factors are just made to look cool.
                Vector3 additionalMove = GetStartPosition() + currentDirection + elapsedTimeSinceDeath * DYING_STRAFE_MOVE_SCALE * planeMover.strafeDirection +
                        (driveDistance - elapsedTimeSinceDeath * elapsedTimeSinceDeath * DYING_FORWARD_MOVE_SCALE + elapsedTimeSinceDeath * DYING_VERTICAL_MOVE_SCALE) * planeMover.lookDirection;
                bossTrans.position = additionalMove;

                // Play the first big explosion as soon as the boss is dying.
                if (elapsedTimeSinceDeath > EXPLOSION_1_DELAY && !explosionBig1Completed) {
                    audioManager.ExplosionBigPlay();
                    explosionBig1.Play();
                    explosionBig1Completed = true;
                }

                if (elapsedTimeSinceDeath > EXPLOSION_2_DELAY && !explosionBig2Completed) {
                    audioManager.ExplosionBigPlay();
                    explosionBig2.Play();
                    explosionBig2Completed = true;
                }

                // Use boat height to time when to play the third explosion.
                if (additionalMove.y <= EXPLOSION_3_HEIGHT && !explosionBiggestCompleted) {
                    audioManager.ExplosionBigPlay();
                    followCamera.ShakeCamera();
                    explosionBiggest.Play();
                    explosionBiggestCompleted = true;
                }

                break;
            }
        }

        // Look at boat position for all states.
        bossTrans.LookAt(GetLookPosition());

        // While dying, the boat stops adding to the engine sound, so it fades under the
        // explosions.
        if (boatBossState != BoatBossState.Dying && null != audioManager) {
            audioManager.BoatAddCoeff(1.0f);
        }
    }

    void OnDisable() {
        initialized = false;
        // Stopping and clearing every effect means no leftover particles show when the boss is
        // enabled again.
        explosion1.Stop();
        explosion2.Stop();
        explosionBig1.Stop();
        explosionBig2.Stop();
        explosionBiggest.Stop();
        boatWake.Stop();
        explosion1.Clear();
        explosion2.Clear();
        explosionBig1.Clear();
        explosionBig2.Clear();
        explosionBiggest.Clear();
        boatWake.Clear();
    }

    // Completes the initialization of the boss boat. This is done outside of the awake function as it has dependencies
    // on globals being initialized and other objects being set correctly.
    private void Initialize() {
        initialized = true;

        boatWake.Play();

        // Set health and other variables.
        startHealth = ((float)Globals.gameStats.selectedDifficulty / 2f + (float)Globals.gameStats.killedBossCount + 1.0f) * BOAT_INIT_HEALTH_PER_LEVEL;
        currentHealth = startHealth;

        boatBossState = BoatBossState.Incoming;
        elapsedTime = 0.0f;
        incomingAngle = 0.0f;
        // The boss starts to the plane's side, at driveDistance along its strafe direction. Later
        // it is rotated around the plane's start position.
        initialIncomingPosVec = planeMover.strafeDirection * driveDistance;
        bossTrans.position = GetStartPosition() + initialIncomingPosVec;

        currentDirection = new Vector3(0.0f, 0.0f, 0.0f);
        targetDirection = new Vector3(0.0f, 0.0f, 0.0f);

        // Always start cease fire.
        turretLauncher1.ceaseFire = true;
        turretLauncher2.ceaseFire = true;

        // Boolean variables.
        elapsedTimeSinceDeath = 0.0f;
        explosionBig1Completed = false;
        explosionBig2Completed = false;
        explosionBiggestCompleted = false;

        // Initially look in the direction of where the player plane is looking.
        bossTrans.LookAt(GetLookPosition());

        // Mutable dependencies.
        if (null == audioManager) {
            audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
        }
    }

    // If the plane isn't loaded, Reference it. Returns whether the plane is loaded.
    private bool IsPlaneAvailable() {
        if (planeObjTrans == null) {
            GameObject playerPlane = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
            if (playerPlane == null) {
                return false;
            }

            planeMover = playerPlane.GetComponent<PlaneMover>();
            followCamera = playerPlane.GetComponent<FollowCamera>();
            bossManager = GameObject.Find("Game Manager").GetComponent<BossManager>();
            planeObjTrans = playerPlane.transform;
            return true;
        }

        return true;
    }

    // Handles hits from the player's ammo while in boss mode.
    void OnTriggerEnter(Collider other) {
        // Hits count only in boss mode. Once dying clears that flag, further shots deal no damage.
        if (!Globals.gameStats.isInBossMode) {
            return;
        }

        var otherGO = other.gameObject;
        var otherTrans = otherGO.transform;
        if (otherGO.tag == "AirplaneAmmo") {
            // Play explosion sound.
            if (audioManager != null) {
                audioManager.ExplosionPlay();
            }

            // Play particle and set position.
            switch (explosionId) {
                case (0): {
                    explosion1Trans.position = otherTrans.position;
                    explosion1.Play();
                    break;
                }

                case (1): {
                    explosion2Trans.position = otherTrans.position;
                    explosion2.Play();
                    break;
                }
            }
            explosionId = (explosionId + 1) % NUM_EXPLOSIONS_1_2;
            // Each hit removes 1.5 plus planeDamage/60. For example, planeDamage 30 removes 2.
            // Health never goes below zero.
            currentHealth = Mathf.Max(0, currentHealth - (BULLET_DAMAGE_CONST + Globals.selectedPlane.planeDamage / BULLET_DAMAGE_SCALE));
            // The 0.1 threshold catches health that float rounding leaves just above zero.
            if (currentHealth <= 0.1f) {
                // Stop shooting.
                turretLauncher1.ceaseFire = true;
                turretLauncher2.ceaseFire = true;

                boatBossState = BoatBossState.Dying;
                Globals.gameStats.isInBossMode = false;
            }

            // Deactivate the ammo object.
            bossManager.DeactivateAmmo(otherTrans);
            
            // Update the boss UI.
            bossManager.SetBossHealthBarValue(currentHealth / startHealth);
        }
    }

    // Function that selects a random strafe direction target.
    private void SelectRandomDirection() {
        // 0 deviation is normal, negative is close strafe, positive is wide strafe.
        int strafeDeviation = UnityEngine.Random.Range(0, MAX_ADD_STRAFE * 2 + 1);
        strafeDeviation -= MAX_ADD_STRAFE;

        // Calculate target direction
        targetDirection = planeMover.strafeDirection * Mathf.Clamp(planeMover.strafeDist + strafeDeviation, -MAX_STRAFE_DIST, MAX_STRAFE_DIST);
    }

    // Gets the 2D position from the plane (ignoring lookDirection).
    private Vector3 GetStartPosition() {
        // Positions are based on the plane's start position, with y set to 0, so the boat sits at
        // sea level.
        Vector3 result = planeMover.startPositon;
        result.y = 0.0f;
        return result;
    }

    // Gets a 2D look position in advance of the plane on it's starting position.
    private Vector3 GetLookPosition() {
        // A point 1000 units ahead keeps the heading nearly parallel to the plane's look
        // direction, whatever the boat's sideways offset.
        Vector3 result = planeMover.startPositon + planeMover.lookDirection * 1000.0f;
        result.y = 0.0f;
        return result;
    }
}
