/*
 * Runs the achievements panel: a row of MedalElement entries matched by index to the Names keys,
 * plus title, description and reward texts for the clicked medal. Start refreshes every medal and
 * wires each element's button to SelectMedal with its index. Elements stay unclickable and the
 * texts stay hidden until Show turns the colliders on. SelectMedal fills the texts from
 * LanguageTable and moves the highlight; Hide clears the texts and the highlight again.
 */
using UnityEngine;

public class Medals : MonoBehaviour {
	public MedalElement[] Elements;
	
	public BitmapText Title, Text, Money;
	
	public MeshRenderer MoneyIcon;
	
	/// <summary>
	/// Element i displays Names[i], so Elements must not have more entries than this array.
	/// </summary>
	public static string[] Names = new string[] {"Achievements", "BussesBought", "UpgradesBought", "UpgradesBought2", "TiresBought", "CarCrash", "Damage", "DamageFree", "Fast", "Highspeed", "MilesDriven", "MoneySpent", "MoneyFound", "Speed", "Star", "Time", "TimesParked", "Trophies"};
	
	protected MedalElement Selected;
	
	// Use this for initialization
	void Start () {
		UpdateStatus();
		
		for (int i=0;i<Elements.Length;i++) {
			Elements[i].collider.enabled = false;
			SimpleButton button = Elements[i].GetComponent<SimpleButton>();
			button.Data = i;
			button.OnClickWithData = SelectMedal;
		}
		
		enabled = false;
		
		Text.renderer.enabled = false;
		Money.renderer.enabled = false;
		MoneyIcon.enabled = false;
		Title.renderer.enabled = false;
	}
	
	public void SelectMedal(object data) {
		// Data is the element index that Start stored in the button.
		int i = (int)data;
		
		Title.renderer.enabled = true;
		Title.Text = LanguageTable.GetText("Achievement." + Names[i] + ".Title");
		
		int medal = PlayerData.GetMedal(Names[i]);
		
		string part = string.Empty;
		// Part names the next tier to aim for: tier 0 shows the bronze goal, tier 1 silver, and
		// tier 2 or higher gold. At tier 3 the gold text appears without the "next" prefix or a
		// reward.
		if (medal == 0) part = "Bronze";
		if (medal == 1) part = "Silver";
		if (medal >= 2) part = "Gold";
		
		if (part != string.Empty) {
			Text.renderer.enabled = true;
			
			if (medal < 3) {
				Money.renderer.enabled = true;
				MoneyIcon.enabled = true;
			
				// The reward grows with the tier being worked toward: tier 0 gives 250 and tier 2
				// gives 750.
				Money.Text = NewMainMenu.AddPoints((medal + 1) * 250);
				Text.Text = LanguageTable.GetText("Achievement.Next") + LanguageTable.GetText("Achievement." + Names[i] + "." + part + "Description");
			} else {
				Money.renderer.enabled = false;
				MoneyIcon.enabled = false;
			
				Text.Text = LanguageTable.GetText("Achievement." + Names[i] + "." + part + "Description");
			}
		} else {
			Text.renderer.enabled = false;
			Money.renderer.enabled = false;
			MoneyIcon.enabled = false;
		}
		
		Title.Text = LanguageTable.GetText("Achievement." + Names[i] + ".Title");
		
		// The previous highlight shrinks back before the new one grows, so at most one medal is
		// scaled up at a time.
		if (Selected != null) Selected.Unselect();
		
		Elements[i].Select();
		Selected = Elements[i];
	}
	
	public void UpdateStatus() {
		for (int i=0;i<Elements.Length;i++) {
			Elements[i].SetMedal(Names[i]);	
		}
	}
	
	public void Show() {
		UpdateStatus();
		
		for (int i=0;i<Elements.Length;i++) {
			Elements[i].collider.enabled = true;
		}
	}
	
	public void Hide() {
		Text.renderer.enabled = false;
		Money.renderer.enabled = false;
		MoneyIcon.enabled = false;
		Title.renderer.enabled = false;
		
		if (Selected != null) Selected.Unselect();
		Selected = null;
		
		for (int i=0;i<Elements.Length;i++) {
			Elements[i].collider.enabled = false;
		}
	}
	
	void Update () {
	
	}
}
