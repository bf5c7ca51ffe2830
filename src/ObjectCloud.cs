/*
 * Spawns a cloud of particle prefabs as children and keeps each one drifting around its own base
 * point. Start places the particles at random inside the size box, with random scale and rotation,
 * and gives each one a random target. Update_This moves them toward their targets at a fixed speed
 * and picks a new target when one arrives. A tap with onTapForce set sends every particle outward
 * from the centre, after which they drift back around their bases.
 */
using UnityEngine;
using System.Collections;

public class ObjectCloud : TouchObject {

	public Vector2 size=new Vector2(1,1);
	public float particleMinRotation=0;
	public float particleMaxRotation=0;
	public float particleMinScale=1;
	public float particleMaxScale=1;
	public float particleOscillationTime=1;
	public float particleOscillationWidth=0;
	public int particlesNumber=10;
	public bool circleCollider=false;
	public string particleName;
	public float onTapForce=0;
	
	private ArrayList particles;
	private ArrayList particlesTargets;
	private ArrayList particlesBase;

	// Use this for initialization
	void Start () {
		particles=new ArrayList();
		particlesTargets=new ArrayList();
		particlesBase=new ArrayList();
		for(int i=0; i<particlesNumber; i++){
			GameObject obj=GameObject.Instantiate(Resources.Load(particleName)) as GameObject;
			float scale=Random.Range(particleMinScale,particleMaxScale);
			obj.transform.localScale=Vector3.one*scale;
			obj.transform.parent=transform;
			obj.transform.localPosition=generatePosition();
			// Rotate takes degrees, as the min and max fields hold them.
			obj.transform.Rotate(new Vector3(0,0,1),Random.Range(particleMinRotation,particleMaxRotation));
			particles.Add(obj);
			particlesBase.Add(obj.transform.localPosition);
			// The base must be added first, because generateTarget reads it back by index.
			particlesTargets.Add(generateTarget(i));
		}
	}

	private Vector3 generatePosition(){
		Vector3 res=Vector3.zero;
		// The box is inset by half the oscillation width. For example, size 100 by 60 with width
		// 20 places x in -40..40 and y in -20..20.
		float dw=size.x/2-particleOscillationWidth/2;
		float dh=size.y/2-particleOscillationWidth/2;
		res.x=Random.Range(-dw, dw);
		res.y=Random.Range(-dh, dh);	
		return res;
	}

	private Vector3 generateTarget(int n){
		Vector3 res=Vector3.zero;
		float w=particleOscillationWidth/2;
		Vector3 baseP=(Vector3)particlesBase[n];
		res.x=Random.Range(baseP.x-w, baseP.x+w);
		res.y=Random.Range(baseP.y-w, baseP.y+w);
		return res;
	}
	
	// Update is called once per frame
	override protected void Update_This () {
		// For example, width 20 over time 2 gives 10 units per second.
		float speed=particleOscillationWidth/particleOscillationTime;
		for(int i=0; i<particlesNumber; i++){
			GameObject obj=(GameObject)particles[i];
			if(obj.GetComponent<Animation>()!=null && !obj.GetComponent<Animation>().isPlaying){
				obj.GetComponent<Animation>().Play();
			}
			Vector3 delta=(Vector3)particlesTargets[i]-obj.transform.localPosition;
			// A particle counts as arrived when it is within 5 units of its target.
			if(delta.magnitude<=5){
				particlesTargets[i]=generateTarget(i);
				delta=(Vector3)particlesTargets[i]-obj.transform.localPosition;
			}
			delta=delta.normalized*speed*Time.deltaTime;
			obj.transform.localPosition+=delta;
		}
	}

	private bool inRange(Vector3 v){
		bool isInRange=false;
		if(Mathf.Abs(v.x)<=size.x/2 && Mathf.Abs(v.y)<=size.y/2){
			isInRange=true;
		}
		return isInRange;
	}

	private Vector3 getForcedTarget(int n, float force){
		return ((Vector3)particlesBase[n]).normalized*force;
	}

	protected override void onTapAction () {
		if(onTapForce>0){
			for(int i=0; i<particlesNumber; i++){
				particlesTargets[i]=getForcedTarget(i,onTapForce);
			}
		}
	}
}
