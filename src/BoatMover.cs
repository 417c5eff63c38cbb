using UnityEngine;

/// <summary>
/// Keeps a support boat ahead of the player's plane and scales the boat engine sound by how close
/// it is.
/// </summary>
public class BoatMover : MonoBehaviour {
    private bool initialized;

    // Boat transform.
    private Transform boatTrans;

    // This plane's object transform.
    private Transform planeObjTrans;

    // Wake prefab.
    public GameObject boatWakePrefab;

    // Wake particle system.
    private ParticleSystem boatWake;

    // Our plane mover script attached to the plane.
    private PlaneMover planeMover;

    // Our global audio manager.
    private AudioManager audioManager;

    void Awake() {
        boatTrans = this.transform;

        // Initialize the boat wake system and transform.
        Transform wakeTrans = this.transform.Find("WakePoint");
        // The wake is parented to the WakePoint child, so it follows the boat's movement and
        // turning.
        boatWake = Instantiate(boatWakePrefab).GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        boatWake.transform.parent = wakeTrans;
        boatWake.transform.position = wakeTrans.position;
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (!IsPlaneAvailable()) {
            return;
        }

        // Initialization waits until the plane exists, because it needs the plane's look direction
        // and the audio manager.
        if (!initialized) {
            Initialize();
        }

        // Move the boat such that it leads the player's position by a constant distance.
        // Distance should vary based on plane travel speed.
        // If the player is slow, the boat should approach closer.
        float catchupSpeed = Mathf.Max(0.1f, ((planeMover.speed * 2.0f + 230.0f) / 3.0f) -
                                             Vector3.Distance(boatTrans.position, planeObjTrans.position));

        // Offset the desired boat location by the player's travel speed.
        // These numbers work well, but feel free to change!
        Vector3 desiredPosition = planeObjTrans.position + 1.5f * planeMover.speed * planeMover.lookDirection;
        // The look point is farther ahead than the target point, so the boat faces along the
        // plane's path rather than at its own destination.
        Vector3 lookPosition = planeObjTrans.position + 3.5f * planeMover.speed * planeMover.lookDirection;

        // Ensure the boat height stays.
        desiredPosition.y = boatTrans.position.y;

        // Move to the target position over time.
        boatTrans.position = boatTrans.position + Time.deltaTime * catchupSpeed * (desiredPosition - boatTrans.position).normalized;

        // Look at target.
        boatTrans.LookAt(lookPosition);

        // If the boat is close, pay more attention.
        if (null != audioManager) {
            // The coefficient falls off with squared distance: 1.0 at the plane, 0 at about 316
            // units, and negative beyond that.
            audioManager.BoatAddCoeff(1.0f - Utility.DistSquare(boatTrans.position, planeObjTrans.position) / 100000.0f);
        }
    }

    void OnDisable() {
        // Clearing the flag lets the wake restart and the heading reset when the boat is enabled
        // again.
        initialized = false;
        boatWake.Stop();
    }

    // Completes the initialization of the boat. This is done outside of the awake function as it has dependencies
    // on globals being initialized and other objects being set correctly.
    private void Initialize() {
        initialized = true;

        boatWake.Play();

        // Initially look in the direction of where the player plane is looking.
        boatTrans.LookAt(boatTrans.position + planeMover.lookDirection);

        // Mutable dependencies.
        if (null == audioManager) {
            audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
        }
    }

    // If the plane isn't loaded, Reference it. Returns whether the plane is loaded.
    private bool IsPlaneAvailable() {
        // The plane is looked up by tag only once; after that the cached transform is reused.
        if (planeObjTrans == null) {
            GameObject playerPlane = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
            if (playerPlane == null) {
                return false;
            }

            planeMover = playerPlane.GetComponent(typeof(PlaneMover)) as PlaneMover;
            planeObjTrans = playerPlane.transform;
            return true;
        }

        return true;
    }
}
