/*
 * Ties a level scene to its LevelData entry. In the editor, Update keeps the Reset, Dollars and
 * trophy references in step with the child components. At play time, Start looks up the Level by
 * LevelNum, destroys the start marker's first two children and the goal zone's mesh, and disables
 * itself. ResetLevel then resets each listed object, every Dollar and the trophy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelComponent : MonoBehaviour {
	
	public int LevelNum;
	
	public Transform StartPosition;
	
	public Transform GoalZone;
	
	public Level level;
	
	public ResetOnLevelStart[] Reset;
	
	public Dollar[] Dollars;
	
	public Trophy trophy;
	
	// Use this for initialization
	void Start ()
	{
		if(Application.isPlaying)
		{
			level = LevelData.Levels[LevelNum];
				
			Destroy(StartPosition.GetChild(0).gameObject);
			Destroy(StartPosition.GetChild(1).gameObject);
			
			Destroy(GoalZone.GetComponent<MeshRenderer>());
			Destroy(GoalZone.GetComponent<MeshFilter>());
			
			
			enabled = false;
		}
	}
	
	public void ResetLevel ()
	{	
		foreach(ResetOnLevelStart r in Reset)
		{
			r.Reset();
		}
		
		foreach(Dollar d in Dollars)
		{
			d.Reset();
		}
		
		trophy.Reset();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!Application.isPlaying)
		{
			Reset = gameObject.GetComponentsInChildren<ResetOnLevelStart>();
			
			Dollars = gameObject.GetComponentsInChildren<Dollar>();
			
			trophy = gameObject.GetComponentInChildren<Trophy>();
		}
	}
}
