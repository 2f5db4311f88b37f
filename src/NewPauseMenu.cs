/*
 * Runs the in-level overlay: a first-run control picker, a timed controls tutorial, a 3-2-1
 * countdown, the pause menu with a settings screen, a money popup and a music fade. Update checks
 * the picker, then the tutorial, then the countdown as one else-if chain, so only the first
 * pending one runs each frame, and each holds Time.timeScale at 0. Menu animations advance phase
 * fields with unscaled time, so they keep moving while the game is frozen. UpdateControls is
 * re-run whenever one of these states changes, to show or hide the on-screen driving controls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewPauseMenu : MonoBehaviour {
	public GameObject Background;
	public GameObject SoundSettings;
	public Slider SoundSlider;
	public Slider MusicSlider;
	public BitmapText Countdown;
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
	public SimpleButton PauseButton;
	
	/// <summary>
	/// Static, so it can be set without a reference to the menu; Update copies it to the
	/// ReverseParking label's renderer each frame.
	/// </summary>
	public static bool ShowReverse = false;
	protected float ReversePhase = 0;

	/// <summary>
	/// Popup timeline in seconds: from 5 to 4 the dollar text slides in, from 4 to 1 it holds, and
	/// from 1 to 0 it slides out; 0 or less is idle.
	/// </summary>
	protected float DollarPhase = 0;
	protected int DollarAmount = 0;
	
	public AudioClip ClickSound;

	protected float CountdownTimer = 0;
	/// <summary>
	/// Counts down from 5 while the tutorial shows; the exact value 5 marks the tutorial's first
	/// frame.
	/// </summary>
	protected float TutorialTimer = 5;
	
	protected float MoneyPhase = 0;
	protected bool ShowMoney = false;
	public AudioClip CollectSound;
	
	public Renderer Star0;
	public Renderer Star1;
	
	protected float MusicPhase = 0;
	
	protected float StarsPhase = 0;
	protected bool ShowStars = false;
	
	protected float StartPhase = 0;
	protected float BackgroundPhase = 0;
	
	protected float HidePhase;
	protected float ShowPhase;
	
	protected bool Hide = false;
	protected bool Show = false;
	
	protected Transform CurrentMouseDown = null;
	
	/// <summary>
	/// Filled in Start from child objects named like "StartButton", keyed by the name without
	/// "Button".
	/// </summary>
	public Dictionary<string,Button> Buttons = new Dictionary<string,Button>();
	
	protected Dictionary<int,CarStats> Cars = new Dictionary<int, CarStats>();
	
	protected bool OnlyHideButtons = false;
	
	public static NewPauseMenu Instance;
	public bool ShowMe;
	public bool ShowBackground;
	
	public AudioClip Beep01;
	public AudioClip Beep02;
	protected int LastCountdownNumber;
	
	protected bool ChooseControls = false;
	public Renderer ChooseTitle;
	
	public Controller Controller;
	public GameObject ThrottleArea;
	public GameObject BrakeArea;
	
	public GameObject TutorialThrottle;
	public GameObject TutorialBrake;
	public GameObject TutorialSteerTouch;
	public GameObject TutorialSteerTilt;
	/// <summary>
	/// Static, so it keeps its value when a level reloads; the tutorial shows again only after a
	/// control option is changed.
	/// </summary>
	public static bool ShowTutorial = true;

	public int CurrentScreen = 0;

	public BitmapText DollarText;
	public BitmapText ReverseParking;
	
	/// <summary>
	/// Adds 50 to the collected money and to the popup total. While the popup holds (phase 1 to 4),
	/// the hold restarts at 4. While it slides in (above 4), the phase is left alone. Once it
	/// slides out or is idle, the total restarts at 0 and a new slide-in begins at 5. Two pickups a
	/// second apart therefore read "+100$".
	/// </summary>
	public void AddMoneyFound(){
		MainGame.CollectedMoney+=50;
		if(DollarPhase>1&&DollarPhase<=4){
			DollarPhase = 4;
		}
		if(DollarPhase<=1){
			DollarAmount=0;
			DollarPhase = 5f;
		}
		DollarAmount+=50;
		DollarText.Text = "+"+AddPoints(DollarAmount)+"$";
	}
	
	/// <summary>
	/// Groups digits in threes with dots, counting from the right. For 1234567, i starts at 4 and
	/// takes "567", then at 1 takes "234"; the loop stops at -2 and Substring(0, 1) adds "1",
	/// giving "1.234.567". With 3 digits or fewer the loop is skipped and 3+i equals the length, so
	/// the whole string is kept.
	/// </summary>
	public static string AddPoints(int number){
		string digits = number+"";
		string grouped = string.Empty;
		int i = 0;
		i = digits.Length-3;
		for(;i>0;i-=3){
			grouped = "."+digits.Substring(i,3)+grouped;
		}
		grouped = digits.Substring(0,3+i)+grouped;
		return grouped;
	}
	
	/// <summary>
	/// Freezes game time at once; Update then raises StartPhase from 0 toward 1 to bring the
	/// buttons in.
	/// </summary>
	public void ShowMenu(){
		StartPhase = 0;
		ShowMe = true;
		ShowBackground = true;
		Time.timeScale = 0;
	}
	/// <summary>
	/// Time stays frozen here; Update lowers StartPhase, hides the buttons and sets Time.timeScale
	/// back to 1 when StartPhase reaches 0.
	/// </summary>
	public void HideMenu(){
		ShowMe = false;
		ShowBackground = false;
	}
	
	/// <summary>
	/// Prepares a fresh start: a fully opaque background, and a 3.3 second countdown that Update
	/// runs down, with the car sound off until it ends.
	/// </summary>
	public void Reset(){
		CarSwitcher.Instance.DisableSound();
		Star0.enabled = true;
		Star1.enabled = true;
		ShowReverse = false;
		Background.renderer.material.SetColor("_Color",new Color(1,1,1,1));
		Background.renderer.enabled = true;
		BackgroundPhase = 1;
		ShowBackground = true;
		Countdown.Text = "3";
		// The extra 0.3 s keeps "3" up for 1.3 s, because Update shows min(ceil(timer), 3) and the
		// first beep only comes when that value drops to 2.
		CountdownTimer = 3.3f;
		LastCountdownNumber = 3;
	}

	/// <summary>
	/// The Controller for touch steering (input concept 0) is active only when no end screen, menu,
	/// closing animation, tutorial or control picker is up. The throttle and brake areas follow the
	/// same gate plus the always-show-touch option, and the throttle stays hidden when
	/// auto-accelerate is on.
	/// </summary>
	private void UpdateControls(){
		if(!EndScreen.shown&&!ShowMe&&StartPhase<=0&&!ShowTutorial&&!ChooseControls&&PlayerData.GetInputConcept()==0){
            Controller.gameObject.SetActive(true);
        }else{
        	Controller.gameObject.SetActive(false);
        }
		if(!EndScreen.shown&&!ShowMe&&StartPhase<=0&&!ShowTutorial&&!ChooseControls&&PlayerData.GetInputAlwaysShowTouch()){
			if(PlayerData.GetInputAutoAccelerate()){
				for(int i = 0; i < ThrottleArea.transform.childCount;i++){
			        ThrottleArea.transform.GetChild(i).renderer.enabled = false;
			    }
			}else{
				for(int i = 0; i < ThrottleArea.transform.childCount;i++){
			        ThrottleArea.transform.GetChild(i).renderer.enabled = true;
			    }
			}
			for(int i = 0; i < BrakeArea.transform.childCount;i++){
		        BrakeArea.transform.GetChild(i).renderer.enabled = true;
		    }
		}else{
			for(int i = 0; i < BrakeArea.transform.childCount;i++){
		        BrakeArea.transform.GetChild(i).renderer.enabled = false;
		    }
		    for(int i = 0; i < ThrottleArea.transform.childCount;i++){
		        ThrottleArea.transform.GetChild(i).renderer.enabled = false;
		    }
		}
	}

	/// <summary>
	/// Takes away the pause button, and through UpdateControls also the driving controls once
	/// EndScreen.shown is set.
	/// </summary>
	public void EndscreenOpened(){
		PauseButton.renderer.enabled = false;
		PauseButton.collider.enabled = false;
		UpdateControls();
	}
	
	private void Start () {
		UpdateControls();
		PauseButton.OnClick = ()=>{
			ShowMenu();
			UpdateControls();
			PauseButton.renderer.enabled = false;
			PauseButton.collider.enabled = false;
		};
		Instance = this;

        SteeringTiltDot.enabled = false;
        SteeringTouchDot.enabled = false;

        if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
        if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
                
        TiltAngleSlider.Value = PlayerData.GetInputTilt();
        // The icon angle is -10 minus 30 times the slider value, in degrees about z; a value of
        // 0.5 gives -25.
        TiltAngleIcon.transform.localRotation = Quaternion.AngleAxis(-10-TiltAngleSlider.Value*30, new Vector3(0,0,1));

		TiltAngleSlider.OnValueChanged += (float val)=>{
	        PlayerData.SetInputTilt(val);
	        TiltAngleIcon.transform.localRotation = Quaternion.AngleAxis(-10-TiltAngleSlider.Value*30, new Vector3(0,0,1));
		};

        OptionsAutoAccelerateDot.enabled = PlayerData.GetInputAutoAccelerate();
        OptionsAlwaysShowTouchDot.enabled = PlayerData.GetInputAlwaysShowTouch();

        OptionsAutoAccelerate.OnClick = ()=>{
	        PlayerData.SetInputAutoAccelerate(!PlayerData.GetInputAutoAccelerate());
	        OptionsAutoAccelerateDot.enabled = PlayerData.GetInputAutoAccelerate();
	        ShowTutorial = true;
			TutorialTimer = 5;
		};

        OptionsAlwaysShowTouch.OnClick = ()=>{
	        PlayerData.SetInputAlwaysShowTouch(!PlayerData.GetInputAlwaysShowTouch());
	        OptionsAlwaysShowTouchDot.enabled = PlayerData.GetInputAlwaysShowTouch();
	        ShowTutorial = true;
			TutorialTimer = 5;			
		};

        // Both dots are cleared and then set from the stored concept, so only the chosen one
        // shows; changing a control also re-arms the 5 s tutorial.
        SteeringTouch.OnClick = ()=>{
	        PlayerData.SetInputConcept(0);
	        SteeringTiltDot.enabled = false;
	        SteeringTouchDot.enabled = false;

	        if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
	        if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
			ShowTutorial = true;
			TutorialTimer = 5;			
		};

        SteeringTilt.OnClick = ()=>{
	        PlayerData.SetInputConcept(1);
	        SteeringTiltDot.enabled = false;
	        SteeringTouchDot.enabled = false;

	        if (PlayerData.GetInputConcept() == 0) SteeringTouchDot.enabled = true;
	        if (PlayerData.GetInputConcept() == 1) SteeringTiltDot.enabled = true;
			ShowTutorial = true;
			TutorialTimer = 5;			
		};

        // Keys drop the 6-character "Button" suffix, so "RestartButton" becomes "Restart".
        // Dictionary.Add throws on a repeated name, and the lookups below throw if a named child
        // is absent.
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<Button>() != null&&child.name.EndsWith("Button")) {
                Buttons.Add(child.name.Substring(0, child.name.Length - 6), child.GetComponent<Button>());
            }
        }
        
		PauseButton.renderer.enabled = false;
		PauseButton.collider.enabled = false;
        // On first run the player must pick controls: ChooseControls freezes time in Update, and
        // the countdown stays hidden until OptionsPlay is clicked.
        if(!PlayerData.WasInOptions()){
	        ChooseControls = true;
	        Buttons["OptionsPlay"].Show(false);
	        InputSettings.gameObject.SetActive(true);
	        ChooseTitle.enabled = true;
			
			Countdown.renderer.enabled = false;
			UpdateControls();
		}
        

		// Records that the picker was seen so it is skipped next time, then lets Update move on to
		// the tutorial and the countdown.
		Buttons["OptionsPlay"].OnClick = ()=>{
			PlayerData.SetWasInOptions();
			Buttons["OptionsPlay"].Hide(false);
			ChooseTitle.enabled = false;
        	InputSettings.gameObject.SetActive(false);
        	ChooseControls = false;
			UpdateControls();
		};
		
		Buttons["Start"].OnClick = ()=>{
			HideMenu();
		};
		Buttons["Back"].OnClick = ()=>{
			Tracking.EndLevel(QualityManager.Instance.GetPerformanceData(),MainGame.Instance.GetLevelData(),"ExitLevel");
            LevelLoader.Instance.LoadMainMenu(true);
		};
		Buttons["Restart"].OnClick = ()=>{
			Tracking.EndLevel(QualityManager.Instance.GetPerformanceData(),MainGame.Instance.GetLevelData(),"RestartLevel");
			LevelLoader.Instance.LoadLevel(MainGame.Instance.LevelNum);
			HideMenu();
			
		};
		// Ignored while Hide is set, and Hide stays true until OptionsBack, so a repeat click
		// cannot restart the animation. Hide then moves the main buttons out and, with
		// CurrentScreen at 1, the settings buttons in.
		Buttons["Settings"].OnClick = ()=>{
			if (Hide) return;
			OnlyHideButtons = true;
			Hide = true;
			Show = false;
			CurrentScreen = 1;
		};
		// Clearing Hide resets HidePhase to 0, and Show runs the reverse animation; Show stays set
		// until Settings is clicked again, which zeroes ShowPhase.
		Buttons["OptionsBack"].OnClick = ()=>{
			SoundSettings.SetActive(false);
			InputSettings.SetActive(false);
			Hide = false;
			Show = true;
		};
		Buttons["Sound"].OnClick = ()=>{
			SoundSettings.SetActive(true);
			InputSettings.SetActive(false);
		};
		Buttons["Input"].OnClick = ()=>{
			SoundSettings.SetActive(false);
			InputSettings.SetActive(true);
		};
		
		SoundSlider.Value = PlayerData.GetSoundVolume();
		MusicSlider.Value = PlayerData.GetMusicVolume();
		SoundSlider.OnValueChanged = (val)=>{
			PlayerData.SetSoundVolume(val);
		};
		MusicSlider.OnValueChanged = (val)=>{
			PlayerData.SetMusicVolume(val);
		};
		
		Background.renderer.enabled = false;
	}
	
	private void Update () {
		// The S key saves a screenshot at three times the screen resolution, named after the
		// current time with colons replaced by dots.
		if(Input.GetKeyDown(KeyCode.S)){
			Application.CaptureScreenshot("screen"+DateTime.Now.ToLongTimeString().Replace(":",".")+".png",3);
		}
		// Uses scaled time, so time spent frozen by the menu, countdown or tutorial adds nothing.
		if(!ShowMe){
			AchievementTracker.Time+=Time.deltaTime;
		}
		if(DollarPhase>0){
			DollarPhase-=Time.unscaledDeltaTime;
			float dphase = 0;
			// dphase goes from 0 to 1 while the phase falls from 5 to 4, stays at 1 down to phase
			// 1, then follows the phase to 0; the text sits at y 0.85 when hidden and 0.53 when
			// fully shown.
			if(DollarPhase>1){
				dphase = Mathf.Clamp(5-DollarPhase,0,1);
			}else{
				dphase = DollarPhase;
			}
			DollarText.transform.localPosition = new Vector3(DollarText.transform.localPosition.x,0.85f-0.32f*dphase,DollarText.transform.localPosition.z);
		}
		
		ReverseParking.renderer.enabled = ShowReverse;
		
		
		// Music fades out in half a second while a level loads, and back in over one second
		// otherwise; the music volume setting scales the result.
		if(LevelLoader.IsLoading&&MusicPhase>0){
				MusicPhase-=Time.unscaledDeltaTime*2;
				if(MusicPhase<0){
					MusicPhase = 0;
				}
			}else{
				if(MusicPhase<1){
					MusicPhase+=Time.unscaledDeltaTime;
					if(MusicPhase>1){
						MusicPhase = 1;
					}
				}
			}
		
		audio.volume = MusicPhase*PlayerData.GetMusicVolume();
		
		if(ChooseControls){
			Time.timeScale = 0;
		}else
		if(ShowTutorial&&!ShowMe&&StartPhase<=0){
			Time.timeScale = 0;
			// TutorialTimer is exactly 5 only on the tutorial's first frame, since it is
			// decremented right after, so the panels are chosen once for the current steering and
			// throttle options.
			if(TutorialTimer==5){
				if(PlayerData.GetInputConcept()==0){
				TutorialSteerTouch.gameObject.SetActive(true);
				TutorialSteerTilt.gameObject.SetActive(false);
				}else{
				TutorialSteerTouch.gameObject.SetActive(false);
				TutorialSteerTilt.gameObject.SetActive(true);
				}
				if(PlayerData.GetInputAutoAccelerate()){
				TutorialThrottle.gameObject.SetActive(false);
				}else{
				TutorialThrottle.gameObject.SetActive(true);
				}
				TutorialBrake.gameObject.SetActive(true);
			}
			ShowBackground = true;
			if(TutorialTimer>0){
				TutorialTimer-=Time.unscaledDeltaTime;
				// The tutorial ends after 5 s of real time or while the mouse button is held. The
				// timer is reset so the next tutorial starts fresh, and time and controls are
				// restored.
				if(TutorialTimer<=0||Input.GetMouseButton(0)){
					TutorialTimer = 5;
					TutorialSteerTilt.gameObject.SetActive(false);
					TutorialSteerTouch.gameObject.SetActive(false);
					TutorialThrottle.gameObject.SetActive(false);
					TutorialBrake.gameObject.SetActive(false);
					ShowTutorial = false;
					ShowBackground = false;
					Time.timeScale = 1;
					UpdateControls();
				}
			}
		}else
		if(CountdownTimer > 0 &&!ShowMe && StartPhase <= 0) {
			// Skips frames longer than 0.2 s, such as one after loading, so a single stall cannot
			// swallow most of the countdown.
			if(Time.unscaledDeltaTime>0.2f)return;
			
			UpdateControls();
			PauseButton.renderer.enabled = false;
			PauseButton.collider.enabled = false;
			Time.timeScale = 0;
			CountdownTimer -= Time.unscaledDeltaTime;
			// With the 3.3 s start this reads 3 until the timer reaches 2, then 2, 1 and 0; each
			// change beeps, and the change to 0 uses Beep02.
			int cnt = Mathf.Min(Mathf.CeilToInt(CountdownTimer),3);
			if(LastCountdownNumber!=cnt){
				Countdown.Text = ""+cnt;
				if(cnt!=0){
					Time.timeScale = 1;
					AudioSource.PlayClipAtPoint(Beep01,Vector3.zero,PlayerData.GetSoundVolume());
					Time.timeScale = 0;
				}else{
					Time.timeScale = 1;
					AudioSource.PlayClipAtPoint(Beep02,Vector3.zero,PlayerData.GetSoundVolume());
					Time.timeScale = 0;
				}
					
				LastCountdownNumber = cnt;
			}
			// The background fades out once "1" appears, so the track is visible before the count
			// ends.
			if(cnt<=1){
				ShowBackground = false;
			}else{
				ShowBackground = true;
			}
			// At 0 the game resumes, the pause button returns, the label is hidden and reset to
			// "3", and car sound is switched on.
			if(CountdownTimer <= 0) {
                Countdown.renderer.enabled = false;
				
				Time.timeScale = 1;
				Countdown.Text = "3";
				PauseButton.renderer.enabled = true;
				PauseButton.collider.enabled = true;
				CarSwitcher.Instance.EnableSound();
			} else {
                Countdown.renderer.enabled = true;
			}
		}
		
		// After OptionsBack, this hides the settings buttons at 0 to 0.2 and shows the main
		// buttons at 0.5 to 0.8; at 1 it returns to the main screen.
		if(Show){
			if(ShowPhase<1){
				ShowPhase+=Time.unscaledDeltaTime;
				if(ShowPhase>=1){
					OnlyHideButtons = false;
					CurrentScreen = 0;
				}
				if(CurrentScreen==1){
					if(ShowPhase>0&&Buttons["Sound"].Visible){
						Buttons["Sound"].Hide(false);
					}
					if(ShowPhase>0.1f&&Buttons["Input"].Visible){
						Buttons["Input"].Hide(false);
					}
					if(ShowPhase>0.2f&&Buttons["OptionsBack"].Visible){
						Buttons["OptionsBack"].Hide(false);
					}
				}
				if(ShowPhase>0.5f&&!Buttons["Start"].Visible){
					Buttons["Start"].Show(false);
				}
				if(ShowPhase>0.6f&&!Buttons["Restart"].Visible){
					Buttons["Restart"].Show(false);
				}
				if(ShowPhase>0.7f&&!Buttons["Settings"].Visible){
					Buttons["Settings"].Show(false);
				}
				if(ShowPhase>0.8f&&!Buttons["Back"].Visible){
					Buttons["Back"].Show(false);
				}
			}
		}else{
			ShowPhase = 0;
		}
		// After Settings, this hides the main buttons at 0 to 0.3 and shows the settings buttons
		// at 0.6 to 0.8, each 0.1 apart.
		if(Hide){
			if(HidePhase<1){
				HidePhase+=Time.unscaledDeltaTime;
				if(HidePhase>0&&Buttons["Start"].Visible){
					Buttons["Start"].Hide(false);
				}
				if(HidePhase>0.1f&&Buttons["Restart"].Visible){
					Buttons["Restart"].Hide(false);
				}
				if(HidePhase>0.2f&&Buttons["Settings"].Visible){
					Buttons["Settings"].Hide(false);
				}
				if(HidePhase>0.3f&&Buttons["Back"].Visible){
					Buttons["Back"].Hide(false);
				}
				
				if(CurrentScreen==1){
					if(HidePhase>0.6f&&!Buttons["Sound"].Visible){
						Buttons["Sound"].Show(false);
					}
					if(HidePhase>0.7f&&!Buttons["Input"].Visible){
						Buttons["Input"].Show(false);
					}
					if(HidePhase>0.8f&&!Buttons["OptionsBack"].Visible){
						Buttons["OptionsBack"].Show(false);
					}
				}

			}
		}else{
			HidePhase = 0;
		}
		
		// Background alpha follows BackgroundPhase over one second each way in real time; the
		// renderer is turned off only once the phase reaches 0.
		if(ShowBackground){
			if(BackgroundPhase<1){
				BackgroundPhase+=Time.unscaledDeltaTime;
				if(BackgroundPhase>=1){
					BackgroundPhase = 1;
				}
				Background.renderer.enabled = true;
				Background.renderer.material.SetColor("_Color",new Color(1,1,1,BackgroundPhase));
			}
		}else{
			if(BackgroundPhase>0){
				BackgroundPhase-= Time.unscaledDeltaTime;
				if(BackgroundPhase<=0){
					BackgroundPhase = 0;
					Background.renderer.enabled = false;
				}else{
					Background.renderer.enabled = true;
				}
				Background.renderer.material.SetColor("_Color",new Color(1,1,1,BackgroundPhase));
			}
		}
		// Closing: StartPhase falls from about 1, hiding the buttons in order as it passes 0.9
		// down to 0.6, and at 0 restores time, controls and the pause button.
		if(StartPhase>0 && !ShowMe){
			StartPhase-=Time.unscaledDeltaTime;
			if(StartPhase<0.9f&&Buttons["Start"].Visible){
				Buttons["Start"].Hide(false);
			}
			if(StartPhase<0.8f&&Buttons["Restart"].Visible){
				Buttons["Restart"].Hide(false);
			}
			if(StartPhase<0.7f&&Buttons["Settings"].Visible){
				Buttons["Settings"].Hide(false);
			}
			if(StartPhase<0.6f&&Buttons["Back"].Visible){
				Buttons["Back"].Hide(false);
			}
			if(StartPhase<=0){
				Time.timeScale = 1;
				UpdateControls();
                PauseButton.renderer.enabled = true;
                PauseButton.collider.enabled = true;
			}
		}
		// Opening: StartPhase rises from the 0 set by ShowMenu and shows Start, Restart, Settings
		// and Back as it passes 0.5 to 0.8.
		if(StartPhase<1 && ShowMe){
			StartPhase+=Time.unscaledDeltaTime;
			if(StartPhase>0.5f&&!Buttons["Start"].Visible){
				Buttons["Start"].Show(false);
			}
			if(StartPhase>0.6f&&!Buttons["Restart"].Visible){
				Buttons["Restart"].Show(false);
			}
			if(StartPhase>0.7f&&!Buttons["Settings"].Visible){
				Buttons["Settings"].Show(false);
			}
			if(StartPhase>0.8f&&!Buttons["Back"].Visible){
				Buttons["Back"].Show(false);
			}
		}
	}
}
