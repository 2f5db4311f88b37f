/*
 * Drives a showcase scene. Dragging the mouse orbits a camera around the origin, the arrow keys
 * cycle which bus stands at the origin, and a light circles above it. OnGUI draws on-screen
 * instructions.
 */
using UnityEngine;

public class Showcase_Cycler : MonoBehaviour {

	public Camera MovingCamera;
	public GameObject[] Busses;
	public Light light;
	
	protected int currentBus;
	protected float lightRotation = 0;
	
	// Use this for initialization
	void Start ()
	{
		Busses[0].transform.position = new Vector3(0,0,0);
	}
	
	protected bool mouseDown;
	protected Vector2 startMouse;
	protected float cameraX=0;
	protected float cameraY=0;
	
	protected GUIStyle labelStyle;
	
	void OnGUI()
	{
		if (labelStyle==null)
		{
			// Built once, on the first OnGUI call, because GUI.skin is only usable inside OnGUI.
			labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.fontSize = 16;
		}
		GUI.Label(new Rect(10,10,400,30),"Press left or right arrow key to circle through busses.",labelStyle);
		GUI.Label(new Rect(10,40,400,30),"Click and drag mouse to rotate camera.",labelStyle);
	}
	
	// Update is called once per frame
	void Update ()
	{
		//camera
		if (Input.GetMouseButton(0))
		{
			if (!mouseDown)
			{
				startMouse = Input.mousePosition;
			}
			Vector2 delta = new Vector2(Input.mousePosition.x,Input.mousePosition.y) - startMouse;
			cameraX += delta.x;
			// A horizontal drag turns the orbit one degree per pixel; a vertical drag raises it
			// 0.1 units per pixel.
			cameraY += delta.y*0.1f;
			startMouse = Input.mousePosition;
			mouseDown=true;
		}
		else
		{
			mouseDown=false;
		}
		
		// Since the camera sits at height 5+cameraY, clamping to -4..12 keeps that height between
		// 1 and 17.
		if (cameraY>12)
		{
			cameraY=12;
		}
		if (cameraY<-4)
		{
			cameraY=-4;
		}
		
		
		MovingCamera.transform.position = new Vector3(0,5+cameraY,0) + Quaternion.AngleAxis(cameraX,new Vector3(0,1,0))*new Vector3(20,0,20);
		MovingCamera.transform.rotation = Quaternion.LookRotation(new Vector3(0,5,0)-MovingCamera.transform.position);
		
		//bus
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			// The shown bus stands at the origin, and the bus being left is moved 20 units below
			// it. The index wraps at both ends.
			Busses[currentBus].transform.position = new Vector3(0,-20,0);
			if (currentBus==0)
			{
				currentBus = Busses.Length-1;
			}
			else
			{
				currentBus--;
			}
			Busses[currentBus].transform.position = new Vector3(0,0,0);
		}
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			Busses[currentBus].transform.position = new Vector3(0,-20,0);
			if (currentBus==Busses.Length-1)
			{
				currentBus = 0;
			}
			else
			{
				currentBus++;
			}
			Busses[currentBus].transform.position = new Vector3(0,0,0);
		}
		
		//lighting
		Quaternion lightRot = Quaternion.AngleAxis(lightRotation,new Vector3(0,1,0));
		// The light circles by lightRotation degrees and bobs between heights 6 and 14 as the
		// cosine of lightRotation/40 changes.
		light.transform.position = new Vector3(0,10+Mathf.Cos(lightRotation/40)*4,0)+lightRot*new Vector3(15,0,15);
		lightRotation += Time.deltaTime*50;
	}
}
