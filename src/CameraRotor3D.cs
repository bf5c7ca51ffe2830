/*
 * Orbits the camera horizontally around a vertical axis through the world origin, steered by
 * one-finger horizontal drags and coasting with inertia afterwards. Awake finds the height of the
 * point the camera looks at, and getRadius caches the camera's horizontal distance to it. Each
 * frame, Update_This turns finger movement into a speed change and calcSpeed applies braking and
 * limits. The speed is then added to angle, and RotateTo moves and aims the camera. toSlide shares
 * lastTouchPoint, lastReleaseTime and lastDW with Update_This to decide whether this frame's
 * movement counts as a drag.
 */
using UnityEngine;

public class CameraRotor3D : TouchObject {

    public bool inertionOn = true;
    public float rate = 1;

	private float angle;
    private float speed;
    private Vector3 viewPoint = Vector3.zero;

    private Vector2 lastTouchPoint = NULL_VECTOR2;

    private float lastReleaseTime = -1;
    private float lastDW;
    private float radius = -1;

    private void Awake() {
        // The view point stays at x = z = 0. Its height is where the camera's starting pitch line,
        // the x Euler angle converted to radians, crosses that axis.
        viewPoint.y = transform.position.y + transform.position.z * Mathf.Tan(Mathf.PI * transform.rotation.eulerAngles.x / 180);
    }

    private float getRadius() {

        // Computed once on first use and then cached. Only the horizontal distance counts, so
        // later height changes leave the orbit radius as it is.
        if (this.radius < 0) {
            Vector3 p1 = transform.position; p1.y = 0;
            Vector3 p2 = viewPoint; p2.y = 0;

            this.radius = (p2 - p1).magnitude;
        }

        return this.radius;
    }

    public void RotateTo(float a) {
        float r = getRadius();

        // a is in radians. At a = 0 the camera sits at (0, y, -r) and looks along +z toward the
        // view point.
        float newX = -r * Mathf.Sin(a);
        float newZ = -r * Mathf.Cos(a);

        float y = transform.position.y;

        transform.position = new Vector3(newX, y, newZ);

        Vector3 norm = (transform.position - viewPoint);
        transform.rotation = Quaternion.LookRotation(-norm);
		
		angle = a;
    }

	
	
	private float calcSpeed(float speed, float ds, bool breaks) {

		speed += ds;

		if(speed != 0) {
			float sign = speed / Mathf.Abs(speed);
			speed = Mathf.Abs(speed);
			
			if(breaks) {
				// Braking removes 5 units of speed per second, so a speed of 2 at deltaTime 0.02
				// becomes 1.9.
				speed = Mathf.Max (0, speed - 5 * Time.deltaTime);
			}
			
			if(speed < 0.01f) {
				speed = 0;
			}

            // The magnitude is capped at 36 before the sign is restored.
            speed = Mathf.Min(36, speed);

			speed *= sign;
        }
		
		return speed;
	}
	
	
	
	private bool toSlide(Vector2 touchPoint) {
		
		Vector2[] touchPointList = TouchObject.getTouchPointList();
		
		if(touchPointList == null) {
			return false;
		}
		
		if(touchPointList != null && touchPointList.Length > 1) {
			return false;
		}
		
		// A press in the frame right after a release is not treated as a drag.
		if(Time.time - this.lastReleaseTime <= Time.deltaTime) {
			return false;
		}
		
		// Horizontal jumps of more than a third of the screen width are rejected.
		if(Mathf.Abs ((touchPoint - this.lastTouchPoint).x) > Screen.width / 3f) {
			return false;
		}
		
		float dx = touchPoint.x - this.lastTouchPoint.x;
		
		if(dx != 0) {
			int dw = Mathf.RoundToInt(dx / Mathf.Abs(dx));
			int ldw = Mathf.RoundToInt(this.lastDW / Mathf.Abs(this.lastDW));
			// lastDW is updated before the check, so a reversal is rejected for one frame and the
			// next frame in the new direction passes.
			this.lastDW = dx;
			
			if(ldw != dw) {
				return false;
			}
		}
		
		return true;
	}
	
	
	protected override void Update_This()
    {
		Vector2 touchPoint = TouchObject.getTouchPointScreen();
		float ds = 0;
		
		bool breaks = false;
		
		// When getTouchPointScreen returns NULL_VECTOR2, the finger counts as released.
		if(touchPoint != TouchObject.NULL_VECTOR2) {
			
			if(this.lastTouchPoint != TouchObject.NULL_VECTOR2 && toSlide(touchPoint) ) {

                // For example, dx of 10 pixels, deltaTime 0.02 and radius 20 give ds = 6. A larger
                // orbit therefore turns more slowly for the same drag.
                ds = (touchPoint - this.lastTouchPoint).x * Time.deltaTime * 600 / getRadius();

                if (Mathf.Abs(ds) < 0.01f) {
                    // A finger held still cuts the speed by a quarter in this frame, because
                    // calcSpeed adds this negative ds.
                    ds = -speed/4;
                }
			}
			else {
				breaks = true;
			}
		}
		else {
			this.lastReleaseTime = Time.time;
			breaks = true;
		}
		
		this.speed = calcSpeed(this.speed, ds, breaks);
		
		// Storing NULL_VECTOR2 on release means the first frame of the next press adds no ds.
		this.lastTouchPoint = touchPoint;
		
		// With rate 1, the top speed of 36 advances the angle by 0.2 radians per frame.
		this.angle += this.speed * rate / 180;
		
		RotateTo(angle);
	}
	
}
