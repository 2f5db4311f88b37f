/*
 * Holds one glyph's metrics parsed from a single char line of a font descriptor: its code, its
 * texture rectangle in pixels, its drawing offset and its advance, plus the kerning amounts and
 * cached UVs that BitmapFont and BitmapText fill and read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BitmapFontCharacter : ScriptableObject
{
    public List<int> Kernings;
    public Vector2 UV0;
    public Vector2 UV1;
    public Vector2 Size;
    public Vector2 Offset;
    public Vector2 Position;
    public int XAdvance;
    public int ID;

    void Start()
    {

    }

    void Update()
    {
    }
    /// <summary>
    /// Finds each key's position, then reads its value from just after the = up to the next space,
    /// so every key, including xadvance, must be followed by a space; Trim drops any other
    /// whitespace in the slice.
    /// </summary>
    public void ParseCharacter(string Descriptor)
    {
        int idI = Descriptor.IndexOf("id=");
        int idIndex = Descriptor.IndexOf(" ", (idI + 3));

        int xI = Descriptor.IndexOf("x=");
        int xIndex = Descriptor.IndexOf(" ", xI + 2);

        int yI = Descriptor.IndexOf("y=");
        int yIndex = Descriptor.IndexOf(" ", yI + 2);

        int widthI = Descriptor.IndexOf("width=");
        int widthIndex = Descriptor.IndexOf(" ", widthI + 6);

        int heightI = Descriptor.IndexOf("height=");
        int heightIndex = Descriptor.IndexOf(" ", heightI + 7);

        int xoffsetI = Descriptor.IndexOf("xoffset=");
        int xoffsetIndex = Descriptor.IndexOf(" ", xoffsetI + 8);

        int yoffsetI = Descriptor.IndexOf("yoffset=");
        int yoffsetIndex = Descriptor.IndexOf(" ", yoffsetI + 8);

        int xadvanceI = Descriptor.IndexOf("xadvance=");
        int xadvanceIndex = Descriptor.IndexOf(" ", xadvanceI + 9);

        ID = int.Parse(Descriptor.Substring(idI + 3, idIndex - (idI + 3)).Trim());
        // Position is the glyph's top-left corner in texture pixels and Size is its width and
        // height; BitmapText divides both by the texture size to get UVs.
        Position = new Vector2(
            float.Parse(Descriptor.Substring(xI + 2, xIndex - (xI + 2)).Trim()),
            float.Parse(Descriptor.Substring(yI + 2, yIndex - (yI + 2)).Trim()));
        Size = new Vector2(
            float.Parse(Descriptor.Substring(widthI + 6, widthIndex - (widthI + 6)).Trim()),
            float.Parse(Descriptor.Substring(heightI + 7, heightIndex - (heightI + 7)).Trim()));
        Offset = new Vector2(
            float.Parse(Descriptor.Substring(xoffsetI + 8, xoffsetIndex - (xoffsetI + 8)).Trim()),
            float.Parse(Descriptor.Substring(yoffsetI + 8, yoffsetIndex - (yoffsetI + 8)).Trim()));
        XAdvance = int.Parse(Descriptor.Substring(xadvanceI + 9, xadvanceIndex - (xadvanceI + 9)).Trim());
    }
}
