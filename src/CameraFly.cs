using UnityEngine;

public class CameraFly : MonoBehaviour {
	
	// a target object to look towards
	public Transform around;
	
	// a protected variable to memorize the polar angle between the camera and the player
	// each call in update will change this value to do a rotation around the player
	protected float phase=0;
	protected int FPS;
	
	void Start () {
	}
	
	void OnGUI() {
		GUI.Label( new Rect(0,0,200,50), "FPS: "+FPS);
	}
	
	void Update () {
		FPS = (int) (1f/Time.deltaTime);
		phase += Time.deltaTime;
		// The x radius swings between 2 and 6, the z radius between 2.5 and 8.5, and the height
		// between -1 and 1.
		transform.position = around.position + new Vector3(Mathf.Cos(phase)*(4f+Mathf.Cos(phase/4f)*2f), Mathf.Cos(phase/6f)*1f, Mathf.Sin(phase)*(5.5f+Mathf.Cos(phase/4f)*3f));
		transform.localRotation = Quaternion.LookRotation( around.position - transform.position );
	}
}
