/*
 * Builds and drives the plane's particle effects. Start instantiates the prefabs and hangs them on
 * named child sockets, and every particle reference is filled there, so Start must run before
 * Update or any public call. Each frame the propellers spin, the two damage fires follow their
 * sockets, fire, smoke and speed-streak emission are scaled from the selected plane's damage and
 * speed, and nitro is toggled during autopilot. Other scripts trigger one-shot effects through the
 * public Explode, BurnFire, Stop, Clear and PlayPickEffect methods. Graphics quality sets one
 * emission multiplier and turns off lens flare, nitro and the speed streak on Low.
 */
using UnityEngine;

public class Effects : MonoBehaviour 
{
	public GameObject nitroPrefab;
	public GameObject firePrefab;
	public GameObject explosionPrefab;
	public GameObject explosionBig1Prefab;
	public GameObject explosionBig2Prefab;
	public GameObject explosionBiggestPrefab;
	public GameObject burningFirePrefab;
	public GameObject pickEffectPrefab;

	public Transform pickEffectTrans;
	
	Transform propellerTrans;
	Transform propellerTrans2;

	/// <summary>
	/// Propellers spin about their local Z axis; the angle per frame comes from Update.
	/// </summary>
	Vector3 propellerRotateVec = new Vector3(0f,0f,1f);

	//Particle Systems
	ParticleSystem pickEffect;
	/// <summary>
	/// Socket that PlayPickEffect moves; the pick particle system is parented to it, so it follows.
	/// </summary>
	Transform pickEffectParentTrans;

	ParticleSystem nitroEffect;
	ParticleSystem nitroEffect2;
	/// <summary>
	/// Set in Start only when a child named Nitro2 exists; every nitroEffect2 access checks it
	/// because that field stays null otherwise.
	/// </summary>
	bool hasSecondNitro = false;

	ParticleSystem fire1;
	ParticleSystem fire2;
	ParticleSystem smoke1;
	ParticleSystem smoke2;
	ParticleSystem explosion1;
	ParticleSystem explosion2;
	ParticleSystem explosionBig1;
	ParticleSystem explosionBig2;
	ParticleSystem explosionBiggest;
	ParticleSystem burningFire;
	ParticleSystem speedEffect;

	Transform speedEffectTrans;
	PlaneMover planeMover;
	Transform trans;
	Transform fire1Trans;
	Transform fire2Trans;
	Transform smoke1Trans;
	Transform smoke2Trans;
	Transform fire1ParentTrans;
	Transform fire2ParentTrans;

	GameObject lensFlareObj;
	
	//If speedEffect is child, when plane pitch rotate, effect location
	//does not calculate correctly. Because, directional code not looking
	//into account. So dynamic implementation looks easy solution for this
	//bug
	float speedEffectDistance = 200f;
	/// <summary>
	/// Multiplier applied to every emission rate set here; Start replaces it by graphics quality
	/// with 0.65 on High, 0.4 on Medium and 0.15 otherwise.
	/// </summary>
	float emissionRateCoeff = 0.2f;

