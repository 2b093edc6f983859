// Stand-in for DOTween (DG.Tweening): the hidden runner. A MonoBehaviour on a GameObject made on demand and kept
// across scene loads advances every running tween each frame: Update for normal tweens (scaled time, or unscaled
// time after SetUpdate(true)), LateUpdate for late ones and FixedUpdate for fixed ones.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent instance;

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                // A new runner (first use, or the old one went with the engine's objects): old tweens go too.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        void Update()
        {
            Step(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        }

        void LateUpdate()
        {
            Step(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        }

        void FixedUpdate()
        {
            Step(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
        }

        static void Step(UpdateType type, float scaled, float unscaled)
        {
            // Tweens added during the step (by callbacks) wait for the next frame.
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (!t.active || t.sequenceParent != null || t.updateType != type) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.DoKill(false); // its target was destroyed
                    continue;
                }
                try
                {
                    t.Update(t.isIndependentUpdate ? unscaled : scaled);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween's target could not be set and the tween was killed: " + e);
                    t.DoKill(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }
    }
}
