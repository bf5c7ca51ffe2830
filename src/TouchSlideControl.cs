/*
 * Sends a direction message when a drag that started with a tap on this object moves more than
 * slideLength world units. A collider is added if missing so raycasts can hit it.
 */
using UnityEngine;

public class TouchSlideControl : TouchObject {
	public string leftRightMessage    = "ARROW-LEFT";
	public string rightLeftMessage    = "ARROW-RIGHT";
	public string topBottomMessage    = "BOOKMARK";
	public string bottomTopMessage;
	public int slideLength = 200;
	Vector2   startPos  = Vector2.zero;
	bool slideOn;
	// Use this for initialization
	void Start () {
		if(GetComponent<Collider>() == null){
			gameObject.AddComponent<BoxCollider>();
		}
	
	}
	
	protected override void onTapAction(){
		startPos = TouchObject.getTouchPoint();
		slideOn  = true;
	}
	
	protected override void onSlideAction(Vector2 delta){
		if(frozen || !slideOn)return;
		Vector2 endPos = TouchObject.getTouchPoint();
		float dx = startPos.x - endPos.x;
		float dy = startPos.y - endPos.y;
		
		// dx is start minus end, so a drag to the left gives a positive dx. For example, start
		// (0,0) and end (-300,50) gives a length of about 304, which exceeds 200. Since 50 <
		// 300/2, rightLeftMessage is sent. Diagonal drags send nothing but still disarm until the
		// next tap.
		if((endPos - startPos).magnitude > slideLength ){
			if(Mathf.Abs(dy) < Mathf.Abs(dx) / 2){
				if(dx > 0){
					SendMessage( rightLeftMessage );
				}else{
					SendMessage( leftRightMessage );
				}
			}
			
			if(Mathf.Abs(dx) < Mathf.Abs(dy) / 2){
				if(dy > 0){
					SendMessage( topBottomMessage );
				}else{	
					SendMessage( bottomTopMessage );
				}			
			}
			startPos = endPos;
			slideOn = false;
		}
	}
	
}
