/*
 * Drives a pooled boss helicopter through a loop of states each frame. It sweeps in on an arc
 * around the plane's start position, fires a pair of pooled missiles, strafes to a random offset
 * and fires again, until hits from the plane's ammo drain its health; then it falls and explodes
 * in stages. Update does nothing until IsPlaneAvailable finds the tagged plane, then runs
 * Initialize once per activation, and OnDisable clears that flag so a reused instance resets when
 * it is next enabled. In every state the position is rebuilt from PlaneMover's start position,
 * while pitch and roll ease toward per-state targets.
 */
using UnityEngine;

public class BossHelicopter : MonoBehaviour{
	/// <summary>
	/// Cleared by OnDisable, so each reactivation of a pooled boss reruns Initialize on its next
	/// Update.
	/// </summary>
	private bool initialized = false;
	/// <summary>
	/// Recomputed in Initialize; currentHealth/startHealth is the fraction sent to the health bar
	/// after each hit.
	/// </summary>
	private float startHealth = 100.0f;
	private float currentHealth = 100.0f;

	/// <summary>
	/// Used twice: as the spawn offset along the plane's strafe direction, and as the distance
	/// ahead along the look direction where the boss hovers while firing and strafing.
	/// </summary>
	private float flyDistance = 100.0f;
	private float propellerRotateSpeed = 600.0f;
	private Vector3 propellerRotateAxis = new Vector3(0.0f,1.0f,0.0f);
	private Transform propellerTrans;
	private Transform bossTrans;
	private Transform planeObjTrans;
	/// <summary>
	/// lastYaw is a spin rate in degrees per second, used only while dying; currentYaw accumulates
	/// it and is reapplied after LookAt each frame.
	/// </summary>
	private float lastYaw;
	private float currentYaw;
	private float targetPitch;
	private float currentPitch;
	private float targetRoll;
	private float currentRoll;
	/// <summary>
	/// Caps pitch and roll change at 10 degrees per second; easing roll from 0 to -15 takes 1.5 s.
	/// </summary>
	private float rotationSpeed = 10.0f;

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
	/// <summary>
	/// Alternates between 0 and 1, so two hits in a row play different small explosion systems
	/// instead of restarting one.
	/// </summary>
	private int explosionId = 0;
	
	private ParticleSystem muzzleEffect1;
	private ParticleSystem muzzleEffect2;
	
	private Transform missile1ParentTrans;
	private Transform missile2ParentTrans;
	
	private float missileLaunchTimer = 0.0f;
	
	private float incomingMoveSpeed = 25.0f;
	private float strafeMoveSpeed = 15.0f;
	
	private HeliBossState heliBossState;
	private Vector3 initialIncomingPosVec;
	private float incomingAngle;
	private Vector3 upDir = new Vector3(0.0f,1.0f,0.0f);
	private StrafeAxis strafeAxis;
	/// <summary>
	/// currentDirection is the boss's offset from the hover point ahead of the plane;
	/// targetDirection is the offset SelectRandomDirection picks for the next strafe.
	/// </summary>
	private Vector3 currentDirection = new Vector3(0.0f,0.0f,0.0f);
	private Vector3 targetDirection = new Vector3(0.0f,0.0f,0.0f);
	/// <summary>
	/// Makes each stay in Firing launch exactly one missile pair; it is set back only when Firing
	/// hands over to Strafing.
	/// </summary>
	private bool readyToFire = true;
	
	private float elapsedTimeSinceDeath;
	private Vector3 lookAtDir = new Vector3(0.0f,0.0f,0.0f);
	
	private bool explosionBig1Completed;
	private bool explosionBig2Completed;
	private bool explosionBiggestCompleted;
	
	private PlaneMover planeMover;
	private FollowCamera followCamera;
	private BossManager bossManager;
	
	private AudioManager audioManager;
	
	private HandicapPoolManager handicapPoolManager;
	
