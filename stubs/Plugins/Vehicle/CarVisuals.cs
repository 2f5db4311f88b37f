// Stand-in for the vehicle physics package (Edy's Vehicle Physics: CarVisuals). A plain stand-in:
// it holds the four wheel mesh transforms the game fits wheel meshes to; nothing is animated.
using UnityEngine;

public class CarVisuals : MonoBehaviour
{
	public Transform MeshFL;
	public Transform MeshFR;
	public Transform MeshRL;
	public Transform MeshRR;
}
