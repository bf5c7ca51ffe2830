	/*
	 * Asteroid strike: it appears at a fixed offset, flies for half a second to a random
	 * ITEM-tagged object or the origin if none exist, then spawns a tripled explosion effect,
	 * shakes the camera, sets off every ITEM within 100 units and deletes itself. Update keeps it
	 * facing its flight direction.
	 */
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Linq;

	public class ExtermAsteroid : ObjBase {
		private float explodeRadius = 100f;
		private Vector3 target = Vector3.zero;
		
		void Start () {
			place();
			go();
		}
		private void place() {
			Transform camtran = Camera.main.transform;
			
			// Screen size is used directly as world units and no camera position is added, e.g.
			// 1920×1080 gives 960 along the camera's right plus 540 along its up.
			var pos = camtran.right*Screen.width/2f + camtran.up*Screen.height/2f;
			transform.position = pos;
			transform.parent = ObjBase.Root.transform;
		}
		private void go() {
			
			target = getTarget();
			// Completion of MoveTo calls onComplete by message; the parallel ScaleFrom only grows
			// the asteroid from zero.
			iTween.MoveTo(gameObject, ObjBase.Hash("position", target, "time", 0.5, "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "onComplete"));
			iTween.ScaleFrom(gameObject, ObjBase.Hash("scale", Vector3.zero, "time", 0.5, "easetype", "linear", "oncompletetarget", this.gameObject));
		
		}
		
		private void onComplete() {
			
			var explosion = ((GameObject) GameObject.Instantiate(Resources.Load("EXPLOSION1"), this.transform.position, this.transform.rotation)).GetComponent<SFXExplosion>();
			explosion.explodeOnStart = true;
			explosion.transform.localScale = Vector3.one*3;
			Explode ();
			delete();
		}
		
		private Vector3 getTarget() {
			var targets = new ArrayList();
			var targs = GameObject.FindGameObjectsWithTag("ITEM");
			for(int i = 0; i < targs.Length; i++) {
				if(targs[i] != null) {
					targets.Add(targs[i]);
				}
			}
			if(targets.Count > 0) {
				return ((GameObject)targets[UnityEngine.Random.Range(0, targets.Count)]).transform.position;
			} else {
				return Vector3.zero;
			}
		}
		
		private void Explode() {
			PUBLIC.shakeCamera(Vector3.up*10, 0.5f);
			var items = GameObject.FindGameObjectsWithTag("ITEM");
			for(int i = 0; i < items.Length; i++) {
				if((items[i].transform.position - transform.position).magnitude <= explodeRadius) {
					// Each ITEM in range must carry an ObjectBuilding component.
					items [i].GetComponent<ObjectBuilding> ().TimeExplode (0, 1);
				}
			}
		}
		
		void Update () {
			var direct = transform.position - target;
			direct = direct.normalized;
			// At the target the difference normalizes to zero and rotation is left alone; it is
			// rebuilt from LookRotation each frame, so the extra turns never accumulate.
			if(direct.magnitude > 0) {
				transform.rotation = Quaternion.LookRotation(-direct);
				transform.RotateAround(transform.up, Mathf.PI/2);
				transform.RotateAround(transform.forward, -Mathf.PI/2);
				
			}
		}
	}
