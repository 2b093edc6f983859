// Stand-in for the Unity engine: ParticleSystem (play state and module values are kept; particles are only counted and timed).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmitting = 1 }
    public enum ParticleSystemStopAction { Callback = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constantMax = constant };
        }

        // Module structs hold their system, so setting a member of a copy sets the system's value.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public MinMaxCurve startLifetime { get => m_System.m_StartLifetime; set => m_System.m_StartLifetime = value; }
            public ParticleSystemStopAction stopAction { get => m_System.m_StopAction; set => m_System.m_StopAction = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get => m_System.m_EmissionEnabled; set => m_System.m_EmissionEnabled = value; }
            public MinMaxCurve rate { get => m_System.m_Rate; set => m_System.m_Rate = value; }
        }

        float m_Duration = 5f;
        MinMaxCurve m_StartLifetime = 5f;
        MinMaxCurve m_StartSpeed = 5f;
        MinMaxCurve m_Rate = 10f;
        ParticleSystemStopAction m_StopAction;
        bool m_EmissionEnabled = true;
        // Run state is not copied by Instantiate (a plain class): a copy plays from its own creation, as with play on awake.
        sealed class RunState { public bool playing = true; public float start = Time.time, aliveUntil; }
        readonly RunState m_Run = new RunState();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public float startLifetime { get => m_StartLifetime.constantMax; set => m_StartLifetime = value; }
        public float startSpeed { get => m_StartSpeed.constantMax; set => m_StartSpeed = value; }

        // With no inspector data, a system plays once, as a one-shot effect: particles live until its duration plus their lifetime.
        bool Alive => (m_Run.playing && Time.time < m_Run.start + m_Duration + startLifetime) || Time.time < m_Run.aliveUntil;

        public bool IsAlive(bool withChildren)
        {
            if (!withChildren) return Alive;
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps.Alive) return true;
            return false;
        }

        public void Play()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!ps.m_Run.playing) ps.m_Run.start = Time.time;
                ps.m_Run.playing = true;
            }
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                if (ps.m_Run.playing) ps.m_Run.aliveUntil = Mathf.Max(ps.m_Run.aliveUntil, Time.time + ps.startLifetime);
                ps.m_Run.playing = false;
            }
        }

        public void Emit(int count)
        {
            if (count > 0) m_Run.aliveUntil = Mathf.Max(m_Run.aliveUntil, Time.time + startLifetime);
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
