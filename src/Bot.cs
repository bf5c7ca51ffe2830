/*
 * Base for enemy bots that face the camera, fire bullets at it and can be blown up by a tap.
 * Subclasses call Attack and CheckOnTap from their own update loops; Attack rate-limits Shot,
 * which checks the line of fire with directionClear before spawning a Bullet. TooSlow latches once
 * the frame rate drops and then skips the sphere casts.
 */
using UnityEngine;

using RalriNia;

public class Bot : ObjBase {

	public float radius=50f;
	public float minDist=500f;

	public float velocity=100f;
	
	public float velocityTurn=10f;

	public float shotDelay=1f;

	public GameObject bullet;

	protected Vector3 dir=Vector3.forward;

	protected Vector3 cannonPosition=Vector3.zero;

	protected float lastShotTime=0f;

	protected ObjectBuilding building;

	public bool shotThroughtWalls=false;

	bool tooSlow=false;

	/// <summary>
	/// Once the frame rate has dropped below 10 this stays true for the rest of the object's life,
	/// even if the rate recovers.
	/// </summary>
	protected bool TooSlow(){
		if (tooSlow)
			return true;

		if (TouchObject.GetFPS () < 10f) {
			tooSlow = true;
		}

		return tooSlow;
	}

	void Start () {
		dir = Camera.main.transform.position - transform.position;
		dir.y = 0f;
		dir = dir.normalized;

		building = gameObject.GetComponent<ObjectBuilding> ();
	
	}

	protected bool directionClear(Vector3 src, Vector3 dir, float radius){
		return directionClear (src, dir, radius, null);
	}

	/// <summary>
	/// Blocked only when the sphere cast hits a collider whose tag differs from ignoreTags and
	/// whose name differs from this object's name; no hit counts as clear. When TooSlow is true, no
	/// cast is made and the direction counts as clear.
	/// </summary>
	protected bool directionClear(Vector3 src, Vector3 dir, float radius, string ignoreTags)
	{

		if (TooSlow ()) {
			return true;
		}

		RaycastHit hit;
		Physics.SphereCast (src, radius, dir, out hit);

		if(hit.collider!=null && hit.collider.tag!=ignoreTags && hit.collider.name!=gameObject.name){
			return false;
		}
		
		return true;
	}

	protected Transform getParent()
	{
		if (SCENE.currScene != null) {
			return SCENE.currScene.transform;
		} else {
			return transform.root;
		}
	}

	void Shot(){

		Vector3 src = transform.position + cannonPosition;
		Vector3 dirN = (Camera.main.transform.position - src).normalized;

		// Fires only while SceneGame.IsTrashTime is true; the line-of-fire check ignores GROUND
		// and is bypassed by shotThroughtWalls.
		if (bullet != null && SceneGame.IsTrashTime ()) {

			if (directionClear (src, dirN, 3f, "GROUND") || shotThroughtWalls) {
				GameObject obj = Instantiate (bullet, src, transform.rotation);
				Bullet b = obj.GetComponent<Bullet> ();
				if (b != null) {
					obj.transform.parent = getParent ();
					b.Go (dirN);
				}
			}

		}
	}

	protected void Attack(){
		// The timer restarts even when Shot fires nothing, so with shotDelay 1 there is at most
		// one attempt per second.
		if (Time.time - lastShotTime > shotDelay) {
			Shot ();
			lastShotTime = Time.time;
		}
	}

	bool IsOtherTouch()
	{
		var objs = TouchObject.getTouchedObjects ();
		
		if (objs == null)
			return false;
		
		// Only the object named "SHIP-3" yields to other touches: any touched object not tagged
		// GROUND blocks its tap. For every other bot this returns false.
		if (this.name == "SHIP-3") {
			foreach (var obj in objs) {
				if (obj.tag != "GROUND")
					return true;
			}
		}
		
		return false;
	}

	bool isVisible(){
		Vector3 dirCam = Camera.main.transform.forward;
		Vector3 dirThis = (transform.position - Camera.main.transform.position).normalized;

		dirCam.y = 0;
		dirThis.y = 0;

		// Compares the horizontal angle between the camera's view and the bot with the camera's
		// field of view.
		if (Mathf.Abs(Vector3.Angle(dirCam, dirThis)) > Camera.main.fieldOfView) {
			return false;
		}
		return true;
	}

	protected void CheckOnTap()
	{
		// Taps are checked this way only for bots without a Collider.
		if (GetComponent<Collider>() != null) {

		} else {

			if (TouchObject.getTouchPointScreen () != TouchObject.NULL_VECTOR2) {

				if (isVisible () ) {
				
					if (!IsOtherTouch()) {

						Vector2 tapScreen = TouchObject.getTouchPointScreen ();

						Vector2 objScreen = Camera.main.WorldToScreenPoint (transform.position);
						Vector2 objScreen2 = Camera.main.WorldToScreenPoint (transform.position + radius * Vector3.right);

						// The tap radius is the bot's radius projected to screen pixels, at least
						// 30. If 50 world units project to 20 pixels, a tap within 30 pixels
						// counts.
						float tapMaxD = Mathf.Max (30, (objScreen - objScreen2).magnitude);

						if ((objScreen - tapScreen).magnitude <= tapMaxD) {

							if (building != null) {

								Vector3 dirCam = Camera.main.transform.forward;
								Vector3 dirThis = (transform.position - Camera.main.transform.position).normalized;
							
								dirCam.y = 0;
								dirThis.y = 0;


								float angl = Vector3.Angle (dirCam, dirThis);

								building.Explode ();
							}
						}
					}
				}
			}
		}
	}
}
