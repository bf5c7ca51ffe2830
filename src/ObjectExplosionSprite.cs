/*
 * Explodes a sprite into a burst of sprite pieces built at runtime; each piece shares this
 * object's material and shows a frame named by pieceName plus a number. generatePieces builds each
 * piece through getPiece and gives it an ObjectFallSimple. With startFromCenter, the pieces use
 * consecutive frame numbers and fly outward along each frame's own offset; otherwise frame,
 * direction, rotation and scale are random. explode throttles by delay, spawns the crash sprite
 * and the pieces, and hides the source when explodeOnTap is set.
 */
using UnityEngine;

public class ObjectExplosionSprite : ObjectExplosion
{
  public string pieceName;
  public int pieceNFrom = 1;
  public int pieceNTo = 2;
  public int pieceNumber = 20;
  public float pieceScale = 1f;
  public bool startFromCenter;

  /// <summary>
  /// id picks the frame number. Any id below 0, or at least pieceNTo, is replaced by a random one
  /// from pieceNFrom to pieceNTo - 1, since the int Random.Range leaves out its maximum.
  /// </summary>
  private GameObject getPiece(int id)
  {
    GameObject piece = new GameObject();
    piece.name = this.name + " piece";
    piece.AddComponent<MeshFilter>();
    piece.AddComponent<MeshRenderer>();
    piece.GetComponent<Renderer>().sharedMaterial = this.GetComponent<Renderer>().sharedMaterial;
    piece.AddComponent<SpriteTextureMap2D>();
    int pieceN = id;
    if (pieceN < 0 || pieceN >= this.pieceNTo)
      pieceN = (int) Mathf.Round(UnityEngine.Random.Range(this.pieceNFrom, this.pieceNTo));
    // A negative pieceNFrom or pieceNTo drops the number, so every piece uses the plain pieceName
    // plus ".png".
    string pictureName = pieceName + (this.pieceNFrom < 0 || this.pieceNTo < 0 ? string.Empty : pieceN.ToString()) + ".png";

    
    SpriteTextureMap2D textureMap2D = piece.GetComponent<SpriteTextureMap2D>();
    textureMap2D.setPictureName(pictureName);
    TextureMapItem sprite = textureMap2D.getTexMap().getItem(pictureName);
    // The zero offset is the sprite's offset as a fraction of its size: an offset of (16, 8) in a
    // 64 x 32 sprite gives (0.25, 0.25).
    textureMap2D.setZeroOffset(new Vector2(sprite.spriteOffset.x / sprite.spriteSize.x, sprite.spriteOffset.y / sprite.spriteSize.y));



    if (this.collidablePieces)
    {
      piece.AddComponent<Rigidbody>();
      piece.AddComponent<SphereCollider>();
    }
    return piece;
  }

  protected override void generatePieces(Vector3 srcPos)
  {
    for (int index = 0; index < pieceNumber; ++index)
    {
      Vector3 direction = new Vector3();
      Vector3 position = srcPos;
      Quaternion rotation = this.transform.rotation;
      float scale = pieceScale;
      int id = -1;
      // Frames run in sequence: pieceNFrom 1 gives ids 1, 2, 3 for indices 0, 1, 2.
      if (this.startFromCenter)
        id = index + pieceNFrom;
      GameObject piece = this.getPiece(id);
      piece.name += index.ToString();
      ObjectFallSimple objectFallSimple = piece.AddComponent<ObjectFallSimple>();
      if (this.startFromCenter)
      {
        // The piece flies in the direction of its frame's offset from the texture map. A frame
        // with zero offset, or a piece with no SpriteTextureMap2D, gets zero velocity.
        Vector2 sprDir = this.getSprVector(piece).normalized;
        direction = new Vector3(sprDir.x * 10f, sprDir.y * 10f, 0.0f);
      }
      else
      {
        direction = new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0.0f);
        position += direction.normalized * UnityEngine.Random.Range(5, 40);
        rotation = UnityEngine.Random.rotation;
        // Zeroing the quaternion's x and y components keeps only its z and w parts, so the random
        // rotation turns the piece about the z axis only.
        rotation.x = rotation.y = 0.0f;
        scale = UnityEngine.Random.Range(pieceScale / 2f, pieceScale);
      }
      piece.transform.position = position;
      if (this.spin == ObjectExplosion.SpinType.ROTATE)
      {
        // Centered pieces keep this object's rotation and spin only from the torque.
        if (!this.startFromCenter)
          piece.transform.rotation = rotation;
        objectFallSimple.addTorque(this.getTorqueSpeed());
      }
      piece.transform.parent = this.getParent();
      piece.transform.localScale = this.gameObject.transform.localScale * scale;
      objectFallSimple.addVelocity(direction.normalized * UnityEngine.Random.Range(this.pieceSpeed / 2f, this.pieceSpeed));
      objectFallSimple.spin = this.spin;
      objectFallSimple.lifeTime = this.pieceLifeTime * (1f + UnityEngine.Random.Range(-0.1f, 0.1f));
      objectFallSimple.accelerationRate = 1000f;
    }
  }

  private Vector3 getSprVector(GameObject obj)
  {
    Vector3 offset = Vector3.zero;
    SpriteTextureMap2D textureMap = obj.GetComponent<SpriteTextureMap2D>();
    if (textureMap != null)
      offset = textureMap.getOffset();
    return offset;
  }

  protected override void explode(Vector3 pos)
  {
    if ((double) Time.time - (double) tapTime < delay)
      return;
    tapTime = Time.time;
    createCrashSprite(transform.position);
    generatePieces(pos);
    if (!explodeOnTap)
      return;
    toKill = true;
    if (GetComponent<Renderer>() != null)
      GetComponent<Renderer>().enabled = false;
    if (GetComponent<Collider>() == null)
      return;
    GetComponent<Collider>().enabled = false;
  }
}
