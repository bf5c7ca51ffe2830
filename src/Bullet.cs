/*
 * Projectile that flies straight from where Go launched it and explodes once it crosses the
 * camera's height, damaging the player by distance.
 */
using UnityEngine;

using RalriNia;

public class Bullet : ObjBase {

public float velocity=1000;

public float explosionRange=100;
public float damage=10;

public GameObject objExplosion;

Vector3 dir=Vector3.zero;

Vector3 startPos=Vector3.zero;

public AudioClip startAudio;

	public void Go(Vector3 dir){
		this.dir = dir.normalized;
		startPos = transform.position;

		if(startAudio != null){
			playAudio(startAudio);
		}
	}

	// Update is called once per frame
	void Update () {
		
		if (dir != Vector3.zero) {
			
			transform.position = transform.position + dir * Time.deltaTime * velocity;
			
			float camY = Camera.main.transform.position.y;
			float objY = transform.position.y;
			
			// Explodes when crossing camera height from either side; zeroing dir stops further
			// movement, so it explodes once.
			if ((startPos.y > camY && objY < camY) || (startPos.y < camY && objY > camY)) {
				Explode();
				dir=Vector3.zero;
			}
			
		}

	}

	void Explode(){
		
		// The effect is cloned from the scene object named "EXPLOSION1", which replaces the
		// assigned objExplosion.
		objExplosion = GameObject.Find("EXPLOSION1"); 
		
		GameObject eff = Instantiate (objExplosion, transform.position, transform.rotation) as GameObject;
		if(eff!=null){
			SFXExplosion e = eff.GetComponent<SFXExplosion> ();
			e.transform.parent = transform.parent;
			e.explodeOnStart=true;
			e.parentName = name;
		}


		float magn = (transform.position - Camera.main.transform.position).magnitude; 

		if (magn < explosionRange) {
			// Damage falls with distance inside the range. For example, 25 units away with range
			// 100 does three quarters of the damage.
			SceneGame.AddDamage (damage * (1 - magn / explosionRange));
		}
		Delete ();
	}
	
}
