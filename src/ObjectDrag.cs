/*
 * Draggable touch object that follows slides within a box around its base position. Once released,
 * it springs back to the base and sends onBackMessage.
 */
using UnityEngine;

public class ObjectDrag : TouchObject {
	
	public Vector2 dragDXY=new Vector2(1e10f,1e10f);
	public Rect dragRect=new Rect(0,0,0,0);
	public bool randomStartPlace=false;
	public bool backForceOn=true;
	public string onBackMessage;
	
	private bool isDrag=false;
	private bool isBack=false;
	private Vector3 basePosition=Vector3.zero;
	private Vector3 lastObjPos;
	private float dragDist=1f;
	
	// Use this for initialization
	void Start () {
		// A non-zero dragDXY replaces dragRect with a box of plus and minus dragDXY. The default
		// of 1e10 leaves movement practically unbounded.
		if(dragDXY.x!=0 || dragDXY.y!=0){
			dragRect.xMin=-dragDXY.x;
			dragRect.xMax=dragDXY.x;
			dragRect.yMin=-dragDXY.y;
			dragRect.yMax=dragDXY.y;
		}		
		Vector3 randPlace=Vector3.zero;
		if(randomStartPlace){
			randPlace=new Vector3(Random.Range(dragRect.xMin,dragRect.xMax),
			                      Random.Range(dragRect.yMin,dragRect.yMax),
			                      0);
		}
		basePosition=transform.position;
		transform.position=basePosition+randPlace;
	}
	
	// Update is called once per frame
	override protected void Update_This () {
		// Movement of more than 2 units from the base, by anything else, counts as a drag. A base
		// at the origin turns this check off.
		if (!isBack && !isDrag && basePosition.magnitude>0) {
			Vector3 dist=transform.position-basePosition;
			if (dist.magnitude > 2) {
				isDrag = true;
			}
		} 
		if (isSlideID (gameObject.GetInstanceID()) && isDrag) {
			if(backForceOn){
				isBack=true;
			}
			isDrag=false;
			dragDist=getDragDist();
		}		
		if (!isBack || isDrag) {
			return;
		}
		Vector3 delta = basePosition - transform.position; 
		if (delta.magnitude > 10) {			
			// Each frame moves by a share of the gap scaled by the drag distance. For example,
			// when dragged 100 away, the first step is 20 units, it is 10 when 50 remain, and
			// within 10 it snaps home.
			float vel=20f*delta.magnitude/dragDist;
			transform.position+=delta.normalized*vel;
		} else {
			transform.position=basePosition;
			isBack=false;
			isDrag=false;
			if(onBackMessage!=null && onBackMessage.Length>0){
				SendMessage(onBackMessage);
			}
		}
	}

	override protected void onTapAction () {
		if (!isDrag) {
			isDrag = true;
			lastObjPos=transform.position;			
		} 
	}
	
	override protected void onSlideAction (Vector2 delta)
	{		
		isDrag=true;
		// Offsets from the position recorded at tap, clamped to the box around the base, and keeps
		// z.
		Vector3 p=lastObjPos+(Vector3)delta;
		p.x=Mathf.Max(Mathf.Min(p.x,basePosition.x+dragRect.xMax),basePosition.x+dragRect.xMin);
		p.y=Mathf.Max(Mathf.Min(p.y,basePosition.y+dragRect.yMax),basePosition.y+dragRect.yMin);
		p.z=transform.position.z;
		transform.position=p;		
	}

	private float getDragDist(){
		Vector3 delta=transform.position - basePosition;
		// The floor of 20 keeps each return step at 20 units or less and avoids dividing by a tiny
		// distance.
		return Mathf.Max(20f,delta.magnitude);
	}

	// Getters/setters
	
	public Vector3 getBasePosition(){
		return basePosition;
	}
	
	public void setBasePosition(Vector3 basePosition){
		this.basePosition=basePosition;
	}
	
	public bool IsDrag(){
		return isDrag;
	}

	public bool IsBack(){
		return isBack;
	}
}
