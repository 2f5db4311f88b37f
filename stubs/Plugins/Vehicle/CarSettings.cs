// Stand-in for the vehicle physics package (Edy's Vehicle Physics: CarSettings). A plain stand-in:
// it holds the stabilizer settings the game sets; the stand-in CarControl does not use them.
using UnityEngine;

public class CarSettings : MonoBehaviour
{
	public int stabilizerMode = 0;
	public float stabilizerFactor = 1f;
}
