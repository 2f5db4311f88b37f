/*
 * Each frame places the camera near a target in one of two modes, toggled with C. Mode 0 orbits a
 * point 6 units above the target and pulls in on a raycast hit; mode 1 sits 9 units along the
 * target's forward axis.
 */
using UnityEngine;

public class CameraRotateAround : MonoBehaviour 
{
	// a target object to look towards
	public Transform around;
	
	protected float phase=0;
	protected float currentY;
	protected float yPhase=0;
	protected float yRotation;
	
	protected int cameraType=0;
	
	public float Distance=10f;
	public float yDifference=2f;
	/// <summary>
	/// At 180 the orbit offset (0,0,Distance) turns to point behind the target.
	/// </summary>
	protected float xRotation=180;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.C))
		{
			cameraType++;
			if(cameraType==2)
			{
				cameraType=0;
			}
		}
		
		if(cameraType == 0)
		{
			// Holding both A and D cancels out; the angle turns at 50 degrees per second.
			xRotation += ((Input.GetKey(KeyCode.A) ? -1 : 0) + (Input.GetKey(KeyCode.D) ? 1 : 0))  * Time.deltaTime * 50f;
			Quaternion newRot = Quaternion.AngleAxis(xRotation, new Vector3(0,1,0));
			
			Vector3 targetOffset = new Vector3(0f, 6f, 0f);
			Vector3 pivot = around.transform.position + targetOffset;
			Vector3 targetPos = pivot + around.transform.rotation * newRot * new Vector3(0,0,Distance);
			
			int mask = 0;
			mask += (1 << 10);
			mask += (1 << 13);
			mask += (1 << 14);
			
			RaycastHit hit = new RaycastHit();
			Vector3 toTargetPos = targetPos - pivot;
			// A hit up to 0.5 beyond the orbit point sets the camera 0.5 back from the hit toward
			// the pivot.
			if (Physics.Raycast(around.transform.position + targetOffset, toTargetPos.normalized, out hit, toTargetPos.magnitude+0.5f, mask))
			{
				targetPos = hit.point - toTargetPos.normalized*0.5f;
			}
			
			transform.position = targetPos;
			transform.rotation = Quaternion.LookRotation(around.transform.position - transform.position);
			
		}else
		{
			transform.position = around.transform.position + around.transform.rotation * new Vector3(0,0,9);
			transform.rotation = around.transform.rotation;
		}
	}
}
