using UnityEngine;

/// <summary>
/// Moves localPosition linearly from moveFrom to moveTo over moveTime, scaling along the way. It
/// starts on Awake.
/// </summary>
public class ObjectMove : ObjBase {
	
	public bool 		loop				= true;		//looping or one move?
	
	public Vector2 		moveFrom 			= new Vector2(-1,0);		//координаты начала движения спрайта
	public Vector2 		moveTo 				= new Vector2(1,0);		//координаты конца движения
	
	public float 		scaleFrom 			= 1;//линейное изменение масштаба объекта function of time start shrink/extend
	public float 		scaleTo 			= 1;
	
	public float 		moveTime 			= 1;		//время движения в сек
	public float 		startPhase			= -1;		//отсечка в начальный момент движения (0<x<1); <0 => random
	
	public string		startMessage;					//сообщение для приема
	public string		onFinishMessage;				//сообщение при окончании
	public bool			frontAndBack = false;
	
	private bool		onMove = false;
	
	private float		startTime;
	
	Vector3				scl = Vector3.one;
	
	//----------------------------------------------------------------
	
	void Awake () {
		moveStart();
	}//Awake
	
	//---------------------------------------
	
	void moveStart () {
		if (startPhase<0) {
			// Moving startTime back starts partway along the path, by a random offset of up to
			// moveTime. A startPhase of 0.25 with a moveTime of 4 begins 1 second in.
			startTime = Time.time - UnityEngine.Random.Range(moveTime, 0);	
		} else {
			startTime = Time.time - startPhase*moveTime;
		}
		onMove = true;
	}//moveStart
	
	//----------------------------------------------------------------
	
	void Update () {
		if (!onMove) return;
		
		float dt = Time.time - startTime;
		
		// dt can pass moveTime by up to a frame before the restart, so the object may step
		// slightly beyond moveTo.
		float x = moveFrom.x + (moveTo.x-moveFrom.x)*dt/moveTime;
		float y = moveFrom.y + (moveTo.y-moveFrom.y)*dt/moveTime;
		
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
		
		float scl_k = scaleFrom + (scaleTo-scaleFrom)*dt/moveTime;
		transform.localScale = scl*scl_k;
		
		if (dt>moveTime) {
			if (loop || frontAndBack) {
				startTime = Time.time;
			} else {
				onMove = false;
				// Fires only when neither loop nor frontAndBack is set.
				if (onFinishMessage!=null && onFinishMessage.Length>0) SendMessage(onFinishMessage);
			}
			
			// Swapping the ends reverses the direction. scl flips sign on the dominant axis so the
			// sprite faces the way it moves.
			if (frontAndBack) {
				Vector3 v = moveTo;
				moveTo = moveFrom;
				moveFrom = v;
				if (Mathf.Abs(moveTo.x-moveFrom.x) > Mathf.Abs(moveTo.y-moveFrom.y)) {
					scl = new Vector3(-scl.x, 1, 1);
				} else {
					scl = new Vector3(1, -scl.y, 1);
				}
			}
		}
	}//Update
}
