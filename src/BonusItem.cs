/*
 * Flies an item along a curved path to a recorded target while time is paused, growing it to unit
 * scale, then resumes time and deletes it. attachTo must record the target before release starts
 * the flight.
 */
using UnityEngine;
using RalriNia;

public class BonusItem : ObjBase
{

	Vector3 target=Vector3.zero;
	Vector3 s0=Vector3.zero;
	Vector3 p1=Vector3.zero;
	Vector3 p2=Vector3.zero;

	float maxT=4f;

	float startTime=-1f;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// p2 stays zero until release sets it, so this check doubles as the started flag.
		if (p2.magnitude > 0f) {
			float t = Time.time - startTime;

			if (t < maxT) {
			
				float x0 = 0f;
				float y0 = -200f;
				float z0 = 0f;

				float tmax2 = maxT * maxT;
			
				// Quadratic path with start velocity (x0, y0, z0) and an acceleration chosen to
				// reach p2 exactly at maxT. For y with p1.y = p2.y = 0: acceleration (0 + 800) /
				// 16 = 50, so y is -200 at t = 2 and back to 0 at t = 4.
				float x = (p2.x - p1.x - x0*maxT)/tmax2 * t*t + x0*t + p1.x;
				float y = (p2.y - p1.y - y0*maxT)/tmax2 * t*t + y0*t + p1.y;
				float z = (p2.z - p1.z - z0*maxT)/tmax2 * t*t + z0*t + p1.z;

				transform.position = new Vector3 (x, y, z);

				float dmax2 = 1f;
				float sx = s0.x + (dmax2 - s0.x) * t / maxT;
				float sy = s0.y + (dmax2 - s0.y) * t / maxT;
				float sz = s0.z + (dmax2 - s0.z) * t / maxT;

				transform.localScale = new Vector3 (sx, sy, sz);
			} else {
				SendMessage ("TIME_GO");
				Delete (gameObject);
			}
		}
		
	}

	public void release()
	{
		SendMessage ("TIME_PAUSE");
		transform.parent = Root.transform;
		transform.rotation = transform.parent.rotation;
		// Placed one unit nearer in z than the target.
		transform.position = new Vector3 (transform.position.x, transform.position.y, target.z-1f);

		// A near-zero scale is raised to 0.1 so the growth toward 1 starts from a visible size.
		if (transform.localScale.magnitude < 0.1f)
			transform.localScale = Vector3.one * 0.1f;

		s0 = transform.localScale;
		p1 = transform.position;
		p2 = target;
		startTime = Time.time;
	
	}

	public void attachTo(GameObject obj)
	{
		target = obj.transform.position;
	}
}
