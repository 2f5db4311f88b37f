/*
 * Shows one achievement medal as five sprite layers whose frames follow the player's stored medal
 * tier. It also scales the whole medal up while it is selected. SetMedal reads the tier from
 * PlayerData and either swaps the frames or hides the layers. Select and Unselect drive one
 * interpolator whose updates feed Move. On its first frame the component tints its renderer's
 * shared material, then stops updating.
 */
using UnityEngine;

public class MedalElement : MonoBehaviour {
	public JALRAVEX_Sprite Background, Flag0, Flag1, Inner, Icon;
	
	/// <summary>
	/// This is static, so the first instance to run Update caches its shared material here and
	/// every later instance reuses it; the colour change applies to every renderer using that
	/// material.
	/// </summary>
	protected static Material BlackMaterial;
	
	protected Interpolator selectInterpolator;
	
	protected float startX;
	
	// Use this for initialization
	void Start () {
		startX = transform.localPosition.x;
		
		selectInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
		selectInterpolator.OnUpdate += Move;
	}
	
	/// <summary>
	/// Value runs from 0 to 1 and gives a uniform scale from 1.0 to 1.2; for example, 0.5 gives
	/// 1.1.
	/// </summary>
	protected void Move(float value) {
		transform.localScale = new Vector3(1.0f + value * 0.2f, 1.0f + value * 0.2f, 1.0f + value * 0.2f);
	}
	
	/// <summary>
	/// Tier 0 hides every layer. Tiers 1 to 3 show the layers with bronze, silver or gold frames,
	/// and the icon frame is the name plus the tier suffix, such as "Star_Gold.png" for tier 3. Any
	/// other tier leaves the sprites as they were.
	/// </summary>
	public void SetMedal(string name) {
		int medal = PlayerData.GetMedal(name);
		
		if (medal == 0) {
			Background.renderer.enabled = false;
			Flag0.renderer.enabled = false;
			Flag1.renderer.enabled = false;
			Inner.renderer.enabled = false;
			Icon.renderer.enabled = false;
		} else if (medal == 1) {
			Background.renderer.enabled = true;
			Flag0.renderer.enabled = true;
			Flag1.renderer.enabled = true;
			Inner.renderer.enabled = true;
			Icon.renderer.enabled = true;
			
			Flag0.FrameName = "BronzeMedalFlag.png";
			Flag1.FrameName = "BronzeMedalFlag.png";
			Inner.FrameName = "BronzeMedalInner.png";
			Background.FrameName = "BronzeMedalBorder.png";
			
			Icon.FrameName = name + "_Bronze.png";
		} else if (medal == 2) {
			Background.renderer.enabled = true;
			Flag0.renderer.enabled = true;
			Flag1.renderer.enabled = true;
			Inner.renderer.enabled = true;
			Icon.renderer.enabled = true;
			
			Flag0.FrameName = "SilverMedalFlag.png";
			Flag1.FrameName = "SilverMedalFlag.png";
			Inner.FrameName = "SilverMedalInner.png";
			Background.FrameName = "SilverMedalBorder.png";
			
			Icon.FrameName = name + "_Silver.png";
		} else if (medal == 3) {
			Background.renderer.enabled = true;
			Flag0.renderer.enabled = true;
			Flag1.renderer.enabled = true;
			Inner.renderer.enabled = true;
			Icon.renderer.enabled = true;
			
			Flag0.FrameName = "GoldMedalFlag.png";
			Flag1.FrameName = "GoldMedalFlag.png";
			Inner.FrameName = "GoldMedalInner.png";
			Background.FrameName = "GoldMedalBorder.png";
			
			Icon.FrameName = name + "_Gold.png";
		}
	}
	
	void Update () {
		if (BlackMaterial == null) {
			BlackMaterial = renderer.sharedMaterial;
			BlackMaterial.SetColor("_Color", new Color(0.2f, 0.0f, 0.0f, 1.0f));
		}
		renderer.sharedMaterial = BlackMaterial;
		
		// Disabling the component makes the material setup above run only once.
		enabled = false;
	}
	
	public void Select() {
		selectInterpolator.To(1.0f, 0.2f);
	}
	
	public void Unselect() {
		selectInterpolator.To(0.0f, 0.2f);
	}
}
