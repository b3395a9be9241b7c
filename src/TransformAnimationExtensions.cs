using System;
using UnityEngine;

/// <summary>
/// Animates a transform from where it is to a target over duration seconds, frame by frame.
/// A new call replaces the running tween of the same kind on that object.
/// </summary>
public static class TransformAnimationExtensions
{
    public static void MoveToLocal(this Transform t, Vector3 position, float duration, Func<float, float, float, float> equation = null)
    {
        Vector3Tweener.Play<LocalPositionTweener>(t, position, duration, equation);
    }

    public static void MoveTo(this Transform t, Vector3 position, float duration)
    {
        Vector3Tweener.Play<PositionTweener>(t, position, duration, null);
    }

    public static void ScaleTo(this Transform t, Vector3 scale, float duration)
    {
        Vector3Tweener.Play<ScaleTweener>(t, scale, duration, null);
    }
}
