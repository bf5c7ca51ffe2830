/*
 * Drives a Rigidbody in the screen plane: while dragged it is pulled toward the touch, and
 * otherwise it is pushed along the device tilt, or straight down when there is no tilt. A touch
 * starts a drag and wakes an object that began asleep. The object deletes itself when it leaves
 * the screen margin or outlives lifeTime.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class ObjectFall : TouchObject
{
	public bool sleepOnStart;
	public bool dragOn = true;
	public float dragRate = 40f;
	public float accelerationRate = 200f;
	public bool useAccelerometer = true;
	public bool killOutside;
	public float lifeTime = -1f;

  private Vector2 tapLast = Vector2.zero;
  private bool isDrag;
  private bool sleep;
  private float startTime;

  private void Start()
  {
    this.startTime = Time.time;
    this.tapLast = this.gameObject.transform.position;
    if (this.sleepOnStart)
      this.sleep = true;
    // Only rotation about z and motion in x and y stay free, which keeps the body in the screen
    // plane.
    this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX;
    // A body that already uses gravity ignores tilt and gets a steady downward push instead.
    if (GetComponent<Rigidbody>().useGravity)
        this.useAccelerometer = false;
  }

  protected override void Update_This()
  {
    if (this.frozen)
      return;
    Vector2 touchPoint = TouchObject.getTouchPoint();
    Vector2 touchMove = touchPoint - this.tapLast;
    Vector3 force = Vector3.zero;
    if (this.isDrag)
    {
      force = this.getDragForce();
      // A jump of more than 40 units between frames ends the drag.
      if (touchMove.magnitude > 40)
        this.isDrag = false;
    }
    else
      force = this.getFallForce();
    this.tapLast = touchPoint;
    if (this.accelerationRate > 0f && !this.sleep)
    {
      // Gravity is switched off while a custom force acts, so tilt fully replaces it; a zero force
      // hands the body back to gravity.
      if (force.magnitude > 0f)
      {
        this.GetComponent<Rigidbody>().AddForce(force);
        GetComponent<Rigidbody>().useGravity = false;
      }
      else
        GetComponent<Rigidbody>().useGravity = true;
    }
    this.checkOutside();
    this.checkLifeTime();
  }

  protected override void onTouchAction()
  {
    if (!this.dragOn)
      return;
    this.isDrag = true;
    this.sleep = false;
  }

  private Vector3 getDragForce()
  {
    Vector2 position = this.gameObject.transform.position;
    Vector2 touch;
    // Mouse drags pull with an eighth of dragRate, so a dragRate of 40 becomes 5 per unit of
    // offset.
    float rate = this.dragRate / 8f;
    int touchCount = Input.touchCount;
    if (touchCount > 0)
    {
      rate = this.dragRate;
      touch = Input.GetTouch(touchCount - 1).position;
    }
    else
      touch = Input.mousePosition;
    // Screen pixels are shifted so the screen center is the origin, then compared with the world
    // position directly. For example, a touch at (1060, 540) on a 1920 x 1080 screen pulls an
    // object at (0, 0) with an offset of (100, 0).
    Vector2 offset = new Vector2(touch.x - Screen.width / 2, touch.y - Screen.height / 2) - position;
    return new Vector3(offset.x * rate, offset.y * rate, this.transform.localPosition.z);
  }

  private Vector3 getFallForce()
  {
    Vector3 force = Vector3.zero;
    Vector2 tilt = Input.acceleration;
    if (this.useAccelerometer && tilt.magnitude > 0f)
    {
      force = tilt.normalized * this.accelerationRate;
      force.z = this.transform.localPosition.z;
      // In landscape-left the axes rotate, so a tilt force of (0, -200) becomes (200, 0).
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
    // The object may travel 100 units past each half of the screen: on a 1920-wide screen it is
    // deleted beyond x = ±1060.
    float maxX = Screen.width / 2 + 100;
    float maxY = Screen.height / 2 + 100;
    if (position.x > maxX || position.x < -maxX)
      this.delete();
    if (position.y > maxY || position.y < -maxY)
      this.delete();
  }

  private void checkLifeTime()
  {
    // A lifeTime of zero or less never expires.
    if ((double) Time.time - this.startTime > this.lifeTime && this.lifeTime > 0f)
      this.delete();
  }
}
