/*
 * A base class for rocket parts that welds each part to the rigidbody of its parent RocketManager
 * when it starts. The parent must already be set by then.
 */
using UnityEngine;

public class RocketPart : MonoBehaviour
{

    protected RocketManager r;
    public int cost = 1500;
    protected FixedJoint joint;

    // Use this for initialization
    protected void Start()
    {
        r = transform.parent.GetComponent<RocketManager>();
        joint = gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = r.rigidbody;
        // The low break torque lets twisting forces snap the part off the rocket.
        joint.breakTorque = 2;
    }
}
