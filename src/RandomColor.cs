using UnityEngine;

public class RandomColor : MonoBehaviour {
	public MeshRenderer[] renderers;

	// Use this for initialization
	void Start () {
		if (MainGame.Instance == null) {
			MainGame.Instance = FindObjectOfType<MainGame>();
		}
		// Any car material can be picked, including material 0, which Reset leaves uncoloured.
		Material mat = MainGame.Instance.CarMaterials[Mathf.FloorToInt(Random.value * (MainGame.Instance.CarMaterials.Length - 0.01f))];
		foreach (MeshRenderer renderer in renderers) {
			renderer.sharedMaterial = mat;
		}
		// Colour is set once; disabling stops the empty Update.
		enabled = false;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
