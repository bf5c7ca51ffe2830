/*
 * Turns an object into an explosion: it can spawn an effect prefab from Resources, a crash sprite
 * and a burst of prefab pieces that fly out from the blast point, and then hides the source.
 * explode overrides the base class and calls generatePieces, which builds each piece with getPiece
 * and hands its motion to an ObjectFallSimple. Touching an object tagged groundTag feeds into the
 * same path through activateOnTap.
 */
using UnityEngine;

public class ObjectExplosion3D : ObjectExplosion
{
	public string pieceName;
	public int pieceNFrom = 1;
	public int pieceNTo = 2;
	public int pieceNumber = 20;
	public float pieceScale = 1f;
	public string explosionName;
	public string groundTag = "GROUND";
	

  /// <summary>
  /// Loads the prefab named pName from Resources and clones it at this object's position and
  /// rotation. With collidablePieces set, the clone also gets a Rigidbody and a SphereCollider.
  /// </summary>
  private GameObject getPiece(string pName)
  {
    GameObject obj = Instantiate(Resources.Load(pName), this.transform.position, this.transform.rotation) as GameObject;
    if (this.collidablePieces)
    {
      obj.AddComponent<Rigidbody>();
      obj.AddComponent<SphereCollider>();
    }
    return obj;
  }

  protected override void generatePieces(Vector3 srcPos)
  {
    Vector3 randomDir = Vector3.zero;
    Quaternion rotation = this.transform.rotation;
    float scale = pieceScale;
    for (int index = 0; index < pieceNumber; ++index)
    {
      // The int overload of Random.Range leaves out its upper bound, so with the defaults 1 and 2
      // every piece loads pieceName followed by "1".
      string pName = pieceName + UnityEngine.Random.Range(pieceNFrom, pieceNTo);
      GameObject piece = this.getPiece(pName);
      piece.name += index.ToString();
      ObjectFallSimple objectFallSimple = piece.AddComponent<ObjectFallSimple>();
      randomDir = new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100));
      Vector3 direction = randomDir.normalized;
      // Each piece starts 5 to 39 units from srcPos along a random direction and then keeps moving
      // that way.
      Vector3 position = srcPos + direction * UnityEngine.Random.Range(5, 40);
      rotation = UnityEngine.Random.rotation;
      // Each piece gets between half and all of pieceScale, which is multiplied below by this
      // object's own scale.
      scale = UnityEngine.Random.Range(pieceScale / 2f, pieceScale);
      piece.transform.position = position;
      if (this.spin == ObjectExplosion.SpinType.ROTATE)
      {
        piece.transform.rotation = rotation;
        objectFallSimple.addTorque(getTorqueSpeed());
      }
      piece.transform.parent = getParent();
      piece.transform.localScale = this.gameObject.transform.localScale * scale;
      objectFallSimple.addVelocity(direction * UnityEngine.Random.Range(pieceSpeed / 2f, pieceSpeed));
      objectFallSimple.spin = spin;
      // Lifetime varies by up to 10%, so a pieceLifeTime of 2 gives 1.8 to 2.2 seconds.
      objectFallSimple.lifeTime = pieceLifeTime * (1f + UnityEngine.Random.Range(-0.1f, 0.1f));
      objectFallSimple.accelerationRate = 1000f;
    }
  }

  private void OnCollisionEnter(Collision collision)
  {
    if (this.groundTag == null || !(collision.collider.gameObject.tag == this.groundTag))
      return;
    // explodeOnTap is set first so that an explosion reached from here also marks this object for
    // removal and hides it.
    this.explodeOnTap = true;
    this.activateOnTap();
  }
  private System.Action onExplodeAction;

  public void setOnExplodeAction(System.Action action)
  {
    onExplodeAction = action;
  }

  protected override void explode(Vector3 pos)
  {
    // Calls that come within delay seconds of the last explosion are ignored, and tapTime is reset
    // below.
    if ((double) Time.time - (double) tapTime < delay)
      return;

    GameObject original = Resources.Load(explosionName) as GameObject;
    if (original != null)
    {
      GameObject effect = Instantiate(original, transform.position, transform.rotation);
      effect.transform.parent = getParent();
      var sfx = effect.GetComponent<SFXExplosion>();
      if (sfx != null)
      {
        sfx.explodeOnStart = true;
        sfx.parentName = name;
      }
    }

    this.tapTime = Time.time;
    this.createCrashSprite(this.transform.position);
    // Pieces spawn only while the frame rate is above 10 fps: a 0.05 s frame (20 fps) spawns them
    // and a 0.2 s frame (5 fps) skips them. The effect and the crash sprite still appear either
    // way.
    if (1f / Time.deltaTime > 10.0)
      this.generatePieces(pos);
    if (this.explodeOnTap)
    {
      this.toKill = true;
      if (this.GetComponent<Renderer>() != null)
        this.GetComponent<Renderer>().enabled = false;
      if (this.GetComponent<Collider>() != null)
        this.GetComponent<Collider>().enabled = false;
    }

    // The callback runs on every explosion that passes the delay check, whether or not pieces were
    // spawned.
    if (onExplodeAction != null)
    {
      onExplodeAction();
    }
  }
}
