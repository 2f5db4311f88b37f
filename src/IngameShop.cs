/*
 * Slides a panel with three purchase packs in and out, and starts a store purchase when a pack is
 * pressed. Show and Hide send one eased interpolator toward 1 or 0, and its updates move the panel
 * up or down. Show also copies every non-empty price for the three product ids from the shared
 * static Prices map into the matching labels. Start must run before Show or Hide, because it
 * creates the interpolator.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class IngameShop : MonoBehaviour {

	
	public SimpleButton Pack0;
	public SimpleButton Pack1;
	public SimpleButton Pack2;
	
	public BitmapText Price0;
	public BitmapText Price1;
	public BitmapText Price2;

	public static Dictionary<string, string> Prices = new Dictionary<string, string>();

	protected Interpolator MoveInterpolator;
	
	public void Show()
	{
		MoveInterpolator.To(1.0f, 0.5f);

		foreach(KeyValuePair<string, string> price in Prices)
		{
			if(price.Value != string.Empty && price.Value != null)
			{
				if(price.Key == "app.busparking2.smallpack")
				{
					Price0.Text = price.Value;
				}
				if(price.Key == "app.busparking2.middlepack")
				{
					Price1.Text = price.Value;
				}
				if(price.Key == "app.busparking2.largepack")
				{
					Price2.Text = price.Value;
				}
			}
		}
	}
	
	public void Hide()
	{
		MoveInterpolator.To(0.0f, 0.5f);
	}
	
	// Use this for initialization
	void Start () 
	{
		MoveInterpolator = new Interpolator(Transition.QUAD_EASEOUT);
		MoveInterpolator.OnUpdate = UpdateMove;

		Pack0.OnClick = Buy0;
		Pack1.OnClick = Buy1;
		Pack2.OnClick = Buy2;

		// Update is empty, so disabling the component costs nothing. The tween still runs, because
		// it is driven by the shared InterpolationUpdater and not by this component.
		enabled = false;	
	}

	void Buy0()
	{
		StoreInventory.BuyItem("app.busparking2.smallpack");
	}

	void Buy1()
	{
		StoreInventory.BuyItem("app.busparking2.middlepack");
	}

	void Buy2()
	{
		StoreInventory.BuyItem("app.busparking2.largepack");
	}
	
	
	void UpdateMove(float value)
	{
		// A value of 0 puts the panel at y 1.891, and a value of 1 puts it at 1.891 − 1.519 =
		// 0.372. The x and z positions are kept.
		transform.localPosition = new Vector3(transform.localPosition.x, 1.891f - (1.519f * value), transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {

	}
	

}
