// Stand-in for the vehicle physics package (Edy's Vehicle Physics: CarControl). A plain stand-in:
// plain kinematics, no forces. Motor input speeds the car up along transform.forward, brake slows
// it (and, when stopped, backs it up), steer turns it (yaw proportional to speed and steerMax);
// each frame every wheel's WheelCollider.rpm is set from that speed. The tuning fields the game
// sets are kept; only motorMax, brakeMax and steerMax shape the motion.
using UnityEngine;

public class CarFrictionCurve
{
	public float grip = 1000f;
	public float gripRange = 5f;
}

public class CarControl : MonoBehaviour
{
	public WheelCollider WheelFL;
	public WheelCollider WheelFR;
	public WheelCollider WheelRL;
	public WheelCollider WheelRR;

	public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve();
	public float steerMax = 45f;
	public float motorMax = 1f;
	public float brakeMax = 1f;
	public float autoSteerLevel = 1f;
	public bool autoMotorMax = true;
	public bool autoBrakeMax = true;
	public float antiRollLevel = 1f;
	public float motorPerformancePeak = 5f;
	public float motorForceFactor = 1f;
	public float motorBalance = 0.5f;
	public float brakeForceFactor = 1f;
	public float brakeBalance = 0.5f;
	public float sidewaysDriftFriction = 0.35f;
	public float staticFrictionMax = 1500f;
	public float frontSidewaysGrip = 1f;
	public float rearSidewaysGrip = 1f;

	/// <summary>When set, the inputs come from the "Horizontal" and "Vertical" axes each frame.</summary>
	public bool readUserInput = false;
	public float steerInput;   // -1 (left) .. 1 (right)
	public float motorInput;   // 0 .. 1
	public float brakeInput;   // 0 .. 1

	// Motion constants: full throttle reaches 10 + 5 x motorMax m/s (10..20) at 4 x motorMax m/s²;
	// full brake takes 10 x brakeMax m/s² off; reversing goes up to 5 m/s; rolling loses 1 m/s².
	const float ReverseAcceleration = 3f;
	const float ReverseTopSpeed = 5f;
	const float RollingLoss = 1f;
	const float YawPerMetrePerSteerDegree = 0.12f;   // full lock of 55° turns 6.6° a metre (~9 m radius)

	float speed;   // used when the car has no Rigidbody; otherwise its velocity holds the speed

	/// <summary>Applies the settings; the stand-in reads them every frame, so nothing to do.</summary>
	public void Initialize() { }

	void Update()
	{
		if (readUserInput)
		{
			float vertical = Input.GetAxis("Vertical");
			steerInput = Input.GetAxis("Horizontal");
			motorInput = Mathf.Max(vertical, 0f);
			brakeInput = Mathf.Max(-vertical, 0f);
		}
		float dt = Time.deltaTime;
		float steer = Mathf.Clamp(steerInput, -1f, 1f);
		float motor = Mathf.Clamp01(motorInput);
		float brake = Mathf.Clamp01(brakeInput);

		Rigidbody body = rigidbody;
		float v = body != null ? Vector3.Dot(body.velocity, transform.forward) : speed;
		float topSpeed = Mathf.Clamp(10f + 5f * motorMax, 10f, 20f);
		float acceleration = 4f * Mathf.Max(motorMax, 0.5f);
		float deceleration = 10f * Mathf.Max(brakeMax, 0.3f);

		if (brake > 0f && motor <= 0f && v <= 0.05f)
			v = Mathf.Max(v - brake * ReverseAcceleration * dt, -ReverseTopSpeed);   // stopped or reversing: back up
		else if (v >= 0f)
			v = Mathf.Clamp(v + (motor * acceleration - brake * deceleration - (motor > 0f ? 0f : RollingLoss)) * dt, 0f, topSpeed);
		else
			v = Mathf.Min(v + (motor * deceleration + RollingLoss) * dt, 0f);      // rolling back: motor stops it first

		float yaw = steer * steerMax * YawPerMetrePerSteerDegree * v * dt;
		transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;
		transform.position += transform.forward * (v * dt);

		if (body != null) body.velocity = transform.forward * v;
		else speed = v;

		SetRpm(WheelFL, v);
		SetRpm(WheelFR, v);
		SetRpm(WheelRL, v);
		SetRpm(WheelRR, v);
	}

	static void SetRpm(WheelCollider wheel, float v)
	{
		if (wheel == null) return;
		wheel.rpm = wheel.radius > 0f ? v / (2f * Mathf.PI * wheel.radius) * 60f : 0f;
	}
}
