/*
 * Two sets of LevelPhoto cards take turns as pages. The current set shows the levels from Page*6
 * onward. Paging flies the current set out, switches to the other set, refills it for the new page
 * and flies it in from the opposite side. Clicking a card asks it to Select; if that succeeds, a
 * dark background fades in and the main menu shows its play button. Unselect reverses this. Update
 * drives the background fade, and on the first frame it hides the second set.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	
	public GameObject FirstSet = null;
	public GameObject SecondSet = null;
	
	public LevelPhoto[] FirstLevels = null;
	public LevelPhoto[] SecondLevels = null;
	
	/// <summary>
	/// Picks which set is the current page. It flips on every page change.
	/// </summary>
	protected bool IsSecond = false;
	
	/// <summary>
	/// Page p starts at level index p*6.
	/// </summary>
	public int Page = 0;
	
	/// <summary>
	/// The second set is hidden in the first Update rather than in Start.
	/// </summary>
	protected bool FirstFrame = true;
	
	public LevelPhoto SelectedLevel = null;
	
	public Renderer Background = null;
	
	protected bool ShowBackground = false;
	
	protected float BackgroundPhase = 0;
	
	// Use this for initialization
	void Start () {
		SetLevels();
		for(int i = 0; i < FirstLevels.Length; i++)
		{
			LevelPhoto LP = FirstLevels[i];
			LP.Num = i;
			SimpleButton Button = LP.GetComponent<SimpleButton>();
			// The button data is the card itself, which SelectLevel receives back.
			Button.Data = LP;
			Button.OnClickWithData = SelectLevel;
		}
		for(int i = 0; i < SecondLevels.Length; i++)
		{
			LevelPhoto LP = SecondLevels[i];
			LP.Num = i;
			SimpleButton Button = LP.GetComponent<SimpleButton>();
			Button.Data = LP;
			Button.OnClickWithData = SelectLevel;
		}
		// Uses sharedMaterial, so every renderer with this material is affected.
		Background.sharedMaterial.SetColor("_Color", new Color(0, 0, 0, 0f));
	}
	
	void SelectLevel(object data)
	{
		LevelPhoto Photo = (LevelPhoto)data;
		// Select returns false when the menu is not on screen 1 or the level is locked. Nothing
		// changes in that case.
		if(Photo.Select())
		{
			SelectedLevel = Photo;
			
			Background.sharedMaterial.SetColor("_Color", new Color(0, 0, 0, 0f));
			Background.enabled = true;
			Background.collider.enabled = true;
			ShowBackground = true;
			NewMainMenu.Instance.UpdateArrows();
			NewMainMenu.Instance.ShowPlayButton();
		}
	}
	
	public void Unselect()
	{
		// Expects SelectedLevel to be set.
		SelectedLevel.Unselect();
		SelectedLevel = null;
		// The background renderer stays enabled until Update's fade reaches zero.
		Background.collider.enabled = false;
		ShowBackground = false;
		
		NewMainMenu.Instance.HidePlayButton();
	}
	
	void SetLevels()
	{
		LevelPhoto[] ToSet = null;
		if(IsSecond)
		{
			ToSet = SecondLevels;
		}
		else
		{
			ToSet = FirstLevels;
		}
		for(int i = 0; i < ToSet.Length; i++)
		{
			// For example, page 2 fills the cards with levels 12, 13 and so on.
			ToSet[i].SetLevel((Page * 6) + i);
		}
	}
	
	void MoveOut(bool left)
	{
		LevelPhoto[] ToSet = null;
		if(IsSecond)
		{
			ToSet = SecondLevels;
		}
		else
		{
			ToSet = FirstLevels;
		}
		for(int i = 0; i < ToSet.Length; i++)
		{
			ToSet[i].MoveOut(left);
		}
	}
	
	void MoveIn(bool left)
	{
		LevelPhoto[] ToSet = null;
		if(IsSecond)
		{
			ToSet = SecondLevels;
		}
		else
		{
			ToSet = FirstLevels;
		}
		for(int i = 0; i < ToSet.Length; i++)
		{
			ToSet[i].MoveIn(left);
		}
	}
	
	public void NextLevels()
	{
		// MoveOut must run before IsSecond flips, because it chooses the set from IsSecond.
		MoveOut(true);
		Page += 1;
		IsSecond = !IsSecond;
		SetLevels();
		MoveIn(false);
	}
	
	public void PreviousLevels()
	{
		MoveOut(false);
		Page -= 1;
		IsSecond = !IsSecond;
		SetLevels();
		MoveIn(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(ShowBackground)
		{	
			if(BackgroundPhase < 1)
			{
				// Fades at 2 per second on scaled time, reaching full alpha 0.5 in 0.5 s.
				BackgroundPhase += Time.deltaTime * 2;
				if(BackgroundPhase > 1)
				{
					BackgroundPhase = 1;
				}
				Background.sharedMaterial.SetColor("_Color", new Color(0, 0, 0, BackgroundPhase * 0.5f));
			}
		}
		else
		{
			if(BackgroundPhase > 0)
			{
				BackgroundPhase -= Time.deltaTime * 2;
				if(BackgroundPhase <= 0)
				{
					BackgroundPhase = 0;
					Background.enabled = false;
				}
				else
				{
					Background.sharedMaterial.SetColor("_Color", new Color(0, 0, 0, BackgroundPhase * 0.5f));
				}
			}
		}
		
		if(FirstFrame)
		{
			FirstFrame = false;
			foreach(LevelPhoto LP in SecondLevels)
			{
				LP.gameObject.SetActive(false);
			}
		}
	}
}
