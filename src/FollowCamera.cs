/*
 * Places the main camera in LateUpdate, after every Update has run, behind the object this
 * component sits on, reading that object's PlaneMover for direction, strafe and speed. The camera
 * sits at a fixed world height, aims at a point ahead of the plane, widens its view with speed,
 * sways it in Drunk shield mode, and adds shake whose floor grows with speed and which ShakeCamera
 * raises briefly.
 */
using UnityEngine;
using System;

public class FollowCamera : MonoBehaviour
{
	float strafeDamping = 1.5f;
	float lookAtDistance = 50f;
	float targetFollowDistance = 12f;

	/// <summary>
	/// Starts at -1 and eases toward 12 each frame, so the camera begins close and pulls back.
	/// </summary>
	[HideInInspector] public float currentFollowDistance=-1f;
	
	float heightDistance = 2f;
	float shakeSmoothTimeCoeff = 40f;
	float shakeDecay = 0.06f;
	float shakeIntensity = 0f;
	
	Vector3 originPosition;
	Quaternion originRotation;
		
	float sinTimer = 0;

	PlaneMover planeMover;
	
	float oldStrafeX = 0;
	float oldStrafeZ = 0;
	
	float oldShakeX=0f;
	float oldShakeY=0f;
	float oldShakeZ=0f;
	float oldShakeW=0f;
	
	Transform cameraTrans;
	Transform parentTrans;
	
	public void ShakeCamera()
	{
		shakeIntensity = 0.03f;
	}
	
	void Awake()
	{
	}	
	
	void Start () 
	{
		cameraTrans = Camera.main.transform;
		parentTrans = transform;
		originPosition = cameraTrans.position;
		originRotation = cameraTrans.rotation;
		
		planeMover = (PlaneMover) GetComponent(typeof(PlaneMover));
	}
	
	
	void LateUpdate() 
	{
		//Make Follow sensitivity low for some punishment while player is dead.
		if (!Globals.selectedPlane.isAlive)
		{
			// After death the camera climbs 25 units per second up to 70 above base and the look
			// point closes 2 per second down to 40.
			heightDistance = Mathf.Min(70,heightDistance + 25f*Time.deltaTime);
			lookAtDistance = Mathf.Max(40,lookAtDistance - 2f*Time.deltaTime);
		}
		else
		{
			heightDistance = 2;
			lookAtDistance = 50;
		}
	
		// Speed 150 or less gives 60, 250 gives 70, and 500 or more is clamped to 95.
		float tempFov = Mathf.Clamp( ((planeMover.speed - 150)/10f + 60),60,95);
	
		if (Globals.selectedPlane.shieldMode == ShieldMode.Drunk)
		{
			float sinRes = Mathf.Sin(sinTimer);
			sinTimer += 1.5f * Time.deltaTime;
			
			if (sinTimer > 2*Mathf.PI)
			{
				sinTimer = sinTimer - 2*Mathf.PI;
			}
			
			// Mathf.Lerp clamps its factor, so during the negative half of the sine the view stays
			// at the speed value; one cycle takes about 4.2 seconds.
			Camera.main.fieldOfView = Mathf.Lerp(tempFov,90,sinRes);
		}
		else
		{
			sinTimer = 0;
			Camera.main.fieldOfView = tempFov;
		}
	
		currentFollowDistance = Mathf.Lerp(currentFollowDistance,targetFollowDistance,Time.deltaTime*0.8f);
	
		Vector3 backVec = planeMover.strafeDirection * planeMover.strafeDist;
		Vector3 followVec = planeMover.lookDirection * -currentFollowDistance;
		Vector3 lookAtVec = planeMover.lookDirection * -lookAtDistance;
		
		//Apply Strafe
		float xAmount =0f;
		float zAmount =0f;
		
		float yPos = cameraTrans.position.y;
		
		float strafeX = oldStrafeX;
		float strafeZ = oldStrafeZ;
		
		{		
			// Height is a fixed world value of 10 plus heightDistance, not tied to the plane's
			// altitude.
			yPos = 10f + heightDistance; 
			
			strafeX = Mathf.Lerp(strafeX, xAmount, strafeDamping * Time.deltaTime);
			strafeZ = Mathf.Lerp(strafeZ, zAmount, strafeDamping * Time.deltaTime);
		}
		
		cameraTrans.position = new Vector3(parentTrans.position.x + strafeX + followVec.x - backVec.x
			,yPos, parentTrans.position.z + strafeZ + followVec.z - backVec.z);
		
		oldStrafeX = strafeX;
		oldStrafeZ = strafeZ;
				
		// Subtracting the negated vector puts the look point lookAtDistance ahead of the plane
		// along its look direction.
		Vector3 lookAt = new Vector3(parentTrans.position.x - lookAtVec.x, parentTrans.position.y - lookAtVec.y, parentTrans.position.z - lookAtVec.z);
		
		cameraTrans.LookAt(lookAt);
		
		//Apply Shake
		originPosition = new Vector3(cameraTrans.position.x,cameraTrans.position.y,cameraTrans.position.z);
		originRotation = cameraTrans.rotation;			
		
		// At speed 200 the shake floor is 200 / 40000 - 0.003 = 0.002; ShakeCamera's 0.03 decays
		// by 0.06 per second back to it.
		float calcSpeed =Mathf.Max(0.00001f, planeMover.speed/40000f - 0.003f);		
		shakeIntensity = Mathf.Max(calcSpeed, shakeIntensity - shakeDecay*Time.deltaTime);
		
		
		
		float smoothTime = Time.deltaTime * shakeSmoothTimeCoeff;
		float x = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
		float y = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
		float z = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
		float w = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
		
		x = Mathf.Lerp(oldShakeX,x,smoothTime);
		y = Mathf.Lerp(oldShakeY,y,smoothTime);
		z = Mathf.Lerp(oldShakeZ,z,smoothTime);
		w = Mathf.Lerp(oldShakeW,w,smoothTime);
		
		oldShakeX = x;
		oldShakeY = y;
		oldShakeZ = z;
		oldShakeW = w;
		
		cameraTrans.position = originPosition + UnityEngine.Random.insideUnitSphere * shakeIntensity;
		
		cameraTrans.rotation = new Quaternion(originRotation.x + x,
			originRotation.y + y,
			originRotation.z + z,
			originRotation.w + w);
	}
}
