using UnityEngine;

/// <summary>
/// Moves a rigidbody by drag force while touched and by tilt or fixed downward force otherwise.
/// </summary>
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
    this.tapLast = (Vector2) this.gameObject.transform.position;
    if (this.sleepOnStart)
      this.sleep = true;
    // Only Z rotation and XY motion are allowed, so the body stays in the screen plane.
    this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX;
    // When gravity is on, the accelerometer is ignored and the fixed downward force is used.
    if (GetComponent<Rigidbody>().useGravity)
        this.useAccelerometer = false;
  }

  protected override void Update_This()
  {
    if (this.frozen)
      return;
    int num1 = 40;
    Vector2 vector2 = TouchObject.getTouchPoint();
    Vector2 vector1 = vector2 - this.tapLast;
    Vector3 vector3 = Vector3.zero;
    if (this.isDrag)
    {
      vector3 = this.getDragForce();
      // A jump of over 40 pixels between frames ends the drag.
      if ((double) vector1.magnitude > (double) num1)
        this.isDrag = false;
    }
    else
      vector3 = this.getFallForce();
    this.tapLast = vector2;
    if ((double) this.accelerationRate > 0.0 && !this.sleep)
    {
      if ((double) vector3.magnitude > 0.0)
      {
        this.GetComponent<Rigidbody>().AddForce(vector3);
        // Gravity is off while a force is applied and on only when the force is zero.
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
    Vector2 a = (Vector2) this.gameObject.transform.position;
    Vector2 vector2;
    // Mouse drag is eight times weaker than touch drag.
    float num1 = this.dragRate / 8f;
    int touchCount = Input.touchCount;
    if (touchCount > 0)
    {
      num1 = this.dragRate;
      vector2 = Input.GetTouch(touchCount - 1).position;
    }
    else
      vector2 = (Vector2) Input.mousePosition;
    // Touch is converted to screen-centred coordinates before subtracting the position, so the
    // object is expected to sit in that space.
    Vector2 vector1 = new Vector2(vector2.x - (float) (Screen.width / 2), vector2.y - (float) (Screen.height / 2)) - a;
    float num2 = vector1.x * num1;
    float num3 = vector1.y * num1;
    Vector3 localPosition = this.transform.localPosition;
    double num4 = (double) localPosition.z;
    return new Vector3(num2, num3, (float) num4);
  }

  private Vector3 getFallForce()
  {
    Vector3 zero = Vector3.zero;
    Vector2 vector2 = (Vector2) Input.acceleration;
    if (this.useAccelerometer && (double) vector2.magnitude > 0.0)
    {
      zero = (Vector3) (vector2.normalized * this.accelerationRate);
      zero.z = this.transform.localPosition.z;
      if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
      {
        Vector2 vector1 = (Vector2) zero;
        // In landscape-left the tilt is rotated 90 degrees so down on the device stays down on
        // screen.
        zero.x = -vector1.y;
        zero.y = vector1.x;
      }
    }
    else
      zero = new Vector3(0.0f, -1f, 0.0f) * this.accelerationRate;
    return zero;
  }

  private void checkOutside()
  {
    if (!this.killOutside)
      return;
    Vector3 position = this.transform.position;
    // Anything more than 100 units past the half-screen bounds is deleted.
    float x = (float) (Screen.width / 2 + 100);
    float y = (float) (Screen.height / 2 + 100);
    if ((double) position.x > (double) x || (double) position.x < -(double) x)
      this.delete();
    if ((double) position.y > (double) y || (double) position.y < -(double) y)
      this.delete();
  }

  private void checkLifeTime()
  {
    // A lifetime of zero or less means never expire.
    if ((double) Time.time - (double) this.startTime > (double) this.lifeTime && (double) this.lifeTime > 0.0)
      this.delete();
  }
}
