/*
 * Poses the target elbow and wrist at random rotations and picks a new pose once the player's
 * elbow and wrist both match it. Both checks compare world rotations and need an angle under 30
 * degrees. Each random pose tilts up to 90 degrees either way about x and z, with no turn about y.
 */
using UnityEngine;

public class ArmTarget : MonoBehaviour
{
    public Transform ElbowJoint;
    public Transform WristJoint;

    public Transform PlayerElbow;
    public Transform PlayerWrist;

    // Use this for initialization
    void Start()
    {
        GenerateNewPosition();
    }

    private void GenerateNewPosition()
    {
        Quaternion newelbowrot = Quaternion.Euler(Random.RandomRange(-90f, 90f), 0, Random.RandomRange(-90f, 90f));
        Quaternion newwristrot = Quaternion.Euler(Random.RandomRange(-90f, 90f), 0, Random.RandomRange(-90f, 90f));

        ElbowJoint.rotation = newelbowrot;
        WristJoint.rotation = newwristrot;
    }

    // Update is called once per frame
    void Update()
    {
        bool ElbowGood = false;
        bool WristGood = false;

        if (Quaternion.Angle(PlayerElbow.rotation, ElbowJoint.rotation) < 30) ElbowGood = true;
        if (Quaternion.Angle(PlayerWrist.rotation, WristJoint.rotation) < 30) WristGood = true;

        if (WristGood && ElbowGood)
            GenerateNewPosition();
    }
}
