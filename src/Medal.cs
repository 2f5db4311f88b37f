/*
 * Grants achievement medal tiers and shows each one as a popup. AddMedal stores a higher tier,
 * pays for each newly reached tier, and queues one WaitingMedal per tier in the static waiting
 * list. While CanShow and Ready are true, Update takes queued medals one at a time. Show fills in
 * the tier art and text, drops the medal in and sets timeScale to 0, so the rest of the sequence
 * runs on unscaled time. After 3 s the medal rises out again, and when that finishes Ready becomes
 * true. Once the queue is empty, OnComplete is called once and then cleared.
 */
using UnityEngine;

public class Medal : MonoBehaviour {
	
	public JALRAVEX_Sprite Inner = null;
	public JALRAVEX_Sprite Border = null;
	public JALRAVEX_Sprite Flag0 = null;
	public JALRAVEX_Sprite Flag1 = null;
	public Transform Sun = null;
	public Renderer Glow = null;
	public JALRAVEX_Sprite Icon = null;
	
	public BitmapText Title = null;
	public BitmapText Description = null;
	public BitmapText Money = null;
	public Renderer Dollar = null;
	
	/// <summary>
	/// Tiers 2 and 3 pay 500 and 750; any other tier pays 250. Raising a medal from 0 to 3 pays
	/// 250+500+750 = 1500 and queues three popups. An equal or lower Level changes nothing, but it
	/// is still tracked and the medals screen is still refreshed.
	/// </summary>
	public static void AddMedal(string Name, int Level)
	{
		Tracking.Achievement(Name, Level);
		
		int OldLevel = PlayerData.GetMedal(Name);
		if(OldLevel < Level)
		{
			PlayerData.SetMedal(Name, Level);
			
			for(int i = OldLevel + 1; i <= Level; i++)
			{
				int Reward = 250;
				if(i == 2)
				{
					Reward = 500;
				}
				if(i == 3)
				{
					Reward = 750;
				}
				AchievementTracker.AddMoney(Reward);
				// On the Windows player or editor, the money goes to PlayerData. On other
				// platforms, it is given through the Soomla store inventory as "currency_cash".
				if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
				{
					Soomla.Store.StoreInventory.GiveItem("currency_cash", Reward);
				}
				else
				{
					PlayerData.AddMoney(Reward);
				}
				
				waiting.Add(new WaitingMedal() { Name = Name, Level = i });
			}
			// Saves once, after all the new tiers have been processed.
			PlayerData.Save();
			AchievementTracker.AddAchievement();
			AchievementTracker.Save();
		}
		if(NewMainMenu.Instance != null && NewMainMenu.Instance.Medals != null) NewMainMenu.Instance.Medals.UpdateStatus();
	}
	
	public static Medal Instance = null;
	public float Scale;
	
	public delegate void Complete();
	public Complete OnComplete = null;
	
	public Camera GUICamera = null;
	
	protected Interpolator MoveInterpolator = null;
	protected Interpolator MoveOutInterpolator = null;
	protected Interpolator SunInterpolator = null;
	
	public ParticleSystem Particle = null;
	
	protected float BorderPhase = 0;
	protected float Flag0Phase = 0;
	/// <summary>
	/// Starts half a cycle (π) apart from Flag0 and advances 1.2 times as fast, so the two flags
	/// sway out of step.
	/// </summary>
	protected float Flag1Phase = Mathf.PI;
	
	protected Material SunMaterial = null;
	
	protected float ShowTimer = 0;
	
	
	/// <summary>
	/// Becomes true when the exit animation starts. Phase2 then treats the end of the motion as the
	/// end of the popup.
	/// </summary>
	protected bool MoveOut = false;
	
	
	public AudioClip SwoshIn;
	public AudioClip SwoshOut;
	public AudioClip Bling;
	public AudioClip Success;
	
	protected bool FirstSoundPlayed = false;
	
	protected bool FirstFrame = true;
	
	public string AchievementName;
	public int AchievementLevel = 0;
	
	protected bool Initialized = false;
	
	/// <summary>
	/// False while a popup is animating. Update only takes a new medal from the queue while this is
	/// true.
	/// </summary>
	public bool Ready = true;
	public bool CanShow = false;
	
	protected bool FirstShow = true;
	
	protected bool Particles = false;
	
	public bool DoShow = false;
	
