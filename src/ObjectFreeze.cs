/*
 * When a message matches messageToStart, freezes every TouchObject on this object, then pins its
 * position each frame to where it was at that moment.
 */
using UnityEngine;

public class ObjectFreeze : ObjBase
{
	public string messageToStart;
	

  private bool isFrozen;
  private Vector3 posFrozen = Vector3.zero;

  private void Update()
  {
    if (!this.isFrozen)
      return;
    this.transform.position = this.posFrozen;
  }

  private void freezeAll()
  {
    Debug.Log("++++++" + this.name + " frozen");
    TouchObject[] components = this.GetComponents<TouchObject>();
    if (components != null)
    {
      for (int index = 0; index < components.Length; ++index)
        components[index].freeze();
    }
    this.posFrozen = this.transform.position;
    this.isFrozen = true;
  }

  protected override void CatchMessage(string message)
  {
    if (this.messageToStart == null || this.messageToStart.Length <= 0 || this.messageToStart != message)
      return;
    this.freezeAll();
  }
}
