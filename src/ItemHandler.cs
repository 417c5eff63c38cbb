/*
 * Places pooled pickups (fuel cans, coin rows, gems, power-ups and power-downs, some with spinning
 * back decor) on the newest terrain piece, then checks each frame whether the plane has flown
 * through them. PutItems runs once per new terrain piece: it reads marker children under that
 * piece's "Items" node, turns the digits in each marker name into grid slots, borrows free objects
 * from ItemPoolManager's pools, and records them in one of three rotating lists per item kind.
 * Before filling a list it parks whatever the list still holds, so a terrain's items stay out
 * through one more PutItems call and are parked on the second one. While the plane is alive,
 * Update spins items, pulls or pushes coins for magnet and repel modes, and on a pickup parks the
 * object and updates the Globals stats. Parking disables an object and moves it to y 100000, and a
 * pooled object counts as free only while its y is above 90000.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemHandler:MonoBehaviour
{
	/// <summary>
	/// Plane transform found in Start by tag; every pickup test measures against its position.
	/// </summary>
	private Transform planeObjTrans;
	/// <summary>
	/// Vertical and sideways offsets that SelectPosition uses to build its 3x3 grid of slots around
	/// a marker.
	/// </summary>
	private float elevationDist = 5.3f;
	private float strafeDist = 9.2f;
	/// <summary>
	/// Coins and gems spin at this many degrees per second; Transform.Rotate defaults to the
	/// object's local axes.
	/// </summary>
	private float rotateSpeed = 120f;
	private Vector3 rotateAxis = new Vector3 (0f, 1f, 0f);
	/// <summary>
	/// Spin rate and axis for the decor objects shown behind fuel, gems and power-ups.
	/// </summary>
	private float backRotateSpeed = 80f;
	private Vector3 backRotateAxis = new Vector3 (0f, 0f, 1f);
	/// <summary>
	/// Scale of the inverse-square magnet pull in UpdateCoins; larger values pull nearby coins
	/// harder.
	/// </summary>
	private float magnetForceCoeff = 60000f;
	/// <summary>
	/// Decor is placed at item position minus this times rightDir, so the negative value puts it
	/// 0.5 units along rightDir (2 units for gems, which use four times it).
	/// </summary>
	private float backSpacing = -0.5f;
	
	/// <summary>
	/// Seconds since fuel was last placed; it resets only when a fuel marker is actually used.
	/// </summary>
	private float fuelRespawnElapsedTime = 0f;
	/// <summary>
	/// UpdateFuels rewrites this every frame as 15 + difficulty / 2, so difficulty 4 gives a 17
	/// second wait.
	/// </summary>
	private float fuelRespawnTime = 15f; // filled from GameStats
	/// <summary>
	/// Gap between neighbouring cans in the row built by addFuel.
	/// </summary>
	private float fuelSpacing = 35f;
	/// <summary>
	/// The list that PutItems writes into, and the one it clears ahead of the next call; both wrap
	/// modulo the list count.
	/// </summary>
	private int currentFuelListIndex = 0;
	private int nextFuelListIndex = 1;
	/// <summary>
	/// Three buckets of placed cans, one per recent terrain piece, filled in rotation by PutItems.
	/// </summary>
	private List<List<Transform>> fuelList = new List<List<Transform>>();
	/// <summary>
	/// Indexed in step with fuelList, so entry j here is the decor for can j there.
	/// </summary>
	private List<List<Transform>> fuelBackList = new List<List<Transform>>();
	
	private float coinSpacing = 18f;
	private int currentCoinListIndex = 0;
	private int nextCoinListIndex = 1;
	private List<List<Transform>> coinList = new List<List<Transform>>();
	
	/// <summary>
	/// The gem and power-up timers work like the fuel one, but Start replaces their starting waits
	/// with random values.
	/// </summary>
	private float gemRespawnElapsedTime = 0f;
	private float gemRespawnTime = 30f;
	private int currentGemListIndex = 0;
	private int nextGemListIndex = 1;
	private List<List<Transform>> gemList = new List<List<Transform>>();
	private List<List<Transform>> gemBackList = new List<List<Transform>>();
	
	private float powerUpRespawnElapsedTime = 0f;
	private float powerUpRespawnTime = 18f;
	private int currentPowerUpListIndex = 0;
	private int nextPowerUpListIndex = 1;
	private List<List<Transform>> powerUpList = new List<List<Transform>>();
	private List<List<Transform>> powerUpBackList = new List<List<Transform>>();

	private LandscapeManager landscapeManager;
	private ItemPoolManager itemPoolManager;
	private AudioManager audioManager;
	private MessageBoxManager messageBoxManager;
	
	private Effects effects;
	
	private Vector3 upDir = new Vector3 (0f, 1f, 0f);
	/// <summary>
	/// Scratch slots filled by SelectRandomPositions; its return value says how many are valid.
	/// Three is enough because one grid row has three slots.
	/// </summary>
	private Vector3[] selectedPositionList = new Vector3[3];
	private Transform camTrans;

	void Start ()
	{
		// These lookups use fixed object names and tags, so a scene without them fails here; a
		// selected plane index of 2 looks up the tag "Plane2".
		itemPoolManager = GameObject.Find ("Main Manager").GetComponent (typeof(ItemPoolManager)) as ItemPoolManager;
		GameObject planeObj = GameObject.FindGameObjectWithTag ("Plane" + Globals.selectedPlane.index);
		planeObjTrans = planeObj.transform;
		effects = planeObj.GetComponent<Effects> (); //Needed for putpicks
		audioManager = GameObject.Find ("Audio Manager").GetComponent (typeof(AudioManager)) as AudioManager;
		landscapeManager = GetComponent (typeof(LandscapeManager)) as LandscapeManager;
		messageBoxManager = GameObject.Find ("Game Manager").GetComponent<MessageBoxManager> ();
		camTrans = Camera.main.transform;
		
		// Each item kind gets exactly three buckets, and the modulo in PutItems cycles over that
		// count.
		fuelList.Add (new List<Transform> ());
		fuelList.Add (new List<Transform> ());
		fuelList.Add (new List<Transform> ());
		fuelBackList.Add (new List<Transform> ());
		fuelBackList.Add (new List<Transform> ());
		fuelBackList.Add (new List<Transform> ());
		coinList.Add (new List<Transform> ());
		coinList.Add (new List<Transform> ());
		coinList.Add (new List<Transform> ());
		gemList.Add (new List<Transform> ());
		gemList.Add (new List<Transform> ());
		gemList.Add (new List<Transform> ());
		gemBackList.Add (new List<Transform> ());
		gemBackList.Add (new List<Transform> ());
		gemBackList.Add (new List<Transform> ());
		powerUpList.Add (new List<Transform> ());
		powerUpList.Add (new List<Transform> ());
		powerUpList.Add (new List<Transform> ());
		powerUpBackList.Add (new List<Transform> ());
		powerUpBackList.Add (new List<Transform> ());
		powerUpBackList.Add (new List<Transform> ());
		// Random.Range with int arguments excludes the upper bound, so this gives 40 to 79 seconds
		// minus 3 per gem finder upgrade; with 2 upgrades that is 34 to 73.
		gemRespawnTime = UnityEngine.Random.Range (40, 80) - (3 * Globals.playerStats.gemFinderUpgradeCount);
		powerUpRespawnTime = UnityEngine.Random.Range (10, 15);
	}

	void Update ()
	{
		// While the plane is dead nothing moves or gets picked up, and the respawn timers stop.
		if (!Globals.selectedPlane.isAlive) {
			return;
		}
		UpdateFuels ();
		UpdateCoins ();
		UpdateGems ();
		UpdatePowerUps ();
		
		// Timers advance after the pickup checks; PutItems compares them against the respawn
		// times.
		fuelRespawnElapsedTime += Time.deltaTime;
		gemRespawnElapsedTime += Time.deltaTime;
		powerUpRespawnElapsedTime += Time.deltaTime;
	}

	/// <summary>
	/// Must be called after landscapeManager.lastTerrain points at the new piece. New items go into
	/// the current bucket, and the bucket that comes up next is emptied first.
	/// </summary>
	public void PutItems ()
	{
		// The next indices are computed before ClearItems because ClearItems parks the items in
		// the bucket they point to.
		nextFuelListIndex = (currentFuelListIndex + 1) % fuelList.Count;
		nextCoinListIndex = (currentCoinListIndex + 1) % coinList.Count;
		nextGemListIndex = (currentGemListIndex + 1) % gemList.Count;
		nextPowerUpListIndex = (currentPowerUpListIndex + 1) % powerUpList.Count;
		ClearItems ();
		// If the terrain has no "Items" child, nothing is placed, but the bucket rotation below
		// still advances.
		Transform anyTerrainTrans = landscapeManager.lastTerrain.transform;
		Transform itemsTrans = anyTerrainTrans.Find ("Items");
		if (itemsTrans != null) {
			int childCount = itemsTrans.childCount;
			for (int i = 0; i < childCount; i++) {
				Transform child = itemsTrans.GetChild (i);
				string childName = child.name;
				int count;
				int index;
				Vector3 pos;
				// A marker name is a kind prefix followed by slot digits; "Fuel258" gives indices
				// "258", and Substring strips the 4-letter prefix.
				if (childName.StartsWith ("Fuel")) {
					// The timer is reset after a placement and only grows in Update, so at most
					// one fuel marker is used per call. Gems and power-ups follow the same rule.
					if (fuelRespawnElapsedTime >= fuelRespawnTime) {
						string indices = childName.Substring (4);
						pos = SelectRandomPosition (indices, child);
						addFuel (pos, child.rotation);
						fuelRespawnElapsedTime = 0f;
					}
				} else if (childName.StartsWith ("Coin")) {
					string indices = childName.Substring (4);
					// The number of slots rises with bosses killed: none gives 1 slot, one gives
					// up to 2, and more fill every listed slot in one grid row.
					count = SelectRandomPositions (Globals.gameStats.killedBossCount + 1, indices, child);
					for (index = 0; index < count; index++) {
						addCoin (selectedPositionList [index], child.rotation);
					}
				} else if (childName.StartsWith ("Gem")) {
					if (gemRespawnElapsedTime >= gemRespawnTime) {
						string indices = childName.Substring (3);
						pos = SelectRandomPosition (indices, child);
						addGem (pos, child.rotation);
						// The next gem wait is 40 up to 49 + 2 * difficulty seconds, less 3 per
						// upgrade; difficulty 5 with no upgrades gives 40 to 59.
						gemRespawnTime = UnityEngine.Random.Range (40, 50 + Globals.gameStats.difficulty * 2) - (3 * Globals.playerStats.gemFinderUpgradeCount);
						gemRespawnElapsedTime = 0f;
					}
				} else if (childName.StartsWith ("PowerUp")) {
					if (powerUpRespawnElapsedTime >= powerUpRespawnTime) {
						String indices = childName.Substring (7);
						pos = SelectRandomPosition (indices, child);
						addPowerUp (pos, child.rotation);
						// The next power-up wait is 10 up to 14 + difficulty seconds, because the
						// upper bound is exclusive.
						powerUpRespawnTime = UnityEngine.Random.Range (10, 15 + Globals.gameStats.difficulty);
						powerUpRespawnElapsedTime = 0f;
					}
				}
			}
		}
		
		// The switch happens only after placement, so this call's items landed in the old current
		// bucket; the bucket cleared above receives items on the next call.
		currentFuelListIndex = nextFuelListIndex;
		currentCoinListIndex = nextCoinListIndex;
		currentGemListIndex = nextGemListIndex;
		currentPowerUpListIndex = nextPowerUpListIndex;
	}
	
	/// <summary>
	/// Places five cans in a row through the marker's position. It walks the shared fuel pool
	/// cursor and skips any slot still in use, so fewer than five may appear.
	/// </summary>
	private void addFuel(Vector3 position, Quaternion rotation)
	{
		Vector3 rightDir = landscapeManager.lastTerrainEnterDirection;

		GameObject fuel;
		float ifuel;
		int fuelCount = 5;
		for (int i = 0; i < fuelCount; i++) {
			fuel = itemPoolManager.fuelPool [itemPoolManager.fuelPoolIndex];
			if (fuel != null) {
				Transform fuelTrans = fuel.transform;
				if (fuelTrans.position.y > 90000f) {
					// For i = 0 to 4 the offsets are -52.5, -17.5, 17.5, 52.5 and 87.5;
					// subtracting them puts the cans at +52.5 down to -87.5 along rightDir.
					ifuel = fuelSpacing * (i + 1 - (fuelCount / 2.0f));
					fuelTrans.position = position - ifuel * rightDir;
					fuelTrans.rotation = rotation;
					fuel.SetActive (true);
					fuelList [currentFuelListIndex].Add (fuelTrans);
					GameObject backDecor = itemPoolManager.backYellowPool [itemPoolManager.backYellowPoolIndex];
					if (backDecor != null) {
						Transform backDecorTrans = backDecor.transform;
						if (backDecorTrans.position.y > 90000f) {
							backDecorTrans.position = fuelTrans.position - backSpacing * rightDir;
							backDecorTrans.rotation = rotation;
							backDecor.SetActive (true);
							fuelBackList [currentFuelListIndex].Add (backDecorTrans);
						}
					}
					// A can whose decor is missing or still in use gets an empty decor entry, so
					// the two lists stay in step.
					if (fuelBackList [currentFuelListIndex].Count < fuelList [currentFuelListIndex].Count) {
						fuelBackList [currentFuelListIndex].Add (null);
					}
					// The decor index only moves forward when a can was placed.
					itemPoolManager.backYellowPoolIndex = (itemPoolManager.backYellowPoolIndex + 1) % itemPoolManager.backYellowPool.Count;
				}
			}
			// The pool cursor moves on whether or not the slot was free, so a busy slot costs one
			// can.
			itemPoolManager.fuelPoolIndex = (itemPoolManager.fuelPoolIndex + 1) % itemPoolManager.fuelPool.Count;
		}
		// The one-time fuel tutorial appears on the first addFuel call, even if no can was free,
		// and the flag is saved so it stays shown.
		if (!Globals.tutorialManager.shownFuelAheadTutorial) {
			messageBoxManager.MoveIn (MessageBoxType.Tutorial, LanguageHelper.GetFuelAheadTutorialText (), 
				LanguageHelper.GetMessageBoxOKText (), false, true, false);
			Globals.tutorialManager.shownFuelAheadTutorial = true;
			SaveManager.SaveTutorialManager ();
		}
	}
	
	/// <summary>
	/// Places 12 to 15 coins in a row, using the same free-slot test and cursor stepping as
	/// addFuel.
	/// </summary>
	private void addCoin(Vector3 position, Quaternion rotation)
	{
		Vector3 rightDir = landscapeManager.lastTerrainEnterDirection;
		GameObject coin;
		float icoin;
		int coinCount = UnityEngine.Random.Range (12, 16);
		for (int i = 0; i < coinCount; i++) {
			coin = itemPoolManager.coinPool [itemPoolManager.coinPoolIndex];
			if (coin != null) {
				Transform coinTrans = coin.transform;
				if (coinTrans.position.y > 90000f) {
					// With 12 coins the offsets run from 18 * -5 = -90 up to 18 * 6 = 108.
					icoin = coinSpacing * (i + 1 - (coinCount / 2.0f));
					coinTrans.position = position - icoin * rightDir;
					coinTrans.rotation = rotation;
					coin.SetActive (true);
					coinList [currentCoinListIndex].Add (coinTrans);
				}
			}
			itemPoolManager.coinPoolIndex = (itemPoolManager.coinPoolIndex + 1) % itemPoolManager.coinPool.Count;
		}
	}
	
	/// <summary>
	/// Places a single gem at the slot, with green decor 2 units along rightDir. A busy gem slot
	/// means no gem this time, although the timer was already reset.
	/// </summary>
	private void addGem(Vector3 position, Quaternion rotation)
	{
		Vector3 rightDir = landscapeManager.lastTerrainEnterDirection;
		GameObject gem = itemPoolManager.gemPool [itemPoolManager.gemPoolIndex];
		if (gem != null) {
			Transform gemTrans = gem.transform;
			if (gemTrans.position.y > 90000f) {
				gemTrans.position = position;
				gemTrans.rotation = rotation;
				gem.SetActive (true);
				gemList [currentGemListIndex].Add (gemTrans);
				GameObject backDecor = itemPoolManager.backGreenPool [itemPoolManager.backGreenPoolIndex];
				if (backDecor != null) {
					Transform backDecorTrans = backDecor.transform;
					if (backDecorTrans.position.y > 90000f) {
						backDecorTrans.position = gemTrans.position - 4 * backSpacing * rightDir;
						backDecorTrans.rotation = rotation;
						backDecor.SetActive (true);
						gemBackList [currentGemListIndex].Add (backDecorTrans);
					}
				}
				itemPoolManager.backGreenPoolIndex = (itemPoolManager.backGreenPoolIndex + 1) % itemPoolManager.backGreenPool.Count;
			}
		}
		itemPoolManager.gemPoolIndex = (itemPoolManager.gemPoolIndex + 1) % itemPoolManager.gemPool.Count;
	}
	
	private void addPowerUp(Vector3 position, Quaternion rotation)
	{
		Vector3 rightDir = landscapeManager.lastTerrainEnterDirection;
		bool isPowerDown = false;
		// When power-downs are allowed, each placement is a coin flip between the two pools;
		// Range(0, 2) returns 0 or 1.
		if (!Globals.gameStats.startedWithNoPowerDown && UnityEngine.Random.Range (0, 2) == 0) {
			isPowerDown = true;
		}
		GameObject powerUp;
		if (isPowerDown) {
			// The entry is drawn at random instead of by cursor; if it is still in use, nothing is
			// placed.
			int ipowerDown = UnityEngine.Random.Range (0, itemPoolManager.powerDownPool.Count);
			powerUp = itemPoolManager.powerDownPool [ipowerDown];
		} else {
			int ipowerUp = UnityEngine.Random.Range (0, itemPoolManager.powerUpPool.Count);
			powerUp = itemPoolManager.powerUpPool [ipowerUp];
		}

		if (powerUp != null) {
			Transform powerUpTrans = powerUp.transform;
			if (powerUpTrans.position.y > 90000f) {
				// The item's rotation is not set here, because UpdatePowerUps turns it toward the
				// camera every frame.
				powerUpTrans.position = position;
				powerUp.SetActive (true);
				powerUpList [currentPowerUpListIndex].Add (powerUpTrans);
				// Power-downs get red decor and power-ups get yellow decor; yellow shares its pool
				// cursor with the fuel decor.
				if (isPowerDown) {
					GameObject backDecor = itemPoolManager.backRedPool [itemPoolManager.backRedPoolIndex];
					if (backDecor != null) {
						Transform backDecorTrans = backDecor.transform;
						if (backDecorTrans.position.y > 90000f) {
							backDecorTrans.position = powerUpTrans.position - backSpacing * rightDir;
							backDecorTrans.rotation = rotation;
							backDecor.SetActive (true);
							powerUpBackList [currentPowerUpListIndex].Add (backDecorTrans);
						}
					}
					itemPoolManager.backRedPoolIndex = (itemPoolManager.backRedPoolIndex + 1) % itemPoolManager.backRedPool.Count;
				} else {
					GameObject backDecor = itemPoolManager.backYellowPool [itemPoolManager.backYellowPoolIndex];
					if (backDecor != null) {
						Transform backDecorTrans = backDecor.transform;
						if (backDecorTrans.position.y > 90000f) {
							backDecorTrans.position = powerUpTrans.position - backSpacing * rightDir;
							backDecorTrans.rotation = rotation;
							backDecor.SetActive (true);
							powerUpBackList [currentPowerUpListIndex].Add (backDecorTrans);
						}
					}
					itemPoolManager.backYellowPoolIndex = (itemPoolManager.backYellowPoolIndex + 1) % itemPoolManager.backYellowPool.Count;
				}
				// Keeps the decor bucket the same length as the item bucket, as addFuel does, so
				// UpdatePowerUps can read decor entry j for item j.
				if (powerUpBackList [currentPowerUpListIndex].Count < powerUpList [currentPowerUpListIndex].Count) {
					powerUpBackList [currentPowerUpListIndex].Add (null);
				}
			}
		}
	}
	
	/// <summary>
	/// Parks items in the buckets at the next indices and empties them. Items already picked are
	/// parked already, so only those with y below 90000 are touched.
	/// </summary>
	private void ClearItems ()
	{
		// Fuel
		foreach (Transform fuel in fuelList[nextFuelListIndex]) {
			if (fuel.position.y < 90000f) {
				fuel.gameObject.SetActive (false);
				fuel.position = new Vector3 (0f, 100000f, 0f);
				fuel.rotation = Quaternion.identity;
			}
		}
		fuelList[nextFuelListIndex].Clear ();
		
		// Fuel Back Decor
		foreach (Transform backFuel in fuelBackList[nextFuelListIndex]) {
			// Null entries come from the padding added when no decor was free.
			if (backFuel != null && backFuel.position.y < 90000f) {
				backFuel.gameObject.SetActive (false);
				backFuel.position = new Vector3 (0f, 100000f, 0f);
				backFuel.rotation = Quaternion.identity;
			}
		}
		fuelBackList[nextFuelListIndex].Clear ();
		
		// Coin
		foreach (Transform coin in coinList[nextCoinListIndex]) {
			if (coin.position.y < 90000f) {
				coin.gameObject.SetActive (false);
				coin.position = new Vector3 (0f, 100000f, 0f);
				coin.rotation = Quaternion.identity;
			}
		}
		coinList[nextCoinListIndex].Clear ();
		
		// Gem
		foreach (Transform gem in gemList[nextGemListIndex]) {
			if (gem.position.y < 90000f) {
				gem.gameObject.SetActive (false);
				gem.position = new Vector3 (0f, 100000f, 0f);
				gem.rotation = Quaternion.identity;
			}
		}
		gemList[nextGemListIndex].Clear ();
		
		// Gem Back Decor
		foreach (Transform backGem in gemBackList[nextGemListIndex]) {
			if (backGem.position.y < 90000f) {
				backGem.gameObject.SetActive (false);
				backGem.position = new Vector3 (0f, 100000f, 0f);
				backGem.rotation = Quaternion.identity;
			}
		}
		gemBackList[nextGemListIndex].Clear ();
		
		// Power-up
		foreach (Transform powerUp in powerUpList[nextPowerUpListIndex]) {
			if (powerUp.position.y < 90000f) {
				powerUp.gameObject.SetActive (false);
				powerUp.position = new Vector3 (0f, 100000f, 0f);
				powerUp.rotation = Quaternion.identity;
			}
		}
		powerUpList[nextPowerUpListIndex].Clear ();

		// Power-up Back Decor
		foreach (Transform backPowerUp in powerUpBackList[nextPowerUpListIndex]) {
			if (backPowerUp != null && backPowerUp.position.y < 90000f) {
				backPowerUp.gameObject.SetActive (false);
				backPowerUp.position = new Vector3 (0f, 100000f, 0f);
				backPowerUp.rotation = Quaternion.identity;
			}
		}
		powerUpBackList[nextPowerUpListIndex].Clear ();

	}
	
	private void UpdateFuels ()
	{
		// Recomputed each frame so difficulty changes take effect before the next PutItems call.
		fuelRespawnTime = 15.0f + Globals.gameStats.difficulty / 2.0f;
		
		Vector3 position = planeObjTrans.position;
		// All three buckets are scanned, so cans from earlier terrain pieces can still be
		// collected until they are cleared.
		for (int i = 0; i < fuelList.Count; i++) {
			List<Transform> currentFuelList = fuelList[i];
			List<Transform> currentBackList = fuelBackList[i];
			for (int j = 0; j < currentFuelList.Count; j++) {
				Transform fuelTrans = currentFuelList[j];
				// Every fuel entry has a decor entry at the same index; it is null when the can
				// was placed without one.
				Transform backFuelTrans = currentBackList[j];
				Vector3 fuelPosition = fuelTrans.position;
				if (fuelPosition.y < 90000f) {
					if (backFuelTrans != null) {
						backFuelTrans.Rotate (backRotateAxis, backRotateSpeed * Time.deltaTime);
					}
					Vector3 fuelToPlaneVector = position - fuelPosition;
					float fuelToPlaneSqrDist = fuelToPlaneVector.sqrMagnitude;
					float verticalDistance = Mathf.Abs (fuelPosition.y - position.y);
					// A pickup needs a height gap under 4 and a straight-line distance under 5
					// (squared distance under 25).
					if (verticalDistance < 4 && fuelToPlaneSqrDist < 25f) {
						// The position is saved because parking overwrites it before the pick
						// effect plays.
						Vector3 backupPos = fuelTrans.position;
						fuelTrans.gameObject.SetActive (false);
						fuelTrans.position = new Vector3 (0f, 100000f, 0f);
						fuelTrans.rotation = Quaternion.identity;
						if (backFuelTrans != null) {
							backFuelTrans.gameObject.SetActive (false);
							backFuelTrans.position = new Vector3 (0f, 100000f, 0f);
							backFuelTrans.rotation = Quaternion.identity;
						}
						Globals.gameStats.pickedFuel++;
						// Each can adds 10 plus the upgrade count, capped at maxFuel; with max
						// 100, current 95 and 2 upgrades the result is 100.
						Globals.selectedPlane.currentFuel = Mathf.Min (Globals.selectedPlane.maxFuel, Globals.selectedPlane.currentFuel + 10f + Globals.playerStats.fuelUpgradeCount);
						effects.PlayPickEffect (backupPos);
						audioManager.FuelPickPlay ();
					}
				}
			}
		}
	}
	
	private void UpdateCoins ()
	{
		// Each coin is worth 1, doubled for each active double-coin source, so up to 4.
		int coinIncrement = 1;
		if (Globals.gameStats.startedWithDoubleCoins) {
			coinIncrement *= 2;
		}
		if (Globals.playerStats.hasPermanentDoubleCoin) {
			coinIncrement *= 2;
		}
		Vector3 position = planeObjTrans.position;
		for (int i = 0; i < coinList.Count; i++) {
			List<Transform> currentCoinList = coinList[i];
			for (int j = 0; j < currentCoinList.Count; j++) {
				Transform coinTrans = currentCoinList[j];
				Vector3 coinPosition = coinTrans.position;
				if (coinPosition.y < 90000f) {
					coinTrans.Rotate (rotateAxis, rotateSpeed * Time.deltaTime);
					Vector3 coinToPlaneVector = position - coinPosition;
					float coinToPlaneSqrDist = coinToPlaneVector.sqrMagnitude;
					float coinToPlaneDist = coinToPlaneVector.magnitude;
					// Magnet mode moves a coin within 90 units toward the plane by max(100 * dt,
					// 60000 * dt / d squared), capped at d so it never overshoots. At d = 30 and
					// dt = 0.02 the two values are 2 and 1.33, so the coin moves 2; at d = 10 the
					// step is 12, capped to 10.
					if (Globals.selectedPlane.shieldMode == ShieldMode.Magnet && coinToPlaneDist > 0f && coinToPlaneDist < 90f) {
						float lerpAmount = Mathf.Max (100 * Time.deltaTime, magnetForceCoeff * Time.deltaTime / coinToPlaneSqrDist);
						lerpAmount = Mathf.Min (coinToPlaneDist, lerpAmount);
						coinPosition = coinPosition + coinToPlaneVector.normalized * lerpAmount;
						coinTrans.position = coinPosition;
						// Distance is recomputed after the move so the pickup test uses the coin's
						// new spot.
						coinToPlaneSqrDist = (position - coinPosition).sqrMagnitude;
					} else if (Globals.selectedPlane.shieldMode == ShieldMode.Repel && coinToPlaneDist > 0f && coinToPlaneDist < 9f) {
						// Repel mode pushes a coin within 9 units out to exactly 9, which is
						// outside the 5-unit pickup radius, so repelled coins cannot be collected.
						coinPosition = position - coinToPlaneVector.normalized * 9f;
						coinTrans.position = coinPosition;
						coinToPlaneSqrDist = (position - coinPosition).sqrMagnitude;
					}
					float verticalDistance = Mathf.Abs (coinPosition.y - position.y);
					if (verticalDistance < 4 && coinToPlaneSqrDist < 25f) {
						Vector3 backupPos = coinTrans.position;
						coinTrans.gameObject.SetActive (false);
						coinTrans.position = new Vector3 (0f, 100000f, 0f);
						coinTrans.rotation = Quaternion.identity;
						effects.PlayPickEffect (backupPos);
						audioManager.CoinPickPlay ();
						Globals.gameStats.pickedCoin += coinIncrement;
						Globals.playerStats.totalCoins += coinIncrement;
						Globals.playerStats.lifetimeCoins += coinIncrement;
						if (Globals.selectedPlane.shieldMode == ShieldMode.Magnet) {
							// Coins collected during magnet mode are also counted on their own.
							Globals.gameStats.pickedCoinWithCoinMagnet += coinIncrement;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Spins gems and their decor and collects them with the same 4-height, 5-distance test as
	/// fuel, adding one gem to each gem counter.
	/// </summary>
	private void UpdateGems ()
	{
		Vector3 position = planeObjTrans.position;
		for (int i = 0; i < gemList.Count; i++) {
			List<Transform> currentGemList = gemList[i];
			List<Transform> currentBackList = gemBackList[i];
			for (int j = 0; j < currentGemList.Count; j++) {
				Transform gemTrans = currentGemList[j];
				Transform backGemTrans = currentBackList[j];
				Vector3 gemPosition = gemTrans.position;
				if (gemPosition.y < 90000f) {
					backGemTrans.Rotate (backRotateAxis, backRotateSpeed * Time.deltaTime);
					gemTrans.Rotate (rotateAxis, rotateSpeed * Time.deltaTime);
					Vector3 gemToPlaneVector = position - gemPosition;
					float gemToPlaneSqrDist = gemToPlaneVector.sqrMagnitude;
					float verticalDistance = Mathf.Abs (gemPosition.y - position.y);
					if (verticalDistance < 4 && gemToPlaneSqrDist < 25f) {
						Vector3 backupPos = gemTrans.position;
						gemTrans.gameObject.SetActive (false);
						gemTrans.position = new Vector3 (0f, 100000f, 0f);
						gemTrans.rotation = Quaternion.identity;
						backGemTrans.gameObject.SetActive (false);
						backGemTrans.position = new Vector3 (0f, 100000f, 0f);
						backGemTrans.rotation = Quaternion.identity;
						effects.PlayPickEffect (backupPos);
						audioManager.GemPickPlay ();
						Globals.gameStats.pickedGem++;
						Globals.playerStats.totalGems++;
						Globals.playerStats.lifetimeGems++;
					}
				}
			}
		}
	}
	
	private void UpdatePowerUps ()
	{
		Vector3 position = planeObjTrans.position;
		for (int i = 0; i < powerUpList.Count; i++) {
			List<Transform> currentPowerUpList = powerUpList[i];
			List<Transform> currentBackList = powerUpBackList[i];
			for (int j = 0; j < currentPowerUpList.Count; j++) {
				Transform powerUpTrans = currentPowerUpList[j];
				Transform backPowerUpTrans = currentBackList[j];
				Vector3 powerUpPosition = powerUpTrans.position;
				if (powerUpPosition.y < 90000f) {
					if (backPowerUpTrans != null) {
						backPowerUpTrans.Rotate (backRotateAxis, backRotateSpeed * Time.deltaTime);
					}
					// Power-ups turn to face the camera each frame.
					powerUpTrans.LookAt (camTrans.position);
					float verticalDistance = Mathf.Abs (powerUpPosition.y - position.y);
					if (verticalDistance < 4) {
						Vector3 powerUpToPlaneVector = position - powerUpPosition;
						float powerUpToPlaneSqrDist = powerUpToPlaneVector.sqrMagnitude;
						if (powerUpToPlaneSqrDist < 25f) {
							Vector3 backupPos = powerUpTrans.position;
							powerUpTrans.gameObject.SetActive (false);
							powerUpTrans.position = new Vector3 (0f, 100000f, 0f);
							powerUpTrans.rotation = Quaternion.identity;
							if (backPowerUpTrans != null) {
								backPowerUpTrans.gameObject.SetActive (false);
								backPowerUpTrans.position = new Vector3 (0f, 100000f, 0f);
								backPowerUpTrans.rotation = Quaternion.identity;
							}
							// The pooled object's tag decides the effect. Every branch sets a
							// shield mode and flags its wear-off time to be extended.
							switch (powerUpTrans.gameObject.tag) {
							case "PowerUpMagnet":
								Globals.selectedPlane.shieldMode = ShieldMode.Magnet;
								Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
								effects.PlayPickEffect (backupPos);
								audioManager.PowerUpPickPlay ();
								Globals.gameStats.pickedPowerUp++;
								CheckPowerUpPickTutorial ();
								break;
							case "PowerUpInvulnerability":
								Globals.selectedPlane.shieldMode = ShieldMode.Invulnerable;
								Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
								effects.PlayPickEffect (backupPos);
								audioManager.PowerUpPickPlay ();
								Globals.gameStats.pickedPowerUp++;
								CheckPowerUpPickTutorial ();
								break;
							case "PowerUpSpeedyPilot":
								Globals.selectedPlane.shieldMode = ShieldMode.AutoPilot;
								Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
								effects.PlayPickEffect (backupPos);
								audioManager.PowerUpPickPlay ();
								// Speedy pilot also starts the speed sound on top of the pickup
								// sound.
								audioManager.SpeedPlay ();
								Globals.gameStats.pickedPowerUp++;
								CheckPowerUpPickTutorial ();
								break;
							case "PowerUpDoubleScore":
								Globals.selectedPlane.shieldMode = ShieldMode.DoubleScore;
								Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
								effects.PlayPickEffect (backupPos);
								audioManager.PowerUpPickPlay ();
								Globals.gameStats.pickedPowerUp++;
								CheckPowerUpPickTutorial ();
								break;
							case "PowerDownHalfScore":
								// Power-downs picked while isNewlyReseted is set have no effect,
								// but the item is still parked above. Power-downs never count
								// toward pickedPowerUp.
								if (!Globals.gameStats.isNewlyReseted) {
									Globals.selectedPlane.shieldMode = ShieldMode.HalfScore;
									Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
									effects.PlayPickEffect (backupPos);
									audioManager.ShieldOffPlay ();
									CheckPowerDownPickTutorial ();
								}
								break;
							case "PowerDownDrunk":
								if (!Globals.gameStats.isNewlyReseted) {
									Globals.selectedPlane.shieldMode = ShieldMode.Drunk;
									Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
									effects.PlayPickEffect (backupPos);
									audioManager.ShieldOffPlay ();
									CheckPowerDownPickTutorial ();
								}
								break;
							case "PowerDownSkull":
								if (!Globals.gameStats.isNewlyReseted) {
									Globals.selectedPlane.shieldMode = ShieldMode.Skull;
									Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
									effects.PlayPickEffect (backupPos);
									audioManager.ShieldOffPlay ();
									CheckPowerDownPickTutorial ();
								}
								break;
							case "PowerDownRepel":
								if (!Globals.gameStats.isNewlyReseted) {
									Globals.selectedPlane.shieldMode = ShieldMode.Repel;
									Globals.selectedPlane.shieldWearOffTimeToBeExtended = true;
									effects.PlayPickEffect (backupPos);
									audioManager.ShieldOffPlay ();
									CheckPowerDownPickTutorial ();
								}
								break;
							// Unknown tags only park the item.
							default:
								break;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the power-up tutorial the first time and saves the flag so it is not shown again.
	/// </summary>
	private void CheckPowerUpPickTutorial ()
	{
		if (!Globals.tutorialManager.shownPowerUpTutorial) {
			messageBoxManager.MoveIn (MessageBoxType.Tutorial, LanguageHelper.GetPowerUpTutorialText (), 
				LanguageHelper.GetMessageBoxOKText (), false, true, false);
			Globals.tutorialManager.shownPowerUpTutorial = true;
			SaveManager.SaveTutorialManager ();
		}
	}
	
	private void CheckPowerDownPickTutorial ()
	{
		if (!Globals.tutorialManager.shownPowerDownTutorial) {
			messageBoxManager.MoveIn (MessageBoxType.Tutorial, LanguageHelper.GetPowerDownTutorialText (), 
				LanguageHelper.GetMessageBoxOKText (), false, true, false);
			Globals.tutorialManager.shownPowerDownTutorial = true;
			SaveManager.SaveTutorialManager ();
		}
	}
	
	/// <summary>
	/// Picks one digit of the marker name at random and maps it to a grid slot; "258" gives slot 2,
	/// 5 or 8. int.Parse throws on a non-digit character.
	/// </summary>
	private Vector3 SelectRandomPosition (string indices, Transform trans)
	{
		Vector3 position = trans.position;
		Vector3 rightDir = landscapeManager.lastTerrainRightDirection;
		int select = UnityEngine.Random.Range (0, indices.Length);
		int posIndex = int.Parse (indices.Substring (select, 1));
		return SelectPosition (posIndex, position, rightDir);
	}
	
	/// <summary>
	/// Fills selectedPositionList with up to numPos slots taken from the digits of indices and
	/// returns how many it filled.
	/// </summary>
	private int SelectRandomPositions (int numPos, string indices, Transform trans)
	{
		Vector3 position = trans.position;
		Vector3 rightDir = landscapeManager.lastTerrainRightDirection;
		int size = 0;
		int row;
		int index;
		// With one slot, any listed digit may be chosen. With two or more, a random grid row
		// (slots 1-3, 4-6 or 7-9) is chosen and only that row's listed digits are used.
		switch (numPos) {
		case 1:
			row = UnityEngine.Random.Range (0, indices.Length);
			index = int.Parse (indices.Substring (row, 1));
			selectedPositionList [0] = SelectPosition (index, position, rightDir);
			size = 1;
			break;
		case 2:
			row = UnityEngine.Random.Range (0, 3);
			string index1 = ((row * 3) + 1).ToString ();
			string index2 = ((row * 3) + 2).ToString ();
			string index3 = ((row * 3) + 3).ToString ();
			string index_s = string.Empty;
			// Contains works on single-digit strings, so the marker "1245" with row 0 keeps "12".
			// With row 2 nothing is kept and no coins appear.
			if (indices.Contains (index1)) {
				index_s += index1;
			}
			if (indices.Contains (index2)) {
				index_s += index2;
			}
			if (indices.Contains (index3)) {
				index_s += index3;
			}
			if (index_s.Length > 0) {
				int select1 = UnityEngine.Random.Range (0, index_s.Length);
				int index_1 = int.Parse (index_s.Substring (select1, 1));
				selectedPositionList [0] = SelectPosition (index_1, position, rightDir);
				// The first pick is removed so the second pick is a different slot.
				index_s = index_s.Remove (select1, 1);
				size += 1;
			}
			if (index_s.Length > 0) {
				int select2 = UnityEngine.Random.Range (0, index_s.Length);
				int index_2 = int.Parse (index_s.Substring (select2, 1));
				selectedPositionList [1] = SelectPosition (index_2, position, rightDir);
				size += 1;
			}
			break;
		default:
			row = UnityEngine.Random.Range (0, 3);
			string i1 = ((row * 3) + 1).ToString ();
			string i2 = ((row * 3) + 2).ToString ();
			string i3 = ((row * 3) + 3).ToString ();
			string index_s2 = string.Empty;
			if (indices.Contains (i1)) {
				index_s2 += i1;
			}
			if (indices.Contains (i2)) {
				index_s2 += i2;
			}
			if (indices.Contains (i3)) {
				index_s2 += i3;
			}
			// With three or more slots, every listed slot in the chosen row is used, giving 0 to 3
			// positions.
			for (int i = 0; i < index_s2.Length; i++) {
				int idx = int.Parse (index_s2.Substring (i, 1));
				selectedPositionList [i] = SelectPosition (idx, position, rightDir);
			}
			size = index_s2.Length;
			break;
		}
		return size;
	}
	
	/// <summary>
	/// Maps 1 to 9 to a 3x3 grid around the marker: 1-3 are below, 4-6 level and 7-9 above, each
	/// running from -rightDir through centre to +rightDir. Slot 5 and any other number give the
	/// marker position itself.
	/// </summary>
	private Vector3 SelectPosition (int index, Vector3 position, Vector3 rightDir)
	{
		switch (index) {
		case 1:
			return position - (strafeDist * rightDir) - (elevationDist * upDir);
		case 2:
			return position - (elevationDist * upDir);
		case 3:
			return position + (strafeDist * rightDir) - (elevationDist * upDir);
		case 4:
			return position - (strafeDist * rightDir);
		case 5:
			return position;
		case 6:
			return position + (strafeDist * rightDir);
		case 7:
			return position - (strafeDist * rightDir) + (elevationDist * upDir);
		case 8:
			return position + (elevationDist * upDir);
		case 9:
			return position + (strafeDist * rightDir) + (elevationDist * upDir);
		default:
			return position;
		}
	}
}
