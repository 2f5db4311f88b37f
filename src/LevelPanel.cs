/*
 * Shows a page of level tiles. Start finds the nearest ancestor camera and caches each tile's
 * child renderers and texts by their child names. SetStart then fills the tiles for the levels
 * that begin at a given index, using PlayerData and LevelData; it hides tiles past the end of the
 * level list and dims the locked ones. Clicking an unlocked tile sets selectedLevel, and Update
 * fades that tile's highlight in and the others out. Update also pushes the outer columns outward
 * as the screen gets wider. SetStart needs the arrays that Start builds, so Start must run first.
 */
using UnityEngine;

public class LevelPanel : MonoBehaviour 
{
	/// <summary>
	/// Filled in Start from the first ancestor that has a camera. Update reads its pixel size to
	/// get the layout ratio.
	/// </summary>
	private Camera Camera = null;
	
	/// <summary>
	/// Six tile slots. Slot i shows the level at index startLevel + i.
	/// </summary>
	protected JALRAVEX_Sprite[] Levels = null;
	/// <summary>
	/// Three entries per tile: tile i uses i*3, i*3+1 and i*3+2. For example, tile 2 uses entries
	/// 6, 7 and 8.
	/// </summary>
	protected Renderer[] Stars = null;
	protected BitmapText[] Times = null;
	
	protected Renderer[] Backgrounds = null;
	protected Renderer[] Foregrounds = null;
	protected Renderer[] Locked = null;
	protected Renderer[] Trophies = null;
	protected BitmapText[] LockedText = null;
	protected BitmapText[] LevelNums = null;
	
	/// <summary>
	/// Index into LevelData.Levels of the level shown in slot 0. SetStart assigns it.
	/// </summary>
	public int startLevel = 0;
	
	/// <summary>
	/// Holds a tile slot (0 to 5), not a level index. After SetStart it is -1, which means no tile
	/// is selected.
	/// </summary>
	public int selectedLevel = 0;
	
	/// <summary>
	/// Set by SetStart so that the next Update reapplies the dim colour to every background.
	/// </summary>
	protected bool firstFrame = false;
	
	/// <summary>
	/// Update repositions the outer tiles whenever the current width/height ratio differs from this
	/// value.
	/// </summary>
	protected float parsedRatio = 0;

	// Use this for initialization
	void Start () 
	{
		// The search starts at the parent, so a camera on this object itself is not used.
		Transform Trans = transform.parent;
		if(Camera == null)
		{
			while(Trans != null)
			{
				if(Trans.camera != null)
				{
					Camera = Trans.camera;
					break;
				}
				Trans = Trans.parent;
			}
		}
		Levels = new JALRAVEX_Sprite[6];
		Stars = new Renderer[Levels.Length * 3];
		Times = new BitmapText[Levels.Length];
		Backgrounds = new Renderer[Levels.Length];
		Foregrounds = new Renderer[Levels.Length];
		Locked = new Renderer[Levels.Length];
		Trophies = new Renderer[Levels.Length];
		LockedText = new BitmapText[Levels.Length];
		LevelNums = new BitmapText[Levels.Length];
		
		// Highlight strength for each slot, from 0 to 1, faded in Update.
		Alphas = new float[Levels.Length];
		
		for(int i = 0; i < Levels.Length; i++)
		{
			// Tiles are children named Level0 to Level5. Each button's Data holds the slot index,
			// which comes back to LevelClicked.
			Levels[i] = transform.FindChild("Level" + i).GetComponent<JALRAVEX_Sprite>();
			Levels[i].GetComponent<SimpleButton>().Data = i;
			Levels[i].GetComponent<SimpleButton>().OnClickWithData = LevelClicked;
			
			Backgrounds[i] = Levels[i].transform.FindChild("Background").renderer;
			Foregrounds[i] = Levels[i].transform.FindChild("Foreground").renderer;
			Locked[i] = Levels[i].transform.FindChild("Locked").renderer;
			LockedText[i] = Levels[i].transform.FindChild("LockedText").GetComponent<BitmapText>();
			LevelNums[i] = Levels[i].transform.FindChild("LevelNum").GetComponent<BitmapText>();
			Trophies[i] = Levels[i].transform.FindChild("Trophy").GetChild(0).renderer;
			
			for(int j = 0; j < 3; j++)
			{
				// Star children are named Star0 to Star2, and the renderer is taken from each
				// one's first child.
				Stars[i * 3 + j] = Levels[i].transform.FindChild("Star" + j).GetChild(0).renderer;
			}
			Times[i] = Levels[i].transform.FindChild("Time").GetComponent<BitmapText>();
		}
	}
	
	/// <summary>
	/// Adds startLevel to the slot index to find the level. The tile is selected only when the
	/// player's total stars reach that level's NeededStars; clicking a locked tile leaves the
	/// selection as it was.
	/// </summary>
	void LevelClicked(object data)
	{
		int totalStars = PlayerData.GetStars();
		if(totalStars >= LevelData.Levels[(int)data + startLevel].NeededStars)
		{
			selectedLevel = (int)data;
		}
	}
	
	/// <summary>
	/// Integer division gives whole minutes, and each part is padded to two digits. For example,
	/// 125 becomes 2 min 5 s, shown as "02:05".
	/// </summary>
	protected string ParseTime(int time)
	{
		int Minutes = Mathf.FloorToInt(time / 60);
		int Seconds = time - Minutes * 60;
		
		string MinutesText = Minutes + "";
		string SecondsText = Seconds + "";
		if(MinutesText.Length == 1){MinutesText = "0" + MinutesText;};
		if(SecondsText.Length == 1){SecondsText = "0" + SecondsText;};
		
		return MinutesText + ":" + SecondsText;
	}
	
