/*
 * Drives a car model along a randomly branching chain of waypoints, one step per frame. Start or
 * SetWaypoint measures the axle spacing, body height and the body's share of the wheelbase, then
 * fills a queue of WaypointCount waypoints. Update steers toward the head of the queue and sets
 * throttle from how sharply the path ahead bends. It then moves the rear axle forward, shifts the
 * front axle sideways, snaps both to the layer-10 surface, and rebuilds the body pose from the two
 * axles. Every RayCastEvery+1 frames, two forward probes on layer 15 set or release braking, which
 * takes effect on later frames.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {

	public Transform Body;
	public Transform[] SteeringWheels;
	public Transform FrontWheels;
	public Transform RearWheels;

	public float WheelRadius = 0.25f;

	protected float MaxSteering = 45f;
	protected float SteeringPower = 5f;
	protected float Accleration = 3f;
	protected float MaxSpeed = 25f;
	protected float MinSpeed = 10f;
	protected float SteeringPredictionLength = 10f;

	protected float Speed = 0f;
	protected float Steering = 0f;
	protected float WheelAngle = 0f;

	protected float FrontRearAxis = 0f;
	protected float BodyHeight = 0f;

	public TrafficWaypoint currentWaypoint;
	/// <summary>
	/// Queue of upcoming waypoints. Index 0 is the current steering target, and Update reads
	/// indices 0 to WaypointCount-1.
	/// </summary>
	public System.Collections.Generic.List<TrafficWaypoint> NextWaypoints = new System.Collections.Generic.List<TrafficWaypoint>();
	protected int WaypointCount = 5;

	protected int LayerMask = 1 << 10;
	protected float BodyDistance = 0f;

	/// <summary>
	/// The counter runs from 0 to RayCastEvery, so probes fire once every six frames.
	/// </summary>
	protected int RayCastEvery = 5;
	protected int RayCastCounter = 0;

	protected float Gravity = 9.1f;
	
	protected bool Brake = false;
	protected bool ReleaseBrake = false;

	protected int CarLayerMask = 1 << 15;

	/// <summary>
	/// The zero guard skips setup when SetWaypoint already ran before Start.
	/// </summary>
	void Start () {
		if (FrontRearAxis == 0) {
			FrontRearAxis = Vector3.Distance (FrontWheels.localPosition, RearWheels.localPosition);
			BodyHeight = Body.transform.localPosition.y - FrontWheels.transform.localPosition.y;
			for (int i = 0; i < WaypointCount; i++) {
				GetNewWaypoint();
			}
			// Fraction of the wheelbase between the rear axle and the body. For example, a body 1
			// unit from the rear on a 2.5 wheelbase gives 0.4, and the body is placed 40% of the
			// way toward the front axle.
			BodyDistance = Vector3.Distance(Body.transform.localPosition, RearWheels.localPosition) / FrontRearAxis;
		}

	}

	/// <summary>
	/// The first call enqueues currentWaypoint. Each later call appends a randomly picked
	/// connection of the last queued waypoint (Random.Range with int arguments excludes its upper
	/// bound).
	/// </summary>
	void GetNewWaypoint () {
		if (NextWaypoints.Count == 0) {
			NextWaypoints.Add(currentWaypoint);
		} else {
			NextWaypoints.Add(NextWaypoints[NextWaypoints.Count-1].Connections[Random.Range (0, NextWaypoints[NextWaypoints.Count-1].Connections.Count)]);
		}
	}

	/// <summary>
	/// Teleports the car onto w, rebuilds the queue from w, and restarts it from rest and straight
	/// steering.
	/// </summary>
	public void SetWaypoint (TrafficWaypoint w) {

		if (FrontRearAxis == 0) {
			FrontRearAxis = Vector3.Distance (FrontWheels.localPosition, RearWheels.localPosition);
			BodyHeight = Body.transform.localPosition.y - FrontWheels.transform.localPosition.y;
			BodyDistance = Vector3.Distance(Body.transform.localPosition, RearWheels.localPosition) / FrontRearAxis;
		}

		currentWaypoint = w;
		NextWaypoints = new System.Collections.Generic.List<TrafficWaypoint>();
		for (int i = 0; i < WaypointCount; i++) {
			GetNewWaypoint ();
		}
		RearWheels.transform.position = w.transform.position;
		FrontWheels.transform.position = w.transform.position;
		Body.transform.position = w.transform.position;
		// Needs at least two queued waypoints, so WaypointCount must stay at two or more.
		Body.transform.rotation = Quaternion.LookRotation (NextWaypoints [0].transform.position - NextWaypoints [1].transform.position);
		Steering = 0;
		Speed = 0;
	}

	void Update () {

		if (currentWaypoint == null) {
			return;
		}
		
		float DTurn = 0;
		float PathAhead = 0;
		// Sums the sideways turn at each waypoint, measured in the previous waypoint's local frame
		// at equal height. Only segments whose running path length stays under
		// SteeringPredictionLength count. With segments of 4, 5 and 3, the first two count (4, 9),
		// and the third (12) is dropped.
		for (int i = 0; i < WaypointCount-1; i++) {
			PathAhead += Vector3.Distance (NextWaypoints [i].transform.position, NextWaypoints [i + 1].transform.position);
			if (PathAhead < SteeringPredictionLength) {
				Vector3 RelativeToForward = NextWaypoints [i].transform.InverseTransformPoint (new Vector3 (NextWaypoints [i + 1].transform.position.x, NextWaypoints [i].transform.position.y, NextWaypoints [i + 1].transform.position.z));
				DTurn += Mathf.Abs (RelativeToForward.x);
			}
		}

		Vector3 Relative = Body.transform.InverseTransformPoint (new Vector3 (NextWaypoints [0].transform.position.x, Body.transform.position.y, NextWaypoints [0].transform.position.z));
		
		// The sideways share of the flattened direction to the target, from -1 (left) to 1
		// (right).
		float TargetSteer = Relative.x / Relative.magnitude;
		
		// Steering moves toward TargetSteer at 2 units per second and is clamped so it never
		// overshoots.
		if (TargetSteer > Steering) {
			
			Steering += 2 * Time.deltaTime;
			if (Steering > TargetSteer) {
				Steering = TargetSteer;
			}
		}
		
		if (TargetSteer < Steering) {
			
			Steering -= 2 * Time.deltaTime;
			if (Steering < TargetSteer) {
				Steering = TargetSteer;
			}
		}
		
		// Popping and refilling keeps the queue at WaypointCount entries.
		if (Relative.magnitude < 2) {
			NextWaypoints.RemoveAt (0);
			GetNewWaypoint ();
		}
		
		float Throttle = 0;
		
		// A straight path gives full throttle. DTurn 0.3 gives 0.7. DTurn 1 or more coasts.
		if (DTurn < 1f) {
			Throttle = 1-DTurn;
		} else {
			Throttle = 0;
		}
		
		if (Brake) {
			Throttle = 0;
		}
		if(Speed < MinSpeed && !Brake) {
			Throttle = 1;
		}
		Speed += Throttle * Accleration * Time.deltaTime;

		// With no throttle, the car slows at 15 units per second² and stops at zero.
		if (Throttle == 0) {
			Speed -= 15 * Time.deltaTime;
			if(Speed < 0) {Speed = 0;}
		}

		if (Speed > MaxSpeed) {
			Speed = MaxSpeed;
		}
		Steering = Mathf.Clamp (Steering, -1, 1);
		
		foreach (Transform t in SteeringWheels) {
		
			// Wheel yaw comes from steering, and roll comes from the accumulated WheelAngle.
			t.localRotation = Quaternion.AngleAxis(Steering * MaxSteering, new Vector3(0, 1, 0)) * Quaternion.AngleAxis(WheelAngle, new Vector3(-1,0,0));
		}
		
		WheelAngle += Speed * Time.deltaTime;
		
		Vector3 RearMove = Body.transform.rotation * new Vector3(0, 0, Speed) * Time.deltaTime;
		RearWheels.transform.position += RearMove;
		
		RaycastHit Hit = new RaycastHit ();
		
		// Casts down from 2 above the wheel for 6 units, so ground up to 4 below is found. The
		// wheel is lifted by WheelRadius above the hit.
		if (Physics.Raycast (new Vector3 (RearWheels.transform.position.x, RearWheels.transform.position.y + 2, RearWheels.transform.position.z), new Vector3 (0, -1, 0), out Hit, 6, LayerMask)) {
			RearWheels.transform.position = Hit.point + new Vector3 (0, WheelRadius, 0);
		}
		
		// Only the sideways x part is used. For example, Speed 10, wheelbase 2.5 and steering 0.5
		// (22.5°) give 20·sin22.5° ≈ 7.7 units per second sideways.
		Vector3 FrontVelocity = (Quaternion.AngleAxis (Steering * MaxSteering, new Vector3 (0, 1, 0)) * new Vector3 (0, 0, (1 / FrontRearAxis) * SteeringPower * Speed));
		
		Vector3 FrontPosition = FrontWheels.transform.position + ((Body.rotation * new Vector3 (FrontVelocity.x, 0, 0)) * Time.deltaTime);
		
		if (Physics.Raycast (new Vector3 (FrontPosition.x, FrontPosition.y + 2, FrontPosition.z), new Vector3 (0, -1, 0), out Hit, 6, LayerMask)) {
			FrontPosition = Hit.point + new Vector3 (0, WheelRadius, 0);
		}
		// A release flagged last frame clears Brake only here, after this frame's throttle already
		// used it.
		if (ReleaseBrake) {
			Brake = false;
			ReleaseBrake = false;
		}


		//RACAST
		float ColliderTest = 2 + Speed / 2;
		float BodyWidth = 1.5f;
		// Probe length grows with speed: at Speed 10 it reaches FrontRearAxis + 7. The +0.1 keeps
		// the probe direction nonzero at standstill.
		if (RayCastCounter == RayCastEvery) {
			Vector3 RightProbe = Body.transform.position + Body.transform.rotation * new Vector3(BodyWidth / 2, 0, -FrontRearAxis/2);
			Vector3 LeftProbe = Body.transform.position + Body.transform.rotation * new Vector3(BodyWidth / -2, 0, -FrontRearAxis/2);
			Vector3 ProbeDirection = (Body.rotation * new Vector3 (FrontVelocity.x, 0, 0) + Body.rotation * new Vector3(0, 0, Speed + 0.1f)).normalized;
			if(Physics.Raycast(RightProbe, ProbeDirection, out Hit, FrontRearAxis + ColliderTest, CarLayerMask) ||  Physics.Raycast(LeftProbe, ProbeDirection, out Hit, FrontRearAxis + ColliderTest, CarLayerMask)) {
				Brake = true;
			} else {
				Debug.DrawLine(RightProbe, RightProbe + ProbeDirection * (FrontRearAxis + ColliderTest), Color.green, 20);
				Debug.DrawLine(LeftProbe, LeftProbe + ProbeDirection * (FrontRearAxis + ColliderTest), Color.green, 20);
				ReleaseBrake = true;
			}
		}

		// The body faces from the rear axle to the shifted front point, which is what turns the
		// car.
		Body.transform.rotation = Quaternion.LookRotation (FrontPosition - RearWheels.transform.position);
		
		Body.transform.position = RearWheels.position + (FrontPosition - RearWheels.position) * BodyDistance + new Vector3 (0, BodyHeight, 0);
		
		// The front axle is reset to exactly FrontRearAxis ahead along the new heading.
		FrontWheels.transform.position = RearWheels.transform.position + Body.transform.rotation * new Vector3 (0, 0, FrontRearAxis);
		
		RearWheels.localRotation = Body.transform.rotation * Quaternion.AngleAxis(WheelAngle, new Vector3(1,0,0));
		FrontWheels.localRotation = Body.transform.rotation;

		if (RayCastCounter == RayCastEvery) {
			RayCastCounter = 0;
		} else {
			RayCastCounter ++;
		}


	}
}
