/*
 * Shows the end-of-level results panel and runs its staged reveal. Show pauses the game, stores
 * the results and gives DoShow to Medal.Instance as its completion callback. DoShow decides
 * whether Next is locked by the star count and starts moveInterpolator. From then on each
 * interpolator's OnUpdate callback starts the next one once its value passes 0.9, in the order
 * position, status, parked, time, health, trophy and dollar, and the buttons appear when the
 * dollar value reaches 1. The button handlers report the outcome to Tracking, then load a level or
 * the menu.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null until this component has started.
	/// </summary>
	public static EndScreen Instance = null;

	/// <summary>
	/// Set by DoShow from the star check; NextLevel loads the next level only while this is true,
	/// except on level 29.
	/// </summary>
	protected bool CanAdvance = true;

	public AudioClip ClickSound;

	public Transform Good;

	public Transform Bad;

	public Transform Star0;

	public Transform Star1;

	public Transform Star2;

	public Transform Trophy;

	public Transform DollarIcon;

	public Renderer TimeIcon;

	public Renderer HealthIcon;

	public BitmapText TitleText;

	public BitmapText ParkedText;

	public BitmapText TimeText;

	public BitmapText HealthText;

	public BitmapText TrophyText;

	public BitmapText MoneyText;

	protected BitmapText DollarText;

	public Button MenuButton;

	public Button NextButton;

	public Button RestartButton;

	public Transform NextButtonLocked;

	public BitmapText StarsNeeded;

	protected Interpolator moveInterpolator;

	protected Interpolator statusInterpolator;

	protected Interpolator parkedInterpolator;

	protected Interpolator timeInterpolator;

	protected Interpolator healthInterpolator;

	protected Interpolator trophyInterpolator;

	protected Interpolator dollarInterpolator;

	public AudioClip SuccessSound;

	public AudioClip StarSound;

	public AudioClip SwoshSound;

	public AudioClip SwoshInSound;

	public AudioClip CounterSound;

	public AudioClip DingSound;

	protected bool counter1Played;

	protected bool counter2Played;

	protected bool counter3Played;

	/// <summary>
	/// Static guard for Show: once set, later Show calls do nothing until Reset clears it.
	/// </summary>
	public static bool shown = false;

	protected bool _Finished;

	protected int _Time;

	protected int _Damage;

	protected bool _Trophy;

	protected bool _HealthStar;

	protected bool _TimeStar;

	protected int _Money;

	/// <summary>
	/// One-shot flags so each stage plays its sound only once per showing even though its callback
	/// runs many times; Reset clears them.
	/// </summary>
	protected bool TrophySoundPlayed;

	protected bool ParkedSoundPlayed;

	protected bool TimeSoundPlayed;

	protected bool HealthSoundPlayed;

	protected bool DollarSoundPlayed;

	protected bool CanLoadLevel;

	protected AsyncOperation levelLoading;

	protected bool played;

	protected float t;

	protected bool swooshPlayed;

	/// <summary>
	/// Must run before Show, because the interpolators Show relies on through DoShow are created
	/// and wired here.
	/// </summary>
	private void Start()
	{
		EndScreen.Instance = this;
		MenuButton.showY = -0.898f;
		MenuButton.hideY = -1.304f;
		RestartButton.showY = -0.898f;
		RestartButton.hideY = -1.304f;
		NextButton.showY = -0.898f;
		NextButton.hideY = -1.304f;
		// Only the slide-in uses an eased curve; the other interpolators are linear, and their
		// callbacks apply QUAD_EASEIN themselves where they need it.
		moveInterpolator = new Interpolator(Transition.BACK_EASEOUT);
		statusInterpolator = new Interpolator(Transition.LINEAR);
		parkedInterpolator = new Interpolator(Transition.LINEAR);
		timeInterpolator = new Interpolator(Transition.LINEAR);
		healthInterpolator = new Interpolator(Transition.LINEAR);
		trophyInterpolator = new Interpolator(Transition.LINEAR);
		dollarInterpolator = new Interpolator(Transition.LINEAR);
		NextButton.OnClick = NextLevel;
		RestartButton.OnClick = RestartLevel;
		MenuButton.OnClick = ToMenu;
		// These bindings form the reveal chain: each callback below starts the next interpolator,
		// so the stages run in the order of these lines.
		moveInterpolator.OnUpdate = UpdatePosition;
		statusInterpolator.OnUpdate = UpdateStatus;
		parkedInterpolator.OnUpdate = UpdateParked;
		timeInterpolator.OnUpdate = UpdateTime;
		healthInterpolator.OnUpdate = UpdateHealth;
		trophyInterpolator.OnUpdate = UpdateTrophy;
		dollarInterpolator.OnUpdate = UpdateDollar;
	}

	/// <summary>
	/// Returns the panel to its hidden starting state; Show calls it before storing new results.
	/// </summary>
	public void Reset()
	{
		shown = false;
		Bad.renderer.enabled = false;
		Good.renderer.enabled = false;
		Star0.renderer.enabled = false;
		Star1.renderer.enabled = false;
		Star2.renderer.enabled = false;
		NextButton.Hide(true);
		RestartButton.Hide(true);
		MenuButton.Hide(true);
		TitleText.renderer.enabled = false;
		ParkedText.renderer.enabled = false;
		MoneyText.renderer.enabled = false;
		TimeText.renderer.enabled = false;
		DollarIcon.renderer.enabled = false;
		Trophy.renderer.enabled = false;
		swooshPlayed = false;
		// y = 1.744 is the value UpdatePosition gives at value 0, so the slide starts from where
		// the panel is left here.
		base.transform.localPosition = new Vector3(0f, 1.744f, base.transform.localPosition.z);
		TrophySoundPlayed = false;
		ParkedSoundPlayed = false;
		TimeSoundPlayed = false;
		HealthSoundPlayed = false;
		DollarSoundPlayed = false;
		// The buttons are parked at y = -5, below their hideY of -1.304, until ShowButtons brings
		// them in.
		MenuButton.transform.localPosition = new Vector3(MenuButton.transform.localPosition.x, -5f, 0.315f);
		RestartButton.transform.localPosition = new Vector3(RestartButton.transform.localPosition.x, -5f, 0.315f);
		NextButton.transform.localPosition = new Vector3(NextButton.transform.localPosition.x, -5f, 0.315f);
	}

	/// <summary>
	/// The parameters share the fields' names, so each assignment below needs this. to reach the
	/// field.
	/// </summary>
	public void Show(bool _Finished, int _Time, int _Damage, bool _Trophy, int _Money, bool _TimeStar, bool _HealthStar)
	{
		if (!shown)
		{
			// Gameplay is frozen from here; nothing on the panel appears until Medal calls DoShow.
			Time.timeScale = 0f;
			NewPauseMenu.Instance.ShowBackground = true;
			Reset();
			this._Finished = _Finished;
			this._Time = _Time;
			this._Damage = _Damage;
			this._Trophy = _Trophy;
			this._Money = _Money;
			this._HealthStar = _HealthStar;
			this._TimeStar = _TimeStar;
			Medal.Instance.CanShow = true;
			// DoShow is not called directly; Medal invokes it through OnComplete.
			Medal.Instance.OnComplete = DoShow;
			shown = true;
			NewPauseMenu.Instance.EndscreenOpened();
		}
	}

	private void DoShow()
	{
		// Zeroing every value lets a repeated showing start the chain from the beginning.
		moveInterpolator.value = 0f;
		statusInterpolator.value = 0f;
		parkedInterpolator.value = 0f;
		timeInterpolator.value = 0f;
		healthInterpolator.value = 0f;
		trophyInterpolator.value = 0f;
		dollarInterpolator.value = 0f;
		TimeText.Text = string.Empty;
		MoneyText.Text = string.Empty;
		ParkedText.Text = string.Empty;
		TitleText.Text = string.Empty;
		TrophyText.Text = string.Empty;
		HealthText.Text = string.Empty;
		MainGame game = MainGame.Instance;
		// Stays 0 on the last level, so the check below can never lock Next there.
		int neededStars = 0;
		// A star requirement is read only when a level exists after the current one; on the last
		// level neededStars stays 0, so Next is never locked.
		if (LevelData.Levels.Count > game.LevelNum + 1)
		{
			// The requirement is read from the next level's entry.
			neededStars = LevelData.Levels[game.LevelNum + 1].NeededStars;
		}
		// Example: with 5 stars and the next level needing 8, the lock icon shows "8" and
		// CanAdvance becomes false.
		if (PlayerData.GetStars() < neededStars)
		{
			NextButtonLocked.renderer.enabled = true;
			StarsNeeded.Text = neededStars + string.Empty;
			CanAdvance = false;
		}
		else
		{
			NextButtonLocked.renderer.enabled = false;
			StarsNeeded.Text = string.Empty;
			CanAdvance = true;
		}
		moveInterpolator.To(1f, 1f);
		// The pause is lifted only around the calls that start the clips, then restored; the same
		// pattern appears in every handler below.
		Time.timeScale = 1f;
		AudioSource.PlayClipAtPoint(SwoshInSound, Vector3.zero);
		if (_Finished)
		{
			AudioSource.PlayClipAtPoint(SuccessSound, Vector3.zero, PlayerData.GetSoundVolume());
		}
		Time.timeScale = 0f;
	}

	private void NextLevel()
	{
		// Level 29 sends the player to the menu instead of loading level 30, and CanAdvance is not
		// checked.
		if (MainGame.Instance.LevelNum == 29)
		{
			ToMenu();
		}
		else if (CanAdvance)
		{
			// Each button passes its own reason string ("successNextLevel", "successRestartLevel",
			// "successToMenu") to Tracking.
			Tracking.EndLevel(QualityManager.Instance.GetPerformanceData(), MainGame.Instance.GetLevelData(), "successNextLevel");
			Time.timeScale = 1f;
			AudioSource.PlayClipAtPoint(ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
			Time.timeScale = 0f;
			LevelLoader.Instance.LoadLevel(MainGame.Instance.LevelNum + 1);
			// The background is switched off after the load request; ToMenu leaves it as it is.
			NewPauseMenu.Instance.ShowBackground = false;
		}
	}

	private void RestartLevel()
	{
		Tracking.EndLevel(QualityManager.Instance.GetPerformanceData(), MainGame.Instance.GetLevelData(), "successRestartLevel");
		Time.timeScale = 1f;
		AudioSource.PlayClipAtPoint(ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
		Time.timeScale = 0f;
		LevelLoader.Instance.LoadLevel(MainGame.Instance.LevelNum);
		NewPauseMenu.Instance.ShowBackground = false;
	}

	private void ToMenu()
	{
		Tracking.EndLevel(QualityManager.Instance.GetPerformanceData(), MainGame.Instance.GetLevelData(), "successToMenu");
		Time.timeScale = 1f;
		AudioSource.PlayClipAtPoint(ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
		Time.timeScale = 0f;
		LevelLoader.Instance.LoadMainMenu(true);
	}

	/// <summary>
	/// Called only from UpdateDollar, once its value reaches 1.
	/// </summary>
	private void ShowButtons()
	{
		MenuButton.Show(false);
		RestartButton.Show(false);
		NextButton.Show(false);
	}

	/// <summary>
	/// Slides the panel from y 1.744 at value 0 to 0.171 at value 1; the back ease-out can briefly
	/// carry the value past 1, so the panel dips slightly below its final spot.
	/// </summary>
	private void UpdatePosition(float value)
	{
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, 1.744f - 1.573f * value, base.transform.localPosition.z);
		// The running check keeps later callbacks above the threshold from restarting the status
		// stage while it runs.
		if (value >= 0.9f && !statusInterpolator.running)
		{
			statusInterpolator.To(1f, 0.5f);
		}
	}

	/// <summary>
	/// Stamps Good or Bad depending on _Finished. The stamp turns from 0 to 20 degrees, and its
	/// scale is 1 + min((1 - value) * 4, 1) * 1.5: it holds 2.5 up to value 0.75, is 1.75 at 0.875,
	/// and lands on 1 at value 1.
	/// </summary>
	private void UpdateStatus(float value)
	{
		float eased = Transition.QUAD_EASEIN.GetValue(value);
		if (_Finished)
		{
			Good.renderer.enabled = true;
			Good.transform.localRotation = Quaternion.AngleAxis(eased * 20f, new Vector3(0f, 0f, 1f));
			float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
			Good.transform.localScale = new Vector3(scale, scale, scale);
			TitleText.Text = LanguageTable.GetText("Endscreen.Title.Success");
			TitleText.renderer.enabled = true;
			if (value > 0.9f && !parkedInterpolator.running)
			{
				parkedInterpolator.To(1f, 0.5f);
			}
		}
		else
		{
			Bad.renderer.enabled = true;
			Bad.transform.localRotation = Quaternion.AngleAxis(eased * 20f, new Vector3(0f, 0f, 1f));
			float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
			Bad.transform.localScale = new Vector3(scale, scale, scale);
			TitleText.Text = LanguageTable.GetText("Endscreen.Title.Failed");
			TitleText.renderer.enabled = true;
			if (value > 0.9f && !parkedInterpolator.running)
			{
				// On failure each later stage is started with a duration of 0.15 instead of 0.5,
				// so the empty stages pass quickly.
				parkedInterpolator.To(1f, 0.15f);
			}
		}
	}

	/// <summary>
	/// The first star appears only on success; its rotation runs from 20 degrees down to 0, the
	/// reverse of the title stamp.
	/// </summary>
	private void UpdateParked(float value)
	{
		if (_Finished)
		{
			if (!ParkedSoundPlayed)
			{
				Time.timeScale = 1f;
				AudioSource.PlayClipAtPoint(DingSound, Vector3.zero);
				Time.timeScale = 0f;
				ParkedSoundPlayed = true;
			}
			float eased = Transition.QUAD_EASEIN.GetValue(value);
			Star0.renderer.enabled = true;
			Star0.transform.localRotation = Quaternion.AngleAxis((1f - eased) * 20f, new Vector3(0f, 0f, 1f));
			float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
			Star0.transform.localScale = new Vector3(scale, scale, scale);
			ParkedText.Text = LanguageTable.GetText("Endscreen.Parked");
			ParkedText.renderer.enabled = true;
			if (value > 0.9f && !timeInterpolator.running)
			{
				timeInterpolator.To(1f, 0.5f);
			}
		}
		else if (value > 0.9f && !timeInterpolator.running)
		{
			timeInterpolator.To(1f, 0.15f);
		}
	}

	/// <summary>
	/// Star1 depends on _TimeStar, while the time readout is shown on every successful finish.
	/// </summary>
	private void UpdateTime(float value)
	{
		if (_Finished)
		{
			if (_TimeStar)
			{
				if (!TimeSoundPlayed)
				{
					Time.timeScale = 1f;
					AudioSource.PlayClipAtPoint(DingSound, Vector3.zero);
					AudioSource.PlayClipAtPoint(CounterSound, Vector3.zero);
					Time.timeScale = 0f;
					TimeSoundPlayed = true;
				}
				float eased = Transition.QUAD_EASEIN.GetValue(value);
				Star1.renderer.enabled = true;
				Star1.transform.localRotation = Quaternion.AngleAxis((1f - eased) * 20f, new Vector3(0f, 0f, 1f));
				float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
				Star1.transform.localScale = new Vector3(scale, scale, scale);
			}
			TimeText.renderer.enabled = true;
			// Counts the displayed time up from 0: for _Time 90 at value 0.5 it formats 45. The
			// formatting comes from LevelPhoto.ParseTime, not this class's ParseTime.
			TimeText.Text = LevelPhoto.ParseTime((int)(_Time * value));
			if (value > 0.9f && !healthInterpolator.running)
			{
				healthInterpolator.To(1f, 0.5f);
			}
		}
		else if (value > 0.9f && !healthInterpolator.running)
		{
			healthInterpolator.To(1f, 0.15f);
		}
	}

	private void UpdateHealth(float value)
	{
		if (_Finished)
		{
			if (_HealthStar)
			{
				if (!HealthSoundPlayed)
				{
					Time.timeScale = 1f;
					AudioSource.PlayClipAtPoint(DingSound, Vector3.zero);
					AudioSource.PlayClipAtPoint(CounterSound, Vector3.zero);
					Time.timeScale = 0f;
					HealthSoundPlayed = true;
				}
				float eased = Transition.QUAD_EASEIN.GetValue(value);
				Star2.renderer.enabled = true;
				Star2.transform.localRotation = Quaternion.AngleAxis((1f - eased) * 20f, new Vector3(0f, 0f, 1f));
				float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
				Star2.transform.localScale = new Vector3(scale, scale, scale);
			}
			// Counts the damage up in the same way: for _Damage 40 at value 0.25 it shows 10.
			HealthText.Text = string.Empty + (int)(_Damage * value);
		}
		// The length of the trophy stage depends on _Trophy, not _Finished, so a failed run that
		// still has a trophy gets the full 0.5 stage.
		if (_Trophy)
		{
			if (value > 0.9f && !trophyInterpolator.running)
			{
				trophyInterpolator.To(1f, 0.5f);
			}
		}
		else if (value > 0.9f && !trophyInterpolator.running)
		{
			trophyInterpolator.To(1f, 0.15f);
		}
	}

	/// <summary>
	/// The trophy is drawn whenever _Trophy is set, whether or not the level was finished.
	/// </summary>
	private void UpdateTrophy(float value)
	{
		if (_Trophy)
		{
			if (!TrophySoundPlayed)
			{
				Time.timeScale = 1f;
				AudioSource.PlayClipAtPoint(DingSound, Vector3.zero);
				Time.timeScale = 0f;
				TrophySoundPlayed = true;
			}
			float eased = Transition.QUAD_EASEIN.GetValue(value);
			Trophy.renderer.enabled = true;
			Trophy.transform.localRotation = Quaternion.AngleAxis((1f - eased) * 20f, new Vector3(0f, 0f, 1f));
			float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
			Trophy.transform.localScale = new Vector3(scale, scale, scale);
			TrophyText.Text = LanguageTable.GetText("Endscreen.Trophy");
		}
		if (_Finished)
		{
			if (value > 0.9f && !dollarInterpolator.running)
			{
				dollarInterpolator.To(1f, 0.5f);
			}
		}
		else if (value > 0.9f && !dollarInterpolator.running)
		{
			dollarInterpolator.To(1f, 0.15f);
		}
	}

	private void UpdateDollar(float value)
	{
		if (_Finished)
		{
			if (!DollarSoundPlayed)
			{
				Time.timeScale = 1f;
				AudioSource.PlayClipAtPoint(DingSound, Vector3.zero);
				AudioSource.PlayClipAtPoint(CounterSound, Vector3.zero);
				Time.timeScale = 0f;
				DollarSoundPlayed = true;
			}
			float eased = Transition.QUAD_EASEIN.GetValue(value);
			DollarIcon.renderer.enabled = true;
			DollarIcon.transform.localRotation = Quaternion.AngleAxis((1f - eased) * 20f, new Vector3(0f, 0f, 1f));
			float scale = 1f + Mathf.Min((1f - value) * 4f, 1f) * 1.5f;
			DollarIcon.transform.localScale = new Vector3(scale, scale, scale);
			MoneyText.renderer.enabled = true;
			// For _Money 250 at value 0.4 this shows 100.
			MoneyText.Text = string.Empty + (int)(_Money * value);
		}
		// This runs whether or not the level was finished, so the buttons appear at the end of the
		// chain either way.
		if (value >= 1f)
		{
			ShowButtons();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Example: 125 gives minutes 2 and seconds 5, padded to "02:05". Only single digits are
	/// padded, so 6000 gives "100:00".
	/// </summary>
	protected string ParseTime(int time)
	{
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = time - minutes * 60;
		string minutesText = minutes + string.Empty;
		string secondsText = seconds + string.Empty;
		if (minutesText.Length == 1)
		{
			minutesText = "0" + minutesText;
		}
		if (secondsText.Length == 1)
		{
			secondsText = "0" + secondsText;
		}
		return minutesText + ":" + secondsText;
	}

	/// <summary>
	/// Formats with a dot every three digits from the right. Example: 1234567 walks groupStart 4
	/// then 1, giving "1" + ".234" + ".567" = "1.234.567"; for 999 the loop is skipped and
	/// Substring(0, 3) returns it whole.
	/// </summary>
	private string AddPoints(int number)
	{
		string digits = number + string.Empty;
		string grouped = string.Empty;
		// groupStart is the index where the last three-digit group begins; the loop walks it left
		// three places at a time.
		int groupStart = digits.Length - 3;
		while (groupStart > 0)
		{
			grouped = "." + digits.Substring(groupStart, 3) + grouped;
			groupStart -= 3;
		}
		// When the loop ends groupStart is 0, -1 or -2, so 3 + groupStart is the length of the
		// leading group (3, 2 or 1 digits).
		return digits.Substring(0, 3 + groupStart) + grouped;
	}
}
