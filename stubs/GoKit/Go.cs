// Stand-in for GoKit: Go, the list of running tweens, and its hidden runner (a MonoBehaviour on a GameObject made
// on demand and kept across scene loads) that advances them each frame: in Update on scaled or unscaled time, or in
// LateUpdate, as each tween's update type says. A tween whose target (an engine object) was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    internal static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    // Makes a tween of target's properties to the config's end values and plays it.
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        addTween(tween);
        tween.play();
        return tween;
    }

    public static void addTween(AbstractGoTween tween)
    {
        GoKitRunner.Ensure();
        if (tween != null && !tweens.Contains(tween)) tweens.Add(tween);
    }

    public static bool removeTween(AbstractGoTween tween)
    {
        return tweens.Remove(tween);
    }

    public static void killAllTweensWithTarget(object target)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t is GoTween g && ReferenceEquals(g.target, target)) t.destroy();
        }
    }
}

internal sealed class GoKitRunner : MonoBehaviour
{
    static GoKitRunner instance;

    internal static void Ensure()
    {
        if (instance != null) return;
        // A new runner (first use, or the old one went with the engine's objects): old tweens go too.
        Go.tweens.Clear();
        var go = new GameObject("[GoKit]");
        instance = go.AddComponent<GoKitRunner>();
        DontDestroyOnLoad(go);
    }

    void Update()
    {
        Step(GoUpdateType.Update, Time.deltaTime);
        Step(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
    }

    void LateUpdate()
    {
        Step(GoUpdateType.LateUpdate, Time.deltaTime);
    }

    static void Step(GoUpdateType type, float dt)
    {
        foreach (var t in Go.tweens.ToArray())
        {
            if (t.updateType != type || t.state != GoTweenState.Running || !Go.tweens.Contains(t)) continue;
            if (t is GoTween g && g.target is UnityEngine.Object o && o == null)
            {
                t.destroy(); // its target was destroyed
                continue;
            }
            try
            {
                t.Update(dt);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
