/*
 * Fires pooled projectiles from a turret toward a plane found by tag, leading each shot by the
 * plane's speed and heading. Each frame, Update checks the plane and fires at a fixed interval
 * while the plane is in range of a sibling "Reference" transform. It then moves every active
 * projectile in a straight line and retires the oldest once the queue is full. Projectiles come
 * from a pool shared through the "Main Manager" object. They are parked and deactivated whenever
 * the plane is missing or dead, or the turret is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a pooled projectile's transform with the fixed unit direction it travels along until it is
/// retired.
/// </summary>
public class Ammo
{
    public Transform ammoTrans;
    public Vector3 direction;

    public Ammo(Transform ammoTransform, Vector3 dir)
    {
        ammoTrans = ammoTransform;
        direction = dir;
    }
}

public class TurretLauncher : MonoBehaviour
{
    [HideInInspector]
    public bool ceaseFire;
    /// <summary>
    /// Compared with the distance from the plane to the Reference transform, not to the turret
    /// itself.
    /// </summary>
    public float launchDistance = 1000f;
    [HideInInspector]
    public float launchInterval = 0.2f;
    [HideInInspector]
    public float speed = 200f;
    [HideInInspector]
    public float ammoCountCoeff = 3f;

    /// <summary>
    /// Cleared in OnDisable so Initialize runs again, resetting the fire timer, once the turret is
    /// re-enabled and a live plane is found.
    /// </summary>
    bool initialized = false;
    float elapsedTime = 0f;

    /// <summary>
    /// Oldest first, so the front of the queue is always the next projectile to retire.
    /// </summary>
    Queue<Ammo> activeAmmoList = new Queue<Ammo>();

    Transform planeObjTrans;
    Transform parentTrans;
    Transform referenceTrans;
    ParticleSystem muzzleEffect;

    HandicapPoolManager handicapPoolManager;
    PlaneMover planeMover;
    AudioManager audioManager;

    private void Awake()
    {
        handicapPoolManager = GameObject.Find("Main Manager").GetComponent(typeof(HandicapPoolManager)) as HandicapPoolManager;
    }

    void Start()
    {
        parentTrans = transform;
        // The Reference is looked up on the parent, so the turret must sit under an object with a
        // child named "Reference".
        referenceTrans = parentTrans.parent.Find("Reference");

        Transform muzzleEffectTrans = parentTrans.Find("MuzzleEffect");
        if (muzzleEffectTrans != null)
        {
            GameObject muzzleEffectObj = muzzleEffectTrans.gameObject;
            if (muzzleEffectObj != null)
            {
                muzzleEffect = muzzleEffectObj.GetComponent<ParticleSystem>();
            }
        }
    }

    void Update()
    {
        // With no plane, or a dead one, this turret's projectiles are all retired and nothing else
        // runs this frame.
        if (!IsPlaneAvailable() || !Globals.selectedPlane.isAlive)
        {
            DeactivateAmmos();
            return;
        }

        if (!initialized)
        {
            Initialize();
        }

        elapsedTime += Time.deltaTime;

        if (!ceaseFire && null != audioManager)
        {
            // Turret audio rises as the turret gets closer horizontally; at a squared distance of
            // 300000 (about 548 units) the coefficient is 0, and beyond that it is negative.
            audioManager.TurretAddCoeff(1f - Utility.DistSquareHorizontal(parentTrans.position, planeObjTrans.position) / 300000f);
        }

        if (!ceaseFire && elapsedTime >= launchInterval)
        {
            float distanceBetweenPlaneAndReference = Vector3.Distance(planeObjTrans.position, referenceTrans.position);

            if (distanceBetweenPlaneAndReference < launchDistance)
            {
                // Round-robin through the shared pool: the stored index advances modulo the pool
                // size before use, e.g. with 10 entries and index 9 this uses 9 and stores 0.
                int index = handicapPoolManager.turretAmmoPoolIndex;
                handicapPoolManager.turretAmmoPoolIndex = (handicapPoolManager.turretAmmoPoolIndex + 1) % handicapPoolManager.turretAmmoPool.Count;
                GameObject turretAmmo = handicapPoolManager.turretAmmoPool[index];

                if (turretAmmo != null)
                {
                    Transform ammoTransform = turretAmmo.transform;

                    // Time for projectile and plane to close the gap moving head-on, stretched by
                    // 1%; e.g. distance 500, speed 200, plane speed 50 gives 2.02 seconds.
                    float stepTime = 1.01f * distanceBetweenPlaneAndReference / (speed + planeMover.speed);
                    // Aims from the Reference at where the plane will be after stepTime along its
                    // look direction, so the shot leads a moving plane.
                    Vector3 direction = ((planeObjTrans.position + planeMover.lookDirection.normalized * planeMover.speed * stepTime) - referenceTrans.position).normalized;

                    activeAmmoList.Enqueue(new Ammo(ammoTransform, direction));

                    // Spawns at the turret position, although the direction was computed from the
                    // Reference position.
                    ammoTransform.position = parentTrans.position;
                    ammoTransform.rotation = Quaternion.LookRotation(direction);
                    turretAmmo.SetActive(true);
                    
                    if (Globals.graphicsQuality != GraphicsQuality.Low)
                    {
                        if (muzzleEffect != null)
                        {
                            muzzleEffect.Play();
                        }
                    }
                }
            }
            // The timer resets even when the plane was out of range or the pool slot was null, so
            // the next attempt waits a full interval.
            elapsedTime = 0f;
        }

        foreach (Ammo ammo in activeAmmoList)
        {
            Transform ammoTransform = ammo.ammoTrans;
            ammoTransform.position += ammo.direction * speed * Time.deltaTime;

            if (null != audioManager)
            {
                // A squared distance under 50 means within about 7.07 units; the fly-by sound is
                // requested on every frame a projectile stays that close.
                if (Utility.DistSquare(ammoTransform.position, planeObjTrans.position) < 50f)
                {
                    audioManager.FlyByPlay();
                }
            }
        }

        // Only one projectile is retired per frame, and only once the queue reaches the cap, which
        // counts the shot fired this frame.
        if (activeAmmoList.Count >= (int)(ammoCountCoeff / launchInterval) + 1)
        {
            Ammo oldestAmmo = activeAmmoList.Dequeue();
            DeactivateAmmo(oldestAmmo.ammoTrans);
        }
    }

    void OnDisable()
    {
        initialized = false;
        DeactivateAmmos();
    }

    bool IsPlaneAvailable()
    {
        if (null == planeObjTrans)
        {
            // The plane found here is cached; later frames skip the tag search even if the
            // selected plane changes.
            GameObject planeObj = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);//Cache
            if (null == planeObj)
            {
                return false;
            }
            planeMover = planeObj.GetComponent(typeof(PlaneMover)) as PlaneMover;//Cache
            planeObjTrans = planeObj.transform;
            return true;
        }
        return true;
    }

    void DeactivateAmmo(Transform ammoTrans)
    {
        if (null != ammoTrans)
        {
            // Moves the projectile far away before deactivating it.
            ammoTrans.position = new Vector3(0f, 100000f, 0f);//Put far-away
            ammoTrans.rotation = Quaternion.identity;
            ammoTrans.gameObject.SetActive(false);
        }
    }
    void DeactivateAmmos()
    {
        foreach (Ammo ammo in activeAmmoList)
        {
            DeactivateAmmo(ammo.ammoTrans);
        }
        // Clearing after retiring keeps the same projectiles from being moved or retired again.
        activeAmmoList.Clear();
    }

    void Initialize()
    {
        initialized = true;
        elapsedTime = 0f;

        if (null == audioManager)
        {
            // Looked up once and kept across re-initialisation.
            audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
        }
    }
}
