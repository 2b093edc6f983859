/*
 * Places this object once, at start, as a 15-unit-thick bar lying just outside one chosen edge of
 * the main camera's orthographic view and spanning that edge's full length. It reads the camera
 * only in Start, so later camera or aspect changes do not move it.
 */
using UnityEngine;

namespace Opencoding.Console.Demo
{
    /// <summary>
    /// Attaches a GameObject to a screen edge. For demo purposes only.
    /// </summary>
    class AttachToScreenEdge : MonoBehaviour
    {
        [SerializeField]
        private Edge _edge;

        private void Start()
        {
            float thickness = 15F;
            float halfThickness = thickness / 2F;

            UnityEngine.Camera camera = UnityEngine.Camera.main;
            // orthographicSize is half the view height; for example, size 5 with aspect 1.6 gives
            // halfWidth 8.
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * camera.aspect;

            switch (_edge)
            {
            case AttachToScreenEdge.Edge.LEFT:
            {
                // Offsetting by half the thickness puts the inner face on the edge: with halfWidth
                // 8, x is -15.5, so the bar covers x from -23 to -8.
                transform.position = new UnityEngine.Vector3(-halfWidth - halfThickness, 0F, 0F);
                transform.localScale = new UnityEngine.Vector3(thickness, halfHeight * 2F, 1F);
            } break;
            case Edge.RIGHT:
            {
                transform.position = new UnityEngine.Vector3(halfWidth + halfThickness, 0F, 0F);
                transform.localScale = new UnityEngine.Vector3(thickness, halfHeight * 2F, 1F);
            } break;
            case Edge.BOTTOM:
            {
                transform.position = new UnityEngine.Vector3(0F, -halfHeight - halfThickness, 0F);
                transform.localScale = new UnityEngine.Vector3(halfWidth * 2F, thickness, 1F);
            } break;
            }

        }

        public AttachToScreenEdge()
        {
        }

        private enum Edge
        {
            LEFT,
            RIGHT,
            BOTTOM
        }
    }
}