	public void Show()
	{
		Initialize();
		
		string Tier = "Bronze";
		// Any level other than 2 or 3 uses the Bronze art. The Money text is set only for levels 1
		// to 3.
		if(AchievementLevel == 2)
		{
			Tier = "Silver";
		}
		if(AchievementLevel == 3)
		{
			Tier = "Gold";
		}
		
		if(AchievementLevel == 1)
		{
			Money.Text = "250";
		}
		if(AchievementLevel == 2)
		{
			Money.Text = "500";
		}
		if(AchievementLevel == 3)
		{
			Money.Text = "750";
		}
		
		Border.GetComponent<JALRAVEX_Sprite>().FrameName = Tier + "MedalBorder.png";
		Inner.GetComponent<JALRAVEX_Sprite>().FrameName = Tier + "MedalInner.png";
		Flag0.GetComponent<JALRAVEX_Sprite>().FrameName = Tier + "MedalFlag.png";
		Flag1.GetComponent<JALRAVEX_Sprite>().FrameName = Tier + "MedalFlag.png";
		
		// The icon frame is the achievement name plus the tier, for example "<name>_Silver.png".
		Icon.GetComponent<JALRAVEX_Sprite>().FrameName = AchievementName + "_" + Tier + ".png";
		
		Title.GetComponent<BitmapText>().Text = LanguageTable.GetText("Achievement." + AchievementName + ".Title");
		Description.GetComponent<BitmapText>().Text = LanguageTable.GetText("Achievement." + AchievementName + "." + Tier + "Description");
		
		Title.renderer.enabled = false;
		Description.renderer.enabled = false;
		
		Glow.enabled = false;
		
		SunMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
		
		transform.position = new Vector3(GUICamera.transform.position.x, GUICamera.orthographicSize + 5, transform.position.z);
		
		FirstSoundPlayed = false;
		MoveOut = false;
		ShowTimer = 0;
		FirstFrame = true;
		
		MoveInterpolator.transition = Transition.BACK_EASEOUT;
		MoveInterpolator.To(1, 0.75f);
		
		// Sets timeScale to 1 just for the clip call, then to 0 so the game is paused while the
		// popup plays.
		Time.timeScale = 1;
		AudioSource.PlayClipAtPoint(SwoshIn, Vector3.zero, PlayerData.GetSoundVolume());
		Time.timeScale = 0;
		Ready = false;
		
		Icon.renderer.enabled = false;
	}
	
