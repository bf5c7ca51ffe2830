using UnityEngine;
using System;
using System.Collections;

public class ObjectRotor : TouchObject { // вращает колесо с приводом

	public bool checkOnce=true; // проверка на колиство поворотов
	public float checkDelay=2.0f; // задержка для исключения попаданий в один и тот же угол
	private Vector2 	lastTouchPoint = Vector2.zero;

	public string 	messageToStart;
	public bool	 	randomOnStart;
	public bool	 	rotateByChilds;

	public string[] linkedNames;
	public float 	checkRotationAngle;
	public string 	checkRotationMessage;

	ArrayList		linkedRotors;

	private float	lastA;

	private float 	startRotation;

	private float 	checkTime = -1.0f;

	void Awake() {
		if(linkedNames!=null && linkedNames.Length>0) {
			for(int i=0; i<linkedNames.Length; i++) {
				GameObject gm=GameObject.Find(linkedNames[i]);
				if(gm!=null) {
					if(linkedRotors==null) {
						linkedRotors=new ArrayList();
					}
					linkedRotors.Add(gm);
				}
			}
		}

		if(randomOnStart) {
			lastA=UnityEngine.Random.Range(0,360);
		}
		// Runs even without randomOnStart, with lastA at zero, so linked wheels always start in
		// step with this one.
		transform.Rotate(Vector3.forward,lastA);
		rotateLinked(lastA);

		// устанавливаем дочкерние объекты - указатели на указатель
		for(int i=0; i<transform.childCount; i++) {
			// Each child forwards its own taps and drags here, so grabbing any part of the wheel
			// turns it.
			ObjectRotorChild obj=transform.GetChild(i).gameObject.AddComponent<ObjectRotorChild>();
			obj.setParentRotor(this);
			obj.onTapMessage=onTapMessage;
		}

		// замечание угла поворота
		Vector3 ea=transform.rotation.eulerAngles;

		// определим знак первого поворота
		startRotation=ea.z;
		// Euler z comes back in 0..360; mapping to -180..180 keeps small turns either side of zero
		// small, e.g. 350 becomes -10.
		if(startRotation>180) {
			startRotation-=360;
		}
	}

	private void rotateLinked(float angle) {
		if(linkedRotors!=null) {
			for(int i=0; i<linkedRotors.Count; i++) {
				GameObject gm=(GameObject)linkedRotors[i];
				gm.transform.Rotate(Vector3.forward,angle);
			}
		}
	}
	#region touch object

	public void setLastTouch(Vector2 touchPoint) {
		lastTouchPoint=touchPoint;
	}

	public void setRotation(Vector2 touchPoint) {
		// A zero last point means no tap was recorded, so the first slide step is taken as no turn
		// instead of a jump from the origin.
		if(lastTouchPoint==Vector2.zero) {
			lastTouchPoint=touchPoint;
		}
		float x=transform.position.x;
		float y=transform.position.y;
		Vector2 cp=new Vector2(x,y);
		Vector2 b = lastTouchPoint - cp;
		Vector2 a = touchPoint - cp;

		// Angles of the previous and current touch around the wheel centre, in degrees; their
		// difference is this frame's turn.
		float a1 = Mathf.Atan2(b.y,b.x)*180/Mathf.PI;
		float a2 = Mathf.Atan2(a.y,a.x)*180/Mathf.PI;
		// Across the line left of the centre the angles wrap from 180 to -180; the turn stays
		// within half a circle.
		if(a2-a1>180) {
			a2-=360;
		}
		if(a2-a1<-180) {
			a2+=360;
		}

		// определим знак первого поворота
		float curRotation=transform.rotation.eulerAngles.z;
		if(curRotation>180) {
			curRotation-=360;
		}
		// Reversing drag direction restarts the turn count from the current angle, so only an
		// unbroken turn one way can reach checkRotationAngle.
		if(Mathf.Sign(lastA)!=Mathf.Sign(a2-a1)) {
			startRotation=curRotation;
		}

		lastA=(a2-a1);
		transform.Rotate(Vector3.forward, lastA);
		rotateLinked(lastA);
		lastTouchPoint=touchPoint;

		// проверка поворота
		float currentAngle=curRotation-startRotation;
		float currentSign=Mathf.Sign(lastA);
		if(checkRotationMessage!=null && checkRotationMessage.Length>0) {
			if(Mathf.Sign(currentSign)==Mathf.Sign(checkRotationAngle)) { // по правильному направлению вращения
				if(Mathf.Abs(currentAngle)>=Mathf.Abs(checkRotationAngle)) { // больше проверочного угла
					// checkTime starts at -1, so the first qualifying turn fires at once; later
					// ones wait checkDelay seconds.
					if(Time.time-checkTime>=checkDelay) { // прошла задержка
						print(currentSign+", "+startRotation+", "+transform.rotation.eulerAngles.z);
						SendMessage(checkRotationMessage);
						if(checkOnce) {
							checkRotationMessage=null;
						}
						// Counting restarts from here, so with checkOnce off the message fires
						// again after another checkRotationAngle of turn.
						startRotation=curRotation;
						checkTime=Time.time;
					}
				}
			}
		}
	}

	protected override void onTapAction() {
		// A drag begins with a tap, which records its start point, as a tap on a child does.
		setLastTouch(getTouchPoint());
	}

	protected override void onSlideAction(Vector2 delta) {
		setRotation(getTouchPoint());
	}



	#endregion

	protected override void CatchMessage (string message) {
        if(message!=null && message.Length>0) {
			if(message==messageToStart) {
				activateOnTap();
			}
		}
	}


}
