/*
 * Gives scene objects touch and mouse input through a single shared TouchObjectController. The
 * first unlocked TouchObject to update creates it on a new GameObject. Each frame the controller
 * raycasts from the input points and records the instance IDs it hits in touch, tap and slide
 * lists. Each TouchObject then looks up its own instance ID in those lists, calls the matching
 * virtual hooks, plays audio, sends its message and invokes delegates. The static members expose
 * the same controller data and convert screen coordinates to world coordinates with the main
 * orthographic camera.
 */
using UnityEngine;
using System.Collections;
using System;

public class TouchObject : ObjBase {
	public  const   int FINGER_NUMBER       = 2;
	/// <summary>
	/// Sentinel meaning "no point", returned when no controller exists or nothing is pressed.
	/// </summary>
	public  static  Vector2 NULL_VECTOR2    = new Vector2(1E8f, 1E8f);
	private static  TouchObjectController touchObjectController = null;
	/// <summary>
	/// A count of nested Lock calls. While it is above zero, every TouchObject skips its Update.
	/// </summary>
	private static  int lock_count = 0;
	
	public static void Lock(){
		lock_count ++;
	}
	
	public static void UnLock(){
		// Clamped, so extra UnLock calls cannot push the count below zero.
		lock_count = Mathf.Max ( 0, lock_count -1 );
	}
	
	public static void ClearLock(){
		lock_count = 0;
	}
	
	/// <summary>
	/// Falls back to 30 until a controller exists.
	/// </summary>
	public static float GetFPS(){
		if(touchObjectController!=null){
			return touchObjectController.getFPS();
		}
		return 30f;  // Default Return
	}
	
	/// <summary>
	/// World units per screen pixel, since orthographicSize is half the view height. For example,
	/// size 5 on a screen 1000 pixels high gives 10/1000 = 0.01.
	/// </summary>
	private static float getRate(){
		float height    = Camera.main.orthographicSize * 2;
		float rate      = height  / Screen.height;
		return rate;
	}

	/// <summary>
	/// Offsets the point from the screen centre, scales it, and adds the camera position. With a
	/// 1000x1000 screen, a camera at (0,0) and a rate of 0.01, (600,500) maps to (1,0). The halving
	/// uses integer division.
	/// </summary>
	public static Vector2 screenToWorld2(Vector2 screenXY){
		Vector3 cameraPoint = Camera.main.transform.position;
		float rate      = getRate();
		return new Vector2(cameraPoint.x + (screenXY.x - Screen.width / 2) * rate, cameraPoint.y + (screenXY.y - Screen.height / 2) * rate );
	}

	/// <summary>
	/// Only scales by the rate and ignores the camera position, so it suits lengths and deltas
	/// rather than positions.
	/// </summary>
	public static Vector3 screenToWorld3(Vector3 screenXY){
		float rate      = getRate();
		return new Vector3(screenXY.x * rate, screenXY.y * rate, screenXY.z);
	}

	public static float screenToWorldX(float screenX){
		return screenToWorld3( new Vector3( screenX, 0 , 0 ) ).x;
	}
	
	public static float screenToWorldY(float screenY){
		return screenToWorld3( new Vector3( 0, screenY , 0 ) ).y;
	}
	

	public static bool isGlobalTouch(){
		if(touchObjectController == null){
			return false;
		}
		return touchObjectController.isGlobalTouch();
	}
	
	public static bool isTouchID(int id){
		if(touchObjectController == null){
			return false;
		}
		return touchObjectController.isTouchID(id);
	}
	
	public static bool isTapID(int id){
		if(touchObjectController == null){
			return false;
		}
		return touchObjectController.isTapID(id);
	}
	
	/// <summary>
	/// True when any tap began this frame, even one that hit no collider.
	/// </summary>
	public static bool isTapID(){
		if(touchObjectController == null){
			return false;
		}
		return touchObjectController.isTapID();
	}

	
	public static bool isSlideID(int id){
		if(touchObjectController == null){
			return false;
		}
		return touchObjectController.isSlideID(id);
	}
	
	public static Vector2 getTouchPointScreen(){
		if(touchObjectController == null){
			return NULL_VECTOR2;
		}
		return touchObjectController.getTouchPointScreen();
	}
	
	public static Vector2 getTouchPoint(){
		if(touchObjectController == null){
			return NULL_VECTOR2;
		}
		return touchObjectController.getTouchPoint();
	}
	
	public static Vector2[] getTouchPointList(){
		if(touchObjectController == null){
			return null;
		}
		return touchObjectController.getTouchPointList();
	}
	
