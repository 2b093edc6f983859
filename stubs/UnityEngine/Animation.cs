// Stand-in for the Unity engine: Animator and state machine behaviours (bool parameters and triggers are kept; no animation runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();

        // A stable hash of the name (FNV-1a), the same for a name and its hash everywhere.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
        public void SetInteger(int id, int value) { }
        public void SetFloat(string name, float value) { }
        // A trigger is a bool parameter that stays set (no state machine consumes it).
        public void SetTrigger(int id) => m_Bools[id] = true;

        // No controller assets exist here: there are no states to play and none carries a behaviour.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { }
        // Steps the animation by deltaTime; with no states there is nothing to advance.
        public void Update(float deltaTime) { }
        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
