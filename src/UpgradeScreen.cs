/*
 * Runs the upgrade screen for one bus: four UpgradeLine rows, a tires button and a confirmation
 * dialog that replaces the overview. ShowConfirmation records which upgrade and price a clicked
 * line stands for. AcceptUpgrade then applies the upgrade, updates achievements, charges the price
 * and refreshes money, stats and rows. DeclineUpgrade only refreshes. UpdateValues must run first
 * so BusID names the bus being edited.
 */
using UnityEngine;

public class UpgradeScreen : MonoBehaviour {
	public UpgradeLine Engine, Suspension, Brakes, Resistance;
	
	public SimpleButton TiresButtons;
	
	public GameObject ConfirmationDialog;
	public GameObject Overview;
	
	public BitmapText Confirmation_TitleText;
	public BitmapText Confirmation_PriceText;
	
	public SimpleButton Confirmation_Accept, Confirmation_Decline;
	
	/// <summary>
	/// Each entry is the price of the next level, indexed by levels already owned, so all four
	/// levels cost 41500.
	/// </summary>
	public static int[] Prices = new int[] { 1500, 5000, 10000, 25000 };
	
	protected int BusID, CurrentPrice;
	protected string CurrentUpgrade = string.Empty;
	
	// Use this for initialization
	void Start () {
		Confirmation_Accept.OnClick = AcceptUpgrade;
		Confirmation_Decline.OnClick = DeclineUpgrade;
		
		TiresButtons.OnClick = ShowTires;
	}
	
	protected void ShowTires () {
		// Both button handlers act only while the menu's CurrentScreen is 3.
		if (NewMainMenu.Instance.CurrentScreen != 3) return;
		
		NewMainMenu.Instance.ShowWheels();
	}
	
	protected void AcceptUpgrade() {
		if (CurrentUpgrade == "Engine") PlayerData.AddEngineUpgrade(BusID);
		if (CurrentUpgrade == "Suspension") PlayerData.AddSuspensionUpgrade(BusID);
		if (CurrentUpgrade == "Brakes") PlayerData.AddBrakeUpgrade(BusID);
		if (CurrentUpgrade == "Resistance") PlayerData.AddResistanceUpgrade(BusID);
		
		AchievementTracker.AddUpgrade();
		// The max-upgrade achievement counts once all four categories reach level 4 on this bus.
		if (PlayerData.GetEngineUpgrades(BusID) >= 4 && PlayerData.GetResistanceUpgrades(BusID) >= 4
		 && PlayerData.GetSuspensionUpgrades(BusID) >= 4 && PlayerData.GetBrakeUpgrades(BusID) >= 4) {
			AchievementTracker.AddUpgradeMax();
		}
		
		if (NewMainMenu.Instance != null) {
			// The time scale is 1 while the clip starts and is then set to 0, leaving the menu
			// paused whatever the earlier value was.
			Time.timeScale = 1.0f;
			AudioSource.PlayClipAtPoint(NewMainMenu.Instance.UpgradeSound, Vector3.zero, PlayerData.GetSoundVolume());
			Time.timeScale = 0.0f;
		}
		
		AchievementTracker.SpendMoney(CurrentPrice);
		
		// The price comes off the same balance UpgradeLine checks: store currency outside Windows,
		// PlayerData on Windows.
		if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor) {
			Soomla.Store.StoreInventory.TakeItem("currency_cash", CurrentPrice);
		} else {
			PlayerData.AddMoney(-CurrentPrice);
		}
		
		NewMainMenu.Instance.UpdateMoney();
		
		NewMainMenu.Instance.StatsScreen.UpdateStats(BusID);
		
		UpdateValues(BusID);
		
		ShowOverview();
	}
	
	protected void DeclineUpgrade() {
		UpdateValues(BusID);
		
		ShowOverview();
	}
	
	public void ShowOverview() {
		ConfirmationDialog.SetActive(false);
		Overview.SetActive(true);
	}
	
	public void UpdateValues(int BusID) {
		this.BusID = BusID;
		
		Engine.UpdateValues(PlayerData.GetEngineUpgrades(BusID));
		Suspension.UpdateValues(PlayerData.GetSuspensionUpgrades(BusID));
		Brakes.UpdateValues(PlayerData.GetBrakeUpgrades(BusID));
		Resistance.UpdateValues(PlayerData.GetResistanceUpgrades(BusID));
	}
	
	public void ShowConfirmation(UpgradeLine line) {
		if (NewMainMenu.Instance.CurrentScreen != 3) return;
		
		string upgrade = string.Empty;
		int owned = 0;
		
		// The line is matched by reference against the four fields. Owned must be 0 to 3 to index
		// Prices, and UpgradeLine removes the button's collider at level 4.
		if (line == Engine) { upgrade = "Engine"; owned = PlayerData.GetEngineUpgrades(BusID); }
		if (line == Suspension) { upgrade = "Suspension"; owned = PlayerData.GetSuspensionUpgrades(BusID); }
		if (line == Brakes) { upgrade = "Brakes"; owned = PlayerData.GetBrakeUpgrades(BusID); }
		if (line == Resistance) { upgrade = "Resistance"; owned = PlayerData.GetResistanceUpgrades(BusID); }
		
		CurrentUpgrade = upgrade;
		CurrentPrice = Prices[owned];
		
		// "$1" in the title template is replaced by the localized upgrade name.
		Confirmation_TitleText.Text = LanguageTable.GetText("Upgrades.Confirmation.Title").Replace("$1", LanguageTable.GetText("Upgrades.Confirmation." + upgrade));
		Confirmation_PriceText.Text = LanguageTable.GetText("Upgrades.Confirmation.Price") + NewMainMenu.AddPoints(Prices[owned]) + "$";
		
		ConfirmationDialog.SetActive(true);
		Overview.SetActive(false);
	}
	
	void Update () {
	
	}
}