	public static int[] getTouchedIds(){
		if(touchObjectController == null){
			return null;
		}
		return touchObjectController.getTouchedIds();
	}
	
	public static GameObject[] getTouchedObjects(){
		if(touchObjectController!=null){
			return touchObjectController.getTouchedObjects();
		}
		return null;
	}
	
	/// <summary>
	/// Name of the method sent through SendMessage on tap. It is ignored when empty or when
	/// onTapMessageOn is false.
	/// </summary>
	public string onTapMessage;

	// Update is called once per frame
	void Update () {
		// The lock check comes before controller creation, so no controller is made while locked.
		if( lock_count > 0)return;
		
		if(touchObjectController == null){
			GameObject directorOfTouch = new GameObject("TOUCH_OBJECT_CONROLLER");
			touchObjectController = directorOfTouch.AddComponent<TouchObjectController>();
		}
		// A frozen object still guarantees the controller exists but runs no hooks, not even
		// Update_This.
		if(frozen) return;
		
		
		if(touchObjectController.isGlobalTouch()){
			onGlobalTouchAction();
		}
		
		// The controller records the instance IDs of collider GameObjects, so only an object whose
		// own collider was hit matches.
		bool isTouch = touchObjectController.isTouchID(gameObject.GetInstanceID() );
		if(isTouch){
			activateOnTouch();
		}
		
		bool isTap = touchObjectController.isTapID(gameObject.GetInstanceID() );
		if(isTap){
			activateOnTap();
		}
		
		// A slide is handled only on frames with nonzero movement. onSlideAction needs this object
		// to be in the slide list, while onGlobalSlideAction runs for every instance.
		Vector2 slide = touchObjectController.slideSize();
		if( slide.magnitude != 0){
			bool isSlide = touchObjectController.isSlideID(gameObject.GetInstanceID() );
			if( isSlide ){
				onSlideAction(  slide );
			}
			onGlobalSlideAction(slide);

		}

		// Subclass per-frame logic runs last, after all input hooks for the frame.
		Update_This();
	}
	
		
	protected bool onTapMessageOn       = true;

	/// <summary>
	/// Adds an AudioSource when none exists. The clip is assigned only if the source has none, so
	/// an existing clip takes priority over the one passed in.
	/// </summary>
	protected void playAudioClip(AudioClip clip){
		if(ObjBase.mute)return;
		
		if(GetComponent<AudioSource>() == null || GetComponent<AudioSource>().clip == null){
			if(GetComponent<AudioSource>() == null){
				gameObject.AddComponent<AudioSource>();
			}
			GetComponent<AudioSource>().clip = clip;
		}
		
		playAudio();
	}
	
	/// <summary>
	/// Uses the AudioSource clip as a default only when the object carries more than one ObjBase
	/// component.
	/// </summary>
	private AudioClip getDefaultClip(){
		AudioClip clip = null;
		if(GetComponent<AudioSource>() != null && GetComponent<AudioSource>().clip != null && gameObject.GetComponents<ObjBase>().Length > 1){
			clip = GetComponent<AudioSource>().clip;
		}
		return clip;
	}
		
	public AudioClip audioAction;			
	/// <summary>
	/// Runs in order: the subclass hook, the audio, the optional SendMessage, then the external
	/// delegate.
	/// </summary>
	public void activateOnTap(){
		onTapAction();
		if(audioAction == null){
			// The default clip is cached into audioAction, so the lookup happens only while
			// audioAction is still null.
			audioAction = getDefaultClip();
		}
		if(audioAction != null){
			playAudioClip( audioAction );
		}
		
		if(onTapMessageOn){
			string mess = onTapMessage;
			if(mess != null && mess.Length > 0){
				SendMessage( mess );
			}
		}
		
		if(onTapActionExtern != null){
			onTapActionExtern();
		}
		
	}
	public void activateOnTouch(){
		onTouchAction();
		if(onTouchActionExtern != null){
			onTouchActionExtern();
		}
	}
	
	/// <summary>
	/// Optional callbacks run after the virtual hooks, so other code can react without subclassing.
	/// </summary>
	public System.Action onTapActionExtern; 
	public System.Action onTouchActionExtern;
	
	protected virtual void onTouchAction(){
	}
	
	protected virtual void onTapAction(){
	}
	
	protected virtual void onSlideAction(Vector2 delta){
	}
	
	protected virtual void onGlobalSlideAction( Vector2 delta){
	}
	
	protected virtual void onGlobalTouchAction(){
	}
	
	protected virtual void Update_This(){
	}

}

/// <summary>
/// Holds a single boxed value of any type.
/// </summary>
class ValueObject{
	public object val;
	
	public ValueObject(){}
	
