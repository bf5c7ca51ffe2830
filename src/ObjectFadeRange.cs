/*
 * Shrinks the object as it moves away from the main camera. With the defaults 100 and 200, it
 * keeps its start scale within 100 units, is half size at 150 and disappears beyond 200.
 */
using UnityEngine;

public class ObjectFadeRange : ObjBase
{
  public float rangeFrom = 100f;
  public float rangeTo = 200f;
  private float lastRange = -1f;
  private Vector3 startScale = Vector3.zero;

  private void Start()
  {
    this.startScale = this.transform.localScale;
  }

  private void Update()
  {
    float range = (this.transform.position - Camera.main.transform.position).magnitude;
    if (Mathf.Abs(range - this.lastRange) <= 0.01f)
      return;
    float part = (this.rangeTo - range) / (this.rangeTo - this.rangeFrom);
    float scale = Mathf.Max(0.0f, Mathf.Min(1f, part));
    this.transform.localScale = this.startScale * scale;
  }
}
