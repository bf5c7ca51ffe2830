using UnityEngine;

/// <summary>
/// Moves by hand-integrated velocity, force and a gravity term, with no rigidbody, for explosion
/// pieces.
/// </summary>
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
  /// Forces are clamped to 50 in magnitude.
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
    this.tapLast = (Vector2) this.gameObject.transform.position;
    if (!this.sleepOnStart)
      return;
    this.sleep = true;
  }

  protected override void Update_This()
  {
    if (this.frozen)
      return;
    int num1 = 40;
    Vector2 vector2 = this.getTouchPointThis();
    Vector2 vector1 = vector2 - this.tapLast;
    if (this.isDrag && (double) vector1.magnitude > (double) num1)
      this.isDrag = false;
    if (!this.sleep)
      this.dragThis();
    this.tapLast = vector2;
    this.move();
    this.checkOutside();
    this.checkLifeTime();
  }

  private void move()
  {
    Vector3 position = this.transform.position;
    // Downward speed grows by 300 units per second of age, e.g. 600 after two seconds.
    float num1 = (Time.time - this.startTime) * 300f;
    this.transform.position = new Vector3(position.x + (this.thisForce.x + this.thisSpeed.x) * Time.deltaTime, position.y + (this.thisForce.y + this.thisSpeed.y - num1) * Time.deltaTime, position.z);
    if (this.spin == ObjectExplosion.SpinType.ROTATE)
      this.transform.Rotate(new Vector3(0.0f, 0.0f, 1f), this.thisSpin * Time.deltaTime);
    if (this.spin != ObjectExplosion.SpinType.FOLLOW)
      return;
    Vector3 vector3_1 = this.transform.position;
    // FOLLOW turns the piece to face its movement since the last frame.
    float f = Mathf.Atan2(vector3_1.y - position.y, vector3_1.x - position.x);
    this.transform.localRotation = Quaternion.AngleAxis(f * 180f / 3.141593f, new Vector3(0.0f, 0.0f, 1f));
  }

  protected void dragThis()
  {
    Vector3 vector = Vector3.zero;
    // A non-zero force replaces the last one; a zero force leaves the previous force in place.
    vector = !this.isDrag ? this.getFallForce() : this.getDragForce();
    if ((double) this.accelerationRate <= 0.0 || (double) vector.magnitude <= 0.0)
      return;
    this.addForce(this.correctForce(vector));
  }

  protected override void onTouchAction()
  {
    this.isDrag = true;
    this.sleep = false;
  }

  private Vector2 getTouchPointThis()
  {
    Vector2 zero = Vector2.zero;
    if (Input.touchCount > 0)
    {
      zero = Input.GetTouch(0).position;
    }
    else
    {
      // Without touch or a pressed mouse button the point is the centre-relative origin.
      if (!Input.GetMouseButton(0))
        return new Vector2(zero.x - (float) (Screen.width / 2), zero.y - (float) (Screen.height / 2));
      zero = (Vector2) Input.mousePosition;
    }
    return new Vector2(zero.x - (float) (Screen.width / 2), zero.y - (float) (Screen.height / 2));
  }

  private Vector3 getDragForce()
  {
    Vector2 a = (Vector2) this.gameObject.transform.position;
    Vector2 vector2;
    float num1 = this.dragRate / 8f;
    int touchCount = Input.touchCount;
    if (touchCount > 0)
    {
      num1 = this.dragRate;
      vector2 = Input.GetTouch(touchCount - 1).position;
    }
    else
      vector2 = (Vector2) Input.mousePosition;
    Vector2 vector1 = new Vector2(vector2.x - (float) (Screen.width / 2), vector2.y - (float) (Screen.height / 2)) - a;
    float num2 = vector1.x * num1;
    float num3 = vector1.y * num1;
    Vector3 localPosition = this.transform.localPosition;
    double num4 = (double) localPosition.z;
    return new Vector3(num2, num3, (float) num4);
  }

  private Vector3 correctForce(Vector3 force)
  {
    if ((double) force.magnitude > (double) this.forceLimit)
    {
      force.Normalize();
      force *= this.forceLimit;
    }
    return force;
  }

  private Vector3 getFallForce()
  {
    Vector3 zero = Vector3.zero;
    Vector2 vector2 = (Vector2) Input.acceleration;
    if ((double) vector2.magnitude > 0.0)
    {
      zero = (Vector3) (vector2.normalized * this.accelerationRate);
      zero.z = this.transform.localPosition.z;
      if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
      {
        Vector2 vector1 = (Vector2) zero;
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
    float x = (float) (Screen.width / 2 + 100);
    float y = (float) (Screen.height / 2 + 100);
    if ((double) position.x > (double) x || (double) position.x < -(double) x)
      this.delete();
    if ((double) position.y > (double) y || (double) position.y < -(double) y)
      this.delete();
  }

  private void checkLifeTime()
  {
    if ((double) Time.time - (double) this.startTime > (double) this.lifeTime && (double) this.lifeTime > 0.0)
      this.delete();
  }

  private void addForce(Vector3 force)
  {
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