	public ValueObject(object aVal){ val = aVal; }
}

/// <summary>
/// Rebuilds its touch, tap and slide lists from input each frame and answers queries against them.
/// Finger input takes priority over the mouse.
/// </summary>
public class TouchObjectController : MonoBehaviour {

	/// <summary>
	/// Each list is cleared at the start of Update, so it describes only the current frame and
	/// holds at most FINGER_NUMBER entries.
	/// </summary>
	private ArrayList  touchObjs    = new ArrayList();
	private ArrayList  touchIDs     = new ArrayList();
	private ArrayList  tapIDs       = new ArrayList();
	private ArrayList  slideIDs     = new ArrayList();
	private Vector2    slide        = Vector2.zero;
	private Vector2[]  touchedPosList;
	/// <summary>
	/// The mouse position from the previous held frame, used to compute the slide. It is reset to
	/// the sentinel once nothing is pressed.
	/// </summary>
	private Vector2    lastMouseTouch       = TouchObject.NULL_VECTOR2;
	/// <summary>
	/// A running average of the frame rate, starting at 30.
	/// </summary>
	private float      fps          = 30f;
	private bool       globalTouch;
	private const string TOUCH_MOUSE       = "TOUCH_MOUSE";
	private const string TOUCH_FINGER      = "TOUCH_FINGER";

	
	/// <summary>
	/// Uses a 3D physics raycast from the main camera, so only 3D colliders are hit. Returns null
	/// with no camera or no hit.
	/// </summary>
	private GameObject hitObject( Vector2 pointScreen){
		GameObject hitObj = null;
		if (Camera.main != null){
			RaycastHit hit;
			Physics.Raycast( Camera.main.ScreenPointToRay( pointScreen ), out hit );
			if(hit.collider != null){
				hitObj = hit.collider.gameObject; 
			}
		}
		return hitObj;
	}
	
	
	/// <summary>
	/// Same raycast as hitObject, but returns the instance ID, with 0 meaning no hit.
	/// </summary>
	private int hitID( Vector2 pointScreen){
		int id = 0;
		if (Camera.main != null){
			RaycastHit hit;
			Physics.Raycast( Camera.main.ScreenPointToRay( pointScreen ), out hit );
			if(hit.collider != null){
				id = hit.collider.gameObject.GetInstanceID(); 
			}
		}
		return id;
	}
	
	
	private void clearArray(ArrayList array){
		array.Clear();
	}
	
	/// <summary>
	/// Handles every active touch. Slide holds the delta of the last touch this frame that moved
	/// more than 10 pixels.
	/// </summary>
	private void updateTouch(){
		if(Input.touchCount > 0){
			globalTouch  = true;
			touchedPosList  = new Vector2[ Input.touchCount ];
			for(int index = 0; index < Input.touchCount; index ++){
				Touch touch = Input.touches[index];
				
				GameObject curObj = hitObject( touch.position );
				if(curObj!=null){
					addObjs( touchObjs, curObj );
				}
				
				int trueID = hitID( touch.position );
				if(trueID!=0){
					addIDs ( touchIDs, trueID);
				}
				
				// Stores world coordinates, unlike the screen-space positions used for raycasts.
				touchedPosList[index] = Camera.main.ScreenToWorldPoint(touch.position);
				switch(touch.phase){
					// A touch that hit nothing adds ID 0 to the tap list, which still makes the
					// no-argument isTapID true.
					case TouchPhase.Began:      addIDs( tapIDs, trueID ); break;
					case TouchPhase.Moved:      if( touch.deltaPosition.magnitude > 10 ){
						addIDs( slideIDs, trueID );
						slide = touch.deltaPosition;
					}
					break;
					default:                    break;
				}
			}
		}else{
			globalTouch = false;
			touchedPosList  = null;
		}
	}
	
	/// <summary>
	/// Called only while the left button is held. The ID is added even when it is 0.
	/// </summary>
	private void updateMouse(){
		Vector2 curMouseTouch = Input.mousePosition;
		int id = 0;
		slide = Vector2.zero;
		if(Input.GetMouseButton(0)){
			GameObject curObj = hitObject( Input.mousePosition );
			if(curObj!=null){
				addObjs( touchObjs, curObj );
			}
			
			id = hitID( Input.mousePosition );
			addIDs ( touchIDs, id );
			
			// The first held frame has no previous position, so its slide stays zero.
			if(lastMouseTouch != TouchObject.NULL_VECTOR2){
				slide = curMouseTouch - lastMouseTouch;
			}
			
			lastMouseTouch = curMouseTouch;
			
			// Every held frame counts as a slide for the hit object. TouchObject still ignores it
			// unless slide is nonzero.
			addIDs( slideIDs, id );
		
			if(Input.GetMouseButtonDown(0)){
				addIDs( tapIDs, id );
			}
			
			touchedPosList  = new Vector2[1] { Camera.main.ScreenToWorldPoint(Input.mousePosition) };
			globalTouch     = true;
		}
	}
	
