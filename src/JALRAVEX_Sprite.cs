/*
 * Builds and refreshes one textured quad from a single frame of a texture atlas, in edit mode as
 * well as play mode. Inspector fields and property setters store layout settings and raise a dirty
 * flag. Once an atlas and a frame are both bound, Update computes the quad's size and position,
 * applies alignment, frame margins and clipping, and writes four vertices, two triangles and
 * matching UVs. It also fetches a material from the atlas. Start restores the atlas and frame
 * references from their stored names before the first rebuild.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class JALRAVEX_Sprite : MonoBehaviour
{
	[SerializeField]
	protected JALRAVEX_Textures _Textures = null;
	[SerializeField]
	public JALRAVEX_TextureAtlas _TextureAtlas = null;
	[SerializeField]
	protected JALRAVEX_Texture _Texture = null;
	[SerializeField]
	protected string _ShaderName = null;
	[SerializeField]
	protected bool _IsUnique = false;
	[SerializeField]
	protected string _TextureName = "_MainTex";
	[SerializeField]
	protected float _Width = 0;
	[SerializeField]
	protected float _Height = 0;
	[SerializeField]
	protected float _X = 0;
	[SerializeField]
	protected float _Y = 0;
	[SerializeField]
	protected float _Z = 0;
	[SerializeField]
	protected bool _FitToCollider = false;
	[SerializeField]
	protected float _FitScaleX = 0;
	[SerializeField]
	protected float _FitScaleY = 0;
	[SerializeField]
	protected bool _KeepRatio = false;
	[SerializeField]
	protected bool _FlipHorizontal = false;
	[SerializeField]
	protected bool _FlipNormals = false;
	/// <summary>
	/// Clip values are fractions of the quad. ClipX and ClipY move the left and bottom edges
	/// inward, while ClipWidth and ClipHeight place the right and top edges, so 0 and 1 leave the
	/// quad whole.
	/// </summary>
	[SerializeField]
	protected float _ClipX = 0;
	[SerializeField]
	protected float _ClipY = 0;
	[SerializeField]
	protected float _ClipWidth = 1;
	[SerializeField]
	protected float _ClipHeight = 1;
	[SerializeField]
	protected int _HorizontalAlignment = 0;
	[SerializeField]
	protected int _VerticalAlignment = 0;
	[SerializeField]
	protected bool _UseOriginalSize = false;
	[SerializeField]
	protected string _FrameName = string.Empty;
	[SerializeField]
	protected string _TextureAtlasName = string.Empty;
	[SerializeField]
	protected float _ActualWidth = 0;
	[SerializeField]
	protected float _ActualHeight = 0;
	[SerializeField]
	protected float _SizeFactor = 1;
	[SerializeField]
	protected bool _PixelPerfect = false;

	/// <summary>
	/// Dirty flag raised by the setters; Update rebuilds while it is set and clears it only at the
	/// end of a rebuild that completed.
	/// </summary>
	protected bool changed = false;
	/// <summary>
	/// Forces a rebuild in play mode until the first frame on which an atlas and a frame are both
	/// bound.
	/// </summary>
	protected bool firstFrame = true;
	/// <summary>
	/// When true, the absolute transform scale is divided out of the quad's extent, so its width
	/// and height stay at the computed size once the transform scale is applied.
	/// </summary>
	public bool useScale = false;

	public float ActualWidth
	{
		get
		{
			return _ActualWidth;
		}
	}

	public float ActualHeight
	{
		get
		{
			return _ActualHeight;
		}
	}

	public float SizeFactor
	{
		get
		{
			return _SizeFactor;
		}
		set
		{
			_SizeFactor = value;
			changed = true;
		}
	}

	public bool UseOriginalSize
	{
		get
		{
			return _UseOriginalSize;
		}
		set
		{
			_UseOriginalSize = value;
			changed = true;
		}
	}

	public bool PixelPerfect
	{
		get
		{
			return _PixelPerfect;
		}
		set
		{
			_PixelPerfect = value;
			changed = true;
		}
	}

	public int HorizontalAlignment
	{
		get
		{
			return _HorizontalAlignment;
		}
		set
		{
			_HorizontalAlignment = value;
			changed = true;
		}
	}

	public int VerticalAlignment
	{
		get
		{
			return _VerticalAlignment;
		}
		set
		{
			_VerticalAlignment = value;
			changed = true;
		}
	}

	public bool FlipHorizontal
	{
		get
		{
			return _FlipHorizontal;
		}
		set
		{
			_FlipHorizontal = value;
			changed = true;
		}
	}

	public bool FlipNormals
	{
		get
		{
			return _FlipNormals;
		}
		set
		{
			_FlipNormals = value;
			changed = true;
		}
	}

	public bool KeepRatio
	{
		get
		{
			return _KeepRatio;
		}
		set
		{
			_KeepRatio = value;
			changed = true;
		}
	}

	public float Width
	{
		get
		{
			return _Width;
		}
		set
		{
			_Width = value;
			changed = true;
		}
	}

	public float Height
	{
		get
		{
			return _Height;
		}
		set
		{
			_Height = value;
			changed = true;
		}
	}

	public float ClipWidth
	{
		get
		{
			return _ClipWidth;
		}
		set
		{
			_ClipWidth = value;
			changed = true;
		}
	}

	public float ClipHeight
	{
		get
		{
			return _ClipHeight;
		}
		set
		{
			_ClipHeight = value;
			changed = true;
		}
	}

	public float ClipX
	{
		get
		{
			return _ClipX;
		}
		set
		{
			_ClipX = value;
			changed = true;
		}
	}

	public float ClipY
	{
		get
		{
			return _ClipY;
		}
		set
		{
			_ClipY = value;
			changed = true;
		}
	}

	public float X
	{
		get
		{
			return _X;
		}
		set
		{
			_X = value;
			changed = true;
		}
	}

	public float Z
	{
		get
		{
			return _Z;
		}
		set
		{
			_Z = value;
			changed = true;
		}
	}

	public float Y
	{
		get
		{
			return _Y;
		}
		set
		{
			_Y = value;
			changed = true;
		}
	}

	public float FitScaleX
	{
		get
		{
			return _FitScaleX;
		}
		set
		{
			_FitScaleX = value;
			changed = true;
		}
	}

	public float FitScaleY
	{
		get
		{
			return _FitScaleY;
		}
		set
		{
			_FitScaleY = value;
			changed = true;
		}
	}

	public bool IsUnique
	{
		get
		{
			return _IsUnique;
		}
		set
		{
			_IsUnique = value;
			changed = true;
		}
	}

	public bool FitToCollider
	{
		get
		{
			return _FitToCollider;
		}
		set
		{
			_FitToCollider = value;
			changed = true;
		}
	}

	/// <summary>
	/// Every read runs Shader.Find on the stored name; the setter keeps only the shader's name.
	/// </summary>
	public Shader Shader
	{
		get
		{
			return Shader.Find(_ShaderName);
		}
		set
		{
			_ShaderName = value.name;
			changed = true;
		}
	}

	public string ShaderName
	{
		get
		{
			return _ShaderName;
		}
		set
		{
			_ShaderName = value;
			changed = true;
		}
	}

	public string FrameName
	{
		// The getter reads the name from the bound frame, not from _FrameName. The setter leaves
		// the frame unchanged when there is no atlas or no frame with that name.
		get
		{
			if (Texture != null)
				return Texture.name;
			return string.Empty;
		}
		set
		{
			if (TextureAtlas != null)
			{
				for (int i = 0; i < TextureAtlas.Textures.Length; i++)
				{
					if (TextureAtlas.Textures[i].name == value)
					{
						Texture = TextureAtlas.Textures[i];
						_FrameName = Texture.name;
						break;
					}
				}
			}
		}
	}

	public int FrameNum
	{
		// The getter returns the frame's own Index field. The setter indexes the atlas Textures
		// array and changes the frame only when the number is below the array length and names a
		// different frame.
		get
		{
			if (Texture == null)
				return 0;
			return Texture.Index;
		}
		set
		{
			if (_TextureAtlas != null && _TextureAtlas.Textures.Length > value && Texture != TextureAtlas.Textures[value])
				Texture = TextureAtlas.Textures[value];
		}
	}

	public JALRAVEX_Textures Textures
	{
		get
		{
			return _Textures;
		}
		set
		{
			_Textures = value;
			changed = true;
		}
	}

	public JALRAVEX_TextureAtlas TextureAtlas
	{
		get
		{
			return _TextureAtlas;
		}
		set
		{
			_TextureAtlas = value;
			if (_TextureAtlas != null)
				_TextureAtlasName = _TextureAtlas.name;
			else
				_TextureAtlasName = string.Empty;
			changed = true;
		}
	}

	public JALRAVEX_Texture Texture
	{
		get
		{
			return _Texture;
		}
		set
		{
			_Texture = value;
			if (_Texture != null)
				_FrameName = _Texture.name;
			else
				_FrameName = string.Empty;
			changed = true;
		}
	}

	public string TextureName
	{
		get
		{
			return _TextureName;
		}
		set
		{
			_TextureName = value;
			changed = true;
		}
	}

	// Use this for initialization
	void Start()
	{
		// If no shader is found under the stored name, the name is reset through the setter to
		// that of Unlit/Transparent.
		if (Shader == null)
			Shader = Shader.Find("Unlit/Transparent");
		// Each sprite gets a new mesh, so the vertex writes in Update do not touch a mesh shared
		// with another object.
		GetComponent<MeshFilter>().sharedMesh = new Mesh();

		if (_TextureAtlas != null)
			_TextureAtlasName = _TextureAtlas.name;

		// Rebinds the atlas by its stored name when the reference is lost; this throws if no
		// JALRAVEX_Textures exists in the scene.
		if (_TextureAtlas == null && _TextureAtlasName != string.Empty)
		{
			JALRAVEX_Textures textures = FindObjectOfType<JALRAVEX_Textures>();
			foreach (JALRAVEX_TextureAtlas atlas in textures.TextureAtlases)
			{
				if (atlas.name == _TextureAtlasName)
				{
					_TextureAtlas = atlas;
					break;
				}
			}
		}

		if (_Texture != null)
			_FrameName = _Texture.name;

		// A bound frame wins; otherwise the frame is looked up by its stored name, which depends
		// on the atlas having been rebound above.
		if (_Texture == null && _FrameName != string.Empty)
		{
			if (_TextureAtlas != null)
			{
				foreach (JALRAVEX_Texture frame in _TextureAtlas.Textures)
				{
					if (frame.name == _FrameName)
					{
						_Texture = frame;
						break;
					}
				}
			}
		}

		if (Application.isPlaying && IsUnique && renderer.sharedMaterial != null)
		{
			renderer.material = (Material)Instantiate(renderer.sharedMaterial);
		}
	}

	protected static string LastException = string.Empty;

	// Update is called once per frame
	void Update()
	{
		try
		{
			// Edit mode rebuilds every frame so inspector edits show at once; play mode rebuilds
			// only when dirty or on the first frame.
			if (changed || Application.isPlaying == false || firstFrame)
			{
				// Without both an atlas and a frame nothing happens, and changed and firstFrame
				// stay set so the next frame tries again.
				if (_TextureAtlas != null && _Texture != null)
				{
					// Going through the setters marks the sprite dirty, but that is cleared again
					// at the end of this pass.
					if (FitScaleX == 0)
						FitScaleX = 1;
					if (FitScaleY == 0)
						FitScaleY = 1;
					firstFrame = false;
					float xp = X;
					float yp = Y;
					float wp = Width;
					float hp = Height;
					float scaleX = transform.localScale.x;
					float scaleY = transform.localScale.y;
					// Negative scales from mirroring are made positive so that dividing by them
					// below cannot flip the quad.
					if (scaleX < 0)
						scaleX *= -1;
					if (scaleY < 0)
						scaleY *= -1;
					if (useScale == false)
					{
						scaleX = 1;
						scaleY = 1;
					}

					if (UseOriginalSize == true)
					{
						// The UV size is enlarged so that, after the margins are cut away below,
						// the visible part spans exactly UV size times SizeFactor. For example,
						// UVW 0.25 with left and right margins of 0.1 gives 0.25 / 0.8 = 0.3125.
						wp = Texture.UVW / (1 - Texture.MarginLeft - Texture.MarginRight) * SizeFactor;
						hp = Texture.UVH / (1 - Texture.MarginTop - Texture.MarginBottom) * SizeFactor;
					}
					else
					{
						if (FitToCollider && collider != null)
						{
							// Starts from the collider's lower-left corner relative to this
							// transform and adds the scaled X/Y offset. It then sizes the quad to
							// the collider times the fit scales and shifts it by half the
							// difference between Width and the collider size: Width 4 on a
							// collider 2 wide moves it 1 left.
							xp = xp * scaleX + collider.bounds.center.x - collider.bounds.size.x / 2 - transform.position.x;
							yp = yp * scaleY + collider.bounds.center.y - collider.bounds.size.y / 2 - transform.position.y;
							wp = collider.bounds.size.x * FitScaleX;
							hp = collider.bounds.size.y * FitScaleY;
							xp -= ((Width - collider.bounds.size.x) / 2);
							yp -= ((Height - collider.bounds.size.y) / 2);
						}
						// Height follows width through the frame's Ratio, so width 4 with Ratio 2
						// gives height 2; this is skipped with UseOriginalSize.
						if (KeepRatio == true)
							hp = wp / Texture.Ratio;
					}

					if (ShaderName == string.Empty)
						ShaderName = "Unlit/Transparent";

					// The atlas caches one material per page and shader name, so sprites on the
					// same page with the same shader receive the same material instance.
					Material material = _TextureAtlas.GetShaderMaterial(ShaderName, _TextureName, _Texture);
					if (IsUnique && Application.isPlaying)
						renderer.material = material;
					else
						renderer.sharedMaterial = material;
					MeshFilter meshFilter = GetComponent<MeshFilter>();
					Mesh mesh = meshFilter.sharedMesh;
					// A missing mesh is replaced by a new one, which is assigned back to the
					// filter at the end.
					if (mesh == null)
					{
						mesh = new Mesh();
					}

					// X is mirrored before alignment, so alignment still measures from the
					// mirrored position.
					if (FlipHorizontal == true)
						xp = -xp;

					_ActualWidth = wp;
					_ActualHeight = hp;

					// With width 4 and X 0, HorizontalAlignment 1 gives a left edge of -2 and
					// value 2 gives -4.
					if (HorizontalAlignment == 1)
					{
						xp -= (wp / 2);
					}
					if (HorizontalAlignment == 2)
					{
						xp -= (wp);
					}
					if (VerticalAlignment == 1)
					{
						yp -= (hp / 2);
					}
					if (VerticalAlignment == 2)
					{
						yp -= (hp);
					}

					Vector3 topLeft = new Vector3(xp, (yp + (hp / scaleY)), Z);
					Vector3 topRight = new Vector3(xp + (wp / scaleX), (yp + (hp / scaleY)), Z);
					Vector3 bottomLeft = new Vector3(xp, yp, Z);
					Vector3 bottomRight = new Vector3(xp + (wp / scaleX), yp, Z);

					// Each corner moves inward by its side's margin fraction of the full size;
					// when flipped, the left and right margins trade places to follow the mirrored
					// image.
					if (FlipHorizontal == true)
					{
						topLeft += new Vector3(Texture.MarginRight * wp, -Texture.MarginTop * hp);
						topRight += new Vector3(-Texture.MarginLeft * wp, -Texture.MarginTop * hp);
						bottomLeft += new Vector3(Texture.MarginRight * wp, Texture.MarginBottom * hp);
						bottomRight += new Vector3(-Texture.MarginLeft * wp, Texture.MarginBottom * hp);
					}
					else
					{
						topLeft += new Vector3(Texture.MarginLeft * wp, -Texture.MarginTop * hp);
						topRight += new Vector3(-Texture.MarginRight * wp, -Texture.MarginTop * hp);
						bottomLeft += new Vector3(Texture.MarginLeft * wp, Texture.MarginBottom * hp);
						bottomRight += new Vector3(-Texture.MarginRight * wp, Texture.MarginBottom * hp);
					}

					// The temporaries are named crosswise: tlClipped ends as topRight, trClipped
					// as topLeft, blClipped as bottomRight and brClipped as bottomLeft. Every
					// distance is measured on the unclipped corners, which are reassigned only
					// after all four clip steps.
					Vector3 tlClipped = topRight;
					Vector3 trClipped = topLeft;
					Vector3 blClipped = bottomRight;
					Vector3 brClipped = bottomLeft;

					// The right edge is placed at that fraction of the width from the left edge:
					// with left 0, right 4 and ClipWidth 0.5 it lands at 2. ClipHeight does the
					// same for the top edge.
					if (ClipWidth != 1)
					{
						float distance = topRight.x - topLeft.x;
						tlClipped.x = topLeft.x + distance * ClipWidth;
						blClipped.x = bottomLeft.x + distance * ClipWidth;
					}
					if (ClipHeight != 1)
					{
						float distance = topLeft.y - bottomLeft.y;
						trClipped.y = bottomLeft.y + distance * ClipHeight;
						tlClipped.y = bottomRight.y + distance * ClipHeight;
					}

					// The left and bottom edges move inward by that fraction while the right and
					// top edges stay put, so ClipX 0.25 on width 4 cuts 1 off the left.
					if (ClipX != 0)
					{
						float distance = topRight.x - topLeft.x;
						trClipped.x += distance * ClipX;
						brClipped.x += distance * ClipX;
					}

					if (ClipY != 0)
					{
						float distance = topRight.y - bottomLeft.y;
						blClipped.y += distance * ClipY;
						brClipped.y += distance * ClipY;
					}

					topRight = tlClipped;
					topLeft = trClipped;
					bottomRight = blClipped;
					bottomLeft = brClipped;

					// Mesh arrays are returned as copies, so they are grown to quad size, edited
					// locally and written back below.
					if (mesh.vertices.Length < 4)
						mesh.vertices = new Vector3[4];
					if (mesh.uv.Length < 4)
						mesh.uv = new Vector2[4];
					if (mesh.triangles.Length < 6)
						mesh.triangles = new int[6];

					Vector3[] vertices = mesh.vertices;
					Vector2[] uv = mesh.uv;
					int[] indices = mesh.triangles;

					// Vertex order is top-left, top-right, bottom-left, bottom-right, with left
					// and right swapped when flipped.
					if (FlipHorizontal == true)
					{
						vertices[0] = topRight;
						vertices[1] = topLeft;
						vertices[2] = bottomRight;
						vertices[3] = bottomLeft;
					}
					else
					{
						vertices[0] = topLeft;
						vertices[1] = topRight;
						vertices[2] = bottomLeft;
						vertices[3] = bottomRight;
					}

					// Triangle winding is reversed when exactly one of FlipNormals and
					// FlipHorizontal is set; with both set, the two reversals cancel.
					if (FlipNormals)
					{
						if (FlipHorizontal)
						{
							indices[0] = 0;
							indices[1] = 1;
							indices[2] = 2;
							indices[3] = 3;
							indices[4] = 2;
							indices[5] = 1;
						}
						else
						{
							indices[0] = 2;
							indices[1] = 1;
							indices[2] = 0;
							indices[3] = 1;
							indices[4] = 2;
							indices[5] = 3;
						}
					}
					else if (FlipHorizontal)
					{
						indices[0] = 2;
						indices[1] = 1;
						indices[2] = 0;
						indices[3] = 1;
						indices[4] = 2;
						indices[5] = 3;
					}
					else
					{
						indices[0] = 0;
						indices[1] = 1;
						indices[2] = 2;
						indices[3] = 3;
						indices[4] = 2;
						indices[5] = 1;
					}


					float uvOffsetX = 0;
					float uvOffsetY = 0;

					// Pulls each UV edge one texel inward, using the size of the atlas's first
					// page image.
					if (PixelPerfect)
					{
						uvOffsetX = 1f / TextureAtlas.TextureImages[0].width;
						uvOffsetY = 1f / TextureAtlas.TextureImages[0].height;
					}

					// UVs use the same clip fractions as the vertices: the left UV edge sits at
					// ClipX of the frame width and the right edge at ClipWidth. The clipped quad
					// therefore shows the matching part of the frame.
					uv[0] = new Vector2(Texture.UVX + uvOffsetX + (ClipX * Texture.UVW), (Texture.UVY - uvOffsetY) + Texture.UVH * ClipHeight);
					uv[1] = new Vector2(Texture.UVX - uvOffsetX + Texture.UVW * ClipWidth, (Texture.UVY - uvOffsetY) + Texture.UVH * ClipHeight);
					uv[2] = new Vector2(Texture.UVX + uvOffsetX + (ClipX * Texture.UVW), (Texture.UVY + uvOffsetY) + ClipY * Texture.UVH);
					uv[3] = new Vector2(Texture.UVX - uvOffsetX + Texture.UVW * ClipWidth, (Texture.UVY + uvOffsetY) + ClipY * Texture.UVH);

					mesh.vertices = vertices;
					mesh.uv = uv;
					mesh.triangles = indices;
					mesh.RecalculateNormals();

					mesh.RecalculateBounds();

					meshFilter.sharedMesh = mesh;

					changed = false;
				}
			}
		}
		catch (Exception e)
		{
			// The failed pass never reaches the point where changed is cleared, and the exception
			// is not rethrown, so the rebuild is tried again next frame. LastException is static,
			// so it holds the latest failure from any sprite.
			LastException = ShaderName + "___" + e.ToString();
		}
	}
}
