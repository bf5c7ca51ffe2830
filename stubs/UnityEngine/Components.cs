// Stand-in for Unity's built-in components and assets (renderers, materials, meshes, text meshes, lights,
// audio, animation, colliders, rigidbodies, joints): data holders that keep what the code sets. Nothing is
// drawn, heard or simulated; a played clip or sound counts as playing for its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear ()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		/// <summary>
		/// Both do nothing here; Unity computes the mesh's bounds and normals from its vertices.
		/// </summary>
		public void RecalculateBounds () { }
		public void RecalculateNormals () { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool ownMesh;

		/// <summary>The object's own copy of the shared mesh, made on first use, as in Unity.</summary>
		public Mesh mesh {
			get {
				if (!ownMesh || sharedMesh == null) {
					sharedMesh = sharedMesh == null ? new Mesh () : (Mesh)sharedMesh.CloneAsset ();
					ownMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = true; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		/// <summary>The renderer's own copy of the shared material, made on first use, as in Unity.</summary>
		public Material material {
			get {
				if (!ownMaterial || sharedMaterial == null) {
					sharedMaterial = sharedMaterial == null ? new Material () : (Material)sharedMaterial.CloneAsset ();
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Color color = Color.white;
		public int fontSize;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] float playStart = -1f;
		[NonSerialized] float playLength;

		public void Play ()
		{
			playStart = Time.time;
			playLength = clip == null ? 0f : clip.length;
		}

		/// <summary>
		/// With loop set this stays true even when no clip was given, while Unity reports false for
		/// a source without a clip.
		/// </summary>
		public bool isPlaying { get { return playStart >= 0f && (loop || Time.time < playStart + playLength); } }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float length { get { return clip == null ? 0f : clip.length; } }
		internal float startedAt = -1f;
	}

	/// <summary>Keeps its clips; a played clip counts as playing for its length at its speed.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States ()
		{
			if (states == null) {
				states = new Dictionary<string, AnimationState> ();
				foreach (AnimationClip c in clips)
					if (c != null)
						AddClip (c, c.name);
				if (clip != null && !states.ContainsKey (clip.name))
					AddClip (clip, clip.name);
			}
			return states;
		}

		public void AddClip (AnimationClip c, string newName)
		{
			States () [newName] = new AnimationState { name = newName, clip = c };
		}

		public AnimationClip GetClip (string clipName)
		{
			AnimationState s;
			return States ().TryGetValue (clipName, out s) ? s.clip : null;
		}

		public AnimationState this [string clipName] {
			get {
				AnimationState s;
				return States ().TryGetValue (clipName, out s) ? s : null;
			}
		}

		public bool Play ()
		{
			return clip != null && Play (clip.name);
		}

		public bool Play (string clipName)
		{
			AnimationState s = this [clipName];
			if (s == null)
				return false;
			foreach (AnimationState other in States ().Values)
				other.startedAt = -1f;
			s.startedAt = Time.time;
			// Unlike Unity, time stays at zero while the clip plays; only startedAt measures its
			// progress.
			s.time = 0;
			return true;
		}

		public void Stop ()
		{
			foreach (AnimationState s in States ().Values)
				s.startedAt = -1f;
		}

		public void Stop (string clipName)
		{
			AnimationState s = this [clipName];
			if (s != null)
				s.startedAt = -1f;
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in States ().Values)
					if (s.startedAt >= 0f && (Time.time - s.startedAt) * Math.Abs (s.speed) < s.length)
						return true;
				return false;
			}
		}
	}

	/// <summary>Records the triggers that the code sets.</summary>
	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string> ();
		/// <summary>
		/// The name is only appended; no state machine runs, unlike Unity.
		/// </summary>
		public void SetTrigger (string triggerName) { triggers.Add (triggerName); }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public Collider collider;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>Holds its values; forces are summed but nothing moves.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		[NonSerialized] public Vector3 force;
		[NonSerialized] bool sleeping;

		public void AddForce (Vector3 f) { force += f; }
		/// <summary>
		/// The mode is ignored here, while in Unity it decides whether f is a force, an
		/// acceleration, an impulse or a velocity change.
		/// </summary>
		public void AddForce (Vector3 f, ForceMode mode) { force += f; }
		/// <summary>
		/// Unity applies torque through the body's inertia during the physics step; here
		/// angularVelocity changes at once by the torque over the mass.
		/// </summary>
		public void AddTorque (float x, float y, float z) { angularVelocity += new Vector3 (x, y, z) / mass; }
		public void Sleep () { sleeping = true; }
		public void WakeUp () { sleeping = false; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
	}

	public class HingeJoint : Joint { }
	public class FixedJoint : Joint { }
}
