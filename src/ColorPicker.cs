using UnityEngine;

/// <summary>
/// Paint screen picker: a unit quad with a collider, split into three bands from top to bottom for
/// the bus's primary, secondary and third colour. Across a band x runs through the hues; up a band
/// the colour goes from black through the full hue to white. Picking tints the garage material
/// only; NewMainMenu.Buy saves what the material shows, and Hide puts back the saved colours.
/// </summary>
public class ColorPicker : MonoBehaviour {
	protected static string[] ColorNames = new string[] {"_CarColor", "_CarColor2", "_CarColor3"};
	
	protected const int Price = 1000;
	
	// Use this for initialization
	void Start () {
		// Starts hidden; the paint screen shows it.
		renderer.enabled = false;
		collider.enabled = false;
	}
	
	public int GetPrice() {
		return Price;
	}
	
	public void Show() {
		renderer.enabled = true;
		collider.enabled = true;
	}
	
	/// <summary>
	/// Puts back the colours saved for the bus on show, so an unpaid tint is dropped.
	/// </summary>
	public void Hide() {
		renderer.enabled = false;
		collider.enabled = false;
		
		Garage garage = NewMainMenu.Instance.Garage;
		garage.CarMaterial.SetColor("_CarColor", PlayerData.GetBusPrimaryColor(garage.CurrentCar));
		garage.CarMaterial.SetColor("_CarColor2", PlayerData.GetBusSecondaryColor(garage.CurrentCar));
		garage.CarMaterial.SetColor("_CarColor3", PlayerData.GetBusThirdColor(garage.CurrentCar));
	}
	
	/// <summary>
	/// Tints one colour of the garage material from the picked point and offers Buy at the paint
	/// price. For example the middle of the top band gives cyan as the primary colour.
	/// </summary>
	public void Select(Vector3 point) {
		// The quad spans -0.5 to 0.5 on x and y in its own space.
		Vector3 local = transform.InverseTransformPoint(point);
		float x = Mathf.Clamp01(local.x + 0.5f);
		float y = Mathf.Clamp01(local.y + 0.5f);
		
		int band = Mathf.Min((int)((1 - y) * 3), 2);
		float shade = Mathf.Clamp01(y * 3 - (2 - band));
		
		// Hue from red over green and blue back to red.
		float h = x * 6;
		Color hue = new Color(Mathf.Clamp01(Mathf.Abs(h - 3) - 1), Mathf.Clamp01(2 - Mathf.Abs(h - 2)), Mathf.Clamp01(2 - Mathf.Abs(h - 4)), 1);
		
		// The lower half of a band darkens the hue to black, the upper half lightens it to white.
		Color color;
		if (shade < 0.5f) {
			color = Color.Lerp(Color.black, hue, shade * 2);
		} else {
			color = Color.Lerp(hue, Color.white, (shade - 0.5f) * 2);
		}
		
		NewMainMenu.Instance.Garage.CarMaterial.SetColor(ColorNames[band], color);
		
		NewMainMenu.Instance.PriceText.Text = NewMainMenu.AddPoints(GetPrice());
		NewMainMenu.Instance.Buttons["Buy"].Show(false);
	}
}
