using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary marked serializable, so subclasses such as JALRAVEX_TextureAtlas.MaterialDictionary
/// can be declared [Serializable] fields.
/// </summary>
[Serializable]
public class JALRAVEX_Dictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
