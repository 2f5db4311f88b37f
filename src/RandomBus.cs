/*
 * Picks one random material index at Start and puts that material on every renderer. Above quality
 * 5 it uses lowMaterials at the same index, and above 7 lowMaterials[0]; RefreshQuality can be
 * called again after a quality change.
 */
using UnityEngine;

public class RandomBus : MonoBehaviour {
	public Renderer[] renderers;
	public Material[] materials;
	public Material[] lowMaterials;
	protected int materialIndex;

	// Use this for initialization
	void Start () {
		materialIndex = (int) (Random.value * (materials.Length - 0.01f));
		RefreshQuality();
	}

	public void RefreshQuality() {
		Material material = materials[materialIndex];
		if (QualityManager.currentQuality > 7) {
			material = lowMaterials[0];
		} else if (QualityManager.currentQuality > 5) {
			material = lowMaterials[materialIndex];
		}
		foreach (Renderer r in renderers) {
			r.enabled = false;
			r.sharedMaterial = material;
			r.enabled = true;
		}
	}
}
