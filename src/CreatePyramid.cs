/*
 * Stacks prefab copies into a stepped pyramid; cell sizes come from its box collider plus gap.
 */
using UnityEngine;

public class CreatePyramid : MonoBehaviour 
{
	public GameObject prefab;
	public int size = 16;
	public float gap = 0.1f;

	void Start () 
	{
		float sizeX = prefab.GetComponent<BoxCollider>().size.x + gap;
		float sizeY = prefab.GetComponent<BoxCollider>().size.y + gap;
		float sizeZ = prefab.GetComponent<BoxCollider>().size.z + gap;
	
		int s = size;
		int add = 0;
	
		while (s > 0)
		{
			for (int x = 0; x < s; ++x)
			{
				for (int y = 0; y < s; ++y)
				{
					// Layer add is s by s boxes, shifted half a cell in x and z and raised one
					// cell.
					GameObject box = (GameObject)Instantiate(prefab, transform.position + new Vector3(add * sizeX * 0.5f + x * sizeX, add * sizeY, add * sizeZ * 0.5f + y * sizeZ), Quaternion.identity);
				}
			}
			
			--s;
			++add;
		}
	}

	void Update () 
	{

	}
}
