/*
 * Steps through prefabs loaded from Resources as slideName plus a number from 1 to slideCount,
 * replacing the current slide each step. While playing, Update_This advances after slideDelay, or
 * after slideLastDelay on the last slide. When not playing it counts toward autoPlayDelay, using
 * the same dTime timer. updateSlide ping-pongs forward and back when frontAndBack is set,
 * otherwise it jumps to slide 1, and play stops at slide 1 unless loop is set.
 */
using UnityEngine;

public class ObjectSlider : TouchObject {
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

	void Start() {
		// текущий родительский слайд
		if(transform.childCount>0) {
			slide=transform.GetChild(0).gameObject;
		}
		if(slide) {
			deleteSlide(slide);
		}
		if(randomStartSlide) {
			// With int arguments Random.Range(1, slideCount + 1) returns 1..slideCount, so Min and
			// Round leave it unchanged.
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
				// In loop mode a tap pauses or resumes play.
				isPlay=!isPlay;
			}
		}
		else {
			// In switchOnTap mode each tap steps one slide by hand and halts automatic play.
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
			dTime+=Time.deltaTime;
			// dTime keeps counting from whatever play left it at, and startPlay resets it.
			if(dTime>=autoPlayDelay) {
				isPlay=true;
				slideNum=1;
				dir=1;
			}
		}
	}

	private bool isTime(float dt) {
		bool ret=false;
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
		// Trace with slideCount 3 and frontAndBack set: 1, 2, 3 (dir becomes -1), 2, 1 (dir
		// becomes 1, and play stops unless loop). Without frontAndBack, the step after 3 goes
		// straight to 1.
		if(!frontAndBack && dir<0) {
			slideNum=1;
			dir=1;
		}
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
		GameObject obj=Resources.Load(slideName+n.ToString()) as GameObject;
		if(obj!=null) {
			gm=Instantiate(obj,transform.position,transform.rotation);
			gm.transform.parent=transform;
		}
		return gm;
	}

	private void deleteSlide(GameObject obj) {
		// DestroyImmediate removes the old slide in the same frame the new one appears.
		DestroyImmediate(obj);
	}

}
