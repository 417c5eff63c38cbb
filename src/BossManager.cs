/*
 * Runs boss encounters from the game side by comparing Globals.gameStats.isInBossMode with its
 * value on the last frame. When it turns on, the next pooled boss is activated along with its
 * health panel, music and warning label; when it turns off, the boss is scheduled for removal and
 * the gem reward animation plays. Plane ammo is fired from the shared pool only in boss mode, but
 * every active bullet is moved each frame. BossHelicopter calls DeactivateAmmo and
 * SetBossHealthBarValue when it is hit. Awake must run before Start, since the UI objects are
 * found by name while still active and then hidden.
 */
using UnityEngine;

public class BossManager : MonoBehaviour{
	public GameObject muzzleEffectPrefab;
	private ParticleSystem muzzleEffect1;
	private ParticleSystem muzzleEffect2;
	
	/// <summary>
	/// Holds last frame's boss-mode flag; it is updated at the end of Update, so each change
	/// triggers its start or end handler exactly once.
	/// </summary>
	private bool oldIsInBossMode;
	private float bossModeElapsedTime;
	
	private GameObject activeBoss;
	
	/// <summary>
	/// A finished boss stays visible for 10 s so its crash can play, then it is deactivated.
	/// </summary>
	private bool destroyBoss;
	private float destroyBossTimer;
	
	private Transform planeObjTrans;
	
	private Transform ammo1Trans;
	private Transform ammo2Trans;
	private float planeAmmoLaunchElapsedTime;
	private float planeAmmoLaunchInterval = 0.2f;
	
	private GameObject panelBoss;
	private UISlider progBossHealth;
	private UILabel lblBoss;
	/// <summary>
	/// Phase in radians for the pulsing boss label's alpha.
	/// </summary>
	private float sinTimer;
	
	private GameObject lblBossWarningObj;
	private Transform lblBossWarningTrans;
	private UILabel lblBossWarning;
	private bool showBossWarning;
	
	private float bossRewardInMidTimer;
	private BossRewardState bossRewardState;
	
	private bool showingBossReward;
	private GameObject panelBossReward;
	private Transform panelBossRewardTrans;
	private UILabel lblBossRewardValue;
	
	private HandicapPoolManager handicapPoolManager;
	
	private InGameMissionController inGameMissionController;
	private InGameInputManager inputManager;
	private PlaneMover planeMover;
	private AudioManager audioManager;
	
	void Awake(){
		// get the UNGUI handle
		panelBoss = GameObject.Find("panelBoss");
		progBossHealth = GameObject.Find("progBossHealth").GetComponent<UISlider>();
		lblBoss = GameObject.Find("lblBoss").GetComponent<UILabel>();
		
		panelBossReward = GameObject.Find("panelBossReward");
		panelBossRewardTrans = panelBossReward.transform;
		lblBossRewardValue = GameObject.Find("lblBossRewardValue").GetComponent<UILabel>();
		
		bossRewardState = BossRewardState.MovingMid;
		bossRewardInMidTimer = 0.0f;
		
		Color newColor = lblBoss.color;
		newColor.a = 0.0f;
		lblBoss.color = newColor;
		
		progBossHealth.value = 1.0f;
		panelBoss.SetActive(false);
		panelBossReward.SetActive(false);
		
		lblBossWarningObj = GameObject.Find("lblBossWarning");
		lblBossWarningTrans = lblBossWarningObj.transform;
		lblBossWarning = lblBossWarningObj.GetComponent<UILabel>();
		lblBossWarningObj.SetActive(false);
		showBossWarning = false;
	}
	
	void Start(){
		inputManager = GameObject.Find("Input Manager").GetComponent<InGameInputManager>();
		audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		inGameMissionController = GameObject.Find("Game Manager").GetComponent<InGameMissionController>();
		
		// get the game object handle
		planeObjTrans = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index).transform;
		
		ammo1Trans = planeObjTrans.Find("Ammo1");
		ammo2Trans = planeObjTrans.Find("Ammo2");
		
		planeMover = planeObjTrans.gameObject.GetComponent<PlaneMover>();
		
