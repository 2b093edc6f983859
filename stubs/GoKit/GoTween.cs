// Stand-in for GoKit: the tween (AbstractGoTween, GoTween) and its enums. A tween changes its target's properties
// (named in its GoTweenConfig) from the values they have when it starts to the end values, over duration seconds
// per iteration, once it is added to Go and playing; Go's hidden runner advances it each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

// Families in the usual order (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce), three modes each.
public enum GoEaseType
{
    Linear,
    SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut,
    QuartIn, QuartOut, QuartInOut, QuintIn, QuintOut, QuintInOut, ExpoIn, ExpoOut, ExpoInOut,
    CircIn, CircOut, CircInOut, ElasticIn, ElasticOut, ElasticInOut, BackIn, BackOut, BackInOut,
    BounceIn, BounceOut, BounceInOut,
    Punch
}

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoUpdateType { Update, LateUpdate, TimeScaleIndependentUpdate }

public enum GoTweenState { Running, Paused, Complete, Destroyed }

public abstract class AbstractGoTween
{
    public GoTweenState state { get; protected set; } = GoTweenState.Paused;
    public bool autoRemoveOnComplete = true;
    public bool isReversed { get; private set; }
    internal float duration, delay;
    internal int iterations;
    internal GoLoopType loopType;
    internal GoUpdateType updateType;

    internal Action<AbstractGoTween> onBegin, onUpdate, onComplete, onIterationStart, onIterationEnd;
    double elapsed, delayElapsed; // double, so 60 frames of 1/60 s make a whole second
    int iterationsDone;
    bool didBegin, iterationStarted;

    bool Finite => iterations >= 0;
    float TotalDuration => duration * iterations;

    // Reads the start values the first time the tween runs.
    internal abstract void Prepare();

    // Sets the properties at the given time (0..duration) of one iteration.
    internal abstract void Apply(float time);

    internal void Update(double dt)
    {
        if (state != GoTweenState.Running) return;
        if (delayElapsed < delay)
        {
            delayElapsed += dt;
            if (delayElapsed < delay) return;
            dt = delayElapsed - delay;
            delayElapsed = delay;
        }
        Prepare();
        if (!didBegin)
        {
            didBegin = true;
            Call(onBegin);
        }
        if (!iterationStarted)
        {
            iterationStarted = true;
            Call(onIterationStart);
        }
        elapsed += dt;
        bool done = Finite && (duration <= 0f || elapsed >= TotalDuration);
        if (done) elapsed = TotalDuration;
        Render();
        Call(onUpdate);
        int finished = done ? iterations : duration <= 0f ? iterationsDone : (int)(elapsed / duration);
        while (iterationsDone < finished && state != GoTweenState.Destroyed)
        {
            iterationsDone++;
            Call(onIterationEnd);
            if (!done || iterationsDone < iterations) Call(onIterationStart);
        }
        if (done && state == GoTweenState.Running) Finish();
    }

    void Render()
    {
        int k = 0;
        double local = duration;
        if (duration > 0f)
        {
            k = (int)(elapsed / duration);
            local = elapsed - k * duration;
            if (Finite && k >= iterations)
            {
                k = Math.Max(0, iterations - 1);
                local = duration;
            }
        }
        if (isReversed)
        {
            local = duration - local;
            if (Finite) k = Math.Max(0, iterations - 1 - k);
        }
        Apply((float)(loopType == GoLoopType.PingPong && k % 2 == 1 ? duration - local : local));
    }

    void Finish()
    {
        state = GoTweenState.Complete;
        Call(onComplete);
        if (autoRemoveOnComplete) Go.removeTween(this);
    }

    public void play()
    {
        if (state != GoTweenState.Destroyed) state = GoTweenState.Running;
    }

    public void pause()
    {
        if (state != GoTweenState.Destroyed) state = GoTweenState.Paused;
    }

    // Back to the start (the end when reversed); skipDelay leaves out the delay on the next play.
    public void rewind(bool skipDelay = true)
    {
        elapsed = 0;
        iterationsDone = 0;
        iterationStarted = false;
        delayElapsed = skipDelay ? delay : 0;
        if (didBegin) Render();
    }

    // Plays the other way from where the tween is now.
    public void reverse()
    {
        isReversed = !isReversed;
        if (Finite)
        {
            elapsed = TotalDuration - elapsed;
            iterationsDone = duration > 0f ? Math.Min(iterations, (int)(elapsed / duration)) : 0;
        }
    }

    // Jumps to the end and completes (not for endless tweens).
    public void complete()
    {
        if (!Finite || state == GoTweenState.Destroyed) return;
        Prepare();
        didBegin = true;
        bool open = iterationStarted && iterationsDone < iterations;
        elapsed = TotalDuration;
        iterationsDone = iterations;
        Render();
        if (open) Call(onIterationEnd);
        Finish();
    }

    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    void Call(Action<AbstractGoTween> callback)
    {
        if (callback != null) callback(this);
    }
}

public class GoTween : AbstractGoTween
{
    internal readonly object target;
    readonly GoEaseType easeType;
    readonly bool isFrom;

    readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    bool prepared;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        delay = config.delay;
        iterations = config.iterations;
        loopType = config.loopType;
        updateType = config.propertyUpdateType;
        easeType = config.easeType;
        isFrom = config.isFrom;
        onBegin = config.onBeginHandler;
        onUpdate = config.onUpdateHandler;
        onComplete = config.onCompleteHandler;
        onIterationStart = config.onIterationStartHandler;
        onIterationEnd = config.onIterationEndHandler;
        foreach (var p in config.properties) properties.Add(p.Copy());
    }

    internal override void Prepare()
    {
        if (prepared) return;
        prepared = true;
        foreach (var p in properties.ToArray())
        {
            if (!p.Prepare(target, isFrom))
            {
                Debug.LogWarning("GoKit: " + (target == null ? "null" : target.GetType().Name) + " has no property '" + p.name + "' of that kind to tween; it is left out");
                properties.Remove(p);
            }
        }
    }

    internal override void Apply(float time)
    {
        float e = GoEasing.Evaluate(easeType, time, duration);
        foreach (var p in properties) p.Apply(e);
    }
}

// The usual easing curves. Each family has an "in" curve; "out" and "in-out" are made from it. Punch goes out
// and back to the start, swinging and dying away.
internal static class GoEasing
{
    internal static float Evaluate(GoEaseType ease, float time, float duration)
    {
        if (ease == GoEaseType.Punch)
        {
            if (duration <= 0f || time <= 0f || time >= duration) return 0f;
            float p = time / duration;
            return (float)(Math.Pow(2, -10 * p) * Math.Sin(p * 2 * Math.PI / 0.3));
        }
        if (duration <= 0f || time >= duration) return 1f;
        if (time <= 0f) return 0f;
        float t = time / duration;
        int code = (int)ease - (int)GoEaseType.SineIn;
        if (code < 0 || ease > GoEaseType.BounceInOut) return t;
        return DG.Tweening.Easing.Curve(code, t);
    }
}
