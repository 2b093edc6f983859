// Stand-in for the Unity engine: Animator and state machine behaviours (parameters are kept; no animation runs).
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
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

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

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
        public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(StringToHash(name), out var v) ? v : 0f;
        // A trigger is a bool parameter that stays set (no state machine consumes it).
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_Bools[id] = true;

        // No controller assets exist here: there are no states to play and none carries a behaviour.
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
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
