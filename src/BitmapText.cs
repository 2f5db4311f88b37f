/*
 * Renders Text as a mesh with one textured quad per character, using glyph rectangles, offsets,
 * advances and kernings from a parsed BitmapFont. Update rebuilds the mesh whenever Text or
 * CharHeight has changed, and RegenerateMesh does nothing outside play mode. The line is measured
 * first so it can be shifted for alignment, then each quad is placed at a cursor that advances by
 * glyph advance and kerning. Meshes are shared through the static FreeMeshes pool: a destroyed
 * text returns its mesh, and a text without one takes from the pool before creating a new one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[ExecuteInEditMode]
public class BitmapText : MonoBehaviour 
{
	public static List<Mesh> FreeMeshes = new List<Mesh>();
		
	public BitmapFont Font;
	public string Text;
	public float CharHeight = 1.0f;
	public float Kerning = 1.0f;
	
	protected string shownText;
	protected float lastHeight;
	protected MeshRenderer renderer;
	protected MeshFilter meshFilter;
	public int VerticalOrientation;
	public int horizontalAlignment;

	protected Mesh UsedMesh;
	protected float Width;
	protected Material UsedMaterial;
	/// <summary>
	/// Buffers grow in blocks of 16 characters, and each character needs 4 vertices, 4 UVs and 6
	/// triangle indices.
	/// </summary>
	protected const int bufferChunk = 16;
	private int[] triangles = new int[bufferChunk * 6];
	private Vector2[] uvs = new Vector2[bufferChunk * 4];
	private Vector3[] vertices = new Vector3[bufferChunk * 4];
	
	void Start () 
	{
		renderer = gameObject.GetComponent<MeshRenderer>();
		if (renderer == null)
		{
			renderer = gameObject.AddComponent<MeshRenderer>();
		}
		
		meshFilter = gameObject.GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		// Any other mesh is cleared, so RegenerateMesh reuses the one this text built or takes one
		// from the pool or makes a new one.
		meshFilter.sharedMesh = UsedMesh;
	}
	void OnEnable()
	{
		if (Application.isPlaying)
		{
			renderer = gameObject.GetComponent<MeshRenderer>();
			if (renderer == null)
			{
				renderer = gameObject.AddComponent<MeshRenderer>();
			}
			
			meshFilter = gameObject.GetComponent<MeshFilter>();
			if (meshFilter == null)
			{
				meshFilter = gameObject.AddComponent<MeshFilter>();
			}
			meshFilter.sharedMesh = UsedMesh;
			if (Font != null && Text != null)
				RegenerateMesh();
		}
			
	}
	public float GetWidth()
	{
		return Width;
	}
	
	
	void RegenerateMesh()
	{
		if (!Application.isPlaying)
			return;
		
		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null)
		{
			if (FreeMeshes.Count > 0)
			{
				mesh = FreeMeshes[0];
				meshFilter.sharedMesh = mesh;
				FreeMeshes.RemoveAt(0);
			}
			else
			{
				mesh = new Mesh();
				mesh.MarkDynamic();
				meshFilter.sharedMesh = mesh;
			}
		}
		UsedMesh = mesh;
		
		mesh.Clear();
		
		
		// Buffers only grow, rounded up to whole blocks: 17 characters give ceil(17/16) = 2
		// blocks, so 192 indices and 128 vertices and UVs.
		if (triangles.Length < Text.Length * 6)
		{
			Array.Resize(ref triangles, Mathf.CeilToInt(Text.Length / (float)bufferChunk) * bufferChunk * 6);
			Array.Resize(ref uvs, Mathf.CeilToInt(Text.Length / (float)bufferChunk) * bufferChunk * 4);
			Array.Resize(ref vertices, Mathf.CeilToInt(Text.Length / (float)bufferChunk) * bufferChunk * 4);
		}
		
		Vector2 cursor = Vector2.zero;
		Vector2 size = Vector2.zero;
		BitmapFontCharacter lastChar = null;
		
		
		// mul turns font pixels into world units: with CharHeight 1 and font Size 32, a glyph 16
		// pixels wide becomes 0.5 units.
		float mul = CharHeight / Font.Size;
		float addX = Font.Padding.left + Font.Padding.right;
		
		float width = 0;
		// This first pass only measures the line, summing each glyph's advance plus left padding,
		// so the alignment shift is known before any quad is placed; kerning is not included in
		// the measure.
		for (int i = 0; i < Text.Length; i ++)
		{
			string character = Text.Substring(i, 1);
			// The character code indexes Characters directly, so the font's list must reach every
			// code the text uses.
			int ch = Convert.ToInt32(char.Parse(character));
			
			BitmapFontCharacter fontch = Font.Characters[ch];
			if (fontch != null)
			{
				width += (fontch.XAdvance + Font.Padding.left) * mul;
			}
		}
		
		Width = width;
		Vector2 Delta = new Vector2();
		
		
		
		
		
		// 0 centers the line on the origin, 1 ends it at the origin, and any other value starts it
		// there.
		if (horizontalAlignment == 0)
		{
			Delta.x = -width / 2;
		}
		if (horizontalAlignment == 1)
		{
			Delta.x = -width;
		}
		
		
		
		// Runs over the whole buffer, not just the text, so slots left over from a longer earlier
		// text get all-zero indices, which form degenerate triangles that draw nothing.
		for (int i = 0; i < triangles.Length / 6; i ++)
		{
			
			if (i < Text.Length)
			{
				string character = Text.Substring(i, 1);
				int ch = Convert.ToInt32(char.Parse(character));
				
				BitmapFontCharacter fontch = Font.Characters[ch];
				// A glyph missing from the font gets empty triangles and neither advances the
				// cursor nor becomes lastChar.
				if (fontch == null)
				{
					Array.Clear(triangles, i * 6, 6);
					continue;
				}
				
				
				Vector2 glyphSize = fontch.Size * mul;
				// The quad hangs down from CharHeight, shifted right and down by the glyph's
				// offset and sideways by the alignment shift.
				Vector2 topLeft = new Vector2(cursor.x, CharHeight) + new Vector2(fontch.Offset.x, -fontch.Offset.y) * mul + Delta;
				
				
				if (lastChar != null)
				{
					if (lastChar.Kernings != null && lastChar.Kernings.Count > ch)
					{
						topLeft.x += lastChar.Kernings[ch] * mul * Kerning;
						cursor.x += lastChar.Kernings[ch] * mul * Kerning;
					}
				}
				
				
				// UVs are computed once and cached on the shared glyph object, with v flipped
				// because pixel rows are counted from the top: Position (32,0) and Size (16,20) on
				// a 256x256 texture give UV0 (0.125,1) and UV1 (0.1875,0.921875).
				if (fontch.UV0 == Vector2.zero)
				{
					fontch.UV0 = new Vector2(fontch.Position.x / Font.TextureSize.x, 1.0f - fontch.Position.y / Font.TextureSize.y);
				}
				if (fontch.UV1 == Vector2.zero)
				{
                    fontch.UV1 = new Vector2((fontch.Position.x + fontch.Size.x) / Font.TextureSize.x, 1.0f - (fontch.Position.y + fontch.Size.y) / Font.TextureSize.y);
				}
					// Corners go top-left, top-right, bottom-left, bottom-right, and the two
					// triangles below use them as 0-1-2 and 3-2-1.
					vertices[i * 4] = new Vector3(topLeft.x, topLeft.y, 0);
					vertices[i * 4 + 1] = new Vector3(topLeft.x + glyphSize.x, topLeft.y, 0);
					vertices[i * 4 + 2] = new Vector3(topLeft.x, topLeft.y - glyphSize.y, 0);
					vertices[i * 4 + 3] = new Vector3(topLeft.x + glyphSize.x, topLeft.y - glyphSize.y, 0);
				float idf = i / 40.0f;
				if (idf > 1.0f)
				{
					idf = 1.0f;
				}
					uvs[i * 4] = fontch.UV0;
					uvs[i * 4 + 1] = new Vector2(fontch.UV1.x, fontch.UV0.y);
					uvs[i * 4 + 2] = new Vector2(fontch.UV0.x, fontch.UV1.y);
					uvs[i * 4 + 3] = fontch.UV1;
				
				
					triangles[i * 6 + 0] = 0 + i * 4;
					triangles[i * 6 + 1] = 1 + i * 4;
					triangles[i * 6 + 2] = 2 + i * 4;

					triangles[i * 6 + 3] = 3 + i * 4;
					triangles[i * 6 + 4] = 2 + i * 4;
					triangles[i * 6 + 5] = 1 + i * 4;
				
				
				cursor.x += (fontch.XAdvance + Font.Padding.left) * mul;
				
				lastChar = fontch;
			}
			else
			{
				triangles[i * 6 + 0] = 0;
				triangles[i * 6 + 1] = 0;
				triangles[i * 6 + 2] = 0;
				
				triangles[i * 6 + 3] = 0;
				triangles[i * 6 + 4] = 0;
				triangles[i * 6 + 5] = 0;
			}
		}
		
		// Vertices are assigned before triangles so that, after Clear, the new indices refer to
		// vertices the mesh already holds.
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.MarkDynamic();
		
		if(renderer.sharedMaterial == null)
		{
			renderer.sharedMaterial = Font.Material;
			UsedMaterial = renderer.sharedMaterial;
		}
	}
	
	void OnDestroy()
	{
		if (UsedMesh != null)
		{
			FreeMeshes.Add(UsedMesh);
		}
	}
	
	void Update () 
	{
		if (Font == null)
			return;
		
		if (renderer == null)
		{
			renderer = gameObject.GetComponent<MeshRenderer>();
		}
		if (meshFilter == null)
		{
			meshFilter = gameObject.GetComponent<MeshFilter>();
		}
		
		if(renderer.sharedMaterial == null)
		{
			renderer.sharedMaterial = Font.Material;
			UsedMaterial = renderer.sharedMaterial;
		}
		
		float mul = CharHeight / Font.Size;
		float pushy = mul * Font.Base;
		Vector3 Delta = new Vector3(0, CharHeight - pushy, 0);
		
		// Outside play mode this branch runs every frame, but RegenerateMesh returns at once
		// there.
		if (lastHeight != CharHeight || shownText != Text || !Application.isPlaying)
		{
			
			
			shownText = Text;
			
			lastHeight = CharHeight;
			RegenerateMesh();
				
		}
	}
}
