/*
 * Moves the menu camera between named viewpoints built from its own children. Each child whose
 * name ends in "Position" adds an entry keyed by the name without that suffix; the entry holds the
 * child's position and, as the look target, its first child's position. Setting CurrentTarget, or
 * changing WheelNum while at "Wheels", starts an eased move from wherever the camera is.
 * OnTargetReached fires when the move ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
        
    protected Dictionary<string, Target> Positions = new Dictionary<string, Target>();
    public string CurrentTarget = string.Empty;
    public delegate void TargetReached(string Target);
    public TargetReached OnTargetReached;
    public static MenuCamera Instance;
    public int WheelNum = 0;
    public int LastWheelNum = 0;
    public float Phase = 1f;
    protected string LastTarget = string.Empty;
    protected Vector3 LastPosition = Vector3.zero;
    protected Vector3 LastTargetPosition = Vector3.zero;
    void Start()
    {
        Instance = this;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.name.EndsWith("Position"))
            {

                // Removing 8 characters strips "Position", so "GaragePosition" becomes "Garage".
                // Every such child needs a child of its own, and keys must be unique.
                Positions.Add(child.name.Substring(0, child.name.Length - 8), new Target
                        {
                            Pos=child.position,
                            TargetPos = child.GetChild(0).position
                        }
                    );
            }
        }

        if (CurrentTarget == string.Empty)
        {
            CurrentTarget = "Start";
        }

        // The starting target, either the inspector value or "Start", must exist among the
        // children or this lookup throws.
        transform.position = Positions[CurrentTarget].Pos;
        transform.rotation = Quaternion.LookRotation(Positions[CurrentTarget].TargetPos - Positions[CurrentTarget].Pos);
        LPosition = Positions[CurrentTarget].Pos;
        LTargetPosition = Positions[CurrentTarget].TargetPos;
        LastTarget = CurrentTarget;
    }

    public void SetPosition(string name)
    {
        CurrentTarget = name;
    }

    public void Play()
    {
        Phase=0;
    }

    string Reached=string.Empty;


    protected Vector3 LPosition = Vector3.zero;
    protected Vector3 LTargetPosition = Vector3.zero;

    void Update()
    {

        // An unknown target name is ignored until one that exists is set. The move starts from
        // LPosition, the last drawn pose, so a move interrupted midway continues from where it
        // stopped.
        if ((CurrentTarget == "Wheels" && WheelNum != LastWheelNum) || (CurrentTarget != LastTarget && Positions.ContainsKey(CurrentTarget)))
        {
            LastPosition = LPosition;
            LastTargetPosition = LTargetPosition;
            LastWheelNum = WheelNum;
            LastTarget = CurrentTarget;
            Phase = 0f;
        }
        
        if (Phase < 1f)
        {
            // Unscaled time keeps the move running while Time.timeScale is 0. At 0.6 per second, a
            // move takes about 1.7 seconds.
            Phase += Time.unscaledDeltaTime * 0.6f;
            if (Phase >= 1f)
            {
                if (OnTargetReached != null)
                {
                    OnTargetReached(LastTarget);
                }
                Phase = 1f;
            }
            var phase = Transition.QUAD_EASEOUT.GetValue(Phase);
            var position = Positions[LastTarget].Pos;
            var targetPosition = Positions[LastTarget].TargetPos;
            if (LastTarget == "Wheels")
            {
                var positionSpan = Positions["WheelsEnd"].Pos - Positions["Wheels"].Pos;
                var targetSpan =  Positions["WheelsEnd"].TargetPos  - Positions["Wheels"].TargetPos;
                // WheelNum slides the view along the line from Wheels to WheelsEnd in ninths, so
                // WheelNum 3 sits a third of the way along. This needs a "WheelsEnd" entry.
                position += positionSpan / 9f * WheelNum;
                targetPosition += targetSpan / 9f * WheelNum;
            }

            var npos = LastPosition + (position - LastPosition) * phase;
            var ntarg = LastTargetPosition + (targetPosition - LastTargetPosition) * phase;

            LPosition = npos;
            LTargetPosition = ntarg;
            transform.position = npos;
            transform.rotation = Quaternion.LookRotation(ntarg - npos);
        }
    }
    

    protected class Target
    {
        public Vector3 Pos;
        public Vector3 TargetPos;
    }
}
