/*
 * Draws one named picture from a texture atlas as a textured quad. rebuild finds the atlas by the
 * renderer's main texture name and fetches the item for pictureName. It then converts the item's
 * pixel rect into 0..1 UVs, takes its sprite size, sets the pivot from the item's offset, and
 * builds or resizes the shared mesh. The pivot is kept as fractions of size, and scale multiplies
 * size so setSize can stretch the quad while size stays the atlas size. Update keeps retrying
 * rebuild while no item has been found.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Sprites/SpriteTextureMap 2D")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SpriteTextureMap2D : ObjBase
{
	private TextureMapPlist   texMap;
	private TextureMapItem    mapItem;
	
	[SerializeField]
	private string            pictureName = "none";
	private string            lastPictureName;
	
	private MeshFilter        meshFilter;
	private MeshRenderer      meshRenderer;
	
	/// <summary>
	/// Pivot as a fraction of size; the default of (0.5, 0.5) puts the quad's centre at the object
	/// origin.
	/// </summary>
	[SerializeField]
	private Vector2           zero 		  = Vector2.one / 2f;
	[SerializeField]
	private Vector2           zeroOffset  = Vector2.zero;
	private Vector2           size 		  = Vector2.one;
	
	/// <summary>
	/// Ratio of the requested size to the atlas size, set by setSize and applied in InitializeMesh.
	/// </summary>
	private Vector2           scale       = Vector2.one;
	/// <summary>
	/// UV rectangle normalised to 0..1 by setTextureCoords.
	/// </summary>
	private Rect              textureCoords = Rect.MinMaxRect(0, 0, 1, 1);
	
	private Mesh              meshSample;
	
	private Rect NonNormalizedTextureCoords
	{
		get
		{
			Rect textureCoords  = this.textureCoords;
			Vector2 textureSize = TextureSize;
	
			if (textureSize != Vector2.zero)
			{
				textureCoords.xMin *= textureSize.x;
				textureCoords.xMax *= textureSize.x;
				textureCoords.yMin *= textureSize.y;
				textureCoords.yMax *= textureSize.y;
			}
			
			return textureCoords;
		}
	}
		
	/// <summary>
	/// Returns zero when the renderer, material or texture is missing; setTextureCoords then leaves
	/// the rect unscaled.
	/// </summary>
	private Vector2 TextureSize
	{
		get
		{
			if (meshRenderer == null)
				return Vector2.zero;
			
			Material sharedMaterial = meshRenderer.sharedMaterial;
				
			if (sharedMaterial == null)
				return Vector2.zero;
			
			Texture mainTexture = sharedMaterial.mainTexture;
				
			if (mainTexture == null)
				return Vector2.zero;
				
			return new Vector2(mainTexture.width, mainTexture.height);
		}
	}
	
	public string PictureName
	{
		get
		{
			return pictureName;
		}
		
		set
		{
			// When the stored name differs from the last name built, the shared mesh is cleared
			// and detached so that InitializeMesh instantiates a new one.
			if (pictureName != lastPictureName && pictureName != null && pictureName.Length > 0)
			{
					if (meshFilter != null && meshFilter.sharedMesh != null)
					{
						meshFilter.sharedMesh.Clear();
						meshFilter.sharedMesh = null;
					}
			}
			
			setPictureName(value);
		}
	}
	
	public Vector2 Zero
	{
		get
		{
			return Vector2.Scale(zero, size);
		}
		
		set
		{
     
			// Stores the pivot as fractions of size and ignores the value when size has a zero
			// component. Example: size (100, 50) with value (50, 25) gives zero (0.5, 0.5).
			if (size.x != 0 && size.y != 0)
      {
				zero = new Vector2(value.x / size.x, value.y / size.y);
      }
		}

	}
	
	public Vector2 ZeroOffset
	{
		get
		{
			return Vector2.Scale(zeroOffset, size);
		}
		
		set
		{
      
			if (size.x != 0 && size.y != 0)
      {
        
				zeroOffset = new Vector2(value.x / size.x, value.y / size.y);
      }
		}

	}
	
	
	private void Awake()
	{
		 meshFilter		= GetComponent <MeshFilter>();
		 meshRenderer = GetComponent <MeshRenderer>();
	}
	
	private void Start()
	{
		rebuild();
	}

	private void Update()
	{
		if (mapItem == null && pictureName != null)
			rebuild();
	}

	/// <summary>
	/// Corners go bottom-left, top-left, top-right, bottom-right and are shifted by the pivot. V is
	/// taken as 1 - y, so the atlas rect's y is measured from the top of the texture. For an item
	/// stored rotated in the atlas, the UV corners are cycled by one position so the picture still
	/// appears upright. The two triangles are 0-1-2 and 0-2-3.
	/// </summary>
	private static void ResizeMesh(Mesh mesh, Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{
		Vector3[] vertex		= new Vector3[4]
									{	new Vector3(0, 0, 0),
										new Vector3(0, size.y, 0),
										new Vector3(size.x, size.y, 0),
										new Vector3(size.x, 0, 0)
									};
		
		Vector3 shift 			= Vector2.Scale(zero, size);
		
		for (int i = 0; i < vertex.Length; i++)
		{
			vertex[i] -= shift;
		}

		float xmin 				= textureCoords.xMin;
		float xmax				= textureCoords.xMax;
		float ymin				= textureCoords.yMin;
		float ymax				= textureCoords.yMax;

		Vector2[] uv	= new Vector2[4]
							{	new Vector2(xmin, 1f - ymax), 
								new Vector2(xmin, 1f - ymin), 
								new Vector2(xmax, 1f - ymin), 
								new Vector2(xmax, 1f - ymax)
							};

      if (rotated)
			{
				uv[0] = new Vector2(xmin, 1f - ymin);
				uv[1] = new Vector2(xmax, 1f - ymin);
				uv[2] = new Vector2(xmax, 1f - ymax);
				uv[3] = new Vector2(xmin, 1f - ymax);

			}
		
		int[] triangle			= new int[6]
									{	0, 1, 2, 0, 2, 3
									};
		
		mesh.vertices = vertex;
		mesh.triangles = triangle;
		mesh.uv = uv;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Builds a new mesh with the same geometry as ResizeMesh, without recalculating bounds;
	/// InitializeMesh always calls ResizeMesh right after it, which fills those in.
	/// </summary>
	private static Mesh CreateMesh (Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{
		Vector3[] vertex		= new Vector3[4]
									{	new Vector3(0, 0, 0),
										new Vector3(0, size.y, 0),
										new Vector3(size.x, size.y, 0),
										new Vector3(size.x, 0, 0)
									};
		
		Vector3 shift 			= Vector2.Scale(zero, size);
		
		for (int i = 0; i < vertex.Length; i++)
		{
			vertex[i] -= shift;
		}

		
		float xmin 				= textureCoords.xMin;
		float xmax				= textureCoords.xMax;
		float ymin				= textureCoords.yMin;
		float ymax				= textureCoords.yMax;

		Vector2[] uv	= new Vector2[4]
							{	new Vector2(xmin, 1f - ymax), 
								new Vector2(xmin, 1f - ymin), 
								new Vector2(xmax, 1f - ymin), 
								new Vector2(xmax, 1f - ymax)
							};
								
		if (rotated)
			{
				uv[0] = new Vector2(xmin, 1f - ymin);
				uv[1] = new Vector2(xmax, 1f - ymin);
				uv[2] = new Vector2(xmax, 1f - ymax);
				uv[3] = new Vector2(xmin, 1f - ymax);

			}
		
		int[] triangle			= new int[6]
									{	0, 1, 2, 0, 2, 3
									};

		return new Mesh
		{
			vertices = vertex,
			uv = uv,
			triangles = triangle
		};
	}
	
	private void InitializeMesh()
	{
		if (meshFilter == null)
			return;
		
		// Atlas size times scale: an item of size (64, 32) with scale (2, 1) yields a quad of
		// (128, 32).
		Vector2 localsize = new Vector2(size.x * scale.x, size.y * scale.y);
		
		bool rotated = false;
		
		if (mapItem != null)
			rotated = mapItem.textureRotated;

		
		if (meshFilter.sharedMesh != null)
		{
			ResizeMesh(meshFilter.sharedMesh, localsize, zero + zeroOffset, textureCoords, rotated);
			return;
		}
		
		// meshSample is created once per component, and Instantiate gives the filter its own copy,
		// so resizing never changes the sample.
		if (meshSample == null)
			meshSample = CreateMesh(localsize, zero + zeroOffset, textureCoords, rotated);
		
		meshFilter.sharedMesh = Instantiate(meshSample);
		
		ResizeMesh(meshFilter.sharedMesh, localsize, zero + zeroOffset , textureCoords, rotated);
	}

	public void setZeroOffset(Vector2 offset)
	{
  
		zeroOffset = offset;
  }
  
	public Vector2 getZeroOffset()
	{
		return zeroOffset;
  }

	public void UpdateMesh()
	{
		rebuild();
	}

	private void setTextureCoords(Rect newTexCoords)
	{
		textureCoords = newTexCoords;
		
		Vector2 textureSize = TextureSize;
	
		if (textureSize != Vector2.zero)
		{
				// Pixel rect to normalised UVs: an xMin of 128 on a texture 512 wide becomes 0.25.
				textureCoords.xMin /= textureSize.x;
				textureCoords.xMax /= textureSize.x;
				textureCoords.yMin /= textureSize.y;
				textureCoords.yMax /= textureSize.y;
		}
	}
	
	private void setZero()
	{
		Vector2 ofs = Vector2.zero;
		
		if (mapItem != null)
			ofs = mapItem.spriteOffset;
		
		// Pivot is the centre minus the atlas offset: size (100, 50) with offset (10, 0) gives
		// Zero (40, 25), stored as zero (0.4, 0.5).
		Zero = new Vector2(size.x / 2f - ofs.x, size.y / 2f - ofs.y);
	}
	
	public void setPictureName(string str)
	{
		this.pictureName = str;
		
		// Rebuilds only when the name really changes and is not null or empty.
		if (pictureName != lastPictureName && pictureName != null && pictureName.Length > 0)
		{
			lastPictureName = pictureName;
			
			rebuild();
		}
	}
	
	public string getPictureName()
	{
		return this.pictureName;
	}
	
	public void Redraw()
	{
		rebuild();
	}
	
	private void rebuild()
	{
		string texName = null;
		
		if (GetComponent <Renderer>() != null && GetComponent <Renderer>().sharedMaterial != null && GetComponent <Renderer>().sharedMaterial.mainTexture != null)
			texName = GetComponent <Renderer>().sharedMaterial.mainTexture.name;
		
		// Reloads the atlas only when the renderer's texture name differs from the atlas currently
		// held.
		if (texMap == null || texMap.getPlistFileName() != texName)
		{
			texMap 	= ResourceManager.getAtlas(texName);
		}

		mapItem	= texMap.getItem(pictureName);
		
		if (mapItem != null)
		{
			setTextureCoords(mapItem.textureRect);
			size 	= mapItem.spriteSize;
			
			setZero();
			
			InitializeMesh();
		}
		else
		{
			// not found item
			initEmpty();
		}
	}
	
	/// <summary>
	/// With size zero, the Zero setter ignores the new pivot, so zero keeps its old value and the
	/// mesh collapses to a point.
	/// </summary>
	private void initEmpty()
	{
		size 	= Vector2.zero;
			
		setZero();
			
		InitializeMesh();
	}
	
	public TextureMapPlist getTexMap()
	{
		return texMap;
	}
	
	
	public TextureMapItem getMapItem()
	{
		return mapItem;
	}
	
	public Vector2 getSize()
	{
		return size;
	}
	
	public Vector2 getSourceSize()
	{
		Vector2 ss = Vector2.zero;
		
		if (mapItem != null)
			ss = mapItem.spriteSourceSize;
		
		return ss;
	}
	
	public Vector2 getOffset()
	{
		Vector2 ofs = Vector2.zero;
		
		if (mapItem != null)
			ofs = mapItem.spriteOffset;
	
		return ofs;
	}
	
	public void setAlpha(float a)
	{
		// Renderer.material gives this renderer its own material instance, so the alpha change
		// does not reach other objects sharing the material.
		Color col = GetComponent <Renderer>().material.color;
		col.a = a;
		
		GetComponent <Renderer>().material.color = col;
	}
	
	public float getAlpha()
	{
		return GetComponent <Renderer>().material.color.a;
	}
	
	public void setSize(Vector2 size)
	{
		// Size stays the atlas size after rebuild, so only scale carries the request: an atlas
		// size of (64, 32) asked for (128, 32) gives scale (2, 1).
		scale = new Vector2(size.x / this.size.x, size.y / this.size.y);
		rebuild();
	}
}
