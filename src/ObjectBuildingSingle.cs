/*
 * Makes this object a one-piece building. It adds a BoxCollider when allowed and none exists, sets
 * up its ObjectExplosion3D from the shared fields, and stores itself as the only item. The action
 * handed to the explosion reports the full share of 1 to countAction. Deletion waits only on this
 * object's own AudioSource.
 */
using UnityEngine;
using System.Collections;

public class ObjectBuildingSingle : ObjectBuilding {

	public bool createCollider=true;

	protected override void Init(){
		if(createCollider && gameObject.GetComponent<Collider>()==null){
			gameObject.AddComponent<BoxCollider>();
		}
		ObjectExplosion3D expl=gameObject.GetComponent<ObjectExplosion3D>();
		if(expl==null){
			expl=gameObject.AddComponent<ObjectExplosion3D>();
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
		expl.setOnExplodeAction(onExplodeAction);
		items=new ArrayList();
		items.Add(gameObject);
	}

	private void onExplodeAction(){
		if(countAction!=null){
			countAction(1);
		}
	}

	protected override bool isAudioPlay(){
		if(GetComponent<AudioSource>()!=null && GetComponent<AudioSource>().isPlaying){
			return true;
		}
		return false;
	}

}
