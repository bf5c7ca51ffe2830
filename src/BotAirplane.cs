/*
 * Airplane bot that flies out toward a point at heightMax beyond the camera, turns back and dives
 * at the camera, attacking while heading nearly straight at it.
 */
using UnityEngine;

public class BotAirplane : Bot {

	public float heightMax=300f;
	public float heightMin=100f;

	Vector3 getNormal(Vector3 v)
	{
		return new Vector3 (-v.z, v.y, v.x);
	}

	float getMinHeight()
	{
		// Flies down to heightMin only during trash time; otherwise it stays at heightMax.
		if (SceneGame.IsTrashTime ()) {
			return heightMin;
		}
		
		return heightMax;
	}

	void Update(){

		if (TooSlow () && GetComponent<AudioSource>().enabled) {
			GetComponent<AudioSource>().enabled=false;
		}

		Vector3 pos = Camera.main.transform.position;

		Vector3 headPos = new Vector3 (pos.x, 0, pos.z);

		Vector3 startPos = pos - headPos.normalized * minDist;
		startPos = new Vector3 (startPos.x, heightMax, startPos.z);

		Vector3 botDir = transform.position - pos;
		botDir.y = 0f;

		// Sum of the heading and the bearing away from the camera: near 0 when flying straight
		// back at the camera. Below 0.2 means within roughly 11 degrees, below 0.5 roughly 29.
		Vector3 botDirDelta = dir.normalized + botDir.normalized;
		botDirDelta.y = 0f;

		if (botDirDelta.magnitude < 0.2f) {
			dir = ((pos + Vector3.up * getMinHeight()) - transform.position).normalized;

			Attack ();

		} else {
			Vector3 normal = transform.position - startPos;

			if (botDirDelta.magnitude < 0.5f) {
				normal = transform.position - (pos + Vector3.up * getMinHeight ());
			}

			// Subtracting normal turns dir toward startPos, or toward the point above the camera
			// when nearly aligned, at velocityTurn per second.
			dir = (dir - normal.normalized * Time.deltaTime * velocityTurn).normalized;

		}


		//СТАНДАРТНОЕ ПОВОДЕНИЕ

		if ((transform.position.y < getMinHeight () && dir.y < 0) 
			|| (transform.position.y > heightMax && dir.y > 0)) {
			dir.y = 0;
		}

		transform.position += dir.normalized * Time.deltaTime * velocity;
		transform.LookAt (transform.position + dir);
	}

}
