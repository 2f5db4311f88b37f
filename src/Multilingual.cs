/*
 * Once at startup, sets the sibling BitmapText to the localized string for Path.
 */
using UnityEngine;

public class Multilingual : MonoBehaviour {
	public string Path = string.Empty;
	
	// Use this for initialization
	void Start () {
		GetComponent<BitmapText>().Text = LanguageTable.GetText(Path);
		enabled = false;
	}
	
	void Update () {
	
	}
}
