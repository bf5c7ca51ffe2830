/*
 * Moves the X and Y scale linearly between scaleMin and scaleMax; crossing the full range takes
 * scaleTime. dir holds the direction, and Update_This clears it once a bound is reached. A tap
 * heads toward the farther bound, and the two messages force up or down.
 */
using UnityEngine;

public class ObjectScaleUpDown : TouchObject {
	public Vector2 	scaleMin=Vector2.zero;
	public Vector2	scaleMax=Vector2.one;
	public float scaleTime=1.0f;
	public bool startFromMin;
	public string messageScaleUp;
	public string messageScaleDown;
	int dir=0; // -1, +1

	void Awake() {
		if(startFromMin) {
			// Assigning a Vector2 to localScale sets Z to 0.
			transform.localScale=scaleMin;
		}
	}

	protected override void Update_This() {
		if(dir!=0) {
			// For example, with min 0, max 1 and scaleTime 1, each frame moves the scale by
			// deltaTime in the chosen direction.
			Vector2 deltaScale=dir*(scaleMax-scaleMin)*Time.deltaTime/scaleTime;
			Vector3 nextScale=transform.localScale;
			nextScale.x=Mathf.Min(Mathf.Max(scaleMin.x,nextScale.x+deltaScale.x),scaleMax.x);
			nextScale.y=Mathf.Min(Mathf.Max(scaleMin.y,nextScale.y+deltaScale.y),scaleMax.y);
			transform.localScale=nextScale;
			// Clamping lands exactly on the bound, so exact equality is enough to stop.
			if((scaleMax-(Vector2)nextScale).magnitude==0.0f || ((Vector2)nextScale-scaleMin).magnitude==0.0f) {
				dir=0;
			}
		}
	}

	protected override void onTapAction() {
		Vector2 s=transform.localScale;
		// A tie, such as a scale exactly mid-range, picks the downward direction.
		if((scaleMax-s).magnitude>(s-scaleMin).magnitude) {
			dir=1;
		}
		else {
			dir=-1;
		}
	}

	protected override void CatchMessage (string message) {
        if(message!=null && message.Length>0) {
			if(message==messageScaleUp) {
				dir=1;
			}
			if(message==messageScaleDown) {
				dir=-1;
			}
		}
	}
}
