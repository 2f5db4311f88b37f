// Stand-in for the vehicle physics package (Edy's Vehicle Physics: CarAntiRollBar). A plain
// stand-in: it holds the anti-roll settings the game sets; no force is applied.
using UnityEngine;

public class CarAntiRollBar : MonoBehaviour
{
	public float AntiRoll = 5000f;
	public float AntiRollFactor = 1f;
	public int StrictMode = 0;
	public float AntiRollBias = 0.5f;
}
