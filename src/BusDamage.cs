using UnityEngine;

/// <summary>
/// On the bus's body collider. Each collision's start lowers MainGame's Health by the impact speed
/// in m/s, less the share the Resistance upgrade takes off (MainGame.DamageReduction) and the share
/// a soft hit object takes off (its Softness); hitting a traffic car or the AutoDriving car also
/// counts a crashed car.
/// </summary>
public class BusDamage : MonoBehaviour {

	// Layer 10 is the ground (TrafficCar's ground mask); touching it is no impact.
	protected int GroundLayer = 10;

	void OnCollisionEnter (Collision c) {
		if (c.collider.gameObject.layer == GroundLayer) return;
		Softness soft = null;
		bool car = false;
		for (Transform t = c.collider.transform; t != null; t = t.parent) {
			if (soft == null) soft = t.GetComponent<Softness>();
			car |= t.GetComponent<TrafficCar>() != null || t.GetComponent<AutoDriving>() != null;
		}
		MainGame.Instance.Health -= c.relativeVelocity.magnitude * (1f - MainGame.DamageReduction) * (soft != null ? 1f - soft.DamageReduction : 1f);
		if (car) MainGame.Instance.CarsCrashed++;
	}
}