	// Use this for initialization
	void Start ()
	{
		planeMover = (PlaneMover) GetComponent("PlaneMover");
		trans = transform;

		GameObject propellerObj = GameObject.Find("Propeller");

		if (propellerObj != null)
		{
			propellerTrans = propellerObj.transform;	
		}

		GameObject propeller2Obj = GameObject.Find("Propeller2");

		if (propeller2Obj != null)
		{
			propellerTrans2 = propeller2Obj.transform;
		}

		//================================================
		//Lens Flare
		lensFlareObj = GameObject.Find("LensFlare");

		if (Globals.graphicsQuality == GraphicsQuality.Low)
		{
			lensFlareObj.SetActive(false);
		}

		//================================================
		//PickEffectPrefab
		pickEffect = ((GameObject) GameObject.Instantiate(pickEffectPrefab,
			new Vector3(0,0,0),Quaternion.Euler(180,0,0))).GetComponent<ParticleSystem>();

		// This public field is overwritten here, so any value set from outside before Start is
		// replaced.
		pickEffectTrans = pickEffect.gameObject.transform;

		pickEffectParentTrans = transform.Find("PickEffect");
		// Parenting and then snapping to the socket's position places the effect where
		// PlayPickEffect later moves the socket.
		pickEffect.transform.parent = pickEffectParentTrans;
		pickEffect.transform.position = pickEffectParentTrans.position;

		//================================================
		//Nitro system
		nitroEffect = ((GameObject) GameObject.Instantiate(nitroPrefab,new Vector3(0,0,0),Quaternion.Euler(180,0,0))).GetComponent<ParticleSystem>();

		Transform nitroPositionPoint = transform.Find("Nitro");
		nitroEffect.transform.parent = nitroPositionPoint;
		nitroEffect.transform.position = nitroPositionPoint.position;

		// Planes without a Nitro2 point get only the first nitro, so the second is created only
		// when the point exists.
		Transform nitroPositionPoint2 = transform.Find("Nitro2");
		if (nitroPositionPoint2!=null)
		{
			hasSecondNitro = true;
			nitroEffect2 = ((GameObject) GameObject.Instantiate(nitroPrefab,new Vector3(0,0,0),Quaternion.Euler(180,0,0))).GetComponent<ParticleSystem>();
			nitroEffect2.transform.parent = nitroPositionPoint2;
			nitroEffect2.transform.position = nitroPositionPoint2.position;
		}

		if (Globals.graphicsQuality == GraphicsQuality.Low)
		{
			// On Low the nitro objects are switched off here, and the nitro code in UpdateFire
			// skips Low, so they stay off.
			nitroEffect.enableEmission = false;
			nitroEffect.gameObject.SetActive(false);

			if (hasSecondNitro)
			{
				nitroEffect2.enableEmission = false;
				nitroEffect2.gameObject.SetActive(false);
			}
		}
		
		//Fire objects

		fire1 = GameObject.Instantiate(firePrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
		fire2 = GameObject.Instantiate(firePrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();

		// The fires are left unparented; Update copies their sockets' position and only the
		// sockets' yaw each frame instead.
		fire1Trans = fire1.transform;
		fire2Trans = fire2.transform;

		// Each fire prefab needs a child named Smoke, whose particle system UpdateFire drives
		// together with the fire.
		smoke1 = fire1Trans.Find("Smoke").gameObject.GetComponent<ParticleSystem>();
		smoke2 = fire2Trans.Find("Smoke").gameObject.GetComponent<ParticleSystem>();
		
		fire1ParentTrans = transform.Find("Fire1");
		fire2ParentTrans = transform.Find("Fire2");

		fire1Trans.position = fire1ParentTrans.position;
		fire2Trans.position = fire2ParentTrans.position;

		//Explosion Objects

		//Plane Collision Explosion Effects. Although it seems they explode on the same position.
		//I'll put a parent for feature advantage
		switch(Globals.graphicsQuality)
		{
			case GraphicsQuality.High:
			emissionRateCoeff = 0.65f;
			break;
			
			case GraphicsQuality.Medium:
			emissionRateCoeff = 0.4f;
			break;
			
			default:
			emissionRateCoeff = 0.15f;
			break;
		}
		
		explosion1 = GameObject.Instantiate(explosionPrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
		explosion2 = GameObject.Instantiate(explosionPrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
	
		// Hit explosions sit on the same Fire1 and Fire2 sockets as the damage fires, so each
		// side's explosion flashes where that side burns.
		explosion1.transform.parent = fire1ParentTrans;
		explosion1.transform.position = fire1ParentTrans.position;
		explosion2.transform.parent = fire2ParentTrans;
		explosion2.transform.position = fire2ParentTrans.position;

		//End of Plane Collision


		//Stage End Explosion Effects
		explosionBig1 = GameObject.Instantiate(explosionBig1Prefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
		explosionBig2 = GameObject.Instantiate(explosionBig2Prefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
		explosionBiggest = GameObject.Instantiate(explosionBiggestPrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();

		explosionBig1.transform.parent = fire1ParentTrans;
		explosionBig1.transform.position = fire1ParentTrans.position;
		explosionBig2.transform.parent = fire2ParentTrans;
		explosionBig2.transform.position = fire2ParentTrans.position;

		// The largest explosion and the burning fire sit at the plane's own origin rather than on
		// a side socket.
		explosionBiggest.transform.parent = this.gameObject.transform;
		explosionBiggest.transform.localPosition = new Vector3(0,0,0);
		//............................

		burningFire = GameObject.Instantiate(burningFirePrefab,new Vector3(0,0,0),Quaternion.identity).GetComponent<ParticleSystem>();
		burningFire.transform.parent = this.gameObject.transform;
		burningFire.transform.localPosition = new Vector3(0,0,0);


		//Speed Effect
		speedEffect = GameObject.Find("SpeedEffect").GetComponent<ParticleSystem>();
		speedEffectTrans = speedEffect.gameObject.transform;

		// The speed streak is found in the scene rather than instantiated; on Low it is disabled
		// here and UpdateSpeedEffect also returns early.
		if (Globals.graphicsQuality == GraphicsQuality.Low)
		{
			speedEffect.enableEmission = false;
			speedEffect.gameObject.SetActive(false);
		}		
	}

	void Update ()
	{
		//Rotate Propeller
		if (Globals.selectedPlane.isAlive)
		{
			// Spin scales with speed: at speed 150 and a 0.02 s frame, 0.02 * 150 * 7 = 21 degrees
			// this frame; propellers stop once the plane is dead.
			float rotateAmount = Time.deltaTime * (planeMover.speed)*7f;

			if (propellerTrans != null)
			{
				propellerTrans.Rotate(propellerRotateVec, rotateAmount);				
			}

			if (propellerTrans2 != null)
			{
				propellerTrans2.Rotate(propellerRotateVec, rotateAmount);
			}
		}


		//Update fires position and rotation according to plane.

		fire1Trans.position = fire1ParentTrans.position;
		fire2Trans.position = fire2ParentTrans.position;
		
		// Only the socket's yaw is copied, so fire and smoke stay upright while the plane pitches
		// or rolls.
		fire1Trans.rotation = Quaternion.Euler(0f, fire1ParentTrans.rotation.eulerAngles.y, 0f);
		fire2Trans.rotation = Quaternion.Euler(0f, fire2ParentTrans.rotation.eulerAngles.y, 0f);

		// UpdateFire runs once per side, so its nitro handling runs twice per frame; the isPlaying
		// checks make the second pass do nothing when state is already right.
		UpdateFire(Globals.selectedPlane.damageLeft, fire1, smoke1);
		UpdateFire(Globals.selectedPlane.damageRight, fire2, smoke2);

		UpdateSpeedEffect();
	}


	/// <summary>
	/// Maps one side's damage to that side's fire and smoke emission, and also switches nitro, all
	/// from Globals.selectedPlane state.
	/// </summary>
	void UpdateFire(float damage, ParticleSystem fire, ParticleSystem smoke)
	{
		//Player has dead and plane falling to ground.
		if (!Globals.selectedPlane.isAlive)
		{
			//If nitro is playing while player has dead, stop it.
			if (nitroEffect.isPlaying)
			{
				nitroEffect.Stop();
			}
			
			//If nitro is playing while player has dead, stop it.
			if (hasSecondNitro && nitroEffect2.isPlaying)
			{
				nitroEffect2.Stop();
			}
			
			if (fire.isPlaying)
			{
				fire.Stop();
			}
			
			// After death the side fire stops, but a burning fire that is already playing is
			// raised to 300 times the multiplier, 195 on High; BurnFire must have started it.
			if (burningFire.isPlaying)
			{
				burningFire.emissionRate = 300f * emissionRateCoeff;
			}
			
			return;
		}
		
		//Normalize health between 0 and 60
		float finalDamageLevel = (60f * damage) / Globals.selectedPlane.maxHealth;
		
		// Damage is scaled to 0..60 of max health, so 50 damage on 100 max health gives 30; at
		// 0.01 or less the fire is stopped.
		if (finalDamageLevel <=0.01f)
		{			
			if (fire.isPlaying)
			{
				fire.Stop();
			}
		}
		else
		{			
			if (!fire.isPlaying)
			{
				fire.Play();
			}
			
			
			//Make it speed according to plane as backward.
			if (planeMover.horizontalMoveDirection == HorizontalMoveDirection.None)
			{					
				// Particles start 5 below plane speed so they drift backward from it; at level 30
				// on High the fire emits 30 * 2.2 * 0.65 = 42.9 and the smoke 19.5.
				fire.startSpeed = planeMover.speed - 5f;
				fire.emissionRate = finalDamageLevel*2.2f * emissionRateCoeff;
				
				smoke.startSpeed = planeMover.speed - 5f;
				smoke.emissionRate = finalDamageLevel * emissionRateCoeff;
			}
			else //If plane is turning left or right side, left fire and smoke go back more
			{
				// While turning, the speed offset is smaller and fire and smoke both use a factor
				// of 4, so level 30 on High gives 78 each.
				fire.startSpeed = planeMover.speed - 3f;
				fire.emissionRate = finalDamageLevel*4f * emissionRateCoeff;
				
				smoke.startSpeed = planeMover.speed - 3f;
				smoke.emissionRate = finalDamageLevel*4f * emissionRateCoeff;			
			}
		}

		//Handles nitro
		if (Globals.graphicsQuality != GraphicsQuality.Low)
		{
			// Nitro plays only during autopilot before the shield starts wearing off, and is
			// stopped at any other time.
			if (Globals.selectedPlane.shieldMode == ShieldMode.AutoPilot && !Globals.selectedPlane.isShieldWearingOff)
			{
				if (!nitroEffect.isPlaying)
				{
					nitroEffect.Play();
				}

				if (hasSecondNitro && !nitroEffect2.isPlaying)
				{
					nitroEffect2.Play();
				}
			}
			else
			{
				if (nitroEffect.isPlaying)
				{
					nitroEffect.Stop();
				}

				if (hasSecondNitro && nitroEffect2.isPlaying)
				{
					nitroEffect2.Stop();
				}
			}
		}
	}

		
	/// <summary>
	/// Keeps the speed streak 200 units ahead of the plane on the horizontal plane, facing back at
	/// it, with emission tied to speed.
	/// </summary>
	void UpdateSpeedEffect()
	{
		if (Globals.graphicsQuality == GraphicsQuality.Low)
		{
			return;
		}

		//If plane is down, speed effect must be less. This part is cheating for
		//plane as falling down
		if (!Globals.selectedPlane.isAlive)
		{
			speedEffect.emissionRate = 0;
			return;			
		}

		Vector3 forwardVec = trans.forward;
		// Zeroing Y and renormalizing keeps the streak level with the plane while it pitches,
		// which a child object would not do.
		forwardVec.y = 0;
		forwardVec = forwardVec.normalized;

		speedEffectTrans.position = trans.position + forwardVec*speedEffectDistance;
		speedEffectTrans.LookAt(trans);
		// At speed 200 on High this gives 2 * (200 - 140) * 0.65 = 78, and at speed 140 it is
		// zero.
		speedEffect.emissionRate = 2f*((planeMover.speed - 140f)) * emissionRateCoeff;


	}
	
	/// <summary>
	/// The Explode methods replay prebuilt systems; the side hit explosions are skipped on Low,
	/// while the big ones play on every quality.
	/// </summary>
	public void ExplodeLeft()
	{
		if (Globals.graphicsQuality != GraphicsQuality.Low)
		{
			explosion1.Play();		
		}
	}
	
	public void ExplodeRight()
	{
		if (Globals.graphicsQuality != GraphicsQuality.Low)
		{
			explosion2.Play();		
		}
	}
	
	public void ExplodeBig1()
	{
		explosionBig1.Play();
	}
	
	public void ExplodeBig2()
	{
		explosionBig2.Play();
	}
	
	public void ExplodeBiggest()
	{
		explosionBiggest.Play();
	}
	
	public void BurnFire()
	{
		burningFire.Play();
	}
	
	/// <summary>
	/// Stop halts emission and leaves live particles to fade; fires, nitro and the pick effect are
	/// not touched.
	/// </summary>
	public void StopAllEffects()
	{
		burningFire.Stop();
		explosionBiggest.Stop();
		explosionBig2.Stop();
		explosionBig1.Stop();
		explosion2.Stop();
		explosion1.Stop();
	}
	
	/// <summary>
	/// Clear removes the live particles of the same six systems at once, without stopping their
	/// emission.
	/// </summary>
	public void ClearAllEffects()
	{
		burningFire.Clear();
		explosionBiggest.Clear();
		explosionBig2.Clear();
		explosionBig1.Clear();
		explosion2.Clear();
		explosion1.Clear();		
	}

	/// <summary>
	/// Moves the socket rather than the effect, so the parented pick effect plays at the given
	/// world position.
	/// </summary>
	public void PlayPickEffect(Vector3 pos)
	{
		pickEffectParentTrans.position = pos;
		pickEffect.Play();
	}
}
