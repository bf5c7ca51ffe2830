/*
 * Turns each child into a piece of a stacked building that collapses from the bottom up. Init
 * sorts the children by height and gives them colliders, sleeping rigid bodies and
 * ObjectExplosion3D components whose tap message carries this object's ID and the piece index.
 * When such a message comes back, CatchMessage clears that slot, wakes the pieces above it and
 * pushes the next one. It reports a share of progress through countAction, and once every piece
 * has reported it sends onDestroyMessage and marks the building for deletion.
 */
using UnityEngine;
using System.Collections;

public class ObjectBuildingLarge : ObjectBuilding {

	public AudioClip impulseAudio;

	private string touchMessage;
	private int itemCount=0;

	protected override void Init(){
		float min=float.MaxValue;
		touchMessage=TOUCH_MSG+GetInstanceID().ToString();
		items=new ArrayList();
		for(int j=0;j<transform.childCount;j++) {			
			items.Add(transform.GetChild(j).gameObject);
		}
		// Exchange sort by world y, lowest first, so index 0 is the bottom piece; it also tracks
		// the lowest y. With one child this loop never runs, so min stays float.MaxValue and that
		// child passes the ground check below.
		for (int i=0;i<items.Count-1;i++) {
			for(int j=i+1;j<items.Count;j++){
				GameObject first=(GameObject)items[i];
				GameObject second=(GameObject)items[j];
				min=Mathf.Min (min,Mathf.Min (first.transform.position.y,second.transform.position.y));
				if(first.transform.position.y>second.transform.position.y){
					items[i]=second;
					items[j]=first;
				}
			}
		}
		for (int i=0;i<items.Count;i++) {			
			GameObject obj=(GameObject)items[i];
			if(obj.GetComponent<Collider>()==null){
				addCollider(obj);
			}
			// The bottom piece gets no new body, so it stays in place unless it already had one.
			if((obj.GetComponent<Rigidbody>()==null && i>0)){
				addRigidBody(obj);
			}
			if(obj.GetComponent<Rigidbody>()!=null){
				obj.GetComponent<Rigidbody>().Sleep();
			}
			ObjectExplosion3D expl=obj.GetComponent<ObjectExplosion3D>();
			if(expl==null){
				expl=obj.AddComponent<ObjectExplosion3D>();
			}
			if(explosionName!=null){
				expl.explosionName=explosionName;
			}
			if(expl.pieceName==null){
				expl.pieceName=pieceName;
				expl.pieceNFrom=pieceNFrom;
				expl.pieceNTo=pieceNTo;
			}
			expl.pieceNumber=pieceNumber;
			expl.pieceLifeTime=pieceLifeTime;
			// With instance ID 512 and index 3, the message is BUILDING_TOUCH_MESSAGE512:3, which
			// CatchMessage splits on the colon to get the index back.
			expl.onTapMessage=touchMessage+":"+i.ToString();
		}
		for (int i=0;i<items.Count;i++) {			
			GameObject obj=(GameObject)items[i];
			if(obj.transform.position.y<=min){
				ObjectExplosion3D expl=obj.GetComponent<ObjectExplosion3D>();
				if(expl!=null){
					expl.groundTag=null;
				}
			}
		}
	}

	private void addCollider(GameObject obj){
		BoxCollider collider=obj.AddComponent<BoxCollider>();
		Vector3 size=collider.size;
		// Rounds size and center to one decimal, so 1.234 becomes 1.2.
		size.x=Mathf.Round(size.x*10)/10f;
		size.y=Mathf.Round(size.y*10)/10f;
		size.z=Mathf.Round(size.z*10)/10f;
		collider.size=size;
		size=collider.center;
		size.x=Mathf.Round(size.x*10)/10f;
		size.y=Mathf.Round(size.y*10)/10f;
		size.z=Mathf.Round(size.z*10)/10f;
		collider.center=size;
	}

	/// <summary>
	/// Index 0 and cleared slots are never activated. A piece loses its groundTag only once no
	/// lower piece remains, and then every piece within 0.1 of its height loses it too.
	/// </summary>
	private void activate(int n){
		if (!(n > 0 && n < items.Count && items [n] != null)) {
			return;
		}
		GameObject obj=(GameObject)items[n];
		if (obj != null) {
			if(obj.GetComponent<Rigidbody>()!=null){
				obj.GetComponent<Rigidbody>().WakeUp();
			}
			if (prevoiusExist (n)) {
				return;
			}
			ObjectExplosion3D expl=obj.GetComponent<ObjectExplosion3D>();
			if(expl!=null){
				expl.groundTag=null;
			}
			for (int i=0;i<items.Count;i++) {
				GameObject other=(GameObject)items[i];
				if(other!=null){
					if(Mathf.Abs (other.transform.position.y - obj.transform.position.y) < 0.1f){
						expl=other.GetComponent<ObjectExplosion3D>();
						if(expl!=null){
							expl.groundTag=null;
						}
					}
				}
			}
		}
	}

	private void addForce(GameObject obj){
		if (obj != null && obj.GetComponent<Rigidbody>() != null) {
			// A random push that always points upward, with y between 0.5 and 1, scaled by 500000.
			Vector3 force=new Vector3(Random.Range (-1f, 1f), Random.Range (0.5f, 1f), Random.Range (-1f, 1f));
			obj.GetComponent<Rigidbody>().AddForce(force*500000);
		}
	}

	private bool prevoiusExist(int n){
		bool exist=false;
		for (int i=0;i<n;i++) {
			if(items[i]!=null){
				exist=true;
			}
		}
		return exist;
	}

	protected override bool isAudioPlay(){
		bool isPlay=false;
		for(int i=0;i<transform.childCount;i++) {
			if(isPlay){break;}
			GameObject obj=transform.GetChild(i).gameObject;
			if(obj!=null && obj.GetComponent<AudioSource>()!=null){
				if(obj.GetComponent<AudioSource>().isPlaying){
					isPlay=true;
				}
			}
		}
		return isPlay;
	}

	protected override void CatchMessage (string message){
		if (message != null && message.Length > 0) {
			if(touchMessage!=null && message.Contains(touchMessage)){
				int n=int.Parse(message.Split(':')[1]);
				items[n]=null;
				for (int i=n+1;i<items.Count;i++) {
					GameObject obj=(GameObject)items[i];
					activate(i);
					if(i==n+1){
						addForce(obj);
					}
				}
				itemCount++;
				if(countAction!=null){
					// Each piece reports 1/items.Count, so four pieces report 0.25 each.
					float share=1f/items.Count;
					countAction(share);
				}
				if(itemCount>=items.Count){
					SendMessage(onDestroyMessage);
					toKill=true;
				}
			}
		}
	}

	protected static string TOUCH_MSG="BUILDING_TOUCH_MESSAGE";
}
