// Stand-in for the car physics controller plug-in: only the fields the game sets. It drives
// nothing (physics is not simulated): canControl (true: a car starts drivable), steerAngle and
// maxspeed are kept for the game and tests to read.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public float steerAngle;
    public float maxspeed;
}
