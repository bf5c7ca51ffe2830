/*
 * Ship bot that steers on the horizontal plane toward the camera, detours around obstacles found
 * with sphere casts, and fires when facing the camera.
 */
using UnityEngine;

public class BotShip : Bot {

	void Awake()
	{
		cannonPosition = Vector3.up * 10;
	}

	Vector3 getTarget()
	{

		Vector3 headPos=Camera.main.transform.position - transform.position;

		Vector3 startNormal = headPos.normalized;
		
		float headMagn=headPos.magnitude;
		startNormal.y=0;
		float startAngl = Mathf.Atan2 (startNormal.z, startNormal.x);
		
		float distMax = headMagn;
		
		Vector3 normal = startNormal;
		// If the course is blocked by anything but "water", tries headings alternating around the
		// start: 0, +10, -10, +20, -20 degrees and so on, for at most 100 casts, keeping the
		// longest hit distance. The last heading tried is used.
		for (int i = 0; i < 100; i++) {
			
			RaycastHit hit;
			
			Physics.SphereCast (transform.position, 50, normal, out hit, headMagn);
			
			if (hit.collider == null || hit.collider.name == "water") {
				break;
			} 
			
			float sign = 1;
			
			distMax = Mathf.Max (distMax, hit.distance);
			
			if (Mathf.FloorToInt (i / 2) * 2 == i) {
				sign = -1;
			}
			
			float rdeg = startAngl + sign * Mathf.Ceil (i / 2f) * 10 * Mathf.PI / 180f;
			
			normal = new Vector3 (distMax * Mathf.Cos (rdeg), 0, distMax * Mathf.Sin (rdeg));
		}

		normal = normal.normalized * distMax + transform.position;

		return normal;
	}

	void Update()
	{
		if (building != null) {
			if (building.IsExploded ()) {
				return;
			}
		}

		CheckOnTap ();
		

		Vector3 headPos = Camera.main.transform.position - transform.position;
		headPos.y = 0;
		
		float headMagn = headPos.magnitude;

		// With minDist 500 the ship turns once farther than 100 and moves only beyond 500.
		if (headMagn > minDist * 0.2f) {

			Vector3 target = Camera.main.transform.position;

			if(!TooSlow()){
				target = getTarget();
			}

			Vector3 dirTarget = (target - transform.position).normalized;

			Vector3 dirToNormal = (dirTarget - dir).normalized * Time.deltaTime * velocityTurn;
			dirToNormal.y = 0;

			Vector3 fullTurn = (dirTarget - dir);
			fullTurn.y = 0;

			// The turn is limited to velocityTurn * deltaTime per frame but never goes past the
			// target direction.
			if (dirToNormal.magnitude < fullTurn.magnitude) {
				dir += dirToNormal;
			} else {
				dir += fullTurn;
			}

			dir.y = 0;
			dir = dir.normalized;

			transform.transform.rotation = Quaternion.LookRotation (dir);

			if (headMagn > minDist && !TooSlow()) {
				transform.position += dir * Time.deltaTime * velocity;
			}

			// Attacks once its heading is within 20 degrees of the camera.
			if (Vector3.Angle (dir, headPos) <= 20) {
				Attack ();
			}
		}
	}

}
