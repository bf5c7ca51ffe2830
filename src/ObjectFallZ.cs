/*
 * Throws a Rigidbody into the depth. Once started, it gets its set velocity and a random spin, a
 * constant push along +z, and a scale that shrinks with distance from its starting z. When
 * sleepOnStart is set it stays asleep until tapped; otherwise it starts on its first update.
 * lifeTime counts from that start.
 */
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class ObjectFallZ : TouchObject
{
	public float scaleVsDeep = 1f;
	public Vector3 startSpeed = Vector3.zero;
	public float startRotationMin;
	public float startRotationMax;
	public float lifeTime = -1f;
	public bool sleepOnStart = true;

  private bool started;
  private float startTime;
  private float startZ;

  private void Start()
  {
  }

  private void init()
  {
    // A new PhysicMaterial with full friction and bounciness is given to this collider alone.
    this.GetComponent<Collider>().material = new PhysicMaterial();
    this.GetComponent<Collider>().material.staticFriction = 1f;
    this.GetComponent<Collider>().material.dynamicFriction = 1f;
    this.GetComponent<Collider>().material.bounciness = 1f;
    Vector3 position = this.transform.position;
    this.startZ = position.z;
    this.GetComponent<Rigidbody>().velocity = this.startSpeed;
    this.GetComponent<Rigidbody>().angularVelocity = new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(this.startRotationMin, this.startRotationMax));
    this.started = true;
    this.startTime = Time.time;
  }

  protected override void Update_This()
  {
    if (!this.started && !this.sleepOnStart)
      this.init();
    if (!this.started)
    {
      this.GetComponent<Rigidbody>().Sleep();
    }
    else
    {
      // A force equal to mass times 10 gives an acceleration of 10 units per second squared along
      // +z.
      this.GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, 0.0f, this.GetComponent<Rigidbody>().mass * 10f), ForceMode.Force);
      float depth = Mathf.Abs(this.transform.position.z - this.startZ);
      // Scale is 1 / (depth * scaleVsDeep + 1), so 3 units deep with scaleVsDeep 1 gives 0.25.
      // This replaces any earlier scale.
      float scale = 1f / (depth * this.scaleVsDeep + 1f);
      this.transform.localScale = Vector3.one * scale;
    }
    if (this.lifeTime <= 0f || !this.started || (double) Time.time - this.startTime <= this.lifeTime)
      return;
    this.delete();
  }

  private void OnCollisionEnter(Collision collision)
  {
  }

  protected override void onTapAction()
  {
    if (this.started)
      return;
    this.init();
  }
}