	/// <summary>
	/// Runs only once. Both Start and Show call it, so Show works even if Start has not run yet.
	/// </summary>
	private void Initialize()
	{
		if(!Initialized)
		{
			MoveInterpolator = new Interpolator(Transition.BACK_EASEOUT);
			MoveInterpolator.OnUpdate = UpdatePosition;
			MoveInterpolator.OnComplete = Phase2;
			
			SunInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
			SunInterpolator.OnUpdate = UpdateSun;
			
			// The sun's tint comes from a grandchild's shared material.
			SunMaterial = Sun.transform.GetChild(0).GetChild(0).renderer.sharedMaterial;
			
			Transform Trans = transform.parent;
			if(GUICamera == null)
			{
				while(Trans != null)
				{
					if(Trans.camera != null)
					{
						GUICamera = Trans.camera;
						break;
					}
					Trans = Trans.parent;
				}
			}
			
			Initialized = true;
			SunMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
			
			Title.renderer.enabled = false;
			Description.renderer.enabled = false;
			
			Dollar.enabled = false;
			Money.renderer.enabled = false;

			Glow.renderer.enabled = false;
			Glow.renderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
			
			// The resting y of 1.63 matches UpdatePosition at value 0.
			transform.localPosition = new Vector3(0, 1.63f, transform.localPosition.z);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		Instance = this;
		Initialize();
	}
	
	/// <summary>
	/// Called when the move interpolator completes, both after the drop-in and after the exit.
	/// MoveOut tells the two cases apart.
	/// </summary>
	void Phase2(float value)
	{
		if(MoveOut)
		{
			Ready = true;
			return;
		}
		
		FirstShow = false;
		
		// Update simulates the particles by hand with unscaled time, because timeScale is 0 during
		// the popup.
		Particles = true;
		Particle.Stop();
		Particle.Play();
	}
	
	void UpdateSun(float value)
	{
		SunMaterial.SetColor("_Color", new Color(1, 1, 1, value));
	}
	
	void UpdatePosition(float value)
	{
		// A value of 0 gives y = 1.63 (hidden above), and a value of 1 gives y = 0.088 (shown).
		transform.localPosition = new Vector3(transform.localPosition.x, 1.63f - 1.542f * value, transform.localPosition.z);
	}
	
	/// <summary>
	/// A static first-in, first-out queue filled by AddMedal and emptied by the instance's Update.
	/// </summary>
	public static System.Collections.Generic.List<WaitingMedal> waiting = new System.Collections.Generic.List<WaitingMedal>();
	
	public class WaitingMedal
	{
		public string Name;
		public int Level;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This runs when the queue is already empty. OnComplete is cleared after the call, so it
		// fires only once.
		if(CanShow && Ready && waiting.Count == 0)
		{
			FirstShow = true;
			if(OnComplete != null)
			{
				OnComplete();
				OnComplete = null;
			}
		}
		
		if(CanShow && Ready && waiting.Count > 0)
		{
			AchievementLevel = waiting[0].Level;
			AchievementName = waiting[0].Name;
			waiting.RemoveAt(0);
			Show();
		}
		
		if(!Ready)
		{
			if(Particles)
			{
				Particle.Simulate(Time.unscaledDeltaTime, false, false);
			}
			
			BorderPhase += Time.unscaledDeltaTime;
			Flag0Phase += Time.unscaledDeltaTime;
			Flag1Phase += Time.unscaledDeltaTime * 1.2f;
			
			Border.transform.localRotation = Quaternion.AngleAxis(BorderPhase * 20, new Vector3(0, 0, 1));
			Sun.transform.localRotation = Quaternion.AngleAxis(-BorderPhase * 20, new Vector3(0, 0, 1));
			
			Flag0.transform.localRotation = Quaternion.AngleAxis(-10 + Mathf.Sin(Flag0Phase) * 4, new Vector3(0, 0, 1));
			Flag1.transform.localRotation = Quaternion.AngleAxis(10 + Mathf.Cos(Flag1Phase) * 4, new Vector3(0, 0, 1));
			
			// Timeline in unscaled seconds: at 0.25 the success sound plays; at 0.5 the sun fades
			// in over 0.5 s; from 0.75 to 1.25 the glow rises to alpha 1. At 1.25 the icon, text
			// and money appear with the bling, then the glow fades until it is hidden at 1.75. At
			// 3 the exit starts.
			ShowTimer += Time.unscaledDeltaTime;
			if(ShowTimer > 0.5f && SunInterpolator.value == 0 && !MoveOut)
			{
				SunInterpolator.To(1f, 0.5f);
			}
			
			
			if(ShowTimer > 0.25f && !FirstSoundPlayed)
			{
				Time.timeScale = 1;
				AudioSource.PlayClipAtPoint(Success, Vector3.zero, PlayerData.GetSoundVolume());
				Time.timeScale = 0;
				FirstSoundPlayed = true;
			}
			
			if(ShowTimer > 1.75f)
			{
				Glow.enabled = false;
			}
			else
			if(ShowTimer > 1.25f)
			{
				if(!Icon.renderer.enabled)
				{
					Time.timeScale = 1;
					AudioSource.PlayClipAtPoint(Bling, Vector3.zero, PlayerData.GetSoundVolume());
					Time.timeScale = 0;
					
					Title.renderer.enabled = true;
					Description.renderer.enabled = true;
					
					Money.renderer.enabled = true;
					Dollar.enabled = true;
				}
				Icon.renderer.enabled = true;
				// For example, ShowTimer 1.5 gives a glow alpha of 0.5.
				Glow.material.SetColor("_Color", new Color(1, 1, 1, 1 - (ShowTimer - 1.25f) * 2));
			}
			else
			if(ShowTimer > 0.75f)
			{
				Glow.enabled = true;
				Glow.material.SetColor("_Color", new Color(1, 1, 1, (ShowTimer - 0.75f) * 2));
			}
			
			if(ShowTimer > 3 && !MoveOut)
			{
				Title.renderer.enabled = false;
				Description.renderer.enabled = false;
				Money.renderer.enabled = false;
				Dollar.enabled = false;
				
				Time.timeScale = 1;
				AudioSource.PlayClipAtPoint(SwoshOut, Vector3.zero, PlayerData.GetSoundVolume());
				Time.timeScale = 0;
				
				MoveOut = true;
				
				SunInterpolator.To(0, 0.5f);
				MoveInterpolator.transition = Transition.BACK_EASEIN;
				// Moves back to 0 over 0.75 s. When that completes, Phase2 sets Ready so the next
				// queued medal can show.
				MoveInterpolator.To(0, 0.75f);
			}
		}
	}
}
