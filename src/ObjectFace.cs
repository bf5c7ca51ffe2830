/*
 * Turns the object every frame so that its forward axis points straight away from the main camera.
 */
using UnityEngine;

public class ObjectFace : ObjBase
{
  private void Update()
  {
    if (Camera.main == null)
      return;
    Vector3 toCamera = Camera.main.transform.position - this.transform.position;
    this.transform.rotation = Quaternion.LookRotation(-toCamera);
  }
}
