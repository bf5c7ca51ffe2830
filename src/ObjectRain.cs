/*
 * Plays a timed rain effect made of the child sprites and this object's ObjectAnimator. Start sets
 * up the animator to not loop, stops it and hides the child sprites. Go, reached from a tap,
 * starts a looping animation and a timer. Update_This fades the sprites in and out over rainTime.
 * When the time is up, it sends onFinishMessage, stops the animation and, if killOnFinish is set,
 * deletes the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class ObjectRain : TouchObject {
	public float 		rainTime = 4;		//время работы дождя
	public float 		animationSpeedRate = 1;	//ускорение анимации
	public bool	 		killOnFinish = true;	//уничтожить после окончания
	
    public string		messageToStart;				//посылка объекту для запуска дождя

    public string		onFinishMessage;	//сообщение после окончания

	private ObjectAnimator			animator;
	private System.Collections.ArrayList sprs = null;

	private float		startTime = -1; 
	private bool		killThis = false;
	
	//----------------------------------------------------
	
	//----------------------------------------------------
	
	void Start () {
		// The existing animator is reused if there is one. Its speed is multiplied by
		// animationSpeedRate.
		animator = GetComponent<ObjectAnimator>();
		if (animator==null) {
			animator = gameObject.AddComponent<ObjectAnimator>();
		}
		animator.setSpeed(animator.getSpeed()*animationSpeedRate);
		animator.isLoop = false;
		animator.Stop();
		
		sprs = getSprs();
		setAllAlpha(0);
	}//Start
	
	System.Collections.ArrayList getSprs () {
		System.Collections.ArrayList result = new	System.Collections.ArrayList();
		// Only direct children that have a SpriteTextureMap2D are collected.
		for (int i=0; i<transform.childCount; i++) {
			SpriteTextureMap2D spr = transform.GetChild(i).gameObject.GetComponent<SpriteTextureMap2D>();
			if (spr!=null) {
				result.Add(spr);
			}
		}
		// null stands for no sprites, which makes setAllAlpha do nothing.
		if (result.Count<1) result=null;
		return result;
	}//getSprs
	
	
	void setAllAlpha (float alpha) {
		if (sprs!=null) {
			for (int i=0; i<sprs.Count; i++) {
				((SpriteTextureMap2D)sprs[i]).setAlpha(alpha);
			}
		}
	}//setAllAlpha

	//------------------------------------------------------------------
	void Go () {
		// Calling Go again restarts the timer, so a tap during the rain starts the fade cycle
		// over.
		startTime = Time.time;
		animator.isLoop = true;
		animator.Play();
	}//Go

	//------------------------------------------------------------------
	override protected void Update_This () {
		// dtime is used only when startTime is 0 or more, that is, while the rain is running.
		float dtime = Time.time - startTime;
		
		if (startTime>=0) {
			if (dtime<=rainTime) {
				
				// 2*sin clamped at 1 rises from 0, reaches 1 at rainTime/6, holds until
				// 5*rainTime/6, then falls to 0 at rainTime.
				float alpha = Mathf.Min(1, 2*Mathf.Sin(Mathf.PI*dtime/rainTime));
				setAllAlpha(alpha);
			} else {
				if (onFinishMessage!=null && onFinishMessage.Length>0) SendMessage(onFinishMessage);
				startTime = -1;
				animator.isLoop = false;
				animator.Stop();
				// The flag is checked at the end of every run of this method, so the object is
				// deleted in the same call.
				if (killOnFinish) killThis = true;
			}
		}
		if (killThis) ObjBase.Delete(gameObject);
	}//Update_This
	//------------------------------------------------------------------
	
	override protected void onTapAction () {
		Go();	
	}//onTapAction
	
	override protected void CatchMessage (string message) {
		if (message!=null && message.Length>0 && message==messageToStart) {
			// The start message goes through activateOnTap instead of calling Go directly.
			activateOnTap();
		}
	}//CatchMessage
}//ObjectRain