	/// <summary>
	/// Entries past FINGER_NUMBER (2) are dropped and duplicates are kept.
	/// </summary>
	private void addObjs(ArrayList array, GameObject obj){
		if(array == null){
			array = new ArrayList();
		}
		if(array.Count < TouchObject.FINGER_NUMBER){
			array.Add(obj);
		}
	}
	private void addIDs(ArrayList array, int id){
		if(array == null){
			array = new ArrayList();
		}
		if(array.Count < TouchObject.FINGER_NUMBER){
			array.Add(id);
		}
	}

	// Update is called once per frame
	void Update () {
		// Reset before polling, so the lists and slide never carry over from a previous frame.
		slide    = Vector2.zero;
		
		clearArray( touchObjs );
		clearArray( touchIDs  );
		clearArray( tapIDs    );
		clearArray( slideIDs  );
		switch( getTouchState() ){
			case TOUCH_FINGER: updateTouch(); break;
			case TOUCH_MOUSE:  updateMouse(); break;
			// With no input, the mouse history is cleared so the next press starts with a zero
			// slide.
			default: lastMouseTouch = TouchObject.NULL_VECTOR2; globalTouch = false; break;
		}
		// Averages with the instantaneous rate. For example, fps 30 and deltaTime 0.02 give (30 +
		// 50) / 2 = 40.
		fps = (fps + 1 / Time.deltaTime) / 2;
	}
	
	
	/// <summary>
	/// Touches win over the mouse. Returns null when neither is active.
	/// </summary>
	public static string getTouchState(){
		string touchState = null;
		if(Input.touchCount > 0){
			touchState = TOUCH_FINGER;
		}else if(Input.GetMouseButton(0)){
			touchState = TOUCH_MOUSE;
		}
		return touchState;
	}

	
	/// <summary>
	/// Reads only the first finger when several are down.
	/// </summary>
	public Vector2 getTouchPointScreen(){
		Vector2 ret = TouchObject.NULL_VECTOR2;
		switch( getTouchState() ){
			case TOUCH_FINGER: ret = Input.GetTouch(0).position; break;
			case TOUCH_MOUSE:  ret = Input.mousePosition; break;
			default: break;
		}
		return ret;
	}
	
	/// <summary>
	/// The Vector2 becomes a Vector3 with z = 0, which yields world x and y under the orthographic
	/// camera.
	/// </summary>
	public Vector2 getTouchPoint(){
		return Camera.main.ScreenToWorldPoint( getTouchPointScreen() );
	}
	
	public Vector2[] getTouchPointList(){
		return touchedPosList;
	}
	
	/// <summary>
	/// Returns null, not an empty array, when nothing was hit this frame.
	/// </summary>
	public GameObject[] getTouchedObjects(){
		if(touchObjs == null || touchObjs.Count < 1){
			return null;
		}
		GameObject[] ret = new GameObject[ touchObjs.Count ];
		
		for( int index = 0; index < ret.Length; index ++){
			ret[index] = touchObjs[index] as GameObject;
		}
		return ret;
	}
	
	public int[] getTouchedIds(){
		if(touchIDs == null || touchIDs.Count < 1){
			return null;
		}
		int[] ret = new int[ touchIDs.Count ];
		
		for( int index = 0; index < ret.Length; index ++){
			ret[index] = (int)touchIDs[index];
		}
		return ret;
	}
	
	/// <summary>
	/// Returns true if any entry equals id. A null list counts as not found.
	/// </summary>
	private bool containsID(ArrayList array, int id){
		bool ret = false;
		if(array != null){
			for(int index = 0; index < array.Count; index ++){
				if(id == (int)array[index]){
					ret = true;
				}
			}
		}
		return ret;
	}
	
	public bool isTouchID(int id){
		return containsID( touchIDs, id );
	}
	
	public bool isTapID(int id){
		return containsID( tapIDs, id );
	}
	
	public bool isTapID(){
		if(tapIDs != null && tapIDs.Count> 0){
			return true;
		}
		return false;
	}

	
	public bool isSlideID(int id){
		return containsID( slideIDs, id );
	}
	
	public Vector2 slideSize(){
		return slide;
	}
	
	public bool isGlobalTouch(){
		return globalTouch;
	}
	
	public float getFPS(){
		return fps;
	}
}
