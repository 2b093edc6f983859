/*
 * Detaches a debris piece: RedirectJoint either rebuilds the given hinge on jointTarget with the
 * same body and anchors or unparents jointTarget, then unparents detachablePart.
 */
using View;
using UnityEngine;
using Logic;

namespace View
{
    public class DebrisPartView : MonoBehaviour
    {
        public GameObject detachablePart;

        public GameObject jointTarget;

        public void RedirectJoint(HingeJoint2D joint)
        {
            if (joint.connectedBody != null)
            {
                // Copying the body and both anchors keeps jointTarget hinged at the point the old
                // joint held.
                HingeJoint2D hingeJoint2D= jointTarget.AddComponent<HingeJoint2D>();
                hingeJoint2D.connectedBody = joint.connectedBody;
                hingeJoint2D.anchor = joint.anchor;
                hingeJoint2D.connectedAnchor = joint.connectedAnchor;
            }
            else if (jointTarget != null)
            {
                jointTarget.transform.parent = null;
            }

            if (detachablePart != null)
            {
                detachablePart.transform.parent = null;
            }
        }
    }
}