	void Awake(){
		handicapPoolManager = GameObject.Find("Main Manager").GetComponent(typeof(HandicapPoolManager)) as HandicapPoolManager;
		
		bossTrans = transform;
		propellerTrans = bossTrans.Find("Propeller");
		
		muzzleEffect1 = bossTrans.Find("MuzzleEffect1").gameObject.GetComponent<ParticleSystem>();
		muzzleEffect2 = bossTrans.Find("MuzzleEffect2").gameObject.GetComponent<ParticleSystem>();
		
		// The explosions are created once and parented to the boss or its missile mounts, so they
		// follow the helicopter and are reused across hits and lives.
		explosion1 = (Instantiate(explosionPrefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject).GetComponent<ParticleSystem>();
		explosion2 = (Instantiate(explosionPrefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject).GetComponent<ParticleSystem>();
		explosion1Trans = explosion1.gameObject.transform;
		explosion2Trans = explosion2.gameObject.transform;
		
		explosion1Trans.parent = bossTrans;
		explosion2Trans.parent = bossTrans;
		
		missile1ParentTrans = bossTrans.Find("Missile1").transform;
		missile2ParentTrans = bossTrans.Find("Missile2").transform;
		
		explosionBig1 = (Instantiate(explosionBig1Prefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		explosionBig2 = (Instantiate(explosionBig2Prefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		explosionBiggest = (Instantiate(explosionBiggestPrefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.identity) as GameObject).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		
		explosionBig1.transform.parent = missile1ParentTrans;
		explosionBig1.transform.position = missile1ParentTrans.position;
		
		explosionBig2.transform.parent = missile2ParentTrans;
		explosionBig2.transform.position = missile2ParentTrans.position;
		
		explosionBiggest.transform.parent = bossTrans;
		explosionBiggest.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// check for plane availability
		if(!IsPlaneAvailable()){
			// Until the plane exists nothing runs, including Initialize, so the boss holds
			// whatever transform it was activated with.
			return;
		}
		
		// perform initialization, if not already
		if(!initialized){
			Initialize();
		}
		
		switch(heliBossState){
		case HeliBossState.Incoming:
			// The arc advances 25 degrees per second, so the 90-degree sweep takes about 3.6 s.
			incomingAngle += incomingMoveSpeed * Time.deltaTime;
			
			// check if it is about to reach its firing position
			if(incomingAngle >= 89.9f){
				incomingAngle = 90.0f;
				currentDirection = new Vector3(0.0f,0.0f,0.0f);
				heliBossState = HeliBossState.Firing;
			}
			
			// Rotating the spawn offset about the vertical axis keeps the boss at flyDistance from
			// the plane's start position throughout the sweep.
			Vector3 incomingPosVec = Quaternion.Euler(0.0f,-incomingAngle,0.0f) * initialIncomingPosVec;
			bossTrans.position = planeMover.startPositon + incomingPosVec;
			
			targetPitch = 7.0f;
			targetRoll = -15;
			break;
		case HeliBossState.Firing:
			if(readyToFire){
				LaunchMissile();
				readyToFire = false;
			}
			
			// After 0.5 s in Firing the boss picks a new target and strafes; readyToFire is set
			// back here so the next Firing stay launches again.
			missileLaunchTimer += Time.deltaTime;
			if(missileLaunchTimer > 0.5f){
				missileLaunchTimer = 0.0f;
				SelectRandomDirection();
				heliBossState = HeliBossState.Strafing;
				readyToFire = true;
			}
			
			bossTrans.position = planeMover.startPositon + flyDistance * planeMover.lookDirection + currentDirection;
			targetPitch = 2.0f;
			targetRoll = 0.0f;
			break;
		case HeliBossState.Strafing:
			Vector3 diffVec = targetDirection - currentDirection;
			float diff = diffVec.magnitude;
			float strafeMove = strafeMoveSpeed * Time.deltaTime;
			// Arrival occurs when the offset is already within 0.01 or this frame's step would
			// reach or pass it. With dt 0.02 the step is 15*0.02 = 0.3, so a remaining gap of 0.25
			// snaps straight to the target.
			if(diff <= 0.01f || strafeMove - diff >= -0.01f){
				currentDirection = targetDirection;
				heliBossState = HeliBossState.Firing;
				
				targetRoll = 0.0f;
			}else{
				currentDirection += diffVec.normalized * strafeMove;
				targetRoll = 15.0f;
				// Only the strafe-axis component decides the roll sign, so a purely vertical move
				// keeps +15.
				if((strafeAxis == StrafeAxis.X_Axis && diffVec.x < 0.0f) ||
				   (strafeAxis == StrafeAxis.Z_Axis && diffVec.z < 0.0f)){
					targetRoll = -targetRoll;
				}
			}
			
			bossTrans.position = planeMover.startPositon + flyDistance * planeMover.lookDirection + currentDirection;
			// slow down during transition
			if(diff > 3.0f){
				targetPitch = 7.0f;	
			}else{
				targetPitch = 2.0f;	
			}
			break;
		case HeliBossState.Dying:
			elapsedTimeSinceDeath += Time.deltaTime;
			
			// Falling path: it drifts 7 units/s along the strafe direction, its distance ahead is
			// flyDistance + 7t - 7t², and it drops t² units. At t = 2 it is 14 units nearer than
			// flyDistance and 4 units lower; y is held at 0.1 or above.
			Vector3 deathPos = planeMover.startPositon + currentDirection +
				(7.0f*elapsedTimeSinceDeath) * planeMover.strafeDirection +
				(flyDistance - elapsedTimeSinceDeath*elapsedTimeSinceDeath*7.0f + elapsedTimeSinceDeath*7.0f)*planeMover.lookDirection -
					elapsedTimeSinceDeath*elapsedTimeSinceDeath * upDir;
			deathPos.y = Mathf.Max(0.1f, deathPos.y);
			bossTrans.position = deathPos;
			
			// While airborne, the spin rate ramps by 80 degrees/s each second up to 200 and the
			// look target keeps tracking the plane. On the ground, pitch and roll freeze, spin
			// decays by 200 degrees/s each second to zero, and the boss keeps facing the last
			// recorded plane position.
			if(deathPos.y > 0.2f){
				lastYaw = Mathf.Min(200f, elapsedTimeSinceDeath*80.0f);
				targetPitch = 10.0f;
				targetRoll = 25.0f;
				lookAtDir = planeObjTrans.position;
			}else{
				targetPitch = currentPitch;
				targetRoll = currentRoll;
				lastYaw = Mathf.Max(0.0f, lastYaw - 200.0f*Time.deltaTime);
			}
			currentYaw += lastYaw*Time.deltaTime;
			
			// Death sequence: the first big explosion plays on the first dying frame, the second
			// after 1.8 s, and the biggest plus camera shake on touching the ground; each flag
			// limits its effect to once per life.
			if(elapsedTimeSinceDeath > 0.0f && !explosionBig1Completed){
				audioManager.ExplosionBigPlay();
				explosionBig1.Play();
				explosionBig1Completed = true;
			}
			if(explosionBig1Completed && elapsedTimeSinceDeath > 1.8f && !explosionBig2Completed){
				audioManager.ExplosionBigPlay();
				explosionBig2.Play();
				explosionBig2Completed = true;
			}
			if(deathPos.y <= 0.2f && !explosionBiggestCompleted){
				audioManager.ExplosionBigPlay();
				followCamera.ShakeCamera();
				explosionBiggest.Play();
				explosionBiggestCompleted = true;
			}
			break;
		}
		
		// for smoothing plane tilt
		if(targetPitch > currentPitch){
			currentPitch = Mathf.Min(targetPitch, currentPitch + rotationSpeed*Time.deltaTime);
		}else if(targetPitch < currentPitch){
			currentPitch = Mathf.Max(targetPitch, currentPitch - rotationSpeed*Time.deltaTime);
		}
		
		if(targetRoll > currentRoll){
			currentRoll = Mathf.Min(targetRoll, currentRoll + rotationSpeed*Time.deltaTime);
		}else if(targetRoll < currentRoll){
			currentRoll = Mathf.Max(targetRoll, currentRoll - rotationSpeed*Time.deltaTime);
		}
		
		Vector3 dirToLookAt = heliBossState == HeliBossState.Dying ? lookAtDir : planeObjTrans.position;

		// LookAt rebuilds the orientation every frame, so the Rotate offsets for pitch, yaw and
		// roll act as absolute tilts rather than accumulating.
		bossTrans.LookAt(dirToLookAt);
		bossTrans.Rotate(currentPitch, currentYaw, currentRoll);
		
		// Propeller speed falls by 200 degrees/s for each second since death, from 600 to a stop
		// at t = 3 s; before death elapsedTimeSinceDeath is 0 and the full speed applies.
		propellerTrans.Rotate(propellerRotateAxis, Mathf.Max(0.0f,propellerRotateSpeed-200.0f*elapsedTimeSinceDeath) * Time.deltaTime);
		
		if(heliBossState != HeliBossState.Dying && null != audioManager){
			audioManager.HelicopterLoopAddCoeff(1.0f);
		}
	}
	
	void OnDisable(){
		initialized = false;
		
		explosion1.Stop();
		explosion2.Stop();
		explosionBig1.Stop();
		explosionBig2.Stop();
		explosionBiggest.Stop();
		
		explosion1.Clear();
		explosion2.Clear();
		explosionBig1.Clear();
		explosionBig2.Clear();
		explosionBiggest.Clear();
	}
	
	void Initialize(){
		initialized = true;
		
		lastYaw = 0.0f;
		currentYaw = 0.0f;
		
		targetPitch = 0.0f;
		currentPitch = 0.0f;
		
		targetRoll = 0.0f;
		currentRoll = 0.0f;
		
		// Health scales with difficulty and previous kills. Difficulty 2 with one boss already
		// killed gives (1 + 1 + 1) * 100 = 300.
		startHealth = ((Globals.gameStats.selectedDifficulty/2.0f) + Globals.gameStats.killedBossCount + 1.0f)*100.0f;
		currentHealth = startHealth;
		
		missileLaunchTimer = 0.0f;
		readyToFire = true;
		
		heliBossState = HeliBossState.Incoming;
		incomingAngle = 0.0f;
		
		// The spawn point, flyDistance along the strafe direction, is also the start of the
		// incoming arc.
		initialIncomingPosVec = planeMover.strafeDirection*flyDistance;
		bossTrans.position = planeMover.startPositon + initialIncomingPosVec;
		
		currentDirection = new Vector3(0.0f,0.0f,0.0f);
		targetDirection = new Vector3(0.0f,0.0f,0.0f);
		
		elapsedTimeSinceDeath = 0.0f;
		lookAtDir = new Vector3(0.0f,0.0f,0.0f);
		
		explosionBig1Completed = false;
		explosionBig2Completed = false;
		explosionBiggestCompleted = false;
		
		// The dominant world component of the strafe direction chooses which axis sets the roll
		// sign while strafing.
		if(Mathf.Abs(planeMover.strafeDirection.x) > 0.5f){
			strafeAxis = StrafeAxis.X_Axis;
		}else{
			strafeAxis = StrafeAxis.Z_Axis;
		}
		
		bossTrans.LookAt(planeObjTrans.position);
		
		if(null == audioManager){
			audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
		}
	}
	
	bool IsPlaneAvailable(){
		// if all of the objects are not initialized yet, attempt at retrieving again
		if(null == planeObjTrans){
			// Plane, mover, camera and boss manager are cached on the first success; after that
			// the method returns true without checking them again.
			GameObject planeObj = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
			if(null == planeObj){
				return false;
			}else{
				planeMover = planeObj.GetComponent<PlaneMover>();
				followCamera = planeObj.GetComponent<FollowCamera>();
				bossManager = GameObject.Find("Game Manager").GetComponent<BossManager>();
				
				planeObjTrans = planeObj.transform;
				
				return true;
			}
		}else{
			return true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		// Once boss mode is off, including from the killing hit onward, further ammo hits on the
		// wreck do nothing.
		if(!Globals.gameStats.isInBossMode){
			return;
		}
		
		GameObject gObj = other.gameObject;
		Transform gObjTrans = gObj.transform;
		
		if(gObj.tag == "AirplaneAmmo"){
			if(null != audioManager){
				audioManager.ExplosionPlay();
			}
			
			switch(explosionId){
			case 0:
				explosion1Trans.position = gObjTrans.position;
				explosion1.Play();
				break;
			case 1:
				explosion2Trans.position = gObjTrans.position;
				explosion2.Play();
				break;
			}
			explosionId = (explosionId + 1) % 2;
			
			// Each hit removes 1.5 + planeDamage/60. With planeDamage 30 that is 2 per hit, so 300
			// health takes 150 hits.
			currentHealth = Mathf.Max(0.0f, currentHealth - (1.5f + Globals.selectedPlane.planeDamage/60.0f));
			if(currentHealth <= 0.1f){
				// Clearing isInBossMode here is what BossManager's Update detects to run its
				// end-of-boss handling.
				heliBossState = HeliBossState.Dying;
				Globals.gameStats.isInBossMode = false;
			}
			
			// The bullet is parked and the bar updated on every hit, including the killing one.
			bossManager.DeactivateAmmo(gObjTrans);
			bossManager.SetBossHealthBarValue(currentHealth/startHealth);
		}
	}
	
	void LaunchMissile(){
		// Two consecutive slots of the shared missile pool are used, and the index wraps. A slot
		// is launched only if its missile is parked above y 90000; otherwise it is skipped, but
		// the index still advances.
		int index1 = handicapPoolManager.missileAmmoPoolIndex;
		handicapPoolManager.missileAmmoPoolIndex = (handicapPoolManager.missileAmmoPoolIndex+1) % handicapPoolManager.missileAmmoPool.Count;
		
		GameObject missileAmmo1 = handicapPoolManager.missileAmmoPool[index1];
		if(null != missileAmmo1){
			Transform missileAmmo1Trans = missileAmmo1.transform;
			if(missileAmmo1Trans.position.y > 90000.0f){
				missileAmmo1Trans.position = missile1ParentTrans.position;
				missileAmmo1Trans.rotation = missile1ParentTrans.rotation;
				
				MissileMover mMover = missileAmmo1.GetComponent<MissileMover>();
				// Only the first missile of the pair carries sound, so one volley plays a single
				// launch sound.
				mMover.hasSound = true;
				mMover.destroyTime = 2.0f;
				mMover.speed = 5.0f;
				
				missileAmmo1.SetActive(true);
				
				if(Globals.graphicsQuality != GraphicsQuality.Low){
					muzzleEffect1.Play();
				}
			}
		}
		
		int index2 = handicapPoolManager.missileAmmoPoolIndex;
		handicapPoolManager.missileAmmoPoolIndex = (handicapPoolManager.missileAmmoPoolIndex+1) % handicapPoolManager.missileAmmoPool.Count;
		
		GameObject missileAmmo2 = handicapPoolManager.missileAmmoPool[index2];
		if(null != missileAmmo2){
			Transform missileAmmo2Trans = missileAmmo2.transform;
			if(missileAmmo2Trans.position.y > 90000.0f){
				missileAmmo2Trans.position = missile2ParentTrans.position;
				missileAmmo2Trans.rotation = missile2ParentTrans.rotation;
				
				MissileMover mMover = missileAmmo2.GetComponent<MissileMover>();
				mMover.hasSound = false;
				mMover.destroyTime = 2.0f;
				mMover.speed = 5.0f;
				
				missileAmmo2.SetActive(true);
				
				if(Globals.graphicsQuality != GraphicsQuality.Low){
					muzzleEffect2.Play();
				}
			}
		}
	}
	
	void SelectRandomDirection(){
		float maxStrafeDist = 9.0f;
		float maxElevateDist = 5.0f;
		
		// Random.Range with ints excludes the upper bound, so the strafe change is -4..4 and the
		// vertical change -2..2. The result is clamped to ±9 and ±5; strafeDist 7 plus 4 clamps to
		// 9.
		int strafeDeviate = Random.Range(0, (int)maxStrafeDist);
		strafeDeviate -= 4;
		
		int elevateDeviate = Random.Range(0, (int)maxElevateDist);
		elevateDeviate -= 2;
		
		targetDirection = planeMover.strafeDirection*Mathf.Clamp(planeMover.strafeDist+strafeDeviate,-maxStrafeDist,maxStrafeDist) +
			upDir*Mathf.Clamp(planeMover.elevateDist+elevateDeviate,-maxElevateDist,maxElevateDist);
	}
}
