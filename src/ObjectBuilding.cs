/*
 * Base for a destructible building made of pieces that each carry an ObjectExplosion3D and are
 * stored in items by a subclass's Init. Explode sets off all pieces at once. TimeExplode sets them
 * off one by one, on a timer that Update runs. AddForce pushes every piece. Once a subclass sets
 * toKill, Update deletes the object as soon as isAudioPlay reports no sound playing.
 */
using UnityEngine;
using System.Collections;

public class ObjectBuilding : ObjBase
{
	public string onDestroyMessage;
	public string explosionName;
	public string pieceName;
	public int pieceNFrom=1;
	public int pieceNTo=2;
	public int pieceNumber=20;
	public float pieceLifeTime=1f;

	protected System.Action<float> countAction;
	protected bool toKill;
	protected ArrayList items;
	private int explodeCount;
	private float timeExplode=-1f;
	private float startTime=-1f;
	private bool isExploded;

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	protected virtual void Init(){
	}
	
	protected virtual bool isAudioPlay(){
		return false;
	}

	public void setCountAction(System.Action<float> action){
		countAction=action;
	}

	protected void addRigidBody(GameObject obj){
		Rigidbody body=obj.AddComponent<Rigidbody>();
		body.mass=500;
		body.drag=0.05f;
		body.useGravity=true;
	}

	public void Explode(){
		isExploded=true;
		for (int i=0;i<items.Count;i++) {
			if(items[i]!=null){
				((GameObject)items[i]).GetComponent<ObjectExplosion3D>().activateOnTap();
			}		
		}
	}

	public void AddForce(Vector3 force ){
		for (int i=0;i<items.Count;i++) {
			if(items[i]!=null){
				GameObject obj=((GameObject)items[i]);
				ObjectExplosion3D expl=obj.GetComponent<ObjectExplosion3D>();
				if(obj.GetComponent<Rigidbody>()==null){
					addRigidBody(obj);
					expl.groundTag=null;
				}
				obj.GetComponent<Rigidbody>().WakeUp();
				obj.GetComponent<Rigidbody>().AddForce(force);
			}
		}
	}

	/// <summary>
	/// Waits time seconds, then fires one piece per interval, the interval being dtime divided by
	/// the child count. For example, dtime 2 with 4 children fires a piece every 0.5 seconds, in
	/// items order.
	/// </summary>
	public void TimeExplode(float time, float dtime){
		startTime=Time.time+time;
		if(transform.childCount>0){
			timeExplode=dtime/transform.childCount;
		}else{
			timeExplode=0;
		}
	}

	void Update ()
	{
		if(timeExplode>=0 && startTime>0){
			if(Time.time-startTime>=timeExplode){
				if(explodeCount<items.Count){
					GameObject obj=((GameObject)items[explodeCount]);
					if(obj!=null){
						ObjectExplosion3D expl=obj.GetComponent<ObjectExplosion3D>();
						if(expl!=null){
							expl.activateOnTap();
						}
					}
					// Restarting the clock from now places the next piece one full interval later.
					startTime=Time.time;
					explodeCount+=1;
				}
			}
		}
		if ((toKill) && (!isAudioPlay())) {						
			delete();
		}
	}

	public bool IsExploded(){
		// A call to TimeExplode already counts as exploded, because timeExplode only holds -1
		// until then.
		if(timeExplode>=0){
			return true;
		}
		return isExploded;
	}
}
