/*
 * Explodes an object into its own hierarchy. The object and every descendant are detached,
 * stripped of their other TouchObject behaviours and sent flying outward, each with an
 * ObjectFallSimple. The hierarchy is flattened into a list before any reparenting, because moving
 * a child out would change childCount while the loop walks it.
 */
using System.Collections;
using UnityEngine;

public class ObjectExplosionChilds : ObjectExplosion
{
  /// <summary>
  /// Walks depth-first, parent before children: a root A with children B (which has child C) and D
  /// gives A, B, C, D. It returns null only when obj is null.
  /// </summary>
  private ArrayList getChildList(GameObject obj)
  {
    ArrayList list = null;
    if (obj != null)
    {
      list = new ArrayList();
      list.Add(obj);
      for (int index = 0; index < obj.transform.childCount; ++index)
      {
        ArrayList childList = this.getChildList(obj.transform.GetChild(index).gameObject);
        if (childList != null)
        {
          for (int i = 0; i < childList.Count; ++i)
          {
            list.Add(childList[i]);
          }
        }
      }
    }
    return list;
  }

  /// <summary>
  /// Removes every TouchObject on obj except this component, so the ObjectFallSimple added next is
  /// the only behaviour left on it.
  /// </summary>
  private void clearObject(GameObject obj)
  {
    TouchObject[] components = obj.GetComponents<TouchObject>();
    if (components == null)
      return;
    for (int index = 0; index < components.Length; ++index)
    {
      if (components[index].GetInstanceID() != this.GetInstanceID())
        Object.Destroy(components[index]);
    }
  }

  protected override void generatePieces(Vector3 srcPos)
  {
    ArrayList childList = this.getChildList(this.gameObject);
    for (int index = 0; index < childList.Count; ++index)
    {
      GameObject child = (GameObject) childList[index];
      this.clearObject(child);
      ObjectFallSimple objectFallSimple = child.AddComponent<ObjectFallSimple>();
      if (this.spin == ObjectExplosion.SpinType.ROTATE)
        objectFallSimple.addTorque(this.getTorqueSpeed());
      child.transform.parent = this.getParent();
      // Pieces fly away from this object's center. The root itself, and any child sitting exactly
      // on the center, normalize to zero, so they get a random direction in the XY plane instead.
      Vector3 direction = (child.transform.position - this.transform.position).normalized;
      if (direction.magnitude == 0.0)
        direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
      objectFallSimple.addVelocity(direction * UnityEngine.Random.Range(this.pieceSpeed / 2f, this.pieceSpeed));
      objectFallSimple.spin = this.spin;
      objectFallSimple.lifeTime = this.pieceLifeTime * (1f + UnityEngine.Random.Range(-0.1f, 0.1f));
      objectFallSimple.accelerationRate = 1000f;
    }
  }

  protected override void explode(Vector3 pos)
  {
    if ((double) Time.time - (double) this.tapTime < this.delay)
      return;
    this.tapTime = Time.time;
    this.createCrashSprite(this.transform.position);
    this.generatePieces(pos);
    // Unlike the sprite and 3D variants, this one does not mark the source for removal or hide it;
    // it only switches off the collider.
    if (!this.explodeOnTap || this.GetComponent<Collider>() == null)
      return;
    this.GetComponent<Collider>().enabled = false;
  }
}
