/*
 * Builds the prefab objects that the scene builders hand to the game's inspector fields: particle
 * effects, the 15 planes, the pickups and power-ups, and the obstacles, bosses and ammo. Ensure is
 * the single entry point. It makes the shared effects first and stores them in static fields, then
 * MakePlanes and MakeHandicaps copy those fields into the Effects, BossHelicopter and BossBoat
 * components. The public static fields are what the scene builders read afterwards, so Ensure has
 * to run before any scene assigns them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs the scenes' inspector fields point at: blank objects outside the scene, carrying the
/// components and values the code reads. Made once (again after Engine.Reset).
/// </summary>
public static class Prefabs
{
	public static List<GameObject> planes;
	public static GameObject sparkles;
	public static GameObject muzzleEffect;

	// Item pools (ItemPoolManager).
	public static GameObject fuel, coin, gem, backYellow, backRed, backGreen;
	public static List<GameObject> powerUps, powerDowns;

	// Handicap pools (HandicapPoolManager).
	public static List<ObjectCountPair> handicaps;
	public static List<GameObject> bosses;
	public static GameObject planeAmmo, missileAmmo, turretAmmo;

	public static GameObject boatWake;
	static GameObject explosion, explosionBig1, explosionBig2, explosionBiggest;

	public static void Ensure()
	{
		// Builds only when planes is unset or its first entry reads as null. Otherwise the
		// existing prefabs are kept, so each scene builder can call Ensure without making
		// duplicates.
		if (planes != null && planes[0] != null)
		{
			return;
		}
		// The effects must exist before MakePlanes and MakeHandicaps run. Those methods copy
		// explosion, the three big explosions and boatWake into component fields, and would copy
		// nulls if the order were swapped.
		sparkles = Effect("Sparkles");
		// The menu looks the sparkle effect up by this tag.
		sparkles.tag = "MenuSparkle";
		muzzleEffect = Effect("MuzzleEffect");
		explosion = Effect("Explosion");
		explosionBig1 = Effect("ExplosionBig1");
		explosionBig2 = Effect("ExplosionBig2");
		explosionBiggest = Effect("ExplosionBiggest");
		boatWake = Effect("BoatWake");

		MakePlanes();
		MakeItems();
		MakeHandicaps();
	}

	// ---- helpers ----

	public static GameObject Prefab(string name)
	{
		// Goes through Engine.CreatePrefab instead of new GameObject, so the object is kept apart
		// from the scene's own objects.
		return Engine.CreatePrefab(name);
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, so the next line's position is measured from the parent and
		// not from the world origin.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// An effect prefab is a blank prefab that carries a ParticleSystem.
	/// </summary>
	static GameObject Effect(string name)
	{
		GameObject go = Prefab(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		// Every box made here is a trigger, so contacts are reported without any physical push.
		box.isTrigger = true;
		return box;
	}

	/// <summary>
	/// Sets up the ObjectProperties that the pools and collision code read: the difficulty level at
	/// which the object can appear, the damage it deals on contact, and its kind.
	/// </summary>
	static ObjectProperties Props(GameObject go, int difficultyLevel, float damage, HandicapType type)
	{
		ObjectProperties props = go.AddComponent<ObjectProperties>();
		props.difficultyLevel = difficultyLevel;
		props.damageOnCollision = damage;
		props.handicapType = type;
		return props;
	}

	// ---- planes ----

	/// <summary>
	/// The 15 planes, each better than the last. Every stat can be upgraded Utility.upgradeCounts
	/// times by 10 (max = start + 10 * count), so the first upgrade costs 500. Planes 6, 11 and 14
	/// are sold in the store; plane 0 is owned from the start. Armor stays below 440.
	/// </summary>
	static void MakePlanes()
	{
		// The number of upgrades for each plane, indexed by plane number. Each upgrade adds 10 to
		// a stat, so this count sets the gap between a stat's start and max value.
		int[] upgradeCounts = { 4, 5, 6, 7, 8, 8, 8, 9, 9, 9, 9, 9, 10, 10, 10 };
		// These effects are made once and shared by all 15 planes' Effects components. Only one
		// Fire prefab, with its Smoke child, exists for the whole fleet.
		GameObject fire = Effect("Fire");
		Child(fire, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
		GameObject nitro = Effect("Nitro");
		GameObject burningFire = Effect("BurningFire");
		GameObject pickEffect = Effect("PickEffect");

		planes = new List<GameObject>();
		for (int i = 0; i < 15; i++)
		{
			GameObject plane = Prefab("Plane" + i);
			// The tag uses the 0-based index ("Plane0"), while planeName below is 1-based ("Plane
			// 1").
			plane.tag = "Plane" + i;

			AirplanePrefs prefs = plane.AddComponent<AirplanePrefs>();
			// Worked example: plane 0 has 4 upgrades, so step is 40 and hit points run from 100 to
			// 140. Plane 14 has 10 upgrades, so step is 100 and armor runs from 300 to 400.
			int step = 10 * upgradeCounts[i];
			prefs.planeName = "Plane " + (i + 1);
			// Only plane 0 starts unlocked.
			prefs.isLocked = i != 0;
			// A plane is marked as a store purchase when its index matches one of the three
			// indices in MenuGlobals.
			prefs.isIAP = i == MenuGlobals.iap_Plane1_Index || i == MenuGlobals.iap_Plane2_Index || i == MenuGlobals.iap_Plane3_Index;
			prefs.startHitPoint = 100 + 20 * i;
			prefs.maxHitPoint = prefs.startHitPoint + step;
			prefs.startArmor = 20 + 20 * i;
			prefs.maxArmor = prefs.startArmor + step;
			prefs.currentArmor = prefs.startArmor;
			prefs.startFuel = 60 + 10 * i;
			prefs.maxFuel = prefs.startFuel + step;
			prefs.startManeuver = 40 + 10 * i;
			prefs.maxManeuver = prefs.startManeuver + step;
			prefs.startDamage = 10 + 10 * i;
			prefs.maxDamage = prefs.startDamage + step;
			prefs.initialSpeed = 150 + 5 * i;

			plane.AddComponent<PlaneMover>();
			Effects effects = plane.AddComponent<Effects>();
			effects.nitroPrefab = nitro;
			effects.firePrefab = fire;
			effects.explosionPrefab = explosion;
			effects.explosionBig1Prefab = explosionBig1;
			effects.explosionBig2Prefab = explosionBig2;
			effects.explosionBiggestPrefab = explosionBiggest;
			effects.burningFirePrefab = burningFire;
			effects.pickEffectPrefab = pickEffect;
			plane.AddComponent<FollowCamera>();
			plane.AddComponent<ColliderHandler>();
			plane.AddComponent<ShieldHandler>();
			// The plane is kinematic, so physics never moves it. The box below is a trigger, so it
			// only reports hits.
			plane.AddComponent<Rigidbody>().isKinematic = true;
			Box(plane, new Vector3(6f, 2f, 4f));
			plane.AddComponent<Renderer>();

			Child(plane, "Propeller", new Vector3(0f, 0f, 2f));
			Child(plane, "Trail1", new Vector3(-3f, 0f, -1f));
			Child(plane, "Trail2", new Vector3(3f, 0f, -1f));
			Child(plane, "Fire1", new Vector3(-2f, 0f, 0f));
			Child(plane, "Fire2", new Vector3(2f, 0f, 0f));
			Child(plane, "Nitro", new Vector3(0f, 0f, -2f));
			Child(plane, "PickEffect", Vector3.zero);
			// In front of the plane's box, so its own bullets start clear of it.
			Child(plane, "Ammo1", new Vector3(-2.5f, 0f, 5f));
			Child(plane, "Ammo2", new Vector3(2.5f, 0f, 5f));
			Child(plane, "Shield", Vector3.zero).AddComponent<Renderer>();
			planes.Add(plane);
		}
	}

	// ---- items ----

	static void MakeItems()
	{
		fuel = Prefab("Fuel");
		coin = Prefab("Coin");
		gem = Prefab("Gem");
		backYellow = Prefab("BackYellow");
		backRed = Prefab("BackRed");
		backGreen = Prefab("BackGreen");
		powerUps = new List<GameObject>();
		// Each power-up and power-down prefab takes its name as its tag as well.
		foreach (string tag in new[] { "PowerUpMagnet", "PowerUpInvulnerability", "PowerUpSpeedyPilot", "PowerUpDoubleScore" })
		{
			GameObject go = Prefab(tag);
			go.tag = tag;
			powerUps.Add(go);
		}
		powerDowns = new List<GameObject>();
		foreach (string tag in new[] { "PowerDownHalfScore", "PowerDownDrunk", "PowerDownSkull", "PowerDownRepel" })
		{
			GameObject go = Prefab(tag);
			go.tag = tag;
			powerDowns.Add(go);
		}
	}

	// ---- obstacles, bosses, ammo ----

	static void MakeHandicaps()
	{
		GameObject rock = Prefab("Rock");
		// Rocks can appear from difficulty 0, kamikazes from 5 and turrets from 10. Their contact
		// damage is 20, 40 and 30.
		Props(rock, 0, 20f, HandicapType.Rock);
		Box(rock, new Vector3(6f, 4f, 6f));
		rock.AddComponent<Renderer>();

		GameObject kamikaze = Prefab("Kamikaze");
		Props(kamikaze, 5, 40f, HandicapType.Kamikaze);
		Box(kamikaze, new Vector3(6f, 3f, 6f));
		kamikaze.AddComponent<KamikazeHandler>();
		Child(kamikaze, "Exclamation", new Vector3(0f, 4f, 0f)).AddComponent<Renderer>();
		// Both children carry the same name, "Exclamation", one 4 units and one 6 units above the
		// kamikaze.
		Child(kamikaze, "Exclamation", new Vector3(0f, 6f, 0f)).AddComponent<Renderer>();

		GameObject turret = Prefab("Turret");
		Props(turret, 10, 30f, HandicapType.Obstacle);
		Box(turret, new Vector3(6f, 4f, 6f));
		Launcher(turret, "Launcher", Vector3.zero);
		Child(turret, "Reference", Vector3.zero);

		handicaps = new List<ObjectCountPair>();
		foreach (GameObject prefab in new[] { rock, kamikaze, turret })
		{
			ObjectCountPair pair = new ObjectCountPair();
			pair.ObjectPrefab = prefab;
			// The rock pool holds 12 objects; the kamikaze and turret pools hold 4 each.
			pair.ObjectCount = prefab == rock ? 12 : 4;
			handicaps.Add(pair);
		}

		GameObject helicopter = Prefab("BossHelicopter");
		BossHelicopter heli = helicopter.AddComponent<BossHelicopter>();
		heli.explosionPrefab = explosion;
		heli.explosionBig1Prefab = explosionBig1;
		heli.explosionBig2Prefab = explosionBig2;
		heli.explosionBiggestPrefab = explosionBiggest;
		Box(helicopter, new Vector3(10f, 4f, 12f));
		Child(helicopter, "Propeller", new Vector3(0f, 2f, 0f));
		Child(helicopter, "MuzzleEffect1", new Vector3(-2f, -1f, 4f)).AddComponent<ParticleSystem>();
		Child(helicopter, "MuzzleEffect2", new Vector3(2f, -1f, 4f)).AddComponent<ParticleSystem>();
		Child(helicopter, "Missile1", new Vector3(-3f, -1f, 2f));
		Child(helicopter, "Missile2", new Vector3(3f, -1f, 2f));

		GameObject boat = Prefab("BossBoat");
		BossBoat bossBoat = boat.AddComponent<BossBoat>();
		bossBoat.explosionPrefab = explosion;
		bossBoat.explosionBig1Prefab = explosionBig1;
		bossBoat.explosionBig2Prefab = explosionBig2;
		bossBoat.explosionBiggestPrefab = explosionBiggest;
		bossBoat.boatWakePrefab = boatWake;
		// The hull sits at sea level; the box reaches up through the superstructure to the
		// plane's flight band (y 4.7 to 15.3), where the plane's level bullets fly.
		Box(boat, new Vector3(12f, 20f, 30f)).center = new Vector3(0f, 9f, 0f);
		// The 30-long box spans z -15 to 15, so the wake point sits on its -z face. With its
		// centre at y 9, the box also spans y -1 to 19, which covers the flight band.
		Child(boat, "WakePoint", new Vector3(0f, 0f, -15f));
		// The boat's two launchers get the "Launcher" tag; the turret's launcher is left untagged.
		Launcher(boat, "Launcher1", new Vector3(0f, 4f, 8f)).tag = "Launcher";
		Launcher(boat, "Launcher2", new Vector3(0f, 4f, -8f)).tag = "Launcher";
		Child(boat, "Reference", new Vector3(0f, 4f, 0f));
		bosses = new List<GameObject> { helicopter, boat };

		planeAmmo = Prefab("PlaneAmmo");
		// Player bullets are told apart by the "AirplaneAmmo" tag. They get no ObjectProperties,
		// unlike the missile and the turret shell, which deal 5 and 1 damage on contact.
		planeAmmo.tag = "AirplaneAmmo";
		Box(planeAmmo, new Vector3(0.5f, 0.5f, 2f));

		missileAmmo = Prefab("Missile");
		missileAmmo.AddComponent<MissileMover>();
		Props(missileAmmo, 0, 5f, HandicapType.Obstacle);
		Box(missileAmmo, new Vector3(1f, 1f, 3f));

		turretAmmo = Prefab("TurretShell");
		Props(turretAmmo, 0, 1f, HandicapType.Obstacle);
		Box(turretAmmo, new Vector3(1f, 1f, 1f));
	}

	/// <summary>
	/// Gives a TurretLauncher child its own "MuzzleEffect" particle child, and returns the launcher
	/// so callers can tag it.
	/// </summary>
	static GameObject Launcher(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject launcher = Child(parent, name, localPosition);
		launcher.AddComponent<TurretLauncher>();
		Child(launcher, "MuzzleEffect", Vector3.zero).AddComponent<ParticleSystem>();
		return launcher;
	}
}
