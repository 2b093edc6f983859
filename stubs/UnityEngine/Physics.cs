// Stand-in for the Unity engine: 3D colliders (plain holders; nothing is simulated).
namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }
}
