/*
 * Toggle button that shows each state as a prefab loaded from Resources by name and parented to
 * this object. Awake removes the first child as a placeholder and spawns state 0. Each tap deletes
 * the shown state and spawns the next one, wrapping back to 0.
 */
using UnityEngine;

public class ObjectButton : TouchObject {

	public string[] stateNames={"off","on"};

	private GameObject state;
	private int stateNum;

	void Awake(){
		if (transform.childCount > 0) {					
			state=transform.GetChild(0).gameObject;		
		}
		if (state != null) {
			deleteState(state);	
		}
		state=getState(0);
	}

	protected override void onTapAction () {
		updateState();
    }
	
	private void updateState(){
		stateNum+=1;
		if(stateNum>=stateNames.Length){
			stateNum=0;
		}
		deleteState(state);
		state=getState(stateNum);
	}

	private GameObject getState(int n){
		GameObject obj=null;
		GameObject prefab=Resources.Load(stateNames[n]) as GameObject;
		if(prefab!=null){
			obj=GameObject.Instantiate(prefab,transform.position,transform.rotation) as GameObject;
			obj.transform.parent=gameObject.transform;
		}
		return obj;
	}
	
	/// <summary>
	/// Any state past the first counts as pressed.
	/// </summary>
	public bool isPressed(){
		bool res=false;
		if(stateNum>0){
			res=true;
		}
		return res;
	}

	private void deleteState(GameObject obj){
		ObjBase.Delete(obj);
	}
}
