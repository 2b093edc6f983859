/*
 * Half a second after start, sets the hinge joint's maximum motor torque to zero and keeps its
 * other motor settings.
 */
using UnityEngine;

public class ResetHingeJointMotorSpeed : MonoBehaviour
{
    private HingeJoint2D jointComponent;
    
    // Start is called before the first frame update
    void Start()
    {
        jointComponent = GetComponent<HingeJoint2D>();
        Invoke(nameof(ResetPositions), 0.5f);
    }

    private void ResetPositions()
    {
        // The motor is a struct value, so the changed copy has to be assigned back.
        JointMotor2D jointMotor2D = jointComponent.motor;
        jointMotor2D.maxMotorTorque = 0f;
        jointComponent.motor = jointMotor2D;
    }
}
