/*
 * Runs the same slide stepping, timing and ping-pong as ObjectSlider, but builds each slide at
 * runtime rather than loading a prefab. Start takes the material of the placeholder child before
 * deleting it. getSlide gives a temporary object that material and a SpriteTextureMap2D named
 * slideName plus the number, clones it under this object at this position, and destroys the
 * temporary object.
 */
using UnityEngine;

public class ObjectSliderSprite : TouchObject {
	public string startMessage;
	public bool switchOnTap;
	public bool autoPlay; // запуск без тапов
	public float autoPlayDelay; // через какое время стартует авто воспроизведение
	public bool loop;
	public bool randomStartSlide; // слайд начинается со случаного места
	public string slideName="none";
	public int slideCount=1;
	public float slideDelay=0.5f;
	public float slideLastDelay=1.0f;
	public bool frontAndBack=true;
	private GameObject slide;
	private int slideNum=1;
	private int dir=1;
	private float dTime;
	private bool isPlay;

	private Material	mat;

	void Start() {
		// текущий родительский слайд
		if(transform.childCount>0) {
			slide=transform.GetChild(0).gameObject;
		}
		if(slide) {
			// The material is read before the placeholder is destroyed; with no child, mat stays
			// null.
			mat=slide.GetComponent<Renderer>().sharedMaterial;
			deleteSlide(slide);
		}
		if(randomStartSlide) {
			// With int arguments Random.Range returns 1..slideCount, so Min only keeps the result
			// in range.
			slideNum=Mathf.Min(slideCount,(int)Mathf.Round(UnityEngine.Random.Range(1,(slideCount+1))));
		}
		slide=getSlide(slideNum);
	}

	protected override void CatchMessage (string message) {
        if(message!=null && message.Length>0) {
			if(message==startMessage) {
				startPlay();
				playAudio();
				if(onTapMessage!=null && onTapMessage.Length>0) {
					SendMessage(onTapMessage);
				}
			}
		}
	}


	private void startPlay() {
		dir=1;
		isPlay=true;
		dTime=0.0f;
		// A restart returns to slide 1 unless the start slide was random.
		if(slide!=null && !randomStartSlide) {
			slideNum=1;
		}
	}
	protected override void onTapAction() {
		if(!switchOnTap) {
			if(!loop) {
				if(!isPlay) {
					startPlay();
				}
			}
			else {
				// With loop set, a tap toggles play instead of restarting it.
				isPlay=!isPlay;
			}
		}
		else {
			// switchOnTap steps one slide per tap and stops automatic play.
			updateSlide();
			isPlay=false;
		}
	}

	protected override void Update_This () {
		if(isPlay) {
			dTime+=Time.deltaTime;
			if(isTime(dTime)) {
				updateSlide();
				dTime=0.0f;
			}
		}
		else {
			checkAutoPlay();
		}
	}

	private void checkAutoPlay() {
		if(autoPlay) { // авто запуск
			// dTime is shared with the play timer, so it continues from its last value until
			// startPlay resets it.
			dTime+=Time.deltaTime;
			if(dTime>=autoPlayDelay) {
				isPlay=true;
				slideNum=1;
				dir=1;
			}
		}
	}

	private bool isTime(float dt) {
		bool ret=false;
		// The last slide waits slideLastDelay and every other slide waits slideDelay.
		if(slideNum==slideCount && dt>=slideLastDelay) {
			ret=true;
		}
		if(slideNum!=slideCount && dt>=slideDelay) {
			ret=true;
		}
		return ret;
	}

	private void updateSlide() {
		slideNum=slideNum+dir;
		// Without frontAndBack, the first backward step jumps straight to slide 1 and heads
		// forward again.
		if(!frontAndBack && dir<0) {
			slideNum=1;
			dir=1;
		}
		// Trace with slideCount 3: 1, 2, 3 (turn back), 2, 1 (turn forward; play stops here unless
		// loop).
		if(slideNum>=slideCount && dir>0) {
			dir=-1;
		}
		if(slideNum<=1 && dir<0) {
			dir=1;
		}
		if(slideNum<=1 && !loop) {
			isPlay=false;
		}

		GameObject newGm=getSlide(slideNum);
		if(slide!=null) {
			deleteSlide(slide);
		}
		slide=newGm;
	}

	private GameObject getSlide(int n) {
		GameObject gm=null;
		string pictureName=slideName+n.ToString();
		GameObject obj=new GameObject();
		obj.AddComponent<MeshRenderer>().sharedMaterial=mat;
		obj.AddComponent<SpriteTextureMap2D>();
		obj.GetComponent<SpriteTextureMap2D>().setPictureName(pictureName);
		// A clone is made only when the temporary object's mesh exists; otherwise getSlide returns
		// null and slide becomes null.
		if(obj.GetComponent<MeshFilter>().mesh!=null) {
			gm=Instantiate(obj,transform.position,transform.rotation);
			gm.transform.parent=transform;
		}
		// Only the positioned clone remains; the temporary template is removed at once.
		DestroyImmediate(obj);
		return gm;
	}

	private void deleteSlide(GameObject obj) {
		DestroyImmediate(obj);
	}

}
