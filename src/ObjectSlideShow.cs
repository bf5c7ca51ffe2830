/*
 * Shows the prefabs named in slideNames, loaded from Resources, one at a time. Start replaces the
 * first child, used as a placeholder, with slide 0. activate moves on only after slideDelay, and
 * only when the current slide has no animation or has finished playing it. Update_This keeps
 * calling activate once play starts, stopping at the last slide unless autoPlay is set.
 */
using UnityEngine;

public class ObjectSlideShow : TouchObject {
	public float slideDelay=0.2f;
	public string startMessage;
	public bool playOnAwake;
	public bool autoPlay;
	public bool loop;
	public string[] slideNames;

	private GameObject slide;
	private int slideNum;
	private float lastTime;
	private bool playStarted;
	private bool firstPlay=true;

	void Start() {
		if(transform.childCount>0) {
			slide=transform.GetChild(0).gameObject;
		}
		if(slide!=null) {
			// The placeholder child is removed before slide 0 is loaded, so only one slide is
			// shown.
			deleteSlide(slide);
		}
		slide=getSlide(0);
	}

	private void playSlide() {
		firstPlay=false;
		// Plays the Animation component if present, and otherwise an AnimatedSprite.
		if(slide.GetComponent<Animation>()!=null) {
			slide.GetComponent<Animation>().Play();
		}
		else {
			AnimatedSprite am=slide.GetComponent<AnimatedSprite>();
			if(am!=null) {
				am.Play();
			}
		}
	}

	private bool hasAnimation(GameObject obj) {
		bool result=false;
		if(obj.GetComponent<Animation>()!=null) {
			result=true;
		}
		else if(obj.GetComponent<AnimatedSprite>()!=null) {
			result=true;
		}
		return result;
	}
	private bool isPlaying(GameObject obj) {
		bool ret=false;
		if(obj.GetComponent<Animation>()!=null && obj.GetComponent<Animation>().isPlaying) {
			ret=true;
		}
		else {
			AnimatedSprite am=obj.GetComponent<AnimatedSprite>();
			if(am!=null) {
				if(am.isPlaying()) {
					ret=true;
				}
			}
		}
		return ret;
	}

	protected override void onTapAction () {
		print("onTapAction: "+hasAnimation(slide).ToString()+isPlaying(slide).ToString());
		activate();
	}

	private void activate() {
		float dtime=Time.time-lastTime;
		playStarted=true;
		if(dtime>=slideDelay) {
			bool isActive=false;
			// An animated slide blocks advancing until its animation stops.
			if(!hasAnimation(slide)) {
				isActive=true;
			}
			if(hasAnimation(slide) && !isPlaying(slide)) {
				isActive=true;
			}
			if(isActive) {
				print("activate");
				lastTime=Time.time;
				// On the first activation an animated slide 0 is played in place instead of being
				// skipped.
				if(firstPlay) {
					if(hasAnimation(slide)) {
						playSlide();
					}
					else {
						updateSlide();
					}
				}
				else {
					updateSlide();
				}
			}
		}
	}

	protected override void Update_This () {
		// запуск
		bool isActive=false;
		// playOnAwake triggers the first activation without a tap.
		if(playOnAwake && firstPlay) {
			isActive=true;
		}
		if(playStarted && loop) { // повтор
			isActive=true;
		}
		if(playStarted && slideNum>0) { // следующий слайд
			isActive=true;
		}
		// This overrides loop: with three names, reaching slideNum 2 stops further activations
		// unless autoPlay is set.
		if(slideNum>=(slideNames.Length-1) && !autoPlay) {
			isActive=false;
		}
		if(isActive) {
			activate();
		}
	}

	private void updateSlide() {
		slideNum=slideNum+1;
		// Wraps back to slide 0 after the last name.
		if(slideNum>=slideNames.Length) {
			slideNum=0;
		}
		GameObject newObj=getSlide(slideNum);
		if(slide!=null) {
			deleteSlide(slide);
		}
		slide=newObj;
		// After loading, the slide is moved from this object to its parent.
		slide.transform.parent=transform.parent;
		playSlide();
	}

	#region touch interface

	protected override void CatchMessage (string message) {
		// The message path runs the same code as a tap.
		if(message.Length>0) {
			if(message==startMessage) {
				onTapAction();
			}
		}
	}
	#endregion

	private GameObject getSlide(int n) {
		GameObject gm=null;
		GameObject obj=Resources.Load(slideNames[n]) as GameObject;
		if(obj!=null) {
			gm=Instantiate(obj,transform.position,transform.rotation);
			gm.transform.parent=transform;
		}
		return gm;
	}

	private void deleteSlide(GameObject obj) {
		MeshFilter mf=obj.GetComponent<MeshFilter>();
		if(mf!=null) {
			// The mesh data is cleared before the object is destroyed.
			if(mf.mesh!=null) {
				mf.mesh.Clear();
			}
		}
		Destroy(obj);
	}

}
