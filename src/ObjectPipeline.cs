/*
 * Makes a pipe puzzle from the children. Each child that is not tagged STATIC gets an
 * ObjectRotorTap with a random start rotation. When no rotor reports isRotated, onComplete sends
 * onCompleteMessage and makes every child pulse and stop taking collisions.
 */
using UnityEngine;
using System.Collections;
//-----------------------------ONLY FOR 3D-------------------------------------------


public class ObjectPipeline : ObjBase {
	public string 		onCompleteMessage;	//on Rotate message
	
	private System.Collections.ArrayList pipes;
	
	//--------------------------------------------------------------
	
	void Awake(){
		for (int i=0; i<transform.childCount; i++) {
			GameObject pipe = transform.GetChild(i).gameObject;
			// Children tagged STATIC get no rotor.
			if (pipe.tag!="STATIC") {
				ObjectRotorTap rtap = pipe.AddComponent<ObjectRotorTap>();
				rtap.randomStartRotation = true;
				rtap.delayTap = 0.5f;
				if (pipes==null) pipes = new System.Collections.ArrayList();
				pipes.Add(rtap);
			}
		}//for i
	}//Awake
	
	//----------------------------------------------------------
	
	void Update(){
		if (pipes==null) return;
		// result counts rotors still turned away. The puzzle is solved when it is zero.
		int result = 0;
		for (int i=0; i<pipes.Count; i++) {
			if (((ObjectRotorTap)pipes[i]).isRotated()) {
				++result;
			}
		}//for
		if (result==0) onComplete();
	}//Update
	
	//--------------------------------------------------------
	
	void addScaler(GameObject obj) {
		ObjectScale scl = obj.AddComponent<ObjectScale>();
		// Scales to 1.2 over 0.5 s and starts by itself.
		scl.scaleTo = 1.2f;
		scl.scaleTime = 0.5f;
		scl.startOnAwake = true;
	}//addScaler

	//--------------------------------------------------------
	void onComplete(){
		// Nulling pipes makes Update return early, so completion runs once. If there are no
		// non-static children, pipes is never created and completion never happens.
		pipes.Clear();
		pipes=null;
		if (onCompleteMessage!=null && onCompleteMessage.Length>0) { 
			SendMessage(onCompleteMessage);
		}
		// Every child gets the scaler and loses its collider, including the STATIC ones.
		for (int i=0; i<transform.childCount; i++) {
			GameObject pipe = transform.GetChild(i).gameObject;
			addScaler(pipe);
			if (pipe.GetComponent<Collider>()!=null)pipe.GetComponent<Collider>().enabled=false;
		}//for
	}//onComplete
}
