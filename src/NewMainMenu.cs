/*
 * Runs the game's menu as a small state machine. CurrentScreen selects the active view, and the
 * delegates wired in Start change it, along with the camera target and the Hide, Show and
 * ShowBackground flags. Update turns those flags into motion using unscaled time: the intro fade,
 * staggered button entrances and exits, the logo, the background, the money and stars bars, and
 * the music volume. Purchases read the balance from the store inventory off Windows and from
 * PlayerData on the Windows player and editor. They then deduct the price, save the result and
 * redraw the garage buttons. Back steps each screen to its parent.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class NewMainMenu : MonoBehaviour {
	public GameObject Logo;
	public bool ShowBackground = true;
	/// <summary>
	/// Fade position (0..1) for the background after the intro. The alpha is half of it, so
	/// starting at 1 gives alpha 0.5, which is the value the intro ends on.
	/// </summary>
	protected float BackgroundPhase = 1.0f;
	public GameObject Background;
	public MenuCamera Camera;
	public GameObject CarsObject;
	public GameObject ArrowLeft;
	public GameObject ArrowRight;
	public LevelSelection LevelSelector;
	public Garage Garage;
	public GameObject Money;
	public GameObject Stars;
	public BitmapText MoneyText;
	public BitmapText StarsText;
	public BitmapText PriceText;
	/// <summary>
	/// Filled in Start from direct children whose name ends in "Button", keyed by the name without
	/// that suffix, so "StartButton" becomes Buttons["Start"]. Every later lookup throws if the
	/// matching child is missing.
	/// </summary>
	public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
	public CarStatsScreen StatsScreen;
	public Wheels Wheels;
	/// <summary>
	/// MoneyPhase and StarsPhase run from 0 to 1 and slide their bars in and out. ShowMoney and
	/// ShowStars set the direction.
	/// </summary>
	protected float MoneyPhase = 0.0f;
	protected bool ShowMoney;
	protected float StarsPhase = 0.0f;
	protected bool ShowStars;
	/// <summary>
	/// Screen restored when Back closes the shop (screen 10).
	/// </summary>
	protected int PreviousScreen;
	/// <summary>
	/// StartPhase times the one-off intro (0 to 1.5 s). HidePhase and ShowPhase time the main
	/// buttons leaving and returning, and each is reset to 0 while its flag is false.
	/// </summary>
	protected float StartPhase = 0.0f;
	protected float HidePhase = 0.0f;
	protected float ShowPhase = 0.0f;
	/// <summary>
	/// Hide means the main buttons have been put away for a sub-screen, and Back does nothing
	/// unless it is set. Show replays their entrance.
	/// </summary>
	protected bool Hide;
	protected bool Show;
	public Medals Medals;
	protected Transform CurrentMouseDown;
	/// <summary>
	/// Set by Settings so the hide and show animations leave the background alpha untouched. It is
	/// cleared when the show animation ends.
	/// </summary>
	protected bool OnlyHideButtons;
	public GameObject SoundSettings;
	public Slider SoundSlider;
	public Slider MusicSlider;
	public IngameShop Shop;
	public AudioClip ClickSound;
	public AudioClip BuySound;
	public AudioClip UpgradeSound;
	public SimpleButton InAppPurchases;
	public UpgradeScreen UpgradeScreen;
	public ColorPicker ColorPicker;
    public GameObject InputSettings;
    public Slider TiltAngleSlider;
	
	public SimpleButton SteeringTouch;
	public SimpleButton SteeringTilt;
	public SimpleButton OptionsAutoAccelerate;
	public SimpleButton OptionsAlwaysShowTouch;
	
	public Renderer SteeringTouchDot;
	public Renderer SteeringTiltDot;
	public Renderer OptionsAutoAccelerateDot;
	public Renderer OptionsAlwaysShowTouchDot;

    public Transform TiltAngleIcon;
	
	public static NewMainMenu Instance = null;
	
	/// <summary>
	/// Static, so the store is initialised once per process even if a menu is started again.
	/// </summary>
	public static bool IAPInit = false;
	
	/// <summary>
	/// Puts a dot between each group of three digits, working from the right. For 1234567 the loop
	/// runs at i = 4 and i = 1, building ".234.567", and ends with i = -2, so the head is
	/// Substring(0, 1) = "1" and the result is "1.234.567". For 123456 the loop stops at i = 0 and
	/// the head is "123", giving "123.456". Numbers of up to three digits come back unchanged.
	/// </summary>
	public static string AddPoints(int number)
	{
		string digits = number.ToString() + string.Empty;
		string grouped = string.Empty;
		
		int i = 0;		
		for (i = digits.Length - 3; i > 0; i -= 3)
		{
			grouped = "." + digits.Substring(i, 3) + grouped;
		}
		grouped = digits.Substring(0, 3 + i) + grouped;
		return grouped;
	}
		
	/// <summary>
	/// Accumulates Time.deltaTime toward the money refresh in Update.
	/// </summary>
	protected float updateMoneyTimer = 0.0f;
	
	protected bool FirstUpdate = true;
	
	protected Dictionary<int, CarStats> Cars = new Dictionary<int, CarStats>();
	
    /// <summary>
    /// Refreshes the displayed balance (FirstUpdate stays set). Update() polls
    /// this every 0.25 s and every purchase calls it; CurrencyChanged also keeps the label current.
    /// </summary>
    public void UpdateMoney () 
	{
        // The local inventory is refreshed on every platform. Only the source of the shown number
        // differs: the store's "currency_cash" balance off Windows, and PlayerData's money on the
        // Windows player and editor.
        if (FirstUpdate)
        {
            StoreInventory.RefreshLocalInventory();
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            {
                MoneyText.Text = AddPoints(StoreInventory.GetItemBalance("currency_cash"));
            }
            else
            {
                MoneyText.Text = AddPoints(PlayerData.GetMoney());
            }
        }
    }
	
	/// <summary>
	/// Store purchase callback, registered in Start except on the Windows player. It records the
	/// purchase, closes the shop if it is the open screen (10), and refreshes the balance.
	/// </summary>
	private void ItemPurchased (PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
	{		
		PlayerData.BoughtItem();			
		if (CurrentScreen == 10) Back();
        UpdateMoney();
	}
	
	/// <summary>
	/// Shows the balance handed over by the store directly, without reading the inventory again.
	/// </summary>
	protected void CurrencyChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		MoneyText.Text = AddPoints(balance);
	}
	
	/// <summary>
	/// Rebuilds IngameShop.Prices from scratch on each market refresh, mapping product id to the
	/// price-with-currency text. A product id that appears twice makes Dictionary.Add throw,
	/// leaving only the entries added before it.
	/// </summary>
	private void onMarketRefresh(List<MarketItem> marketItems) 
	{
		IngameShop.Prices = new Dictionary<string, string>();
				
		foreach (MarketItem item in marketItems) 
		{
			IngameShop.Prices.Add (item.ProductId, item.MarketPriceAndCurrency);
		}
	}

	/// <summary>
	/// Seconds left before Update rechecks the wheel buttons. ShowWheels sets it to 0.8.
	/// </summary>
	private float CheckTimer = 0.0f;
	
	/// <summary>
	/// Multiplier on the music volume. It follows StartPhase during the intro and falls to 0 while
	/// a level loads.
	/// </summary>
	protected float MusicPhase = 0.0f;
	
	/// <summary>
	/// Active view: 0 start, 1 level select, 2 garage, 3 tuning, 4 wheels, 5 paint, 6 medals, 7
	/// settings, 10 shop. Buy, Back, Select, the arrows and Update all branch on it.
	/// </summary>
	public int CurrentScreen = 0;
	
	// Use this for initialization
	void Start () 
	{	    
		// The store starts only off the Windows player, and only once thanks to IAPInit, so the
		// market-refresh handler is set just that once. The purchase and balance handlers are
		// assigned with = on every Start, so each replaces the earlier one and points at the
		// newest menu.
		if (!IAPInit && Application.platform != RuntimePlatform.WindowsPlayer)
		{
			SoomlaStore.Initialize(new IAP());		
			SoomlaStore.StartIabServiceInBg();	
			StoreEvents.OnMarketItemsRefreshFinished = onMarketRefresh;
			IAPInit = true;
            
		}
		
		if (Application.platform != RuntimePlatform.WindowsPlayer)
		{
			StoreEvents.OnMarketPurchase = ItemPurchased;
		}
        StoreEvents.OnCurrencyBalanceChanged = CurrencyChanged;
		
		Instance = this;
		// Arrows for level select, garage and wheels come on only when the camera reports arriving
		// there, through TargetReached.
		Camera.OnTargetReached += TargetReached;
		StarsText.Text = PlayerData.GetStars() + string.Empty;
		
		
		if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
		{	
			MoneyText.Text = AddPoints(StoreInventory.GetItemBalance("currency_cash"));
		}
		else
		{
			MoneyText.Text = AddPoints(PlayerData.GetMoney());
		}
		
		// One steering dot is lit for input concept 0 or 1. Any other stored value leaves both
		// off.
		SteeringTiltDot.enabled = false;
		SteeringTouchDot.enabled = false;
		if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
		if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
		
		TiltAngleSlider.Value = PlayerData.GetInputTilt();
		
		// The icon angle is -10 degrees minus 30 degrees per slider unit about z. A value of 0.5
		// gives -25 degrees, and 1 gives -40.
		TiltAngleIcon.transform.localRotation = Quaternion.AngleAxis(-10.0f - TiltAngleSlider.Value * (60.0f / 2.0f), new Vector3(0,0,1));

		// This handler is added with +=, while the volume sliders below use =. Each change is
		// saved at once and the icon is re-angled with the same formula.
		TiltAngleSlider.OnValueChanged += delegate (float val) 
		{
			PlayerData.SetInputTilt(val);
            TiltAngleIcon.transform.localRotation = Quaternion.AngleAxis(-10.0f - TiltAngleSlider.Value * (60.0f / 2.0f), new Vector3(0,0,1));
        };
		
		OptionsAutoAccelerateDot.enabled = PlayerData.GetInputAutoAccelerate();
		OptionsAlwaysShowTouchDot.enabled = PlayerData.GetInputAlwaysShowTouch();
	
		// Each toggle flips the stored flag and then lights the dot from the stored value, so the
		// dot shows what was saved.
		OptionsAutoAccelerate.OnClick = delegate()
		{
			PlayerData.SetInputAutoAccelerate(!PlayerData.GetInputAutoAccelerate());
			OptionsAutoAccelerateDot.enabled = PlayerData.GetInputAutoAccelerate();
		};
		
		OptionsAlwaysShowTouch.OnClick = delegate()
		{
			PlayerData.SetInputAlwaysShowTouch(!PlayerData.GetInputAlwaysShowTouch());
			OptionsAlwaysShowTouchDot.enabled = PlayerData.GetInputAlwaysShowTouch();
		};
		
		// Saves the steering concept, then recomputes both dots exactly as Start did.
		SteeringTouch.OnClick = delegate()
		{
			PlayerData.SetInputConcept(0);
			SteeringTiltDot.enabled = false;
			SteeringTouchDot.enabled = false;
			if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
			if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
		};
		
		SteeringTilt.OnClick = delegate()
		{
			PlayerData.SetInputConcept(1);
			SteeringTiltDot.enabled = false;
			SteeringTouchDot.enabled = false;
			if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
			if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
		};
		
		
		// Only direct children are scanned, and two children with the same name would make Add
		// throw. The 6 characters cut off are the "Button" suffix.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.GetComponent<Button>() != null && child.name.EndsWith ("Button"))
			{
				Buttons.Add(child.name.Substring(0, child.name.Length - 6), child.GetComponent<Button>());
			}
		}
		
		#region button functions
		// Main-menu buttons ignore clicks while Hide is set, so a click during or after the hide
		// animation cannot switch to another screen.
		Buttons["Start"].OnClick = delegate ()
		{
			if (Hide) return;
			
			// The camera target starts the move. Hide then drives Update's exit animation, which
			// brings in Back and, for screen 1, the stars bar.
			Camera.CurrentTarget = "Play";
			Hide = true;
			Show = false;
			ShowBackground = false;
			CurrentScreen = 1;
		};
		
		// Paint has no Hide check or camera move. Its button is shown only by UpdateGarageButtons
		// on screen 2, for an owned car.
		Buttons["Paint"].OnClick = delegate()
		{
			CurrentScreen = 5;
			ColorPicker.Show();
			StatsScreen.Hide();
			Buttons["Select"].Hide(false);
			Buttons["Selected"].Hide(false);
			Buttons["Tuning"].Hide(false);
			Buttons["Paint"].Hide(false);
			ShowBackground = false;
			
			UpdateArrows();
		};
		
		// Loads the current car's values into the upgrade screen before the camera heads there.
		Buttons["Tuning"].OnClick = delegate ()
		{
			UpgradeScreen.UpdateValues(Garage.CurrentCar);
		
			Camera.CurrentTarget = "Tuning";
			Buttons["Tuning"].Hide(false);
			Buttons["Paint"].Hide(false);
			Buttons["Selected"].Hide(false);
			Buttons["Select"].Hide(false);
									
			CurrentScreen = 3;
			
			ShowBackground = false;
			UpdateArrows();
		};
		
		// SelectedLevel is read without a null check, so the Play button must only be visible
		// while a level is selected.
		Buttons["Play"].OnClick = delegate ()
		{
			LevelSwitcher.CurrentLevel = LevelSelector.SelectedLevel.LevelNum;
			LevelLoader.Instance.LoadWorld();
		};
		
		Buttons["Garage"].OnClick = delegate ()
		{
			if (Hide) return;
			
			// Garage stats, garage buttons and the money bar appear later, on the frame Update's
			// hide animation first shows Back.
			CurrentScreen = 2;
			
			Camera.CurrentTarget = "Garage";
			Hide = true;
			Show = false;
			ShowBackground = false;
		};
		
		Buttons["Trophy"].OnClick = delegate ()
		{	
			if (Hide) return;
			
			Medals.Show();
			CurrentScreen = 6;
			Camera.CurrentTarget = "Medals";	
			Hide = true;
			Show = false;		
			ShowBackground = false;
		};
		
		Buttons["Select"].OnClick = Select;
		
        Buttons["Buy"].OnClick = Buy;
		
		Buttons["Back"].OnClick = delegate ()
		{	
            Back();
		};
		
		// Keeps the background (OnlyHideButtons) and moves to screen 7, where Update brings in
		// Sound, Input and OptionsBack instead of Back.
		Buttons["Settings"].OnClick = delegate ()
		{
			if (Hide) return;	
			OnlyHideButtons = true;
			Hide = true;
			Show = false;		
			ShowBackground = true;
			
			CurrentScreen = 7;
		};
		
		// CurrentScreen is not changed here. The show animation hides the options buttons while it
		// is still 7 and sets it to 0 when done.
		Buttons["OptionsBack"].OnClick= delegate ()
		{
			SoundSettings.SetActive(false);
			InputSettings.SetActive(false);
			
			Hide = false;
			Show = true;		
			ShowBackground = true;
		};
		
		Buttons["Sound"].OnClick = delegate ()
		{	
			SoundSettings.SetActive(true);
			InputSettings.SetActive(false);
		};
		
		Buttons["Input"].OnClick = delegate () 
		{	
			PlayerData.SetWasInOptions();
			
			SoundSettings.SetActive(false);
			InputSettings.SetActive(true);
		};
		
		Buttons["Exit"].OnClick = delegate ()
		{
			Application.Quit();
		};
		#endregion
		
		// Remembers the current screen for Back and hides the money bar and every garage button.
		// Screen 10 has no arrow case, so both arrows go off.
		InAppPurchases.OnClick = delegate ()
		{	
			Shop.Show();
			ShowBackground = true;
			PreviousScreen = CurrentScreen;
			CurrentScreen = 10;
			ShowMoney = false;
			UpdateArrows();
			Buttons["Buy"].Hide(false);
			Buttons["Paint"].Hide(false);
			Buttons["Tuning"].Hide(false);			
			Buttons["Select"].Hide(false);
			Buttons["Selected"].Hide(false);			
			StatsScreen.Hide();
		};
		
		// The sliders start from the stored volumes and write each change straight back.
		SoundSlider.Value = PlayerData.GetSoundVolume();
		MusicSlider.Value = PlayerData.GetMusicVolume();
		
		SoundSlider.OnValueChanged = delegate (float val)
		{
			PlayerData.SetSoundVolume(val);
		};
		
		MusicSlider.OnValueChanged = delegate (float val)
		{
			PlayerData.SetMusicVolume(val);
		};
		
		ArrowLeft.GetComponent<SimpleButton>().OnClick += LeftArrowClicked;
		ArrowRight.GetComponent<SimpleButton>().OnClick += RightArrowClicked;
		
		// The arrows begin hidden and unclickable. Switching renderer and collider together keeps
		// an invisible arrow from taking clicks.
		ArrowLeft.renderer.enabled = false;
		ArrowRight.renderer.enabled = false;
		ArrowLeft.collider.enabled = false;
		ArrowRight.collider.enabled = false;
	}
	
	/// <summary>
	/// Buys what the current screen offers: paint on 5, wheels on 4, a car on 2; other screens do
	/// nothing. Each branch checks the same balance source UpdateMoney shows and does nothing when
	/// funds are short.
	/// </summary>
	private void Buy ()
    {
        if (CurrentScreen == 5) // paint
        {
            int price = ColorPicker.GetPrice();
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            {
                if (StoreInventory.GetItemBalance("currency_cash") >= price)
                {
                    // Time scale is set to 1 only while the buy sound is started, then set to 0
                    // whatever it was before.
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;
                    // Saves the three colour slots currently on the garage car material for this
                    // car.
                    PlayerData.SetBusPrimaryColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor"));
                    PlayerData.SetBusSecondaryColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor2"));
                    PlayerData.SetBusThirdColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor3"));
                    // Back moves from screen 5 to 2 before the money is taken. That means the car
                    // branch at the end of Buy is also checked in this same call, but it only acts
                    // if the current car is not owned.
                    Back();

                    AchievementTracker.SpendMoney(price);
					
                    // The deduction comes after the colours and the achievement are recorded.
                    // UpdateMoney then reads the reduced store balance back into the label.
                    StoreInventory.TakeItem("currency_cash", price);
                    UpdateMoney();
                }
            }
            else
            {
                if (PlayerData.GetMoney() >= price) 
                {
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;
                    PlayerData.SetBusPrimaryColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor"));
                    PlayerData.SetBusSecondaryColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor2"));
                    PlayerData.SetBusThirdColor(Garage.CurrentCar, Garage.CarMaterial.GetColor("_CarColor3"));
                    Back (); 
                    AchievementTracker.SpendMoney(price);
					
					// On Windows the price is deducted by adding its negative to PlayerData.
					PlayerData.AddMoney(-price);
					UpdateMoney();
                }
            }
        }
        if (CurrentScreen == 4) // wheels
        {
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            {
                // Owned wheels cannot be bought again. The price is CarStats.WheelPrices at the
                // wheel currently shown.
                if (!PlayerData.IsWheelsBought(Wheels.CurrentWheel) && StoreInventory.GetItemBalance("currency_cash") >= CarStats.WheelPrices[Wheels.CurrentWheel])
                {
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;
                    
                    AchievementTracker.SpendMoney(CarStats.WheelPrices[Wheels.CurrentWheel]);
					AchievementTracker.AddTires();
					
					// Buying also fits the wheels to the current car. Stats, grip comparison, car
					// model and buttons are then refreshed, and the buttons now show Selected
					// because the shown wheel is owned and fitted.
					PlayerData.BoughtWheels(Wheels.CurrentWheel);
                    StoreInventory.TakeItem("currency_cash", CarStats.WheelPrices[Wheels.CurrentWheel]);
                    PlayerData.SetWheels(Garage.CurrentCar, Wheels.CurrentWheel);
                    
					StatsScreen.UpdateStats(Garage.CurrentCar);
			
					StatsScreen.ShowGripDifference(CarStats.GetGrip(Garage.CurrentCar));
					
					UpdateMoney();
					
					Garage.ShowCurrentCar();
					
					UpdateGarageButtons();						
                    
                }
            }
            else
            {
                if (!PlayerData.IsWheelsBought(Wheels.CurrentWheel) && PlayerData.GetMoney() >= CarStats.WheelPrices[Wheels.CurrentWheel])
                {
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;
                    
                    AchievementTracker.SpendMoney(CarStats.WheelPrices[Wheels.CurrentWheel]);
					AchievementTracker.AddTires();
					
					PlayerData.BoughtWheels(Wheels.CurrentWheel);
                    PlayerData.AddMoney(-CarStats.WheelPrices[Wheels.CurrentWheel]);
                    PlayerData.SetWheels(Garage.CurrentCar, Wheels.CurrentWheel);
                    
					StatsScreen.UpdateStats(Garage.CurrentCar);
			
					StatsScreen.ShowGripDifference(CarStats.GetGrip(Garage.CurrentCar));
					
					UpdateMoney();
					
					Garage.ShowCurrentCar();
					
					UpdateGarageButtons();
                }
            }
        }
        if (CurrentScreen == 2) // cars
        {
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
            {
                // A bought car also becomes the selected car, so UpdateGarageButtons swaps Buy for
                // Selected, Paint and Tuning.
                if (!PlayerData.IsBusBought(Garage.CurrentCar) && StoreInventory.GetItemBalance("currency_cash") >= CarStats.Prices[Garage.CurrentCar])
                {
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;  
					
					AchievementTracker.SpendMoney(CarStats.Prices[Garage.CurrentCar]);
					AchievementTracker.AddBus();
					Tracking.BusBought(Garage.CurrentCar, 0, CarStats.Prices[Garage.CurrentCar]);
					
					PlayerData.BusBought(Garage.CurrentCar);
                    StoreInventory.TakeItem("currency_cash", CarStats.Prices[Garage.CurrentCar]);
                    PlayerData.SetSelectedBus(Garage.CurrentCar);
                    UpdateGarageButtons();		
                    UpdateMoney();
                }
            }
            else
            {
                if (!PlayerData.IsBusBought(Garage.CurrentCar) && PlayerData.GetMoney() >= CarStats.Prices[Garage.CurrentCar])
                {
                    Time.timeScale = 1.0f;
                    AudioSource.PlayClipAtPoint(BuySound, Vector3.zero, PlayerData.GetSoundVolume());
                    Time.timeScale = 0.0f;      
					
					AchievementTracker.SpendMoney(CarStats.Prices[Garage.CurrentCar]);
					AchievementTracker.AddBus();
					Tracking.BusBought(Garage.CurrentCar, 0, CarStats.Prices[Garage.CurrentCar]);
					
                    PlayerData.BusBought(Garage.CurrentCar);
                    PlayerData.AddMoney(-CarStats.Prices[Garage.CurrentCar]);
                    PlayerData.SetSelectedBus(Garage.CurrentCar);
                    UpdateGarageButtons();	
                    UpdateMoney();
                }
            }
            
        }
    }
	
	/// <summary>
	/// Shows Selected in place of Select first, then saves the choice for the wheels (4) or car (2)
	/// screen. On screen 2, UpdateGarageButtons then recomputes the buttons from the saved
	/// selection.
	/// </summary>
	private void Select ()
	{
		Buttons["Selected"].Show(true);
		Buttons["Select"].Hide(true);
		if (CurrentScreen == 4)
		{
			PlayerData.SetWheels(Garage.CurrentCar, Wheels.CurrentWheel);	
			StatsScreen.UpdateStats(Garage.CurrentCar);
			StatsScreen.ShowGripDifference(CarStats.GetGrip(Garage.CurrentCar));
						
			Garage.ShowCurrentCar();
		}
		if (CurrentScreen == 2)
		{
			PlayerData.SetSelectedBus(Garage.CurrentCar);
			UpdateGarageButtons();			
		}
	}
	
	/// <summary>
	/// The wheel carousel starts at the wheel fitted to the current car, and the camera is told
	/// which wheel to face. The buttons are left for Update to set once CheckTimer's 0.8 s has run
	/// out.
	/// </summary>
	public void ShowWheels ()
	{
		Camera.CurrentTarget = "Wheels";
		CurrentScreen = 4;
		Wheels.UpdateWheel(PlayerData.GetWheels(Garage.CurrentCar));
		Camera.WheelNum = Wheels.CurrentWheel;	
		CheckTimer = 0.8f;
	}
	
	/// <summary>
	/// Sets Buy, Select and Selected (and, on screen 2, Paint and Tuning) from ownership and the
	/// saved choice; other screens are left untouched. For example, an owned car on screen 2 that
	/// is not the selected bus shows Select, Paint and Tuning and hides Buy.
	/// </summary>
	public void UpdateGarageButtons ()
	{
		if (CurrentScreen == 4)
		{
			if (PlayerData.IsWheelsBought(Wheels.CurrentWheel))
			{
				if (PlayerData.GetWheels(Garage.CurrentCar) == Wheels.CurrentWheel)
				{
					Buttons["Selected"].Show(false);
					Buttons["Select"].Hide(false);
				}
				else
				{
					Buttons["Selected"].Hide(false);
					Buttons["Select"].Show(false);
				}
				Buttons["Buy"].Hide(false);
			}
			else
			{
				// Unowned wheels show their price and only the Buy button.
				PriceText.Text = AddPoints(CarStats.WheelPrices[Wheels.CurrentWheel]);
				Buttons["Selected"].Hide(false);
				Buttons["Select"].Hide(false);
				Buttons["Buy"].Show(false);
			}
		}
		else if (CurrentScreen == 2)
		{
			StatsScreen.UpdateStats(Garage.CurrentCar);
						
			if (PlayerData.IsBusBought(Garage.CurrentCar))
			{
				if (Garage.CurrentCar == PlayerData.GetSelectedBus())
				{
					Buttons["Selected"].Show(false);
					Buttons["Select"].Hide(false);
				}
				else
				{
					Buttons["Selected"].Hide(false);
					Buttons["Select"].Show(false);
				}
				Buttons["Paint"].Show(false);
				Buttons["Tuning"].Show(false);
				Buttons["Buy"].Hide(false);
			}
			else
			{
				// The displayed car price comes from Garage.GetPrice.
				PriceText.Text = AddPoints(Garage.GetPrice());
				
				Buttons["Paint"].Hide(false);
				Buttons["Tuning"].Hide(false);
				Buttons["Selected"].Hide(false);
				Buttons["Select"].Hide(false);
				Buttons["Buy"].Show(false);
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless Hide is set. Parents: 10 goes to PreviousScreen, 4 to 3, 3 and 5 to 2, 2
	/// and 6 to 0. Screen 1 with a chosen level unselects it and stays on 1. Every other case,
	/// including 1 without a selection, goes to 0 and replays the main menu.
	/// </summary>
	private void Back ()
	{
		if (!Hide) return;
		
        if (CurrentScreen == 10)
        {
            // Leaving the shop shows the money bar and stats and hides the background, whichever
            // screen is restored.
            CurrentScreen = PreviousScreen;
            UpdateGarageButtons();	
            UpdateArrows();
            ShowBackground = false;
            ShowMoney = true;
            StatsScreen.Show();
            UpdateMoney();
            Shop.Hide();
        }
        else if (CurrentScreen == 6)
        {
            Medals.Hide();
            ShowStars = false;
            Camera.CurrentTarget = "Start";
            Hide = false;
            Show = true;
            CurrentScreen = 0;
            UpdateArrows();
            ShowBackground = true;
        }
        else if (CurrentScreen == 5)
        {
            CurrentScreen = 2;
            ColorPicker.Hide();
            StatsScreen.Show();
            UpdateArrows();
            UpdateGarageButtons();
        }
        else if (CurrentScreen == 4)
        {
            // Wheels return to tuning: the upgrade values are reloaded, and every garage button
            // and the grip comparison are put away.
            Wheels.Hide();
            UpgradeScreen.UpdateValues(Garage.CurrentCar);
            Camera.CurrentTarget = "Tuning";		
            CurrentScreen = 3;
            Buttons["Paint"].Hide(false);
            Buttons["Tuning"].Hide(false);
            Buttons["Buy"].Hide(false);
            Buttons["Select"].Hide(false);
            Buttons["Selected"].Hide(false);	
            StatsScreen.HideGripDifference();
            UpdateArrows();
        }
        else if (CurrentScreen == 3)
        {
            Camera.CurrentTarget = "Garage";			
            CurrentScreen = 2;
            UpdateGarageButtons();
        }
        else if (CurrentScreen == 2) 
        {
            Buttons["Paint"].Hide(false);
            Buttons["Tuning"].Hide(false);
            Buttons["Buy"].Hide(false);
            Buttons["Select"].Hide(false);
            Buttons["Selected"].Hide(false);
            CurrentScreen = 0;
            // Clearing Hide and setting Show makes Update replay the main buttons' entrance.
            Hide = false;
            Show = true;
            UpdateArrows();
            StatsScreen.Hide();
            Camera.CurrentTarget = "Start";
            ShowBackground = true;
            ShowMoney = false;
        }
        else if (CurrentScreen == 1 && LevelSelector.SelectedLevel != null)
        {
            LevelSelector.Unselect();
            UpdateArrows();
        }
        else
        {
            ShowBackground = true;
            ShowStars = false;
            Camera.CurrentTarget = "Start";
            Hide = false;
            Show = true;
            CurrentScreen = 0;
            UpdateArrows();
        }
	}
	
	/// <summary>
	/// Camera arrival callback. For the level select, garage and wheels targets it re-evaluates the
	/// arrows; any other target is ignored.
	/// </summary>
	public void TargetReached (string Target)
	{
		if (Target == "Play")
		{		
			UpdateArrows();
		}
		if (Target == "Garage")
		{					
			UpdateArrows();			
		}
		if (Target == "Wheels")
		{					
			UpdateArrows();			
		}
	}

	/// <summary>
	/// Enables an arrow only where a neighbour exists: level pages 0 to 4 while no level is chosen,
	/// cars in both directions, and wheels 0 to 8. Any other screen gets none. On page 0, only the
	/// right arrow shows.
	/// </summary>
	public void UpdateArrows ()
	{
		bool EnableLeft = false;
		bool EnableRight = false;
		
		if (CurrentScreen == 1 && LevelSelector.SelectedLevel == null)
		{
			if (LevelSelector.Page > 0) EnableLeft = true;
			if (LevelSelector.Page < 4) EnableRight = true;
		}
		if (CurrentScreen == 2)
		{			
			EnableLeft = true;
			EnableRight = true;
		}
		if (CurrentScreen == 4)
		{
			if (Wheels.CurrentWheel > 0) EnableLeft = true;
			if (Wheels.CurrentWheel < 8) EnableRight = true;			
		}
		
		ArrowLeft.renderer.enabled = EnableLeft;
		ArrowLeft.collider.enabled = EnableLeft;
		
		ArrowRight.renderer.enabled = EnableRight;
		ArrowRight.collider.enabled = EnableRight;
	}
	
	public void ShowPlayButton()
	{
		Buttons["Play"].Show(false);
	}
	
	public void HidePlayButton()
	{
		Buttons["Play"].Hide(false);
	}
	
	/// <summary>
	/// Moves the selection on the active screen, then recomputes the arrows so reaching an end
	/// hides that arrow.
	/// </summary>
	public void LeftArrowClicked ()
	{
		if (CurrentScreen == 4)
		{
			Wheels.PreviousWheel();
		}
		if (CurrentScreen == 2)
		{
			Garage.PreviousCar();
		}
		if (CurrentScreen == 1)
		{
			LevelSelector.PreviousLevels();
		}
		
		UpdateArrows();
	}
	
	public void RightArrowClicked ()
	{
		if (CurrentScreen == 4)
		{
			Wheels.NextWheel();
		}
		if (CurrentScreen == 2)
		{
			Garage.NextCar();
		}
		if (CurrentScreen == 1)
		{
			LevelSelector.NextLevels();
		}
		
		UpdateArrows();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// This refresh counts Time.deltaTime, while every animation below counts
		// Time.unscaledDeltaTime.
		updateMoneyTimer += Time.deltaTime;
		if (updateMoneyTimer > 0.25f)
		{
			UpdateMoney();
			updateMoneyTimer = 0.0f;
		}
		
		if (Input.GetKeyDown(KeyCode.S))
		{
			// S saves a screenshot at three times resolution, named from the current time with
			// colons replaced by dots.
			Application.CaptureScreenshot("screen" + System.DateTime.Now.ToLongTimeString().Replace (":", ".") + ".png", 3);
		}
		
		if (ShowMoney)
		{
			// The bar moves 2 phase units per unscaled second, so it takes half a second. Its y
			// goes from 0.818 hidden to 0.818 - 0.311 = 0.507 shown, and the position is written
			// only while the phase is moving.
			if (MoneyPhase < 1.0f) 
			{
				MoneyPhase += Time.unscaledDeltaTime * 2;
				if (MoneyPhase > 1.0f) MoneyPhase = 1.0f;
				
				Money.transform.localPosition = new Vector3(Money.transform.localPosition.x, 0.818f - 0.311f * MoneyPhase, Money.transform.localPosition.z);
			}
		}
		else
		{			
			if (MoneyPhase > 0.0f) 
			{
				MoneyPhase -= Time.unscaledDeltaTime * 2;
				if (MoneyPhase < 0.0f) MoneyPhase = 0.0f;
				
				Money.transform.localPosition = new Vector3(Money.transform.localPosition.x, 0.818f - 0.311f * MoneyPhase, Money.transform.localPosition.z);
			}
		}
		
		// The stars bar uses the same rate and positions as the money bar.
		if (ShowStars)
		{
			if (StarsPhase < 1.0f) 
			{
				StarsPhase += Time.unscaledDeltaTime * 2;
				if (StarsPhase > 1.0f) StarsPhase = 1.0f;
				
				Stars.transform.localPosition = new Vector3(Stars.transform.localPosition.x, 0.818f - 0.311f * StarsPhase, Stars.transform.localPosition.z);
			}
		}
		else
		{			
			if (StarsPhase > 0.0f) 
			{
				StarsPhase -= Time.unscaledDeltaTime * 2;
				if (StarsPhase < 0.0f) StarsPhase = 0.0f;
				
				Stars.transform.localPosition = new Vector3(Stars.transform.localPosition.x, 0.818f - 0.311f * StarsPhase, Stars.transform.localPosition.z);
			}
		}
		
		// Show lasts one unscaled second. The background alpha rises from 0 to 0.5 unless only the
		// buttons were hidden, and the logo bounces from y 1.0 down to 0.444. Back goes at once,
		// and Start, Garage, Trophy, Settings and Exit return at 0.5, 0.6, 0.7, 0.8 and 0.9. Show
		// stays true afterwards, and ShowPhase resets only once Show is cleared.
		if (Show)
		{			
			if (ShowPhase < 1.0f)
			{
				ShowPhase += Time.unscaledDeltaTime;
				
				if (!OnlyHideButtons)
				{
					Background.renderer.material.SetColor("_Color", new Color(1,1,1, 0.0f + ShowPhase * 0.5f));
				}
				Logo.transform.localPosition = new Vector3(Logo.transform.localPosition.x, 1.0f - 0.556f * Transition.BOUNCE_EASEOUT.GetValue(ShowPhase), Logo.transform.localPosition.z);
				
				// At the end of the show the screen becomes 0, which is what takes the settings
				// view back to the start screen after OptionsBack.
				if (ShowPhase >= 1.0f)
				{				
					OnlyHideButtons = false;
					CurrentScreen = 0;
				}
				// While still on settings, its three buttons leave in 0.1 s steps.
				if (CurrentScreen == 7)
				{
					if (ShowPhase > 0.0f)
					{
						if (Buttons["Sound"].Visible) Buttons["Sound"].Hide(false);
					}
					if (ShowPhase > 0.1f)
					{
						if (Buttons["Input"].Visible) Buttons["Input"].Hide(false);
					}
					if (ShowPhase > 0.2f)
					{
						if (Buttons["OptionsBack"].Visible) Buttons["OptionsBack"].Hide(false);
					}
				}
				if (ShowPhase > 0.0f)
				{
					if (Buttons["Back"].Visible) Buttons["Back"].Hide(false);
				}	
				if (ShowPhase > 0.5f)
				{
					if (!Buttons["Start"].Visible) Buttons["Start"].Show(false);
				}	
				if (ShowPhase > 0.6f)
				{
					if (!Buttons["Garage"].Visible) Buttons["Garage"].Show(false);
				}	
				if (ShowPhase > 0.7f)
				{
					if (!Buttons["Trophy"].Visible) Buttons["Trophy"].Show(false);
				}
				if (ShowPhase > 0.8f)
				{
					if (!Buttons["Settings"].Visible) Buttons["Settings"].Show(false);
				}
				if (ShowPhase > 0.9f)
				{					
					if (!Buttons["Exit"].Visible) Buttons["Exit"].Show(false);
				}
			}	
		}
		else
		{
			ShowPhase = 0.0f;
		}
		
		// Hide lasts one unscaled second. The alpha falls from 0.5 to 0 unless OnlyHideButtons is
		// set, the logo rises from 0.444 to 1.0 with a quad ease, and the five main buttons leave
		// in 0.1 s steps from the start.
		if (Hide)
		{			
			if (HidePhase < 1.0f)
			{
				HidePhase += Time.unscaledDeltaTime;
				
				if (!OnlyHideButtons)
				{
					Background.renderer.material.SetColor("_Color", new Color(1,1,1, 0.5f - HidePhase * 0.5f));
				}
				Logo.transform.localPosition = new Vector3(Logo.transform.localPosition.x, 0.444f + 0.556f *  Transition.QUAD_EASEOUT.GetValue(HidePhase), Logo.transform.localPosition.z);
				
				
				if (HidePhase > 0.0f)
				{
					if (Buttons["Start"].Visible) Buttons["Start"].Hide(false);
				}	
				if (HidePhase > 0.1f)
				{
					if (Buttons["Garage"].Visible) Buttons["Garage"].Hide(false);
				}	
				if (HidePhase > 0.2f)
				{
					if (Buttons["Trophy"].Visible) Buttons["Trophy"].Hide(false);
				}
				if (HidePhase > 0.3f)
				{
					if (Buttons["Settings"].Visible) Buttons["Settings"].Hide(false);
				}
				if (HidePhase > 0.4f)
				{					
					if (Buttons["Exit"].Visible) Buttons["Exit"].Hide(false);
				}
				// Settings brings in its own three buttons at 0.6, 0.7 and 0.8. Every other screen
				// gets Back at 0.7.
				if (CurrentScreen == 7)
				{
					if (HidePhase > 0.6f)
					{
						if (!Buttons["Sound"].Visible) Buttons["Sound"].Show(false);
					}						
					if (HidePhase > 0.7f)
					{
						if (!Buttons["Input"].Visible) Buttons["Input"].Show(false);
					}
					if (HidePhase > 0.8f)
					{
						if (!Buttons["OptionsBack"].Visible) Buttons["OptionsBack"].Show(false);
					}
				}	
				else
				{
					if (HidePhase > 0.7f)
					{	
						// The !Visible check makes this run once per hide. On the frame Back
						// appears it also shows the garage stats, buttons and money on screen 2,
						// or the stars bar on screen 1.
						if (!Buttons["Back"].Visible)
						{	
							Buttons["Back"].Show(false);
							if (CurrentScreen == 2)
							{
								StatsScreen.Show();								
								UpdateGarageButtons();
								ShowMoney = true;
							}
							if (CurrentScreen == 1)
							{						
				        		ShowStars = true;
							}
						}
					}
				}				
			}
		}
		else
		{
			HidePhase = 0.0f;
		}
		
		// While a level loads, the music multiplier falls by 1 per unscaled second until it
		// reaches 0.
		if (LevelLoader.IsLoading)
		{
			if (MusicPhase > 0.0f)
			{
				MusicPhase -= Time.unscaledDeltaTime;
				if (MusicPhase < 0.0f) MusicPhase = 0.0f;
			}
		}
		
		// The intro runs over the first 1.5 unscaled seconds. Nothing moves for 0.5 s. Then the
		// background fades from alpha 1 to 0.5, the logo bounces into place over one second, and
		// the main buttons appear at 1.0 to 1.4.
		if (StartPhase < 1.5f)
		{
			StartPhase += Time.unscaledDeltaTime;
			if (StartPhase >= 1.5f) StartPhase = 1.5f;
			
			if (StartPhase > 0.5f)
			{
				// MusicPhase copies StartPhase, so it jumps from 0 to just over 0.5 and ends at
				// 1.5.
				MusicPhase = StartPhase;
				
				float logoPhase = (StartPhase - 0.5f) * 1.0f;
				if (logoPhase > 1.0f) logoPhase = 1.0f;
				
				Background.renderer.material.SetColor("_Color", new Color(1,1,1, 1.0f - (StartPhase - 0.5f) * 0.5f));
				Logo.transform.localPosition = new Vector3(Logo.transform.localPosition.x, 1.0f - 0.556f * Transition.BOUNCE_EASEOUT.GetValue(logoPhase), Logo.transform.localPosition.z);
				
				
				if (StartPhase > 1.0f)
				{
					if (!Buttons["Start"].Visible) Buttons["Start"].Show(false);
				}	
				if (StartPhase > 1.1f)
				{
					if (!Buttons["Garage"].Visible) Buttons["Garage"].Show(false);
				}	
				if (StartPhase > 1.2f)
				{
					if (!Buttons["Trophy"].Visible) Buttons["Trophy"].Show(false);
				}
				if (StartPhase > 1.3f)
				{					
					if (!Buttons["Settings"].Visible) Buttons["Settings"].Show(false);
				}	
				if (StartPhase > 1.4f)
				{					
					if (!Buttons["Exit"].Visible) Buttons["Exit"].Show(false);
				}
			}
		}
		else
		{			
			// After the intro, the background eases toward alpha 0.5 or 0 according to
			// ShowBackground, moving 1 phase unit per unscaled second.
			if (ShowBackground)
			{
				if (BackgroundPhase < 1.0f) 
				{
					BackgroundPhase += Time.unscaledDeltaTime;
					if (BackgroundPhase > 1.0f) BackgroundPhase = 1.0f;
					
					Background.renderer.material.SetColor("_Color", new Color(1,1,1, 0.0f + BackgroundPhase * 0.5f));
				}
			}
			else
			{
				if (BackgroundPhase > 0.0f) 
				{
					BackgroundPhase -= Time.unscaledDeltaTime;
					if (BackgroundPhase < 0.0f) BackgroundPhase = 0.0f;
					
					Background.renderer.material.SetColor("_Color", new Color(1,1,1, 0.0f + BackgroundPhase * 0.5f));
				}	
			}
			audio.volume = PlayerData.GetMusicVolume();
		}
		
		// The final volume is MusicPhase times the stored music volume. It is 0 for the first half
		// second, reaches 1.5 times the stored volume after the intro, and falls from there while
		// a level loads.
		audio.volume = MusicPhase * PlayerData.GetMusicVolume();
		
		// This is ShowWheels' delayed check: 0.8 s later the wheel buttons are set, but only if
		// the wheels screen is still open.
		if (CheckTimer > 0.0f)
		{
			CheckTimer -= Time.unscaledDeltaTime;
			if (CheckTimer <= 0.0f)
			{
				if (CurrentScreen == 4)
				{
					UpdateGarageButtons();
				}
			}
		}
	}
}
