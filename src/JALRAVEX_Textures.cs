using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// JALRAVEX_Textures.
/// This is the master object holding many texture atlasses at once.
/// </summary>
public class JALRAVEX_Textures : MonoBehaviour
{
  public List<JALRAVEX_TextureAtlas> TextureAtlases = new List<JALRAVEX_TextureAtlas>();

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
