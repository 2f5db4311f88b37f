using UnityEngine;

public class Trophy : MonoBehaviour {
	public Material alreadyMaterial;
	protected bool already;
	protected int LevelNum;

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.layer != 9) { //Player
			return;
		}
		// The achievement counts only trophies not taken before, but the save and display run each
		// time.
		if (!already) {
			AchievementTracker.AddTrophy();
		}
		TrophyDisplay.Instance.Show();
		AudioSource.PlayClipAtPoint(NewPauseMenu.Instance.CollectSound, Vector3.zero, PlayerData.GetSoundVolume());
		PlayerData.AddTrophy(LevelNum);
		PlayerData.Save();
		// Hides the trophy so it cannot fire again this run.
		gameObject.SetActive(false);
		MainGame.Instance.TrophyFound = true;
	}

	public void Reset() {
		// Trophies are kept per level number, so this must run after MainGame.LevelNum is set.
		LevelNum = FindObjectOfType<MainGame>().LevelNum;
		already = PlayerData.GetTrophy(LevelNum);
		if (already) {
			renderer.material = alreadyMaterial;
		}
		// A trophy taken in an earlier run of this level stands again.
		gameObject.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		Reset();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
