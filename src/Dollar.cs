/*
 * Acts as a collectible cash pickup. In the editor it keeps itself 0.75 units above the surface
 * below it whenever it is moved, and at play time Start disables its Update. When an object on
 * layer 9 enters its trigger, it is counted once through NewPauseMenu and adds 50 to
 * AchievementTracker's found money. It then stays hidden until Reset turns it back on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Dollar : MonoBehaviour {
	
	public int Dollars = 200;
	
	public bool FixToGround = true;
	
	protected bool Collected;
	
	protected Vector3 LastPos = Vector3.zero;

	// Use this for initialization
	void Start ()
	{
	 	if(Application.isPlaying)
		{
			enabled = false;
		}
	}
	
	public void Reset ()
	{
		collider.enabled = true;
		
		renderer.enabled = true;
		
		Collected = false;
	}
		
	// Update is called once per frame
	void Update ()
	{
		if(FixToGround && !Application.isPlaying && transform.position != LastPos)
		{	
			RaycastHit Hit = new RaycastHit();
			
			if(Physics.Raycast(transform.position+new Vector3(0, 1, 0), new Vector3(0, -1, 0), out Hit))
			{
				Vector3 Target = Hit.point+new Vector3(0, 0.75f, 0);
			
				if(Target != transform.position)
				{
					transform.position = Target;
				}
			}
			
			LastPos = transform.position;
		}
	}
	
	//Collect
	void OnTriggerEnter( Collider c ) {
		if(c.gameObject.layer != 9)
			return;
			
		if (!Collected)
		{
			Collected = true;
			
			NewPauseMenu.Instance.AddMoneyFound();
			AchievementTracker.AddMoneyFound(50);
			
			collider.enabled = false;
			
			renderer.enabled = false;
		}
	}	
}
