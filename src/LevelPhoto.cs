/*
 * Shows one level card on the selection screen. SetLevel fills it for a level index: unlocked
 * levels show stars, time and trophy, locked ones show a lock and the stars needed, and the level
 * image frame is set. MoveIn, MoveOut, Select and Unselect each restart one shared 0.6 s
 * interpolator and set start and end positions. Move then blends between those positions on every
 * update. The DoMoveIn and Selected flags decide at the end of a move whether the card deactivates
 * or its collider comes back. Start creates the interpolator and records the base position, so it
 * must run before any move.
 */
using UnityEngine;

public class LevelPhoto : MonoBehaviour {
	
	/// <summary>
	/// All four motions share this interpolator. Each restart sets its value to 0 and targets 1, so
	/// a new motion replaces one still in progress.
	/// </summary>
	protected Interpolator MoveInterpolator = null;
	protected Vector3 MoveStartPosition = Vector3.zero;
	protected Vector3 MoveToPosition = Vector3.zero;
	/// <summary>
	/// True when the motion ends on screen. When false, Move deactivates the card as the motion
	/// finishes.
	/// </summary>
	protected bool DoMoveIn = false;
	
	public JALRAVEX_Sprite LevelImage = null;
	public Renderer Trophy = null;
	public Renderer TrophyBackground = null;
	
	public Renderer Star1 = null;
	public Renderer Star2 = null;
	public Renderer Star3 = null;
	
	public BitmapText Time = null;
	
	public Renderer LockedBackground = null;
	public Renderer LockedSymbol = null;
	public BitmapText NeededStars = null;
	
	protected Quaternion BaseRotation = Quaternion.identity;
	
	/// <summary>
	/// Slot index, assigned by LevelSelection.
	/// </summary>
	public int Num = 0;
	
	/// <summary>
	/// Set by SetLevel. Select refuses the card while this is false, that is, while the level is
	/// locked.
	/// </summary>
	protected bool Selectable = false;
	
	protected Vector3 BasePosition = Vector3.zero;
	
	public int LevelNum = 0;
	
	/// <summary>
	/// Stops Move from re-enabling the collider when the selected card finishes arriving.
	/// </summary>
	protected bool Selected = false;
	
	// Use this for initialization
	void Start () {
		MoveInterpolator = new Interpolator(Transition.QUAD_EASEIN);
		MoveInterpolator.OnUpdate += Move;
		
		BasePosition = transform.localPosition;
		BaseRotation = transform.localRotation;
	}
	
	/// <summary>
	/// level is the 0-based index into LevelData.Levels, and is also passed as-is to the PlayerData
	/// getters.
	/// </summary>
	public void SetLevel(int level)
	{
		LevelNum = level;
		// The level counts as unlocked once the player's total stars reach its NeededStars.
		if(PlayerData.GetStars() >= LevelData.Levels[level].NeededStars)
		{
			TrophyBackground.enabled = true;
			Trophy.enabled = PlayerData.GetTrophy(level);
			Star1.enabled = (PlayerData.GetLevelStars(level) > 0);
			Star2.enabled = (PlayerData.GetLevelStars(level) > 1);
			Star3.enabled = (PlayerData.GetLevelStars(level) > 2);
			
			if(PlayerData.GetLevelTime(level) > 0)
			{
				Time.Text = ParseTime(PlayerData.GetLevelTime(level));
			}
			else
			{
				Time.Text = "--:--";
			}
			Time.renderer.enabled = true;
			
			LockedBackground.enabled = false;
			LockedSymbol.enabled = false;
			NeededStars.renderer.enabled = false;
			
			// An unlocked card gets its collider so it can be clicked.
			collider.enabled = true;
			
			Star1.transform.parent.renderer.enabled = true;
			Star2.transform.parent.renderer.enabled = true;
			Star3.transform.parent.renderer.enabled = true;
			
			Selectable = true; 
		}
		else
		{
			Star1.enabled = false;
			Star2.enabled = false;
			Star3.enabled = false;
			
			Star1.transform.parent.renderer.enabled = false;
			Star2.transform.parent.renderer.enabled = false;
			Star3.transform.parent.renderer.enabled = false;
			
			TrophyBackground.enabled = false;
			Trophy.enabled = false;
			Time.renderer.enabled = false;
			
			LockedBackground.enabled = true;
			LockedSymbol.enabled = true;
			NeededStars.renderer.enabled = true;
			NeededStars.Text = LevelData.Levels[level].NeededStars + "";
			
			// A locked card loses its collider, so it cannot be clicked.
			collider.enabled = false;
			Selectable = false;
		}
		
		// Image frames are 1-based and zero-padded below 10. For example, level 8 gives
		// "Level09.png" and level 99 gives "Level100.png".
		level += 1;
		
		string lvlText = level + "";
		
		if(level < 10)
		{
			lvlText = "0" + lvlText; 
		}
		
		LevelImage.FrameName = "Level" + lvlText + ".png";
	}
	
