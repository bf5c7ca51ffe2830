/*
 * Base for touch objects that explode. A tap or startMessage calls the virtual explode, and a
 * collision or trigger goes through activateOnTap; subclasses supply explode and generatePieces.
 * Once toKill is set, Update_This waits until any AudioSource falls silent, then sends
 * onExplodeMessage and deletes the object.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ObjectExplosion : TouchObject {

	public enum SpinType{
		NONE,
		ROTATE,
		FOLLOW
	}

	public bool explodeOnTap=true;
	public bool explodeOnCollide=true;
	public float pieceSpeed=200;
	public float pieceLifeTime=3;
	public float delay=2;
	public SpinType spin=SpinType.ROTATE;
	public string startMessage;
	public string onExplodeMessage;
	public bool collidablePieces=false;
	public string crashSpriteName;

	protected bool toKill=false;
	protected float tapTime;

	// Use this for initialization
	void Start () {
		tapTime=-delay;
	}

	override protected void Update_This () {

		if (toKill) {		
			if(GetComponent<AudioSource>()==null || !GetComponent<AudioSource>().isPlaying){
				if(onExplodeMessage!=null && onExplodeMessage.Length>0){
					SendMessage(onExplodeMessage);
				}
				delete();
			}
		}
	}

	protected Transform getParent(){
		// Prefers the current scene's transform and falls back to this object's root.
		if (SCENE.currScene != null) {
			return SCENE.currScene.transform;
		} else {
			return transform.root;
		}
	}

	virtual protected void generatePieces(Vector3 srcPos){
	}

	void OnCollisionEnter(Collision collision){
		if (explodeOnCollide && !toKill) {
			activateOnTap();
		}
	}

	void OnTriggerEnter(Collider collider){
		Debug.Log(name+" was collided by "+collider.name);
		if (explodeOnCollide && !toKill) {
			activateOnTap();
		}
	}

	protected void createCrashSprite(Vector3 pos){
		if (crashSpriteName != null && crashSpriteName.Length > 0) {
			GameObject spr=ResourceManager.createSprite(GetComponent<Renderer>().material.mainTexture.name, crashSpriteName);
			if(spr!=null){
				spr.transform.position=pos;
				// Parented beside this object, not under it.
				spr.transform.parent=transform.parent;
			}
		}
	}

	protected float getTorqueSpeed(){
		// The random factor lies in -1..-0.5 or in 1..1.5, so a pieceSpeed of 200 gives a torque
		// speed in -4..-2 or in 4..6.
		return 0.02f*pieceSpeed*(Random.Range(-1f,-0.5f)+2*Mathf.Round(Random.Range(0f,1f)));
	}

	virtual protected void explode(Vector3 pos){
	}

	private void Explode(Vector3 pos){
		explode (pos);
	}

	override protected void onTapAction () {
		if (!toKill) {
			if(explodeOnTap){
				Explode(transform.position);
			}
		}
	}

	override protected void CatchMessage (string message){
		if (message.Length > 0 ) {			
			if (message == startMessage) {
				// Ignored once the object is dying. Otherwise it plays audio, forwards
				// onTapMessage if that is enabled, and explodes in place.
				if (!toKill){
					playAudio();
					if(onTapMessageOn){
						SendMessage(onTapMessage);
					}
					Explode(transform.position);
				}
			}
		}
		

	}
}
