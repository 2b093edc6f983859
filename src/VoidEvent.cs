using System;
using UnityEngine.Events;

/// <summary>
/// Argument-less event of the tween effects (TweenEffectBase), shown in the inspector like a button's
/// onClick.
/// </summary>
[Serializable]
public class VoidEvent : UnityEvent
{
}
