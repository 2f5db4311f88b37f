/*
 * Resolves shaders by name, preferring the ones assigned in the inspector. Start copies the
 * shaders array into a static dictionary keyed by name. GetShader checks that dictionary first,
 * then tries Shader.Find, and finally falls back to the "Diffuse" shader.
 */
using UnityEngine;
using System.Collections.Generic;

public class JALRAVEX_ShaderDictionary : MonoBehaviour
{
	public Shader[] shaders;
	public static JALRAVEX_ShaderDictionary Instance;
	
	public static Dictionary<string,Shader> ShaderDictionary = new Dictionary<string,Shader>();
	
	public static Shader GetShader(string name)
	{
		if (ShaderDictionary.ContainsKey(name))
		{
			return ShaderDictionary[name];
		}
		else
		{
			Shader sh = Shader.Find(name);
			if (sh == null)
			{
				return Shader.Find("Diffuse");
			}
			return sh;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		foreach (Shader s in shaders)
		{
			// When two shaders share a name, the first one registered is kept.
			if (!ShaderDictionary.ContainsKey(s.name))
			{
				ShaderDictionary.Add(s.name,s);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
