// Stand-in for GoKit: GoTweenConfig, the fluent description of a tween (its properties by name, ease, delay,
// iterations, update type, callbacks), and the property tween that reads and writes a target's member by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal Action<AbstractGoTween> onBeginHandler, onUpdateHandler, onCompleteHandler, onIterationStartHandler, onIterationEndHandler;

    public float delay;
    public int iterations = 1; // -1 repeats for ever
    public GoLoopType loopType;
    public GoEaseType easeType;
    public bool isFrom; // plays from the end values back to the current ones
    public GoUpdateType propertyUpdateType;

    GoTweenConfig Add(string name, object endValue, bool isRelative)
    {
        properties.Add(new GoTweenProperty(name, endValue, isRelative));
        return this;
    }

    // Transform members
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) => Add("position", endValue, isRelative);
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) => Add("localPosition", endValue, isRelative);
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) => Add("localScale", endValue, isRelative);
    public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) => Add("localEulerAngles", endValue, isRelative);

    // RectTransform members
    public GoTweenConfig anchoredPosition(Vector3 endValue, bool isRelative = false) => Add("anchoredPosition", new Vector2(endValue.x, endValue.y), isRelative);
    public GoTweenConfig sizeDelta(Vector2 endValue, bool isRelative = false) => Add("sizeDelta", endValue, isRelative);

    // Any float property or field of the target, by name.
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) => Add(propertyName, endValue, isRelative);

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig setUpdateType(GoUpdateType setUpdateType)
    {
        propertyUpdateType = setUpdateType;
        return this;
    }

    public GoTweenConfig onBegin(Action<AbstractGoTween> onBegin)
    {
        onBeginHandler = onBegin;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
    {
        onUpdateHandler = onUpdate;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }

    public GoTweenConfig onIterationStart(Action<AbstractGoTween> onIterationStart)
    {
        onIterationStartHandler = onIterationStart;
        return this;
    }

    public GoTweenConfig onIterationEnd(Action<AbstractGoTween> onIterationEnd)
    {
        onIterationEndHandler = onIterationEnd;
        return this;
    }
}

// One member of the target (a public property or field holding a float, Vector2 or Vector3) going to an end value.
internal sealed class GoTweenProperty
{
    internal readonly string name;
    readonly object endValue;
    readonly bool isRelative;
    Action<float> apply;

    internal GoTweenProperty(string name, object endValue, bool isRelative)
    {
        this.name = name;
        this.endValue = endValue;
        this.isRelative = isRelative;
    }

    internal GoTweenProperty Copy() => new GoTweenProperty(name, endValue, isRelative);

    // Reads the start value; false when the target has no such member of the end value's kind.
    internal bool Prepare(object target, bool isFrom)
    {
        if (target == null || name == null) return false;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        Func<object> get;
        Action<object> set;
        var property = target.GetType().GetProperty(name, flags);
        var field = property == null ? target.GetType().GetField(name, flags) : null;
        if (property != null && property.CanRead && property.CanWrite && property.PropertyType == endValue.GetType())
        {
            get = () => property.GetValue(target);
            set = v => property.SetValue(target, v);
        }
        else if (field != null && field.FieldType == endValue.GetType())
        {
            get = () => field.GetValue(target);
            set = v => field.SetValue(target, v);
        }
        else
        {
            return false;
        }

        object start = get();
        if (endValue is float f)
        {
            float a = (float)start, b = isRelative ? a + f : f;
            if (isFrom) { var c = a; a = b; b = c; }
            apply = e => set(a + (b - a) * e);
        }
        else if (endValue is Vector2 v2)
        {
            Vector2 a = (Vector2)start, b = isRelative ? a + v2 : v2;
            if (isFrom) { var c = a; a = b; b = c; }
            apply = e => set(new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e));
        }
        else
        {
            Vector3 a = (Vector3)start, b = isRelative ? a + (Vector3)endValue : (Vector3)endValue;
            if (isFrom) { var c = a; a = b; b = c; }
            apply = e => set(a + (b - a) * e);
        }
        return true;
    }

    internal void Apply(float e)
    {
        if (apply != null) apply(e);
    }
}
