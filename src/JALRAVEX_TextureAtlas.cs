/*
 * Holds an atlas's page images and frames and hands out materials, one per page and shader name.
 * Each is created on first request and cached in Materials; the sprite overload resolves a frame
 * to its page number.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class JALRAVEX_TextureAtlas : MonoBehaviour
{
  [Serializable]
  public class MaterialDictionary : JALRAVEX_Dictionary<string, Material> { }

  public Vector2 TextureSize = Vector2.zero;
  public Texture2D Texture = null;
  public Vector2[] TextureSizes = null;
  public Texture2D[] TextureImages = null;

  public JALRAVEX_Texture[] Textures = null;

  public List<JALRAVEX_Texture> textures = new List<JALRAVEX_Texture>();

  public MaterialDictionary[] Materials = null;

  // Use this for initialization
  void Start()
  {

  }

  public Material GetShaderMaterial(string Name, string TexName, int TexNum)
  {
    // Returns null when TexNum is not below the page count. If the cache length no longer matches
    // the page count, the whole cache is replaced and every cached material is dropped.
    if(Materials == null ||  Materials.Length != TextureImages.Length)
     Materials  = new MaterialDictionary[TextureImages.Length];
    if (Materials.Length > TexNum)
    {
      if (Materials[TexNum] == null)
        Materials[TexNum] = new MaterialDictionary();
      if (TexName == string.Empty)
        TexName = "_MainTex";
      // A material is built when the entry is missing or null. The page image is then re-bound if
      // the material shows a different texture, so the cache follows changes to TextureImages.
      if (!Materials[TexNum].ContainsKey(Name) || Materials[TexNum][Name] == null)
      {
        Material m = new Material(JALRAVEX_ShaderDictionary.GetShader(Name));
        m.SetTexture(TexName, TextureImages[TexNum]);
        if (Materials[TexNum].ContainsKey(Name))
          Materials[TexNum][Name] = m;
        else
          Materials[TexNum].Add(Name, m);
      }
      if (Materials[TexNum][Name].GetTexture(TexName) != TextureImages[TexNum])
      {
        Materials[TexNum][Name].SetTexture(TexName, TextureImages[TexNum]);
      }
      return Materials[TexNum][Name];
    }
    return null;
  }

  public Material GetShaderMaterial(string Name, string TexName, JALRAVEX_Texture texture)
  {
    return GetShaderMaterial(Name, TexName, texture.AtlasNumber);
  }

  public string[] GetNames()
  {
    // Names come from the textures list, not from the Textures array.
    string[] names = new string[textures.Count];
    for (int a = 0; a < textures.Count; a++)
    {
      names[a] = textures[a].name;
    }
    return names;
  }
}
