/*
 * Switches colliders on and off by zones around the Around transform. Colliders holds one list per
 * grid cell, stored row by row. Start turns all of them off and primes the timer. Update then
 * calls Check every CheckTime seconds of unscaled time. Check finds the cell under Around, turns
 * on colliders in the surrounding 3 by 3 block, and turns off the ones that were on before but are
 * now out of range.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderUpdater : MonoBehaviour 
{
	[System.Serializable]
	public class SubList
	{
		public List<Collider> l = new List<Collider>();
	}
	
	[System.Serializable]
	public class MeshSubList
	{
		public List<MeshRenderer> l = new List<MeshRenderer>();
	}
	
	public int ZonesX;
	public int ZonesY;
	public Vector2 ZoneSize;
	public Vector3 Offset;
	
	public int MeshZonesX;
	public int MeshZonesY;
	public Vector2 MeshZoneSize;
	public Vector3 MeshOffset;
	
	public List<SubList> Colliders = new List<SubList>();
	public List<MeshSubList> Meshes = new List<MeshSubList>();
	
	public float CheckTime = 0.25f;
	protected float CheckTimer = 0f;
	
	public Transform Around;
	
	public static ColliderUpdater Instance;
	
	
	
	
	protected int OldPlayerZoneX = -1;
	protected int OldPlayerZoneY = -1;
	
	protected int OldPlayerMeshZoneX = -1;
	protected int OldPlayerMeshZoneY = -1;
	
	protected List<Collider> ActiveColliders = new List<Collider>();
	protected List<MeshRenderer> ActiveMeshes = new List<MeshRenderer>();
	
	void Start () 
	{
		Instance = this;
		
		for (int y = 0; y < Colliders.Count; ++y)
		{
			for (int x = 0; x < Colliders[y].l.Count; ++x)
			{
				if (Colliders[y].l[x] != null) Colliders[y].l[x].enabled = false;
			}
		}
		
		// Starting above CheckTime makes the first Update run Check at once.
		CheckTimer = CheckTime + 0.1f;
	}
	
	int GetZoneIndex(int x, int y)
	{
		// Row-major index: with ZonesX 4, cell x 1, y 2 maps to 9.
		return y * ZonesX + x;
	}
	
	int GetMeshZoneIndex(int x, int y)
	{
		return y * MeshZonesX + x;
	}
	
	void GetZone(Vector3 pos, ref int x, ref int y)
	{
		Vector3 v = pos - Offset;
		v.x /= ZoneSize.x;
		v.z /= ZoneSize.y;
		
		// Clamping before the floor keeps positions outside the grid on the edge cells: with
		// Offset zero and ZoneSize.x 100, x 250 gives 2.5, then 2.
		x = Mathf.FloorToInt(Mathf.Clamp(v.x, 0, ZonesX - 1));
		y = Mathf.FloorToInt(Mathf.Clamp(v.z, 0, ZonesY - 1));
	}
	
	void GetMeshZone(Vector3 pos, ref int x, ref int y)
	{
		Vector3 v = pos - MeshOffset;
		v.x /= MeshZoneSize.x;
		v.z /= MeshZoneSize.y;
		
		x = Mathf.FloorToInt(Mathf.Clamp(v.x, 0, MeshZonesX - 1));
		y = Mathf.FloorToInt(Mathf.Clamp(v.z, 0, MeshZonesY - 1));
	}
	
	
	public void Check()
	{
		CheckTimer = 0;
		
		int px = -1;
		int py = -1;
		
		GetZone(Around.position, ref px, ref py);
		
		if (px >= 0 && py >= 0 && OldPlayerZoneX != px || OldPlayerZoneY != py)
		{
			OldPlayerZoneX = px;
			OldPlayerZoneY = py;
			
			List<Collider> nearColliders = new List<Collider>();
			
			// A neighbour is skipped when its x falls outside the grid or its index falls outside
			// Colliders.
			for (int x = -1; x <= 1; ++x)
			{
				for (int y = -1; y <= 1; ++y)
				{
					int index = GetZoneIndex(px + x, py + y);
					if (px + x >= 0 && px + x < ZonesX && Colliders.Count > index && index >= 0)
					{
						for (int j = 0; j < Colliders[index].l.Count; ++j)
						{
							nearColliders.Add(Colliders[index].l[j]);
						}
					}
				}
			}
			
			if (ActiveColliders != null)
				foreach (Collider c in ActiveColliders)
				{
					// Only colliders that left the block are turned off, so ones still nearby stay
					// enabled.
					if (c != null && !nearColliders.Contains(c)) c.enabled = false;
				}
			
			foreach (Collider c in nearColliders)
			{
				if (c != null) c.enabled = true;
			}
			
			ActiveColliders = nearColliders;
		}
	}
	
	void Update () 
	{
		// Unscaled time keeps the checks running while the game's timeScale is slowed or paused.
		CheckTimer += Time.unscaledDeltaTime;
		
		if (CheckTimer > CheckTime)
		{
			Check();
		}
	}
}
