/*
 * One row of the upgrade screen. Four pip renderers show how many of the four levels are owned.
 * The button shows the next level's price and is enabled only when the player can afford it, and
 * clicking it asks UpgradeScreen for a confirmation.
 */
using UnityEngine;

public class UpgradeLine : MonoBehaviour {
	public UpgradeScreen Screen;
	
	public SimpleButton UpgradeButton;
	
	public Renderer Upgrade1, Upgrade2, Upgrade3, Upgrade4;
	
	public BitmapText UpgradePrice;
	
	// Use this for initialization
	void Start () {
		UpgradeButton.OnClick = Upgrade;
		enabled = false;
	}
	
	protected void Upgrade() {
		Screen.ShowConfirmation(this);
	}
	
	public void UpdateValues(int level) {
		Upgrade1.enabled = level > 0;
		Upgrade2.enabled = level > 1;
		Upgrade3.enabled = level > 2;
		Upgrade4.enabled = level > 3;
		
		// For example, level 2 shows two pips and prices the next step at Prices[2], which is
		// 10000. At level 4 the button and price are removed.
		if (level < 4) {
			int price = UpgradeScreen.Prices[level];
			
			// Outside Windows the balance comes from the Soomla store currency; on Windows it
			// comes from PlayerData, matching how UpgradeScreen charges the price.
			if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor) {
				if (price <= Soomla.Store.StoreInventory.GetItemBalance("currency_cash")) {
					UpgradeButton.renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
					UpgradeButton.collider.enabled = true;
				} else {
					UpgradeButton.renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
					UpgradeButton.collider.enabled = false;
				}
			} else {
				if (price <= PlayerData.GetMoney()) {
					UpgradeButton.renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
					UpgradeButton.collider.enabled = true;
				} else {
					UpgradeButton.renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.5f));
					UpgradeButton.collider.enabled = false;
				}
			}
			
			UpgradePrice.Text = NewMainMenu.AddPoints(UpgradeScreen.Prices[level]) + "$";
			UpgradeButton.renderer.enabled = true;
		} else {
			UpgradeButton.renderer.enabled = false;
			UpgradeButton.collider.enabled = false;
			UpgradePrice.Text = string.Empty;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
