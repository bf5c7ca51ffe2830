/*
 * Shared base component for scene objects. It routes string messages either through a lazily
 * created Root object or up the parent chain. It plays sounds, but a clip whose name any instance
 * started within the last quarter second is not started again. It also walks child hierarchies to
 * search, count, fade, redraw, freeze or destroy them. Sound throttling depends on the static
 * audioList, which each unmuted playAudio() call prunes and then extends, and random animation
 * picks depend on the per-instance animDataList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjBase : MonoBehaviour
{
	/// <summary>
	/// When true, every playAudio overload returns null without playing; being static, it silences
	/// all instances at once.
	/// </summary>
	public static  bool			  mute = false;
	public static GameObject	  Root = null;
	
	/// <summary>
	/// Clips started recently by any instance. It is null rather than empty when there are none,
	/// and CheckAudioList trims it to the last 0.25 s.
	/// </summary>
	static AudioData[]			  audioList = null;
	/// <summary>
	/// When set, freeze and unfreeze return at once, so neither this object's hooks nor any of its
	/// children are reached.
	/// </summary>
	public bool					  ignoreFreeze;
	
	private bool				  free;
	protected static bool		  hack;
	protected static bool		  phoophell;
	
	protected bool				  frozen = false;
	protected bool				  isFlipped = false;
	
	protected AudioSource		  cachedAudio;
	
	/// <summary>
	/// Creates the shared Root object with its ROOT component only on the first call; later calls
	/// see Root set and do nothing.
	/// </summary>
	public static void initROOT()
	{
		if (Root == null)
		{
			Root = new GameObject("Root");
			Root.AddComponent<ROOT>();
		}
	}
	
	/// <summary>
	/// Null or empty messages are dropped before Root is touched; otherwise Root is created on
	/// demand and the message goes to ROOT.SendMessageDown.
	/// </summary>
	public static void SendMessageDown(string message)
	{
		if (message != null && message.Length > 0)
		{
			if (Root == null)
				initROOT();
			Root.GetComponent<ROOT>().SendMessageDown(message);
		}
	}
	
	/// <summary>
	/// Same guard as SendMessageDown, but the message is handed to ROOT.MessageManager.
	/// </summary>
	public static void SendMessageUp(string message)
	{
		if (message != null && message.Length > 0)
		{
			if (Root == null)
				initROOT();
			Root.GetComponent<ROOT>().MessageManager(message);
		}
	}
	
	/// <summary>
	/// Rebuilds audioList with only the entries at most 0.25 s old; e.g. at Time.time 10.3, an
	/// entry from 10.0 is dropped and one from 10.1 kept. An empty result becomes null, which
	/// HasAudio reads as nothing playing.
	/// </summary>
	static void CheckAudioList()
	{
		if (audioList == null) return;
		ArrayList list = new ArrayList();
		foreach (var data in audioList)
		{
			if (Time.time - data.startTime > 0.25f)
			continue;
			list.Add(data);
		}
		if (list.Count > 0)
		{
			audioList = new AudioData[list.Count];
			for (int i = 0; i < list.Count; i++)
				audioList[i] = (AudioData)list[i];
		}
		else audioList = null;
	}

	/// <summary>
	/// Prunes first, then matches by clip name rather than by reference, so two clip assets sharing
	/// a name block each other.
	/// </summary>
	static bool HasAudio(AudioClip clip) // проверяет, проигрывается ли аудиоданные с именем clip.name на данный момент.
	{
		CheckAudioList();
		if (audioList == null || clip == null)
			return false;
		foreach (var data in audioList)
		{
			if (data.clip != null && data.clip.name == clip.name)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Appends by copying into an array one element longer, so the list grows by one on each call
	/// until CheckAudioList trims it.
	/// </summary>
	static void AddAudio(AudioClip clip)
    {
		AudioData data = new AudioData();
		data.clip = clip;
		data.startTime = Time.time;
		if (audioList == null)
		{
			audioList = new AudioData[]{data};
		}
		else
		{
			AudioData[] temp = new AudioData[audioList.Length+1];
			audioList.CopyTo(temp, 0);
			temp[temp.Length-1] = data;
			audioList = temp;
		}
	}

	private bool isFree()
	{
		return free;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so each clip is equally likely; an empty
	/// array makes index 0 out of range.
	/// </summary>
	public AudioSource playAudio(AudioClip[] clips)
	{
		return playAudio(clips[Random.Range(0, clips.Length)]);
	}

	/// <summary>
	/// Loads by Resources path; a missing asset or one that is not an AudioClip returns null
	/// without playing.
	/// </summary>
	public AudioSource playAudio(string clipName)
	{
		AudioClip clip = Resources.Load(clipName) as AudioClip;
		if (clip != null)
			return playAudio(clip);
		return null;
	}
	
	/// <summary>
	/// Caches the AudioSource, adding one with playOnAwake off if the object has none.
	/// </summary>
	protected AudioSource GetAudioSource()
	{
		if (cachedAudio == null)
		{
			cachedAudio = GetComponent<AudioSource>();
		}
		if (cachedAudio == null)
		{
			cachedAudio = gameObject.AddComponent<AudioSource>();
			cachedAudio.playOnAwake = false;
		}
		return cachedAudio;
	}

	public bool IsAudioPlaying()
	{
		AudioSource s = GetAudioSource();
		return (s != null && s.isPlaying);
	}

	/// <summary>
	/// When not muted, the clip is assigned before playAudio() checks for recent duplicates, so the
	/// source keeps the new clip even if playback is refused.
	/// </summary>
	public AudioSource playAudio(AudioClip clip)
	{
		if (clip != null && !mute)
		{
			GetAudioSource().clip = clip;
			return playAudio();
		}
		return null;
	}

	/// <summary>
	/// Records the clip before playing, then sets no doppler and linear rolloff out to a huge
	/// maxDistance, so volume barely changes with distance.
	/// </summary>
	public AudioSource playAudio()
	{
		if (GetAudioSource() != null && !mute && !HasAudio(GetAudioSource().clip))
		{
			AddAudio(GetAudioSource().clip); // добавится audio.clip, т.е. аудиодата из начатой новой аудиодорожки.
			GetAudioSource().dopplerLevel = 0.0f;
			GetAudioSource().rolloffMode = AudioRolloffMode.Linear;
			GetAudioSource().maxDistance = 10000000000.0f;
			GetAudioSource().Play();
			return GetAudioSource();
		}
		return null;
	}
	
	/// <summary>
	/// Adds an ObjBase to obj if it has none, so any GameObject can use the throttled playback.
	/// </summary>
	public static AudioSource PlayAudio(GameObject obj, AudioClip clip)
	{
		ObjBase tmp = obj.GetComponent<ObjBase>();
		if (tmp == null)
			tmp = obj.AddComponent<ObjBase>();
		return tmp.playAudio(clip);
	}
	
	/// <summary>
	/// Hides Component.SendMessage(string). Instead of calling a method named by message, it passes
	/// message as the argument to MessageManager on this object and its ancestors, with no error if
	/// nothing receives it.
	/// </summary>
	public void SendMessage(string message)
	{
		if (message != null && message.Length > 0)
			SendMessageUpwards("MessageManager", message, SendMessageOptions.DontRequireReceiver);
	}
	
	public GameObject[] findWithNameDeepSet(string findName)
	{
		return findWithNameDeepSet(gameObject, findName);
	}
	
	/// <summary>
	/// Returns null, not an empty array, when nothing matches.
	/// </summary>
	public static GameObject[] findWithNameDeepSet(GameObject objParent, string findName)
	{
		GameObject[] objs = null;
		ArrayList list = findWithNameDeepArray(objParent, findName);
		if (list != null && list.Count > 0)
		{
			objs = new GameObject[list.Count];
			for(int i=0; i<list.Count; i++)
			{
				objs[i] = (GameObject)list[i];
			}
		}
		return objs;
	}
	
	/// <summary>
	/// Searches depth-first in child index order. A matching child is added but not searched
	/// further, so matches nested inside a match are missed, and objParent itself is never tested.
	/// </summary>
	private static ArrayList findWithNameDeepArray(GameObject objParent, string findName)
	{
		ArrayList returned = new ArrayList();
		for(int i=0; i<objParent.transform.childCount; i++)
		{
			GameObject child = objParent.transform.GetChild(i).gameObject;
			if (child.name == findName)
				returned.Add(child);
			else 
			{
				ArrayList list = findWithNameDeepArray(child, findName);
				if (list != null && list.Count > 0)
				{
					for(int j=0; j<list.Count; j++)
						returned.Add(list[j]);
				}
			}
		}
		return returned;
	}
	
	public GameObject findWithNameDeep(string findName)
	{
		return findWithNameDeep(gameObject, findName);
	}
	
	/// <summary>
	/// Returns the first match in depth-first order; as in the set version, objParent is not
	/// compared and a match stops the descent.
	/// </summary>
	public static GameObject findWithNameDeep(GameObject objParent, string findName)
	{
		GameObject found = null;
		for(int i=0; i<objParent.transform.childCount; i++)
		{
			if (found != null) break;
			GameObject child = objParent.transform.GetChild(i).gameObject;
			if (child.name == findName)
				found = child;
			else found = findWithNameDeep(child, findName);
		}
		return found;
	}
	
	protected virtual void OnPause(bool pause){}
	
	protected virtual void CatchMessage(string message) { }
	
	public bool flipped()
	{
		return isFlipped;
	}

	public void flip()
	{
		flip(this.gameObject);
	}

	/// <summary>
	/// Negates the z scale and turns 180 degrees about the local up axis; calling it twice restores
	/// the scale, the orientation and isFlipped.
	/// </summary>
	protected void flip(GameObject obj)
	{
		Vector3 scl = obj.transform.localScale;
		obj.transform.localScale = new Vector3(scl.x, scl.y, -scl.z);
		obj.transform.Rotate(Vector3.up, 180.0f);
		isFlipped = !isFlipped;
	}

	protected virtual void onFreeze(){}
	protected virtual void onUnfreeze(){}

	/// <summary>
	/// Marks this object frozen, runs onFreeze, then recurses into every ObjBase on each direct
	/// child. A child without an ObjBase ends the walk there, so its descendants stay unfrozen.
	/// </summary>
	public void freeze()
	{
		if (ignoreFreeze)
			return;

		frozen = true;
		onFreeze();
		if (transform.childCount > 0)
		{
			for(int i=0; i<transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				if (child != null)
				{
					ObjBase[] objs = child.GetComponents<ObjBase>();
					if (objs != null && objs.Length > 0)
					{
						foreach(ObjBase obj in objs)
							obj.freeze();
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors freeze, with the same ignoreFreeze cut-off and the same stop at children that carry
	/// no ObjBase.
	/// </summary>
	public void unfreeze()
	{
		if (ignoreFreeze)
			return;

		frozen = false;
		onUnfreeze();
		if (transform.childCount > 0)
		{
			for(int i=0; i<transform.childCount; i++)
			{
				GameObject child = transform.GetChild(i).gameObject;
				{
					ObjBase[] objs = child.GetComponents<ObjBase>();
					if (objs != null && objs.Length > 0)
					{
						foreach(ObjBase obj in objs)
							obj.unfreeze();
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a Hashtable from alternating keys and values; e.g. Hash("speed", 2f, "loop", true)
	/// gives two entries. An odd count logs an error and returns null, and a repeated key makes
	/// Hashtable.Add throw.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length/2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Error: Hash requires an even number of arguments!");
			return null;
		}
		else
		{
			for(int i = 0;i <= args.Length-2;i+=2) {
				hashTable.Add(args[i],args[i+1]);
			}
			return hashTable;
		}
	}
	
	private static string invertString(string str)
	{
		string s2 = string.Empty;
		for(int i=0; i<str.Length; i++)
			s2 += str[str.Length-i-1].ToString();
		return s2;
	}
	
	/// <summary>
	/// Groups digits in threes from the right: it reverses the string, puts a space before every
	/// third character starting with the first, then reverses back. For 1234, the reversed 4321
	/// becomes " 432 1", which reverses to "1 234 ", so the result ends with a space.
	/// </summary>
	public static string intToString(int n)
	{
		string s2 = null;
		string nStr = n.ToString();
		nStr = invertString(nStr);
		for(int i=0; i<nStr.Length; i++)
		{
			if (i - Mathf.FloorToInt(i/3)*3 == 0) s2 += " ";
			s2 += nStr[i];
		}
		return invertString(s2);
	}
	
	/// <summary>
	/// With a BoxCollider, it tests only x and y against half of box.size around position plus
	/// center, ignoring z, rotation and scale. Without one, it casts a ray from the main camera
	/// through pos's screen point, and the test passes only if the first hit is this GameObject.
	/// </summary>
	public bool PointInRange(Vector3 pos) 
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) 
		{
			Vector3 center = transform.position+box.center;
			if (Mathf.Abs(pos.x - center.x) <= box.size.x/2 && Mathf.Abs(pos.y - center.y) <= box.size.y/2) 
				return true;
			return false;
		}
		RaycastHit hit;
		// The Raycast return value is not checked; on a miss hit.collider stays null, so the test
		// fails.
		Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(pos)), out hit);
		if (hit.collider != null && hit.collider.gameObject.GetInstanceID() == gameObject.GetInstanceID())
			return true;
		return false;
	}
	
	/// <summary>
	/// Returns the first material alpha it finds. It checks this renderer first, otherwise only the
	/// first child's subtree, because the loop returns on its first pass; it gives 1 when that path
	/// has no renderer.
	/// </summary>
	public static float GetAlpha(GameObject obj)
	{
		Renderer rend = obj.GetComponent<Renderer>();
		if (rend != null && rend.material != null)
			return rend.material.color.a;
		if (obj.transform.childCount > 0)
		{
			for(int i=0; i<obj.transform.childCount; i++)
			{
				return GetAlpha(obj.transform.GetChild(i).gameObject);
			}
		}
		return 1.0f;
	}
	
	public float GetAlpha()
	{
		return GetAlpha(gameObject);
	}
	
	/// <summary>
	/// Unlike GetAlpha, sets the alpha on every renderer in the whole subtree.
	/// </summary>
	public static void SetAlpha(GameObject obj, float a)
	{
		Renderer rend = obj.GetComponent<Renderer>();
		if (rend != null && rend.material != null)
		{
			Color c = rend.material.color;
			c.a = a;
			rend.material.color =c; 
		}
		if (obj.transform.childCount > 0)
		{
			for(int i=0; i<obj.transform.childCount; i++)
			{
				SetAlpha(obj.transform.GetChild(i).gameObject, a);
			}
		}
	}
	
	public void SetAlpha(float a)
	{
		SetAlpha(gameObject, a);
	}
	
	public void RedrawSprite()
	{
		RedrawSprite(gameObject);
	}
	
	/// <summary>
	/// Redraws a SpriteTextureMap2D if one is present, otherwise a Sprite2D, never both on one
	/// object, then recurses into every child.
	/// </summary>
	public void RedrawSprite(GameObject obj)
	{
		SpriteTextureMap2D sprite = obj.GetComponent<SpriteTextureMap2D>();
		if (sprite != null)
		{
			sprite.Redraw();
		}
		else
		{
			Sprite2D sprite2d = obj.GetComponent<Sprite2D>();
			if (sprite2d != null)
				sprite2d.Redraw();
		}
		
		if (obj.transform.childCount > 0)
		{
			for(int i=0; i<obj.transform.childCount; i++)
			{
				RedrawSprite(obj.transform.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// One entry per clip array passed to playAnimation(ref); each entry keeps that array's
	/// Randomizer so repeated calls reuse its state.
	/// </summary>
	AnimationData[]	  animDataList = null;

	/// <summary>
	/// Matches by array reference, not by contents, so an equal but separate array gets its own
	/// entry.
	/// </summary>
	AnimationData getAnimData(ref AnimationClip[] clips)
	{
		if (animDataList != null)
		{
			foreach(AnimationData animd in animDataList)
			{
				if (clips == animd.clips)
				{
					return animd;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds or creates the AnimationData for this clip array, appending by array copy. It then
	/// plays the clip at rnd.GetRandom() on the Animation component, adding that component if
	/// missing.
	/// </summary>
	public void playAnimation(ref AnimationClip[] clips)
	{
		Randomizer rnd = null;

		if (animDataList != null)
		{
			AnimationData animData = getAnimData(ref clips);
			if (animData != null)
			{
				rnd = animData.rnd;
			}
			else
			{
				rnd = new Randomizer(clips.Length);
				animData = new AnimationData();
				animData.clips = clips;
				animData.rnd = rnd;

				AnimationData[] temp = new AnimationData[animDataList.Length+1];
				animDataList.CopyTo(temp, 0);
				temp[temp.Length-1] = animData;
				animDataList = temp;
			}
		}
		else
		{
			rnd = new Randomizer(clips.Length);
			animDataList = new AnimationData[]{new AnimationData()};
			animDataList[0].clips = clips;
			animDataList[0].rnd = rnd;
		}
		
		AnimationClip clip = clips[rnd.GetRandom()];
		Animation anime = GetComponent<Animation>();
		if (anime == null)
			anime = gameObject.AddComponent<Animation>();
		PlayAnimation(anime, clip);
	}

	public void playAnimation(AnimationClip clip)
	{
		Animation anime = GetComponent<Animation>();
		if (anime == null)
			anime = gameObject.AddComponent<Animation>();
		PlayAnimation(anime, clip);
	}
	
	public int getChildCount()
	{
		return GetChildCount(gameObject);
	}
	
	// non-static
	public List<GameObject> GetChildsList()
	{
		return GetChildsList(gameObject);
	}
	
	// non-static
	public GameObject[] GetChilds()
	{
		List<GameObject> list = GetChildsList();
		if (list != null)
			return list.ToArray();
		return null;
	}
	
	// non-static
	public void delete()
	{
		Delete(gameObject);
	}
	
	/// <summary>
	/// Destroys children from the last index down, because DestroyImmediate removes each child at
	/// once and shifts later indices. It then clears and destroys the mesh and shared mesh before
	/// destroying the object itself.
	/// </summary>
	static void deleteObj(GameObject gameObj)
	{
		for(int i=gameObj.transform.childCount-1; i>=0; i--)
			deleteObj(gameObj.transform.GetChild(i).gameObject);
		MeshFilter meshFiler = gameObj.GetComponent<MeshFilter>();
		if (meshFiler != null)
		{
			if (meshFiler.mesh != null)
			{
				meshFiler.mesh.Clear();
				Object.DestroyImmediate(meshFiler.mesh);
			}
			if (meshFiler.sharedMesh != null)
			{
				meshFiler.sharedMesh.Clear();
				Object.DestroyImmediate(meshFiler.sharedMesh);
			}
		}
		Object.DestroyImmediate(gameObj);
		if (meshFiler != null)
			Object.DestroyImmediate(meshFiler);
	}
	
	public static void Delete(GameObject obj)
	{
		if (obj != null)
		{
			deleteObj(obj);
		}
	}
	
	protected void Delete()
	{
		Delete(this.gameObject);
	}
	
	/// <summary>
	/// Counts all descendants, not only direct children; e.g. two children with one child each
	/// gives 2 + 1 + 1 = 4.
	/// </summary>
	public static int GetChildCount(GameObject obj)
	{
		if (obj == null)
			return 0;
		int cnt = obj.transform.childCount;
		for(int i=0; i<obj.transform.childCount; i++)
		{
			cnt += GetChildCount(obj.transform.GetChild(i).gameObject);
		}
		return cnt;
	}
	
	/// <summary>
	/// Lists the direct children of the first object named containerName below parentObj; returns
	/// null if there is no such container or it has no children.
	/// </summary>
	public static List<GameObject> GetChildsList(GameObject parentObj, string containerName)
	{
		GameObject cont = findWithNameDeep(parentObj, containerName);
		if (cont != null && cont.transform.childCount > 0)
		{
			List<GameObject> objs = new List<GameObject>();
			for(int i=0; i<cont.transform.childCount; i++)
			{
				objs.Add(cont.transform.GetChild(i).gameObject);
			}
			return objs;
		}
		return null;
	}
	
	/// <summary>
	/// Returns null rather than an empty list for a childless object, which the GetChilds overloads
	/// pass on as a null array.
	/// </summary>
	public static List<GameObject> GetChildsList(GameObject parentObj)
	{
		if (parentObj.transform.childCount > 0)
		{
			List<GameObject> objs = new List<GameObject>();
			for(int i=0; i<parentObj.transform.childCount; i++)
			{
				objs.Add(parentObj.transform.GetChild(i).gameObject);
			}
			return objs;
		}
		return null;
	}
	
	public static GameObject[] GetChilds(GameObject parentObj)
	{
		List<GameObject> list = GetChildsList(parentObj);
		if (list != null)
			return list.ToArray();
		return null;
	}
	
	public static GameObject[] GetChilds(GameObject parentObj, string containerName)
	{
		List<GameObject> list = GetChildsList(parentObj, containerName);
		if (list != null)
			return list.ToArray();
		return null;
	}
	
	/// <summary>
	/// Registers the clip under its name if the Animation lacks it and makes it the default clip,
	/// without playing.
	/// </summary>
	public static void SetAnimation(Animation anime, AnimationClip clip)
	{
		if (anime != null && clip != null)
		{
			if (anime.GetClip(clip.name) == null)
			{
				anime.AddClip(clip, clip.name);
			}
			anime.clip = anime.GetClip(clip.name);
		}
	}
	
	/// <summary>
	/// A positive duration sets the speed so the clip lasts that long; e.g. a 2 s clip with
	/// duration 4 runs at speed 0.5. Zero or a negative duration keeps the current speed.
	/// </summary>
	public static void PlayAnimation(Animation anime, AnimationClip clip, float duration)
	{
		if (anime != null && clip != null)
		{
			if (anime.GetClip(clip.name) == null)
			{
				anime.AddClip(clip, clip.name);
			}
			anime.clip = anime.GetClip(clip.name);
			if (duration > 0.0f)
				SetAnimationSpeed(anime, anime.clip.length/duration);
			anime.Play();
		}
	}
	
	public static void PlayAnimation(Animation anime, AnimationClip clip)
	{
		PlayAnimation(anime, clip, -1.0f);
	}
	
	/// <summary>
	/// Only the state of the current default clip is changed.
	/// </summary>
	public static void SetAnimationSpeed(Animation anime, float speed)
	{
		if (anime != null && anime.clip != null)
		{
			AnimationState state = anime[anime.clip.name];
			if (state != null)
			{
				state.speed = speed;
			}
		}
	}
	
	/// <summary>
	/// Checks objParent itself first, then its children depth-first, stopping at the first match.
	/// </summary>
	public static GameObject findObjectById(GameObject objParent, int id)
	{
		if (objParent.GetInstanceID() == id)
			return objParent;
		GameObject finder = null;
		if (objParent.transform.childCount > 0)
		{
			for(int i=0; i<objParent.transform.childCount; i++)
			{
				if (finder != null) break;
				finder = findObjectById(objParent.transform.GetChild(i).gameObject, id);
			}
		}
		
		return finder;
	}
	
	/// <summary>
	/// Scans only the given objects without descending into their children; null entries are
	/// skipped.
	/// </summary>
	public static GameObject findObjectById(GameObject[] objs, int id)
	{
		if (objs != null)
		{
			foreach(GameObject obj in objs)
			{
				if (obj != null && obj.GetInstanceID() == id) 
					return obj;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same scan as the array form; each element must be a GameObject or the cast throws.
	/// </summary>
	public static GameObject findObjectById(ArrayList objs, int id)
	{
		if (objs != null && objs.Count > 0)
		{
			for(int i=0; i<objs.Count; i++)
			{
				GameObject obj = (GameObject)objs[i];
				if (obj != null && obj.GetInstanceID() == id) 
					return obj;
			}
		}
		return null;
	}
}
