/*
 * Runs a black loading screen that fades in, waits, and fades out around each level change. The
 * load methods only set flags; Update raises Phase from 0 to 1, shows an ad when one is wanted,
 * and waits for that ad and, on scene loads, for the asynchronous load. After a half-second delay
 * it either activates the new scene or has LevelSwitcher swap the level in place. Phase,
 * ShowLoadingScreen, FromGame, NeedAd and AdShown are static, so they outlive a scene change and
 * the next scene's Start picks the screen up fully opaque.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
		public Transform LoadingScreen;
		public Renderer Background;
		public Renderer Loader;
		public Renderer LoaderTitle;
		public Renderer LoaderText;

		protected AsyncOperation CurrentLoader;
		public static int CurrentAd = 1;

		public static bool ShowLoadingScreen;
		protected static float Phase;
		protected static bool AdShown;
		protected static bool NeedAd;
		protected int AdNum;
		public static LevelLoader Instance;

		public static float Rotation;
		public static bool FromGame;

		protected bool loadingLevel;
		protected int loadingLevelNum;
		public static bool IsLoading;
		protected float SlowFrameTime;

		protected float waitingTimer;

		/// <summary>
		/// Setting Phase to 1 makes the screen start opaque; clearing ShowLoadingScreen at the end
		/// then lets Update fade it out in this scene.
		/// </summary>
		public void Start() {
			IsLoading = false;
			Instance = this;
			if (ShowLoadingScreen) {
				Phase = 1;
				if (FromGame) {
					LoaderTitle.renderer.enabled = false;
					LoaderText.renderer.enabled = false;
				} else {
					LoaderTitle.renderer.enabled = true;
					LoaderText.renderer.enabled = true;
				}
				Background.renderer.material.SetColor("_Color", new Color(0,0,0,1));
				Loader.renderer.material.SetColor("_Color", new Color(1,1,1,1));
				LoaderTitle.renderer.material.SetColor("_Color", new Color(1,1,1,1));
				LoaderText.renderer.material.SetColor("_Color", new Color(1,1,1,1));
				Background.renderer.enabled = true;
				Loader.renderer.enabled = true;
			} else {
				Background.renderer.material.SetColor("_Color", new Color(0,0,0,0));
				Loader.renderer.material.SetColor("_Color", new Color(1,1,1,0));
				LoaderTitle.renderer.material.SetColor("_Color", new Color(1,1,1,0));
				LoaderText.renderer.material.SetColor("_Color", new Color(1,1,1,0));
				Background.renderer.enabled = false;
				Loader.renderer.enabled = false;
				LoaderTitle.renderer.enabled = false;
				LoaderText.renderer.enabled = false;
			}
			ShowLoadingScreen = false;
		}

		public static void AdIsShown() {
			Advertisment.GUITEXT = "AdSHOWN";
			AdShown = true;
		}

		public void LoadWorld() {
			if (Application.platform != RuntimePlatform.WindowsPlayer) {
				Soomla.Store.SoomlaStore.StopIabServiceInBg();
			}
			AdShown = false;
			IsLoading = true;
			NeedAd = false;
			// The flags above are set even when a load is already running; only the second load
			// request is dropped.
			if (CurrentLoader != null) return;
			CurrentLoader = Application.LoadLevelAsync(2);
			// With activation held back, the scene loads until its progress stops at 0.9, which
			// Update waits for before it allows activation.
			CurrentLoader.allowSceneActivation = false;
			ShowLoadingScreen = true;

			FromGame = false;
		}

		/// <summary>
		/// Swaps levels within the current scene: no asynchronous load is started, and after the
		/// fade and delay Update calls LevelSwitcher.DoSwitchLevel with the stored number.
		/// </summary>
		public void LoadLevel(int levelNum) {
			if (Application.platform != RuntimePlatform.WindowsPlayer) {
				Soomla.Store.SoomlaStore.StopIabServiceInBg();
			}
			AdShown = false;
			IsLoading = true;
			NeedAd = true;
			loadingLevel = true;
			loadingLevelNum = levelNum;
			FromGame = true;
			ShowLoadingScreen = true;
		}

		public void PrepareAd() {
			Advertisment.GUITEXT = "LOAD_AD";
			Advertisment.LoadAd();
		}

		public void LoadMainMenu(bool showAdvertisment = true) {
			if (Application.platform != RuntimePlatform.WindowsPlayer) {
				Soomla.Store.SoomlaStore.StartIabServiceInBg();
			}
			AdShown = false;
			NeedAd = showAdvertisment;
			IsLoading = true;
			if (CurrentLoader != null) return;
			CurrentLoader = Application.LoadLevelAsync(1);
			CurrentLoader.allowSceneActivation = false;
			ShowLoadingScreen = true;

			FromGame = true;
		}

		protected float LoadDelay;
		void Update() {
			// A frame longer than 0.1 seconds adds to SlowFrameTime and skips the update, so the
			// fade does not jump on hitches; after 10 seconds of such frames the update runs
			// again, and one normal frame resets the sum.
			if (Time.unscaledDeltaTime > 0.1f) {
				SlowFrameTime += Time.unscaledDeltaTime;
				if (SlowFrameTime < 10f) return;
			} else {
				SlowFrameTime = 0f;
			}
			if (IsLoading && LoadDelay > 0) {
				LoadDelay -= Time.unscaledDeltaTime;
				// Zero marks that no countdown is running, which is why it is set back to 0 after
				// firing.
				if (LoadDelay <= 0f) {
					if (loadingLevel) {
						ShowLoadingScreen = false;
						loadingLevel = false;
						IsLoading = false;
						LevelSwitcher.Instance.DoSwitchLevel(loadingLevelNum);
					} else {
						IsLoading = false;
						CurrentLoader.allowSceneActivation = true;
					}
					LoadDelay = 0;
				}
			}
			if (ShowLoadingScreen) {

				if (Phase < 1f) {
					Background.enabled = true;
					Loader.enabled = true;
					if (!FromGame) {
						LoaderTitle.enabled = true;
						LoaderText.enabled = true;
					}
				
					// At 2 per second the fade-in takes half a second; the ad is requested once,
					// on the frame Phase reaches 1.
					Phase += Time.unscaledDeltaTime * 2f;
					if (Phase >= 1f) {
						if (NeedAd) {
							Advertisment.ShowAd();
						}
						Phase = 1f;
					}
				}
				if (loadingLevel) {
					if (Phase == 1) {
						if (!NeedAd || AdShown) {
							// The delay only starts when none is running, so the waiting frames do
							// not restart it.
							if (LoadDelay == 0) LoadDelay = 0.5f;
						}
					}
				} else if (Phase == 1f && !CurrentLoader.allowSceneActivation && CurrentLoader.progress == 0.9f) {
					if (!NeedAd || AdShown) {
						if (LoadDelay == 0) LoadDelay = 0.5f;
					}
				}
			} else if (Phase > 0) {
				Phase -= Time.unscaledDeltaTime * 2f;
				if (Phase <= 0f) {
					Phase = 0f;
					if (NewPauseMenu.Instance != null) NewPauseMenu.Instance.ShowMe = false;
					Time.timeScale = 1f;
					Background.enabled = false;
					Loader.enabled = false;
					if (!FromGame) {
						LoaderTitle.enabled = false;
						LoaderText.enabled = false;
					}
				}
			}
			// The background fades over the first half of Phase and the loader over the second, so
			// at Phase 0.75 backgroundAlpha is 1 and loaderAlpha is 0.5.
			float backgroundAlpha = Mathf.Clamp(Phase * 2, 0, 1f);
			float loaderAlpha = Mathf.Clamp((Phase-0.5f) * 2f, 0, 1f);
			Background.renderer.material.SetColor("_Color", new Color(0,0,0, backgroundAlpha));
			Loader.renderer.material.SetColor("_Color", new Color(1,1,1, loaderAlpha));
			if (!FromGame) {
				LoaderTitle.renderer.material.SetColor("_Color", new Color(1,1,1, loaderAlpha));
				LoaderText.renderer.material.SetColor("_Color", new Color(1,1,1, loaderAlpha));
			}
			// Rotation is static, so the spinner keeps its angle across scene loads; it turns 60
			// degrees per second of unscaled time.
			Rotation -= Time.unscaledDeltaTime * 60f;
			Loader.transform.localRotation = Quaternion.AngleAxis(Rotation, new Vector3(0f, 0f, 1f));
		}
	}
