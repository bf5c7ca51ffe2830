/*
 * Button that cycles through picture names on its SpriteTextureMap2D when tapped while enabled,
 * and that messages can force off or on.
 */
using UnityEngine;

public class ObjectButtonSprite : TouchObject {

	public string[] stateNames={"off","on"};

	private int stateNum;

	private SpriteTextureMap2D spr;

	void Awake(){
		spr=gameObject.GetComponent<SpriteTextureMap2D>();
	}

	protected override void onTapAction () {
		if(enabled){
			updateState();
		}
    }
	
	private void updateState(){
		setState(stateNum+1);
	}

	private void setState(int n){
		stateNum=n;
		// Out-of-range states wrap to 0, so with two names setState(2) shows the first.
		if(stateNum>=stateNames.Length){
			stateNum=0;
		}
		spr.setPictureName(stateNames[stateNum]);
	}

	public bool isPressed(){
		bool res=false;
		if(stateNum>0){
			res=true;
		}
		return res;
	}

	protected override void CatchMessage(string message){
		if(message==(onTapMessage+"-OFF")){
			setState(0);
		}
		if(message==(onTapMessage+"-ON")){
			setState(1);
		}
	}

	private void deleteState(GameObject obj){
		ObjBase.Delete(obj);
	}
}
