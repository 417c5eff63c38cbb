using UnityEngine;

public class ColliderHandler:MonoBehaviour 
{
	Effects effects;
	PlaneMover planeMover;
	FollowCamera followCamera;
	AudioManager audioManager;

	//There is a way to avoid this boolean because the effect particle system
	//has a range but it causes a noticible performance loss. So boolean seems 
	//simplier to see
	bool lastDamageSide =	false;

	void Start () 
	{
		effects = (Effects) GetComponent(typeof(Effects));
		followCamera = (FollowCamera) GetComponent(typeof(FollowCamera));
		planeMover = (PlaneMover) GetComponent(typeof(PlaneMover));
		audioManager = (AudioManager) GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager));
	}
	
	void Update () 
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// Hits after death only keep the plane stopped; no damage, sound or effect is applied
		// twice.
		if (!Globals.selectedPlane.isAlive)
		{
			planeMover.speed = 0;
			return;
		}

		// Auto pilot and the freshly reset state ignore every collision, terrain included.
		if (Globals.selectedPlane.shieldMode == ShieldMode.AutoPilot 
			|| Globals.gameStats.isNewlyReseted)
		{
			return;	
		}

		GameObject otherObj = other.gameObject;

		//Plane crashes if other hit object is a ground
		if (otherObj.tag == "TerrainCollider")
		{
				// Terrain ends the run at once, before shake, sound or damage, so ground hits
				// never reach the damage path.
				Globals.selectedPlane.isAlive = false;
				planeMover.speed = 0;
				Globals.lastCollidedHandicap = HandicapType.Terrain;
				return;
		}

		//Camera shake
		followCamera.ShakeCamera();

		//Play hit sound
		audioManager.HitPlay();

		//Play explosion to attract enemies
		audioManager.ExplosionPlay();

		//Get object properties
		ObjectProperties objProp = otherObj.GetComponent<ObjectProperties>();
		// Objects without ObjectProperties still shake the camera and play sounds above, but
		// record no handicap and deal no damage.
		if (objProp == null)
		{
			Debug.Log("Obj Properties null");
			return;
		}

		//Save collided handicapType for later showing to user at the end of game
		Globals.lastCollidedHandicap = objProp.handicapType;
		if (Globals.lastCollidedHandicap == HandicapType.Rock)
		{
			if (Globals.selectedPlane.shieldMode == ShieldMode.Invulnerable)
			{
				Globals.gameStats.rocksHitWhileInvulnerable++;
			}
		}


		//Damage on specific part of plane due to collider
		float damage = objProp.damageOnCollision * Utility.GetDamageCoeffByDifficulty();

		// Flipping before use means the first hit lands on the left, then sides alternate right,
		// left, right.
		lastDamageSide = !lastDamageSide;

		if (lastDamageSide)
		{
			effects.ExplodeLeft();
			Globals.selectedPlane.Hit(DamageSide.Left,damage);
		}
		else
		{
			effects.ExplodeRight();
			Globals.selectedPlane.Hit(DamageSide.Right,damage);
		}
	}
}