		handicapPoolManager = GameObject.Find("Main Manager").GetComponent(typeof(HandicapPoolManager)) as HandicapPoolManager;
		
		// initialize muzzle effect
		muzzleEffect1 = (Instantiate(muzzleEffectPrefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.Euler(0.0f,0.0f,0.0f)) as GameObject).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		muzzleEffect2 = (Instantiate(muzzleEffectPrefab, new Vector3(0.0f,0.0f,0.0f), Quaternion.Euler(0.0f,0.0f,0.0f)) as GameObject).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		
		muzzleEffect1.transform.parent = ammo1Trans;
		muzzleEffect1.transform.position = ammo1Trans.position;
		
		muzzleEffect2.transform.parent = ammo2Trans;
		muzzleEffect2.transform.position = ammo2Trans.position;
	}
	
	void Update(){
		bool isInBossMode = Globals.gameStats.isInBossMode;
		if(oldIsInBossMode != isInBossMode){
			if(isInBossMode){
				bossModeElapsedTime = 0.0f;
				OnBossModeStart();
			}else{
				OnBossModeEnd();
			}
		}
		
		if(isInBossMode){
			bossModeElapsedTime += Time.deltaTime;
			
			// Alpha follows sin(phase), with the phase advancing 5 rad/s and wrapping at 2π, which
			// gives a pulse period of about 1.26 s.
			float newVal = Mathf.Sin(sinTimer);
			sinTimer += 5.0f * Time.deltaTime;
			if(sinTimer > 2.0f*Mathf.PI){
				sinTimer -= 2.0f*Mathf.PI;
			}

			Color newColor = lblBoss.color;
			newColor.a = newVal;
			lblBoss.color = newColor;
		}
		
		if(destroyBoss){
			destroyBossTimer += Time.deltaTime;
			// After the 10 s delay the boss is disabled and parked at y 100000, far above the
			// scene.
			if(destroyBossTimer > 10.0f){
				if(null != activeBoss){
					activeBoss.SetActive(false);
					activeBoss.transform.position = new Vector3(0.0f,100000.0f,0.0f);
					activeBoss.transform.rotation = Quaternion.identity;
				}
				destroyBoss = false;
				destroyBossTimer = 0.0f;
			}
		}
		
		if(showingBossReward){
			switch(bossRewardState){
			case BossRewardState.MovingMid:
				// The reward panel rises 400 units/s from y 0 to 200, taking 0.5 s, and its scale
				// grows with y/200 from a 0.01 minimum.
				float midTargetY = 200.0f;
				
				Vector3 newMidPos = panelBossRewardTrans.localPosition;
				newMidPos.y += 400.0f * Time.deltaTime;
				if(newMidPos.y >= midTargetY-0.1f){
					newMidPos.y = midTargetY;
					bossRewardState = BossRewardState.InMid;
				}
				panelBossRewardTrans.localPosition = newMidPos;
				
				float midSize = Mathf.Max(0.01f, newMidPos.y/midTargetY);
				panelBossRewardTrans.localScale = new Vector3(midSize,midSize,midSize);
				break;
			case BossRewardState.InMid:
				bossRewardInMidTimer += Time.deltaTime;
				
				// The panel holds in the middle for 1 s before sliding out.
				if(bossRewardInMidTimer >= 1.0f){
					bossRewardState = BossRewardState.MovingEnd;
					bossRewardInMidTimer = 0.0f;
				}
				break;
			case BossRewardState.MovingEnd:
				// using the HUD version
				float endTargetX = Globals.screenManager.nguiScreenRight-25.0f;
				
				Vector3 newEndPos = panelBossRewardTrans.localPosition;
				newEndPos.x += 2.0f*Globals.screenManager.nguiScreenRight * Time.deltaTime;
				if(newEndPos.x >= endTargetX-0.1f){
					audioManager.GemPickPlay();
					
					// Gems equal to the updated kill count are awarded only when the slide ends;
					// the second boss killed awards 2.
					Globals.gameStats.pickedGem += Globals.gameStats.killedBossCount;
					Globals.playerStats.totalGems += Globals.gameStats.killedBossCount;
					Globals.playerStats.lifetimeGems += Globals.gameStats.killedBossCount;
					
					newEndPos.x = endTargetX;
					
					bossRewardState = BossRewardState.MovingMid;
					showingBossReward = false;
					
					panelBossReward.SetActive(false);
				}
				panelBossRewardTrans.localPosition = newEndPos;
				
				float endSize = Mathf.Max(0.01f, 1.0f-(newEndPos.x/endTargetX));
				panelBossRewardTrans.localScale = new Vector3(endSize,endSize,endSize);
				break;
			}
		}
		
		UpdatePlaneAmmo();
		UpdateBossWarning();
		
		oldIsInBossMode = isInBossMode;
	}
	
	void OnBossModeStart(){
		// if boss panel is not activated yet, activate it
		showBossWarning = true;
		
		if(!panelBoss.activeSelf){
			panelBoss.SetActive(true);
			progBossHealth.value = 1.0f;
			sinTimer = 0.0f;
		}
		
		// A boss still waiting out its removal delay is parked now, because activeBoss is about to
		// be replaced and the pending removal would be lost.
		if(destroyBoss){
			if(null != activeBoss){
				activeBoss.SetActive(false);
				activeBoss.transform.position = new Vector3(0.0f,100000.0f,0.0f);
				activeBoss.transform.rotation = Quaternion.identity;
			}
			destroyBoss = false;
			destroyBossTimer = 0.0f;
		}
		
		// play heli boss music here
		audioManager.InGameMusicStop();
		audioManager.InGameMusic2Play();
		
		// disable shield here
		Globals.selectedPlane.shieldMode = ShieldMode.NoShield;
		
		// activate boss here
		activeBoss = handicapPoolManager.bossPool[handicapPoolManager.bossPoolIndex];
		activeBoss.SetActive(true);
		handicapPoolManager.bossPoolIndex = (handicapPoolManager.bossPoolIndex + 1) % handicapPoolManager.bossPool.Count;
	}
	
	void OnBossModeEnd(){
		// disabled boss panel
		if(panelBoss.activeSelf){
			panelBoss.SetActive(false);
		}
		
		audioManager.InGameMusic2Stop();
		audioManager.InGameMusicPlay();
		
		destroyBoss = true;
		destroyBossTimer = 0.0f;
		
		// bail out if already in game over mode
		if(Globals.gameState == GameState.Over){
			return;
		}
		
		// show the cease fire popup
		showBossWarning = true;
		// The count is incremented before the reward label is set, so the label shows the same
		// number that is later awarded as gems.
		Globals.gameStats.killedBossCount++;
		
		Globals.playerStats.lifetimeKilledBossCount++;
		
		audioManager.BossKillPlay();
		inGameMissionController.HandleBossKill();
		
		showingBossReward = true;
		bossRewardState = BossRewardState.MovingMid;
		bossRewardInMidTimer = 0.0f;
		lblBossRewardValue.text = Globals.gameStats.killedBossCount.ToString();
		panelBossRewardTrans.localPosition = new Vector3(0.0f,0.0f,0.0f);
		panelBossRewardTrans.localScale = new Vector3(0.01f,0.01f,0.01f);
		
		panelBossReward.SetActive(true);
	}
	
	void UpdatePlaneAmmo(){
		planeAmmoLaunchElapsedTime += Time.deltaTime;
		// Fires at most once per 0.2 s while the fire touch is held in boss mode with the plane
		// alive and playing. The timer keeps growing between presses, so the first press fires at
		// once.
		if(Globals.gameStats.isInBossMode && Globals.selectedPlane.isAlive && Globals.gameState == GameState.Playing && inputManager.screenFireTouched &&
			planeAmmoLaunchElapsedTime >= planeAmmoLaunchInterval){
			audioManager.PlaneAmmoFirePlay();
			
			// Two bullets per volley take consecutive pool slots from the Ammo1 and Ammo2 mounts;
			// unlike missiles, a slot is reused even if its bullet is still flying.
			int index = handicapPoolManager.planeAmmoPoolIndex;
			handicapPoolManager.planeAmmoPoolIndex = (index+1) % handicapPoolManager.planeAmmoPool.Count;
			
			GameObject ammoObj = handicapPoolManager.planeAmmoPool[index];
			if(null != ammoObj){
				Transform ammoTrans = ammoObj.transform;
				Vector3 lookDirNorm = planeMover.lookDirection;

				// initialize plane ammo position
				ammoTrans.position = ammo1Trans.position;
				ammoTrans.rotation = Quaternion.LookRotation(lookDirNorm);
				
				ammoObj.SetActive(true);
				
				if(Globals.graphicsQuality != GraphicsQuality.Low){
					muzzleEffect1.Play();
				}
			}
			
			index = handicapPoolManager.planeAmmoPoolIndex;
			handicapPoolManager.planeAmmoPoolIndex = (index+1) % handicapPoolManager.planeAmmoPool.Count;
			
			GameObject ammo2Obj = handicapPoolManager.planeAmmoPool[index];
			if(null != ammo2Obj){
				Transform ammo2ObjTrans = ammo2Obj.transform;
				Vector3 lookDirNorm = planeMover.lookDirection;

				// initialize plane ammo position
				ammo2ObjTrans.position = ammo2Trans.position;
				ammo2ObjTrans.rotation = Quaternion.LookRotation(lookDirNorm);
				
				ammo2Obj.SetActive(true);
				
				if(Globals.graphicsQuality != GraphicsQuality.Low){
					muzzleEffect2.Play();
				}	
			}
			
			planeAmmoLaunchElapsedTime = 0.0f;
		}
		
		// Update the plane ammo due to plane movement
		foreach(GameObject ammo in handicapPoolManager.planeAmmoPool){
			if(ammo.activeSelf){
				Transform ammoTrans = ammo.transform;
				ammoTrans.position += ammoTrans.forward.normalized * (planeMover.speed+100.0f) * Time.deltaTime;
				
				// limit the ammo from traveling too far away from the plane
				if(Utility.DistSquare(ammoTrans.position, planeObjTrans.position) > 25000.0f){
					DeactivateAmmo(ammoTrans);
				}
			}
		}
	}
	
	/// <summary>
	/// Used both by the range check and by BossHelicopter's hit handler; a parked bullet sits at y
	/// 100000 inactive until reused.
	/// </summary>
	public void DeactivateAmmo(Transform ammoTrans){
		if(null != ammoTrans){
			ammoTrans.position = new Vector3(0.0f,100000.0f,0.0f);
			ammoTrans.rotation = Quaternion.identity;
			ammoTrans.gameObject.SetActive(false);
		}
	}
	
	public void SetBossHealthBarValue(float val){
		// Expects the 0..1 health fraction that BossHelicopter computes.
		progBossHealth.value = val;
	}
	
	void UpdateBossWarning(){
		if(showBossWarning){
			// The text is chosen only when the label becomes visible: fire-at-will in boss mode,
			// cease-fire otherwise. A new request while it is still showing continues the current
			// fade.
			if(!lblBossWarningObj.activeSelf){
				lblBossWarning.color = Color.red;
				lblBossWarningTrans.localScale = new Vector3(1.0f,1.0f,1.0f);
				
				if(Globals.gameStats.isInBossMode){
					lblBossWarning.text = LanguageHelper.GetFireAtWillText();
				}else{
					lblBossWarning.text = LanguageHelper.GetCeaseFireText();
				}
				lblBossWarningObj.SetActive(true);
			}
			
			Color newColor = lblBossWarning.color;
			// Alpha drops by 1 per second while the scale grows by 1.55 per second, so the label
			// fades out after about 1 s at roughly 2.55 times its size.
			newColor.a = Mathf.Max(0.0f, newColor.a - Time.deltaTime);
			lblBossWarning.color = newColor;
	
			lblBossWarningTrans.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime)*1.55f;
			
			// deactivate the label if it is invisible enough
			if(newColor.a <= 0.01f){
				showBossWarning = false;
				lblBossWarningObj.SetActive(false);
			}
		}
	}
}
