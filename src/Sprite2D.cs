using UnityEngine;

/// <summary>
/// A quad of Size centred on the object, showing TextureCoords (pixels of the main texture) or,
/// while those are empty, the whole texture.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Sprite2D : ObjBase
{
	[SerializeField]
	private Vector2           size          = Vector2.one;
	[SerializeField]
	private Rect              textureCoords = new Rect(0, 0, 0, 0);

	private MeshFilter        meshFilter;

	public Vector2 Size
	{
		get
		{
			return size;
		}
	}

	public Rect TextureCoords
	{
		get
		{
			return textureCoords;
		}

		set
		{
			textureCoords = value;
		}
	}

	private void Awake()
	{
		meshFilter = GetComponent <MeshFilter>();
	}

	private void Start()
	{
		UpdateMesh();
	}

	private Vector2 TextureSize
	{
		get
		{
			Renderer rend = GetComponent <Renderer>();
			if (rend == null || rend.sharedMaterial == null || rend.sharedMaterial.mainTexture == null)
				return Vector2.zero;

			Texture mainTexture = rend.sharedMaterial.mainTexture;
			return new Vector2(mainTexture.width, mainTexture.height);
		}
	}

	/// <summary>
	/// Rebuilds the quad. Texture coordinates count y downward, as in the atlases, so V is
	/// 1 - y / height.
	/// </summary>
	public void UpdateMesh()
	{
		float xmin = 0, xmax = 1, ymin = 0, ymax = 1;
		Vector2 textureSize = TextureSize;
		if (textureCoords.width != 0 && textureCoords.height != 0 && textureSize != Vector2.zero)
		{
			xmin = textureCoords.xMin / textureSize.x;
			xmax = textureCoords.xMax / textureSize.x;
			ymin = textureCoords.yMin / textureSize.y;
			ymax = textureCoords.yMax / textureSize.y;
		}

		Vector2 half = size / 2f;
		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null)
		{
			mesh = new Mesh();
			meshFilter.sharedMesh = mesh;
		}
		mesh.Clear();
		mesh.vertices = new Vector3[4]
							{	new Vector3(-half.x, -half.y, 0),
								new Vector3(-half.x,  half.y, 0),
								new Vector3( half.x,  half.y, 0),
								new Vector3( half.x, -half.y, 0)
							};
		mesh.uv = new Vector2[4]
							{	new Vector2(xmin, 1f - ymax),
								new Vector2(xmin, 1f - ymin),
								new Vector2(xmax, 1f - ymin),
								new Vector2(xmax, 1f - ymax)
							};
		mesh.triangles = new int[6] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateBounds();
	}

	public void Redraw()
	{
		UpdateMesh();
	}

	public void setSize(Vector2 size)
	{
		this.size = size;
		UpdateMesh();
	}

	/// <summary>
	/// Renderer.material gives this renderer its own material, so the shared one keeps its alpha.
	/// </summary>
	public void setAlfa(float a)
	{
		Color col = GetComponent <Renderer>().material.color;
		col.a = a;
		GetComponent <Renderer>().material.color = col;
	}

	public float getAlfa()
	{
		return GetComponent <Renderer>().material.color.a;
	}
}
