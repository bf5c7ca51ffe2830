/*
 * Debris piece that falls under gravity, moving only in the XY plane and turning only around Z,
 * and deletes itself once it leaves x ±400 or y ±600 or its lifetime in seconds runs out.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Rigidbody))]
public class ExplosionPiece : ObjBase {

	public float lifeTime = 10*1000*1000;
	
	private float dTime;
	
	void Start () {
		this.GetComponent<Rigidbody>().useGravity = true;
		this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	void Update () {
		Vector3 pos = transform.position;
		if(pos.x > 400 || pos.x < -400) delete();
		if(pos.y > 600 || pos.y < -600) delete();
		
		
		dTime += Time.deltaTime;
		if(dTime >= lifeTime) {
			dTime = 0;
			delete();
		}
	}
	
	public void setLifeTime(float time) {
		lifeTime = time;
	}

}
