/*
 * Holds a bitmap font's metrics, glyph table and materials, and fills them by parsing a text
 * descriptor made of info, common, page, chars and kernings lines of key=value pairs.
 * ParseDescriptor scans the text one position at a time. A section keyword sets one of five flags,
 * and while a flag is set, that section's keys are matched at the current position and their
 * values are read up to the next space or quote. Glyphs are stored in Characters at the index of
 * their ID, and kerning amounts in the first glyph's Kernings list at the index of the second, so
 * a renderer can look both up by character code.
 */
using UnityEngine;
using System.Collections.Generic;

public class BitmapFont : MonoBehaviour
{
    public Texture Texture;
    public string Descriptor;
    public int Size;
    public int LineHeight;
    public int Base;
    public RectOffset Padding;
    public Vector2 Spacing;
    public Vector2 TextureSize;
    public List<BitmapFontCharacter> Characters;
    public Material Material;
    public List<Material> FreeMaterials = new List<Material>();

    public string Path;
    public string TextureName;

    public string Name;
    public bool Bold;
    public bool Italic;

    void Start()
    {

    }
    public void ParseDescriptor()
    {
        // Only one section flag is set at a time, and it stays set across lines until the next
        // section keyword, so key matching applies to the whole section.
        bool statInfo = false;
        bool statChars = false;
        bool statKernings = false;
        bool statCommon = false;
        bool statPage = false;
        // Clear
        if (Characters != null && Characters.Count > 0)
        {
            for (int i = 0; i < Characters.Count; i++)
            {
                DestroyImmediate(Characters[i]);
            }
        }
        Characters = new List<BitmapFontCharacter>();
        // Parse
        for (int i = 0; i < Descriptor.Length - 7; i++)
        {
            // Info Start
            if (Descriptor.Substring(i, 4) == "info")
            {
                i += 4;
                statChars = false;
                statKernings = false;
                statInfo = true;
                statCommon = false;
                statPage = false;
            }
            // Chars Start
            else if (Descriptor.Substring(i, 6) == "chars ")
            {
                i += 5;
                statChars = true;
                statKernings = false;
                statInfo = false;
                statCommon = false;
                statPage = false;
            }
            // Commons Start
            else if (Descriptor.Substring(i, 6) == "common")
            {
                i += 6;
                statChars = false;
                statKernings = false;
                statInfo = false;
                statCommon = true;
                statPage = false;
            }
            // Pages Start
            else if (Descriptor.Substring(i, 4) == "page")
            {
                i += 4;
                statChars = false;
                statKernings = false;
                statInfo = false;
                statCommon = false;
                statPage = true;
            }
            // Kerning Start
            else if (Descriptor.Substring(i, 8) == "kernings")
            {
                i += 4;
                statChars = false;
                statKernings = true;
                statInfo = false;
                statCommon = false;
                statPage = false;
            }
            // Info
            if (statInfo)
            {
                // Font Name
                if (Descriptor.Substring(i, 6) == "face=\"")
                {
                    i += 6;
                    int index = Descriptor.IndexOf("\"", i);
                    Name = Descriptor.Substring(i, index - i);
                    i = index;
                }
                // Size
                else if (Descriptor.Substring(i, 5) == "size=")
                {
                    i += 5;
                    // An unquoted value ends at the next space, so each one needs a space after it
                    // on its line.
                    int index = Descriptor.IndexOf(" ", i);
                    Size = int.Parse(Descriptor.Substring(i, index - i));
                    i = index;
                }
                // Bold
                else if (Descriptor.Substring(i, 5) == "bold=")
                {
                    i += 5;
                    int index = Descriptor.IndexOf(" ", i);
                    // Only the exact text 1 gives true; any other value gives false.
                    Bold = Descriptor.Substring(i, index - i) == "1";
                    i = index;
                }
                // Italic
                else if (Descriptor.Substring(i, 7) == "italic=")
                {
                    i += 7;
                    int index = Descriptor.IndexOf(" ", i);
                    Italic = Descriptor.Substring(i, index - i) == "1";
                    i = index;
                }
                // Padding
                else if (Descriptor.Substring(i, 8) == "padding=")
                {
                    i += 8;
                    int index = Descriptor.IndexOf(" ", i);
                    string padding = Descriptor.Substring(i, index - i);
                    // Padding in the descriptor is four comma-separated integers in the order up,
                    // right, down, left; RectOffset's constructor takes left, right, top, bottom.
                    string[] paddings = padding.Split(char.Parse(","));
                    Padding = new RectOffset(int.Parse(paddings[3]), int.Parse(paddings[1]), int.Parse(paddings[0]), int.Parse(paddings[2]));
                    i = index;
                }
                // Spacing
                else if (Descriptor.Substring(i, 8) == "spacing=")
                {
                    i += 8;
                    int index = Descriptor.IndexOf(" ", i);
                    string spacing = Descriptor.Substring(i, index - i);
                    // The first number becomes x and the second becomes y.
                    string[] spacings = spacing.Split(char.Parse(","));
                    Spacing = new Vector2(float.Parse(spacings[0]), float.Parse(spacings[1]));
                    i = index;
                }
            }
            // Common
            if (statCommon)
            {
                // lineHeight
                if (Descriptor.Substring(i, 11) == "lineHeight=")
                {
                    i += 11;
                    int index = Descriptor.IndexOf(" ", i);
                    LineHeight = int.Parse(Descriptor.Substring(i, index - i));
                    i = index;
                }
                // base
                else if (Descriptor.Substring(i, 5) == "base=")
                {
                    i += 5;
                    int index = Descriptor.IndexOf(" ", i);
                    Base = int.Parse(Descriptor.Substring(i, index - i));
                    i = index;
                }
                // scaleW
                else if (Descriptor.Substring(i, 7) == "scaleW=")
                {
                    // scaleW and scaleH are the texture's pixel size, which BitmapText uses to
                    // turn glyph pixel positions into UVs.
                    i += 7;
                    int index = Descriptor.IndexOf(" ", i);
                    TextureSize.x = int.Parse(Descriptor.Substring(i, index - i));
                    i = index;
                }
                // scaleH
                else if (Descriptor.Substring(i, 7) == "scaleH=")
                {
                    i += 7;
                    int index = Descriptor.IndexOf(" ", i);
                    TextureSize.y = int.Parse(Descriptor.Substring(i, index - i));
                    i = index;
                }
            }
            // Pages
            if (statPage)
            {
                // File
                if (Descriptor.Substring(i, 6) == "file=\"")
                {
                    i += 6;
                    int index = Descriptor.IndexOf("\"", i);
                    // Only the file name is stored; no texture is loaded here.
                    TextureName = Descriptor.Substring(i, index - i);
                    i = index;
                }
            }
            // Chars
            if (statChars)
            {
                // Char start
                if (Descriptor.Substring(i, 5) == "char ")
                {
                    i += 5;
                    // Each char line becomes its own ScriptableObject, which is why the previous
                    // ones are destroyed with DestroyImmediate at the top.
                    BitmapFontCharacter chara = ScriptableObject.CreateInstance<BitmapFontCharacter>();
                    // Each char and kerning line runs to its "\n" (a "\r" before it is read as
                    // space) or to the end of the descriptor.
                    int index = Descriptor.IndexOf("\n", i);
                    if (index < 0) index = Descriptor.Length;
                    chara.ParseCharacter(Descriptor.Substring(i, index - i));
                    // Pads with nulls so the glyph can sit at the index of its ID: with 3 entries
                    // and id=65, 63 nulls are added (count 66) and the glyph goes to index 65.
                    // Gaps stay null, which BitmapText treats as a glyph it does not draw.
                    while (Characters.Count <= chara.ID)
                    {
                        Characters.Add(null);
                    }
                    // A negative ID adds no padding and the glyph is not stored.
                    if (chara.ID >= 0)
                    {
                        Characters[chara.ID] = chara;
                    }
                    i = index;
                }
            }
            // Kernings
            if (statKernings)
            {
                // Kerning start
                if (Descriptor.Substring(i, 8) == "kerning ")
                {
                    i += 8;
                    int index = Descriptor.IndexOf("\n", i);
                    if (index < 0) index = Descriptor.Length;
                    string data = Descriptor.Substring(i, index - i);
                    // Values are cut between the key positions, so first, second and amount must
                    // appear in that order; amount runs to the line end, and Trim drops any
                    // trailing space or \r.
                    int firstI = data.IndexOf("first=");
                    int secondI = data.IndexOf("second=");
                    int amountI = data.IndexOf("amount=");
                    int first = int.Parse(data.Substring(firstI + 6, secondI - (firstI + 6)).Trim());
                    int second = int.Parse(data.Substring(secondI + 7, amountI - (secondI + 7)).Trim());
                    int amount = int.Parse(data.Substring(amountI + 7).Trim());
                    // Characters[first] must already hold a glyph, so the chars section has to
                    // come before the kernings section.
                    if (first >= 0)
                    {
                        Debug.Log(first);
                        if (Characters[first].Kernings == null)
                        {
                            Characters[first].Kernings = new List<int>();
                        }
                        // Like Characters, this list is padded with zeros so amounts can be looked
                        // up by the second character's code, and unlisted pairs read as 0. For
                        // first=65 second=86 amount=-2, glyph 65's list grows to 87 entries and
                        // entry 86 becomes -2.
                        while (Characters[first].Kernings.Count <= second)
                        {
                            Characters[first].Kernings.Add(0);
                        }
                        Characters[first].Kernings[second] = amount;
                    }
                }
            }
        }
    }
}
