/*
 * Moves an object by hand instead of through physics. Each frame it adds its set velocity and
 * force, subtracts a fall speed that grows with age, and then spins the object or turns it along
 * its path. The explosion classes create it and set its velocity, torque, spin, lifetime and
 * accelerationRate. While awake it also steers by drag or tilt, with the force capped at
 * forceLimit. Like ObjectFall, it deletes itself when it goes off screen or after lifeTime.
 */
using UnityEngine;

public class ObjectFallSimple : TouchObject
{
	public bool sleepOnStart;
	public bool dragOn = true;
	public float dragRate = 40f;
	public float accelerationRate = 200f;
	public bool killOutside;
	public float lifeTime = -1f;
	public ObjectExplosion.SpinType spin = ObjectExplosion.SpinType.ROTATE;
	
  /// <summary>
  /// This is the largest force magnitude that correctForce lets through.
  /// </summary>
  private float forceLimit = 50f;
  private Vector2 tapLast = Vector2.zero;
  private bool isDrag;
  private bool sleep;
  private float startTime;
  private Vector3 thisForce = Vector3.zero;
  private float thisSpin;
  private Vector3 thisSpeed = Vector3.zero;

  private void Start()
  {
    this.startTime = Time.time;
    this.tapLast = this.gameObject.transform.position;
    if (!this.sleepOnStart)
      return;
    this.sleep = true;
  }

  protected override void Update_This()
  {
    if (this.frozen)
      return;
    Vector2 touchPoint = this.getTouchPointThis();
    Vector2 touchMove = touchPoint - this.tapLast;
    if (this.isDrag && touchMove.magnitude > 40)
      this.isDrag = false;
    if (!this.sleep)
      this.dragThis();
    this.tapLast = touchPoint;
    this.move();
    this.checkOutside();
    this.checkLifeTime();
  }

  private void move()
  {
    Vector3 position = this.transform.position;
    // Fall speed grows by 300 per second since Start, so after 0.5 s the object sinks 150 units
    // per second on top of its own velocity.
    float fallSpeed = (Time.time - this.startTime) * 300f;
    // z is left unchanged, so all motion stays in the object's current plane.
    this.transform.position = new Vector3(position.x + (this.thisForce.x + this.thisSpeed.x) * Time.deltaTime, position.y + (this.thisForce.y + this.thisSpeed.y - fallSpeed) * Time.deltaTime, position.z);
    if (this.spin == ObjectExplosion.SpinType.ROTATE)
      this.transform.Rotate(new Vector3(0.0f, 0.0f, 1f), this.thisSpin * Time.deltaTime);
    if (this.spin != ObjectExplosion.SpinType.FOLLOW)
      return;
    Vector3 newPosition = this.transform.position;
    // FOLLOW points the z rotation along this frame's movement; Atan2 gives radians, which are
    // converted to degrees here.
    float heading = Mathf.Atan2(newPosition.y - position.y, newPosition.x - position.x);
    this.transform.localRotation = Quaternion.AngleAxis(heading * 180f / 3.141593f, new Vector3(0.0f, 0.0f, 1f));
  }

  protected void dragThis()
  {
    // The force is recomputed each frame and replaces the last one. When it is zero, or
    // accelerationRate is not positive, the previous force stays in effect.
    Vector3 force = !this.isDrag ? this.getFallForce() : this.getDragForce();
    if (this.accelerationRate <= 0f || force.magnitude <= 0f)
      return;
    this.addForce(this.correctForce(force));
  }

  protected override void onTouchAction()
  {
    this.isDrag = true;
    this.sleep = false;
  }

  private Vector2 getTouchPointThis()
  {
    Vector2 point = Vector2.zero;
    if (Input.touchCount > 0)
    {
      point = Input.GetTouch(0).position;
    }
    else
    {
      // With no touch and no mouse button, the point is (0, 0) shifted to center-origin
      // coordinates, for example (-960, -540) on a 1920 x 1080 screen. Releasing the mouse
      // therefore makes the point jump, which usually ends a drag.
      if (!Input.GetMouseButton(0))
        return new Vector2(point.x - Screen.width / 2, point.y - Screen.height / 2);
      point = Input.mousePosition;
    }
    return new Vector2(point.x - Screen.width / 2, point.y - Screen.height / 2);
  }

  private Vector3 getDragForce()
  {
    Vector2 position = this.gameObject.transform.position;
    Vector2 touch;
    float rate = this.dragRate / 8f;
    int touchCount = Input.touchCount;
    if (touchCount > 0)
    {
      rate = this.dragRate;
      touch = Input.GetTouch(touchCount - 1).position;
    }
    else
      touch = Input.mousePosition;
    Vector2 offset = new Vector2(touch.x - Screen.width / 2, touch.y - Screen.height / 2) - position;
    return new Vector3(offset.x * rate, offset.y * rate, this.transform.localPosition.z);
  }

  private Vector3 correctForce(Vector3 force)
  {
    // Caps the magnitude at forceLimit: (300, 400) has magnitude 500 and becomes (30, 40).
    // Explosion pieces use accelerationRate 1000, so their fall force is always cut to 50.
    if (force.magnitude > this.forceLimit)
    {
      force.Normalize();
      force *= this.forceLimit;
    }
    return force;
  }

  private Vector3 getFallForce()
  {
    Vector3 force = Vector3.zero;
    Vector2 tilt = Input.acceleration;
    if (tilt.magnitude > 0f)
    {
      force = tilt.normalized * this.accelerationRate;
      force.z = this.transform.localPosition.z;
      if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
      {
        Vector2 planar = force;
        force.x = -planar.y;
        force.y = planar.x;
      }
    }
    else
      force = new Vector3(0.0f, -1f, 0.0f) * this.accelerationRate;
    return force;
  }

  private void checkOutside()
  {
    if (!this.killOutside)
      return;
    Vector3 position = this.transform.position;
    float maxX = Screen.width / 2 + 100;
    float maxY = Screen.height / 2 + 100;
    if (position.x > maxX || position.x < -maxX)
      this.delete();
    if (position.y > maxY || position.y < -maxY)
      this.delete();
  }

  private void checkLifeTime()
  {
    if ((double) Time.time - this.startTime > this.lifeTime && this.lifeTime > 0f)
      this.delete();
  }

  private void addForce(Vector3 force)
  {
    // Replaces the current force rather than adding to it; addTorque and addVelocity also
    // overwrite their values.
    this.thisForce = force;
  }

  public void addTorque(float spinSpeed)
  {
    this.thisSpin = spinSpeed;
  }

  public void addVelocity(Vector3 speed)
  {
    this.thisSpeed = speed;
  }
}
