/*
 * Steps through wheel options with one Wheel shown at a time. Each change updates the menu camera
 * and the grip comparison on the stats screen.
 */
using UnityEngine;

public class Wheels : MonoBehaviour {
	public Wheel[] Elements;
	
	public int CurrentWheel;
	
	public void NextWheel() {
		UpdateWheel(CurrentWheel + 1);
		NewMainMenu.Instance.UpdateGarageButtons();
	}
	
	/// <summary>
	/// Wheel must be a valid index into Elements; NextWheel and PreviousWheel pass CurrentWheel
	/// plus or minus one as given.
	/// </summary>
	public void UpdateWheel(int wheel) {
		Elements[CurrentWheel].Hide();
		CurrentWheel = wheel;
		Elements[CurrentWheel].Show();
		
		MenuCamera.Instance.WheelNum = CurrentWheel;
		MenuCamera.Instance.Play();
		
		NewMainMenu.Instance.StatsScreen.ShowGripDifference(CarStats.GetWheelGrip(CurrentWheel));
	}
	
	public void Hide() {
		foreach (Wheel w in Elements) {
			w.Hide();
		}
		
		// After every wheel is hidden, the grip comparison returns to the garage's current car.
		NewMainMenu.Instance.StatsScreen.ShowGripDifference(CarStats.GetGrip(NewMainMenu.Instance.Garage.CurrentCar));
	}
	
	public void PreviousWheel() {
		UpdateWheel(CurrentWheel - 1);
		NewMainMenu.Instance.UpdateGarageButtons();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
