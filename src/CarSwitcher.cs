/*
 * Sets up the player's bus when the scene starts. Start shows only the selected bus from Busses,
 * tunes its CarControl, wheel colliders, anti-roll bars and wheel meshes from CarStats and
 * PlayerData upgrades, then passes it to MainGame and the orbit camera. The sound methods and the
 * static Instance act on the bus at BusNum. They depend on Start having set BusNum, so they should
 * be called only after Start has run.
 */
using UnityEngine;

public class CarSwitcher : MonoBehaviour {

	public GameObject[] Busses;
	public static CarSwitcher Instance;
	public Mesh[] CarWheels;
	public MainGame mainGame;
	public CameraRotateAround rotateAround;
	public int overrideBus = -1;
	public int BusNum;
	public int Color;

	/// <summary>
	/// Passing true to GetComponentsInChildren also finds sources on inactive children, so every
	/// source is switched on but muted at volume zero.
	/// </summary>
	public void ActivateSounds()
	{
		AudioSource[] audioSources = Busses[BusNum].transform.GetComponentsInChildren<AudioSource>(true);
		for (int i = 0; i < audioSources.Length; ++i)
		{
			audioSources[i].enabled = true;
			audioSources[i].volume = 0.0f;
		}
	}

	/// <summary>
	/// Without the true flag only sources on active children are found and enabled; DisableSound
	/// below uses the same lookup.
	/// </summary>
	public void EnableSound()
	{
		AudioSource[] audioSources = Busses[BusNum].GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < audioSources.Length; ++i)
		{
			audioSources[i].enabled = true;
		}
	}

	public void DisableSound()
	{
		AudioSource[] audioSources = Busses[BusNum].GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < audioSources.Length; ++i)
		{
			audioSources[i].enabled = false;
		}
	}

	void Start () 
	{
		Instance = this;
		
		BusNum = PlayerData.GetSelectedBus();
		Color = 0;
		
		// Any value other than -1 replaces the saved choice, and the result must be a valid index
		// into Busses, because it is used after the loop.
		if (overrideBus != -1) BusNum = overrideBus;
		
		int selectedBus = BusNum;
		
		for (int i = 0; i < Busses.Length; ++i)
		{
			// Only the bus at index selectedBus stays active; every other bus is switched off.
			Busses[i].gameObject.SetActive(i == selectedBus);
			
			if (i == selectedBus)
			{
				CarControl cc = Busses[i].GetComponent<CarControl>();
				
				// Each upgrade value is shifted by a fixed amount before use, so a raw power of
				// 0.2 becomes 0 and gives motorMax 1 and motorPerformancePeak 2.4.
				float grip = CarStats.GetGrip(i) - 0.23f;
				float suspension = CarStats.GetSuspensionUpgrade(i) - 0.25f;
				float brake = CarStats.GetBrakeUpgrade(i) - 0.15f;
				float power = CarStats.GetEnginePowerUpgrade(i) - 0.2f;
				
				float wheelSpring = 0.3f;
				
				float suspDist = 0.4f;
			
				// With grip at zero, sideways friction is 800 with range 5; each whole unit of
				// grip adds 400 and 2.
				cc.SidewaysWheelFriction.grip = 800f + grip * 400f;
				cc.SidewaysWheelFriction.gripRange = 5f + grip * 2f;
				cc.steerMax = 55f;
				cc.motorMax = 1f + power * 1f;
				cc.brakeMax = 0.55f + brake * 0.75f;
				cc.autoSteerLevel = 1.0f;
				cc.autoMotorMax = true;
				cc.autoBrakeMax = true;
				cc.antiRollLevel = 3f;
				
				cc.motorPerformancePeak = 2.4f + power;
				cc.motorForceFactor = 2f + power * 0.2f;
				cc.motorBalance = 1f;
				
				cc.brakeForceFactor = 2f + brake * 0.45f;
				cc.brakeBalance = 0.6f;
				
				cc.sidewaysDriftFriction = 1f;
				cc.staticFrictionMax = 2200f;
				cc.frontSidewaysGrip = 1.2f + suspension * 0.2f;
				cc.rearSidewaysGrip = 1.2f + suspension * 0.2f;
				
				CarSettings settings = cc.GetComponent<CarSettings>();
				settings.stabilizerMode = 0;
				settings.stabilizerFactor = 2f;
				
				WheelCollider WheelFL_WheelCollider = cc.WheelFL.GetComponent<WheelCollider>();
				WheelCollider WheelFR_WheelCollider = cc.WheelFR.GetComponent<WheelCollider>();
				WheelCollider WheelRL_WheelCollider = cc.WheelRL.GetComponent<WheelCollider>();
				WheelCollider WheelRR_WheelCollider = cc.WheelRR.GetComponent<WheelCollider>();
				
				// JointSpring is a struct, so these are copies; they must be assigned back to the
				// colliders below for the changes to take effect.
				JointSpring springFL = WheelFL_WheelCollider.suspensionSpring;
				JointSpring springFR = WheelFR_WheelCollider.suspensionSpring;
				JointSpring springRL = WheelRL_WheelCollider.suspensionSpring;
				JointSpring springRR = WheelRR_WheelCollider.suspensionSpring;
				
				springFL.targetPosition = wheelSpring;
				springFR.targetPosition = wheelSpring;
				springRL.targetPosition = wheelSpring;
				springRR.targetPosition = wheelSpring;
				
				// Rear wheels get 100 more damping and 1000 more spring force than the front, and
				// suspension raises all four by the same amount.
				springFL.damper = 2000f + suspension * 500;
				springFR.damper = 2000f + suspension * 500;
				springRL.damper = 2100f + suspension * 500;
				springRR.damper = 2100f + suspension * 500;
				
				springFL.spring = 20000f + suspension * 5000;
				springFR.spring = 20000f + suspension * 5000;
				springRL.spring = 21000f + suspension * 5000;
				springRR.spring = 21000f + suspension * 5000;
				
				WheelFL_WheelCollider.suspensionSpring = springFL;
				WheelFR_WheelCollider.suspensionSpring = springFR;
				WheelRL_WheelCollider.suspensionSpring = springRL;
				WheelRR_WheelCollider.suspensionSpring = springRR;
				
				WheelFL_WheelCollider.mass = 1f;
				WheelFR_WheelCollider.mass = 1f;
				WheelRL_WheelCollider.mass = 1f;
				WheelRR_WheelCollider.mass = 1f;
				WheelFL_WheelCollider.radius = 0.65f;
				WheelFR_WheelCollider.radius = 0.65f;
				WheelRL_WheelCollider.radius = 0.65f;
				WheelRR_WheelCollider.radius = 0.65f;
				WheelFL_WheelCollider.suspensionDistance = suspDist;
				WheelFR_WheelCollider.suspensionDistance = suspDist;
				WheelRL_WheelCollider.suspensionDistance = suspDist;
				WheelRR_WheelCollider.suspensionDistance = suspDist;
				
				CarAntiRollBar[] antiRollBars = cc.GetComponents<CarAntiRollBar>();
				
				for (int h = 0; h < antiRollBars.Length; ++h)
				{
					// Roll stiffness draws on both grip and power; with both at zero every bar
					// gets 80000.
					antiRollBars[h].AntiRoll = 80000f + grip * 10000f + power * 40000f;
					antiRollBars[h].AntiRollFactor = 1f;
					antiRollBars[h].StrictMode = 2;
					antiRollBars[h].AntiRollBias = 0.1f;
				}

				// The value is written to a static on MainGame, so it applies to the whole game,
				// not just this bus.
				MainGame.DamageReduction = CarStats.GetResistanceUpgrade(i) * 0.5f;
				
				CarVisuals cv = cc.GetComponent<CarVisuals>();
				// PlayerData.GetWheels returns an index into CarWheels, and one shared mesh is put
				// on all four wheel visuals.
				Mesh wheelMesh = CarWheels[PlayerData.GetWheels(i)];
				
				cv.MeshFL.GetComponent<MeshFilter>().sharedMesh = wheelMesh;
				cv.MeshFR.GetComponent<MeshFilter>().sharedMesh = wheelMesh;
				cv.MeshRL.GetComponent<MeshFilter>().sharedMesh = wheelMesh;
				cv.MeshRR.GetComponent<MeshFilter>().sharedMesh = wheelMesh;
				
				// Initialize runs after all the tuning above, so the car starts with these values.
				cc.Initialize();
			}
		}
		
		// selectedBus is still the chosen index here, so the player and the camera target are the
		// same bus that was left active.
		mainGame.SetPlayer(Busses[selectedBus].GetComponent<CarControl>());
		rotateAround.around = Busses[selectedBus].transform;
	}
	
	void Update () 
	{

	}
}
