/*
 * Slides a menu item between its designed UIAnchor relative offset and an off-screen offset using
 * iTween value tweens. Awake stores the designed offset as home, derives the off-screen point by
 * replacing one axis with ±menuButtonOutScreenShift, and parks the item there, so MoveIn must run
 * before it shows.
 */
using UnityEngine;

public class MenuItemTweener : MonoBehaviour 
{
	public OutScreenOrientation outScreenOrientation = OutScreenOrientation.OutTop;
	public float animationDelay;
	
	private UnityEngine.Vector2 outScreenPoint;
	private UnityEngine.Vector2 originAnchorPoint;
	
	private UIAnchor anchorScript;
	
	private bool _destroyAnchorOnComplete;
	
	void Awake()
	{
		anchorScript = GetComponent<UIAnchor>();
		
		originAnchorPoint = anchorScript.relativeOffset;
		
		// Only the moved axis changes: with shift 0.85 and home (0.3, 0.1), OutLeft gives (-0.85,
		// 0.1); OutTop and any unlisted value take the default upward case.
		switch(outScreenOrientation)
		{
		   case OutScreenOrientation.OutLeft:
		   {
			  this.outScreenPoint = new UnityEngine.Vector2(-MenuGlobals.menuButtonOutScreenShift, originAnchorPoint.y);
			  break;  
		   }
		   case OutScreenOrientation.OutRight:
		   {
			  this.outScreenPoint = new UnityEngine.Vector2(MenuGlobals.menuButtonOutScreenShift, originAnchorPoint.y);
			  break;  
		   }
		   case OutScreenOrientation.OutBottom:
		   {
			  this.outScreenPoint = new UnityEngine.Vector2(originAnchorPoint.x, -MenuGlobals.menuButtonOutScreenShift);
			  break;  
		   }
		   default:
		   {
			  this.outScreenPoint = new UnityEngine.Vector2(originAnchorPoint.x, MenuGlobals.menuButtonOutScreenShift);
			  break;  
		   }
		}
		
		anchorScript.relativeOffset = this.outScreenPoint;
	}
	
	public void MoveOut(bool destroyAnchorOnComplete = false)
	{
		_destroyAnchorOnComplete = destroyAnchorOnComplete;
		
		// Tweens start from a fixed endpoint, not the current offset. Delay is global plus
		// per-item so items can stagger, and timescale is ignored at Time.timeScale 0.9 or less so
		// menus still animate while the game is slowed or paused.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.originAnchorPoint, "to", this.outScreenPoint, 
									"delay", MenuGlobals.menuButtonGlobalDelay + this.animationDelay,
									"time", MenuGlobals.menuButtonMoveOutTime, 
									"ignoretimescale", Time.timeScale <= 0.9f,
									"easetype", iTween.EaseType.easeInBack, 
									"onupdate", "UpdateAnchorPoint",
									"oncomplete", "OnTweenComplete"));
	}
	
	public void MoveIn(bool destroyAnchorOnComplete = false)
	{
		_destroyAnchorOnComplete = destroyAnchorOnComplete;
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.outScreenPoint, "to", this.originAnchorPoint, 
									"delay", MenuGlobals.menuButtonGlobalDelay + this.animationDelay,
									"time", MenuGlobals.menuButtonMoveInTime, 
									"ignoretimescale", Time.timeScale <= 0.9f,
									"easetype", iTween.EaseType.easeOutQuint, 
									"onupdate", "UpdateAnchorPoint",
									"oncomplete", "OnTweenComplete"));
	}
	
	/// <summary>
	/// Named in the onupdate entry; iTween calls it with each interpolated Vector2.
	/// </summary>
	private void UpdateAnchorPoint(UnityEngine.Vector2 val)
	{
        anchorScript.relativeOffset = val;
	}

	private void OnTweenComplete()
	{
        // The flag comes from whichever of MoveIn or MoveOut ran last.
        if (_destroyAnchorOnComplete)
        {
            UIAnchor anchor = GetComponent<UIAnchor>();

            if (anchor != null)
            {
                anchor.runOnlyOnce = true;
            }
        }
	}
}
