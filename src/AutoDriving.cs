/*
 * Drives an object along a straight line from where it starts, in the forward direction it had at
 * Start, and spins its wheel children to match. Update sets the position directly from
 * DistanceTravelled, which loops back after Distance units, so the object repeats the same stretch
 * of road. A collision with certain colliders hands the object to physics and ends the driving.
 */
using UnityEngine;

public class AutoDriving : MonoBehaviour
{
    public float Speed = 25, Distance = 400;
    public float WaitTime = 0;
    protected Vector3 StartPosition, Forward;
    protected float DistanceTravelled;
    protected Transform[] Wheels;
    protected float Rotation;
    protected bool dead;
	
    void Start()
    {
        // Holds at most four wheel transforms; with fewer than four children named "Wheel", the
        // array is cut to the wheels found.
        Wheels = new Transform[4];
        int amount = 0;
        for(int i = 0;i<transform.childCount;i++){
            Transform child = transform.GetChild(i);
            if(child.name.StartsWith("Wheel")){
                Wheels [amount] = child;
                amount++;
                if(amount == 4){break;}
            }
        }
        System.Array.Resize(ref Wheels, amount);
        // WaitTime becomes a head start: WaitTime 2 at Speed 25 places the object 50 units along
        // the line. Because it is then zeroed, Update's wait branch only runs if WaitTime is set
        // again after Start.
        DistanceTravelled += WaitTime * Speed;
        WaitTime = 0;
        StartPosition = transform.position;
        Forward = transform.forward;
    }
	
    void OnCollisionExit(Collision c)
    {
        // All three collision callbacks run the same code. Touching a collider whose parent is
        // named "CollidersBody" or "Colliders" makes the rigidbody non-kinematic with gravity,
        // launched at the driving velocity, and dead stops Update from moving it again.
        if(!dead && c.collider.transform.parent != null){
            if(c.collider.transform.parent.name == "CollidersBody" || c.collider.transform.parent.name == "Colliders"){
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
                rigidbody.velocity = Forward * Speed;
                dead = true;
            }
        }
    }
    void OnCollisionStay(Collision c)
    {
        if(!dead && c.collider.transform.parent != null){
            if(c.collider.transform.parent.name == "CollidersBody" || c.collider.transform.parent.name == "Colliders"){
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
                rigidbody.velocity = Forward * Speed;
                dead = true;
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if(!dead && c.collider.transform.parent != null){
            if(c.collider.transform.parent.name == "CollidersBody" || c.collider.transform.parent.name == "Colliders"){
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
                rigidbody.velocity = Forward * Speed;
                dead = true;
            }
        }
    }
    void Update()
    {
        if (WaitTime > 0) {
            WaitTime -= Time.deltaTime;
            return;
        }
        if(!dead){
            DistanceTravelled += Time.deltaTime * Speed;
            // Subtracting Distance once wraps the object back toward its start, so at Speed 25 and
            // Distance 400 it jumps back every 16 seconds.
            if (DistanceTravelled > Distance) {
                DistanceTravelled -= Distance;
            }
            // Wheels turn 20 degrees per unit travelled, which is 500 degrees per second at Speed
            // 25.
            Rotation += Time.deltaTime * Speed * 20;
            if (Rotation > 360) {
                Rotation -= 360;
            }
            Quaternion rot = Quaternion.AngleAxis (Rotation, new Vector3 (1, 0, 0));
            foreach (Transform t in Wheels) {
                t.transform.localRotation = rot;
            }
            transform.position = StartPosition + (Forward * DistanceTravelled);
        }
    }
}