	/// <summary>
	/// Formats seconds as mm:ss, padding one-digit parts. For example, 75 gives "01:15".
	/// </summary>
	public static string ParseTime(int time)
	{
		int Minutes = Mathf.FloorToInt(time / 60);
		int Seconds = time - Minutes * 60;
		
		string MinutesText = Minutes + "";
		string SecondsText = Seconds + "";
		if(MinutesText.Length == 1){MinutesText = "0" + MinutesText;};
		if(SecondsText.Length == 1){SecondsText = "0" + SecondsText;};
		
		return MinutesText + ":" + SecondsText;
	}
	
	void Move(float value)
	{
		// Moves the card in a straight line from the start point to the end point, in proportion
		// to value.
		transform.localPosition = MoveStartPosition + (MoveToPosition - MoveStartPosition) * value;
		// When a move out finishes, the card deactivates. When a move in finishes, the card
		// becomes clickable again unless it is the selected card.
		if(value == 1 && !DoMoveIn)
		{
			gameObject.SetActive(false);
		}
		if(value == 1 && DoMoveIn && !Selected)
		{
			collider.enabled = true;
		}
	}
	
	public void MoveIn(bool left)
	{
		MoveInterpolator.transition = Transition.QUAD_EASEOUT;
		MoveInterpolator.value = 0;
		MoveInterpolator.To(1f, 0.6f);
		
		// The card comes in from a point about 2.5 to 2.7 units away in z (negative when left is
		// true). The point is also shifted −0.2 in x and by a random amount between −0.25 and 0.25
		// in y, so the cards arrive slightly staggered.
		MoveStartPosition = BasePosition + new Vector3(-0.2f, -0.25f + Random.value * 0.5f, (2.5f + Random.value * 0.2f) * (left == true ? -1 : 1));
		MoveToPosition = BasePosition;
		transform.localPosition = MoveStartPosition;
		DoMoveIn = true;
		// Activated here because an earlier MoveOut may have deactivated the card.
		gameObject.SetActive(true);
		
		// The collider stays off during the flight, and Move turns it back on at the end.
		collider.enabled = false;
	}
	
	public void MoveOut(bool left)
	{
		MoveInterpolator.transition = Transition.QUAD_EASEIN;
		MoveInterpolator.value = 0;
		MoveInterpolator.To(1f, 0.6f);
		
		MoveStartPosition = BasePosition;
		// The exit point uses the same random offset rule as MoveIn's entry point.
		MoveToPosition = BasePosition + new Vector3(-0.2f, -0.25f + Random.value * 0.5f, (2.5f + Random.value * 0.2f) * (left == true ? -1 : 1));
		transform.localPosition = MoveStartPosition;
		DoMoveIn = false;
		
		collider.enabled = false;
	}
	
	public bool Select()
	{
		// Only acts while the main menu's CurrentScreen is 1.
		if(NewMainMenu.Instance.CurrentScreen != 1)
			return false;
		
		if(!Selectable)
			return false;
		Selected = true;
		collider.enabled = false;
		
		MoveInterpolator.transition = Transition.QUAD_EASEOUT;
		MoveInterpolator.value = 0;
		MoveInterpolator.To(1f, 0.6f);
		
		MoveStartPosition = BasePosition;
		// Fixed local position that a selected card moves to. Unselect starts back from this same
		// point.
		MoveToPosition = new Vector3(-0.937f, 0.611f, -0.053f);
		transform.localPosition = MoveStartPosition;
		DoMoveIn = true;
		
		return true;
	}
	
	public void Unselect()
	{
		Selected = false;
		
		
		collider.enabled = false;
		
		MoveInterpolator.transition = Transition.QUAD_EASEIN;
		MoveInterpolator.value = 0;
		MoveInterpolator.To(1f, 0.6f);
		
		MoveStartPosition = new Vector3(-0.937f, 0.611f, -0.053f);
		MoveToPosition = BasePosition;
		transform.localPosition = MoveStartPosition;
		// With DoMoveIn true and Selected false, the card's collider returns when it reaches its
		// base position.
		DoMoveIn = true;
	}
}