	public void SetStart(int firstLevel)
	{
		// With no tile selected, Update fades every highlight out.
		selectedLevel = -1;
		startLevel = firstLevel;
		int totalStars = PlayerData.GetStars();
		for(int l = 0; l < Levels.Length; l++)
		{
			Alphas[l] = 0;
			
			// The shown number is 1-based, with a leading zero below 10. For example, startLevel 6
			// in slot 0 gives "07" and the frame "Level07.png".
			string levelText = (startLevel + l + 1) + "";
			if(levelText.Length == 1){levelText = "0" + levelText;};
			
			Levels[l].FrameName = "Level" + levelText + ".png";
			
			
			// PlayerData is keyed by the level's own number, as MainGame and Trophy store it.
			int LevelStars = PlayerData.GetLevelStars(l + startLevel);
			
			// A count of 2 shows the first two stars and hides the third.
			this.Stars[l * 3].enabled = LevelStars > 0;
			this.Stars[l * 3 + 1].enabled = LevelStars > 1;
			this.Stars[l * 3 + 2].enabled = LevelStars > 2;
			
			string levelNumText= (startLevel + l + 1) + "";
			if(levelNumText.Length == 1){levelNumText = "0" + levelNumText;};
			
			LevelNums[l].Text = levelNumText;
			
			int LevelTime = PlayerData.GetLevelTime(l + startLevel);
			// A stored time of 0 means no time has been recorded.
			if(LevelTime == 0)
			{
				Times[l].Text = "--:--";
			}
			else
			{
				Times[l].Text = ParseTime(LevelTime);
			}
			
			
			// Slots past the end of LevelData.Levels are deactivated. For example, with 14 levels
			// and startLevel 12, slots 2 to 5 are hidden.
			if(LevelData.Levels.Count > l + startLevel)
			{
				Foregrounds[l].renderer.enabled = false;
				Levels[l].gameObject.SetActive(true);
				
				// The background, lock icon and required-star text show only while the player's
				// total stars are below NeededStars.
				Backgrounds[l].enabled = (totalStars < LevelData.Levels[l + startLevel].NeededStars);
				Locked[l].enabled = (totalStars < LevelData.Levels[l + startLevel].NeededStars);
				LockedText[l].renderer.enabled = (totalStars < LevelData.Levels[l + startLevel].NeededStars);
				
				if(totalStars < LevelData.Levels[l + startLevel].NeededStars)
				{
					Backgrounds[l].material.SetColor("_Color", new Color(0, 0, 0, 0.5f));
					// The locked text shows the star total needed to unlock the level.
					LockedText[l].Text = LevelData.Levels[l + startLevel].NeededStars + "";
	
				}
				Trophies[l].enabled = PlayerData.GetTrophy(startLevel + l);
			}
			else
			{
				Levels[l].gameObject.SetActive(false);
			}
		}
		firstFrame = true;
	}
	
	// Update is called once per frame
	protected float[] Alphas;
	/// <summary>
	/// Reapplies the dim colour once after SetStart, fades the highlights, and repositions the
	/// outer columns when the ratio changes.
	/// </summary>
	void Update () 
	{
		if(firstFrame)
		{
			for(int i = 0; i < Backgrounds.Length; i++)
			{
				// Applies the 0.5-alpha black to every background, including unlocked ones whose
				// renderer is disabled.
				Backgrounds[i].material.SetColor("_Color", new Color(0, 0, 0, 0.5f));
			}
			firstFrame = false;
		}
		
		float Ratio = ((float)Camera.pixelWidth / Camera.pixelHeight);
		for(int i = 0; i < Foregrounds.Length; i++)
		{
			if(selectedLevel == i)
			{
				if(Alphas[i] < 1)
				{
					// Uses unscaled time so the fade still runs when timeScale is 0. At 8 per
					// second, a full fade takes 0.125 s.
					Alphas[i] += Time.unscaledDeltaTime * 8f;
					if(Alphas[i] > 1)
					{
						Alphas[i] = 1;
					}
				}
			}
			else
			{
				if(Alphas[i] > 0)
				{
					Alphas[i] -= Time.unscaledDeltaTime * 8f;
					if(Alphas[i] < 0)
					{
						Alphas[i] = 0;
					}
				}
			}
			
			Foregrounds[i].enabled = (Alphas[i] > 0);
			if(Alphas[i] > 0)
			{
				// The highlight peaks at alpha 0.4.
				Foregrounds[i].material.SetColor("_Color", new Color(1f, 1f, 1f,Alphas[i] * 0.4f));
			}
		}
		
		if(Ratio != parsedRatio)
		{
			// Slots 0 and 3 (left) and 2 and 5 (right) sit at ±10.25 when the ratio equals
			// 1.332767. They move outward by 12 units per unit of (ratio / 1.332767 − 1). For
			// example, a ratio of 1.778 gives about 4.01, so x is about ±14.26.
			Levels[0].transform.localPosition = new Vector3(-10.25f - (Ratio / 1.332767f - 1) * 12f, Levels[0].transform.localPosition.y, Levels[0].transform.localPosition.z);
			Levels[3].transform.localPosition = new Vector3(-10.25f - (Ratio / 1.332767f - 1) * 12f, Levels[3].transform.localPosition.y, Levels[3].transform.localPosition.z);
			
			Levels[2].transform.localPosition = new Vector3(10.25f + (Ratio / 1.332767f - 1) * 12f, Levels[2].transform.localPosition.y, Levels[2].transform.localPosition.z);
			Levels[5].transform.localPosition = new Vector3(10.25f + (Ratio / 1.332767f - 1) * 12f, Levels[5].transform.localPosition.y, Levels[5].transform.localPosition.z);
		}
	}
}
