/*
 * One atlas frame: its UV rectangle, margins as fractions of the quad size, width-to-height Ratio,
 * page number in AtlasNumber and frame Index.
 */
using System;
using UnityEngine;

public class JALRAVEX_Texture : ScriptableObject
{
  public float UVX = 0;
  public float UVY = 0;
  public float UVW = 0;
  public float UVH = 0;
  public float MarginLeft = 0;
  public float MarginTop = 0;
  public float MarginRight = 0;
  public float MarginBottom = 0;
  public float Ratio = 0;
  public int AtlasNumber = 0;
  public int Index = 0;

  public override string ToString()
  {
    return name;
  }
}
