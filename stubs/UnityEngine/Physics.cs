// Stand-in for the Unity engine: 3D colliders and cloth (plain holders; nothing is simulated), and the Assertions namespace.
namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }
}

namespace UnityEngine
{
    // The cloth simulation component: a holder of the capsules it collides with.
    public class Cloth : Component
    {
        public CapsuleCollider[] capsuleColliders = new CapsuleCollider[0];
    }
}

namespace UnityEngine.Assertions
{
    // Named by a using line; no member is called.
    public static class Assert { }
}
