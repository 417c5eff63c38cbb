/*
 * Slides an item by its localPosition rather than an anchor, with separate entry and exit
 * directions. Awake stores the scene position as home, derives entry and exit points 1300 local
 * units away along one axis, and places the item at the entry point. MoveIn tweens from entry to
 * home and MoveOut from home to exit, both through UpdatePoint. A oneShot item is deactivated in
 * Start and reactivated only by MoveIn.
 */
using UnityEngine;

public class MenuItemTweenerWithoutAnchor : MonoBehaviour 
{
	public OutScreenOrientation inScreenOrientation = OutScreenOrientation.OutTop;
	public OutScreenOrientation outScreenOrientation = OutScreenOrientation.OutTop;
	public bool oneShot;
	public float animationDelay; 
	
	private UnityEngine.Vector3 inScreenPoint;
	private UnityEngine.Vector3 outScreenPoint;
	private UnityEngine.Vector3 originPoint;
	
	private UnityEngine.Transform transItem;
	
	private float outScreenShift = 1300f;
	
	void Awake()
	{
		transItem = transform;
		originPoint = transItem.localPosition;
		
		switch(inScreenOrientation)
		{
		   case OutScreenOrientation.OutLeft:
		   {
			  // Home (120, -40, 0) with OutLeft gives (-1300, -40, 0); the other two coordinates
			  // are kept.
			  this.inScreenPoint = new UnityEngine.Vector3(-outScreenShift, originPoint.y, originPoint.z);
			  break;  
		   }
		   case OutScreenOrientation.OutRight:
		   {
			  this.inScreenPoint = new UnityEngine.Vector3(outScreenShift, originPoint.y, originPoint.z);
			  break;  
		   }
		   case OutScreenOrientation.OutBottom:
		   {
			  this.inScreenPoint = new UnityEngine.Vector3(originPoint.x, -outScreenShift, originPoint.z);
			  break;  
		   }
		   default:
		   {
			  this.inScreenPoint = new UnityEngine.Vector3(originPoint.x, outScreenShift, originPoint.z);
			  break;  
		   }
		}
		
		switch(outScreenOrientation)
		{
		   case OutScreenOrientation.OutLeft:
		   {
			  this.outScreenPoint = new UnityEngine.Vector3(-outScreenShift, originPoint.y, originPoint.z);
			  break;  
		   }
		   case OutScreenOrientation.OutRight:
		   {
			  this.outScreenPoint = new UnityEngine.Vector3(outScreenShift, originPoint.y, originPoint.z);
			  break;  
		   }
		   case OutScreenOrientation.OutBottom:
		   {
			  this.outScreenPoint = new UnityEngine.Vector3(originPoint.x, -outScreenShift, originPoint.z);
			  break;  
		   }
		   default:
		   {
			  this.outScreenPoint = new UnityEngine.Vector3(originPoint.x, outScreenShift, originPoint.z);
			  break;  
		   }
		}
		
		transItem.localPosition = inScreenPoint;
		
		
	}
	
	void Start()
	{
		// Awake has already moved the item off-screen, so this only hides it until MoveIn; MoveOut
		// never deactivates it again.
		if(oneShot)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void MoveOut()
	{
		
		// As in the anchored tweener, delay adds the global and per-item values and timescale is
		// ignored at Time.timeScale 0.9 or below; no oncomplete handler is set.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.originPoint, "to", this.outScreenPoint, 
									"delay", MenuGlobals.menuButtonGlobalDelay + this.animationDelay,
									"time", MenuGlobals.menuButtonMoveOutTime, "ignoretimescale", 
									Time.timeScale <= 0.9f,
									"easetype", iTween.EaseType.easeInBack, 
									"onupdate", "UpdatePoint"));
	}
	
	public void MoveIn()
	{
		if(oneShot)
		{
			gameObject.SetActive(true);
		}
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.inScreenPoint, "to", this.originPoint, 
									"delay", MenuGlobals.menuButtonGlobalDelay + this.animationDelay,
									"time", MenuGlobals.menuButtonMoveInTime, 
									"ignoretimescale", Time.timeScale <= 0.9f,
									"easetype", iTween.EaseType.easeOutQuint, 
									"onupdate", "UpdatePoint"));
	}
	
	private void UpdatePoint(UnityEngine.Vector3 val)
	{
        transItem.localPosition = val;
	}
}
