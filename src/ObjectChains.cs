/*
 * Hangs a chain of linked prefabs below this object and attaches its last child to the bottom
 * link. Awake picks that child first, then initChains spawns chainsNumber links straight down,
 * each parented to and hinged from the one above. AttachCoreObject then places the child under the
 * last link and hinges it on. The links swing only in the XY plane, about the Z axis.
 */
using UnityEngine;
using System.Collections;


public class ObjectChains : ObjBase {

	public int chainsNumber=3;

	public float chainMass=0.01f;

	public float chainDistance=10;

	public string chainName1="chain1";

	public string chainName2="chain2";

	private ArrayList chains=new ArrayList();
	
	private GameObject coreObject;
	private GameObject chainLast;

	void initChains(){
		chainLast=gameObject;
		for(int i=0; i<chainsNumber; i++){		
			Vector3 pos=chainLast.transform.position;
			int shift=-1;
			pos.y=pos.y+shift*chainDistance;
			Quaternion rot=chainLast.transform.rotation;
			string chainName=chainName2;
			// i minus twice the floor of i/2 is the remainder of i divided by 2, so even links use
			// chainName1 and odd links use chainName2.
			if(i-2*Mathf.Floor(i/2)==0){
				chainName=chainName1;
			}
			// The prefab must already carry a Rigidbody, because the lines below read it without
			// adding one.
			GameObject chain=GameObject.Instantiate(Resources.Load(chainName), pos, rot) as GameObject;
			chain.transform.parent=chainLast.transform;
			chain.gameObject.AddComponent<HingeJoint>();				
			chain.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
			if(i==0){
				// The top link also has its position frozen, so the chain hangs from a fixed
				// point.
				chain.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
			}
			chain.GetComponent<Rigidbody>().mass=chainMass;
			chain.GetComponent<Rigidbody>().useGravity=true;
			// For the first link, chainLast is this object, which connects only if it has a
			// HingeJoint of its own.
			if(chainLast.GetComponent<HingeJoint>()!=null){
				HingeJoint joint=chainLast.GetComponent<HingeJoint>();
				joint.connectedBody=chain.GetComponent<Rigidbody>();	
				pos=chain.transform.localPosition;
				joint.anchor=chain.transform.localPosition;
				joint.axis=new Vector3(0,0,1);
			}
			chainLast=chain;
			chains.Add(chain);
		}
	}

	void initChains2(){
		chainLast=gameObject;
		for(int i=0; i<chainsNumber; i++){		
			Vector3 pos=chainLast.transform.position;
			pos.y=pos.y-chainDistance;
			Quaternion rot=chainLast.transform.rotation;
			string chainName=chainName2;
			if(i-2*Mathf.Floor(i/2)==0){
				chainName=chainName1;
			}
			GameObject chain=GameObject.Instantiate(Resources.Load(chainName), pos, rot) as GameObject;
			chain.transform.parent=chainLast.transform;
			chain.gameObject.AddComponent<FixedJoint>();
			setRigidBody(chain,chainMass,i);
			connectObjects(chainLast,chain);
			chainLast=chain;
			chains.Add(chain);
		}
	}

	void setRigidBody(GameObject obj, float mass, int zeroIndex){
		if(obj.GetComponent<Rigidbody>()==null){
			obj.AddComponent<Rigidbody>();
		}
		Rigidbody body=obj.GetComponent<Rigidbody>();
		body.constraints=RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY;
		// Index 0 freezes position and rotation entirely. AttachCoreObject passes 1 so the core
		// object can swing.
		if(zeroIndex==0){
			body.constraints=RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotation;
		}
		body.mass=mass;
		body.useGravity=true;
	}

	void connectObjects(GameObject mainObj, GameObject slaveObj){
		if(mainObj.GetComponent<HingeJoint>()!=null){
			HingeJoint joint=mainObj.GetComponent<HingeJoint>();
			joint.connectedBody=slaveObj.GetComponent<Rigidbody>();	
			joint.anchor=slaveObj.transform.localPosition;
			joint.axis=new Vector3(0,0,1);
		}
	}

	void AttachCoreObject(){
		// Needs at least one link, since an empty list would make the index -1.
		GameObject chain=chains[chains.Count-1] as GameObject;
		Vector3 pos=chain.transform.position;
		Vector2 size=getObjSize(chain);
		// Drops the core object below the last link by the link's height, taken from Sprite2D when
		// present and from local scale otherwise.
		coreObject.transform.position=new Vector3(pos.x, pos.y-size.y, pos.z);
		if(coreObject.GetComponent<Rigidbody>()==null){
			setRigidBody(coreObject,chainMass,1);
		}
		chain.GetComponent<HingeJoint>().connectedBody=coreObject.GetComponent<Rigidbody>();
	}

	private GameObject getCoreObject(){
		return transform.GetChild(transform.childCount-1).gameObject;
	}

	private Vector2 getObjSize(GameObject obj){
		Vector3 scl=obj.transform.localScale;
		Vector2 size=new Vector2(scl.x, scl.y);
		Sprite2D spr=obj.GetComponent<Sprite2D>();
		if(spr!=null){
			size=spr.Size;
		}
		return size;
	}

	void Awake () {
		// Must run before initChains, because the first link becomes a child of this object and
		// would then be the last child.
		coreObject=getCoreObject();
		print(coreObject.ToString());
		initChains();
		AttachCoreObject();
	}
	
	void Update () {
	}
}
