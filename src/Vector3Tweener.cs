using System;
using UnityEngine;

/// <summary>
/// Moves one Vector3 of its object from where it is to a target over a duration, one step each
/// frame, with an easing equation; the subclass names the value. A finished tween only disables
/// itself, so the next tween of the same kind on the object reuses the component.
/// </summary>
public abstract class Vector3Tweener : MonoBehaviour
{
    Vector3 start;
    Vector3 end;
    float duration;
    float time;
    Func<float, float, float, float> equation;

    protected abstract Vector3 Value { get; set; }

    /// <summary>
    /// Replaces the tween of kind T running on the target's object. A duration of 0 or less sets
    /// the target value at once; no equation means Linear.
    /// </summary>
    public static void Play<T>(Component target, Vector3 end, float duration, Func<float, float, float, float> equation) where T : Vector3Tweener
    {
        T tweener = target.GetComponent<T>();
        if (tweener == null)
        {
            tweener = target.gameObject.AddComponent<T>();
        }
        tweener.start = tweener.Value;
        tweener.end = end;
        tweener.duration = duration;
        tweener.time = 0;
        tweener.equation = equation ?? EasingEquations.Linear;
        if (duration <= 0)
        {
            tweener.Value = end;
        }
        tweener.enabled = duration > 0;
    }

    void Update()
    {
        time += Time.deltaTime;
        // The last step lands exactly on the target.
        if (time >= duration)
        {
            Value = end;
            enabled = false;
            return;
        }
        float t = time / duration;
        Value = new Vector3(equation(start.x, end.x, t), equation(start.y, end.y, t), equation(start.z, end.z, t));
    }

    /// <summary>
    /// Like a coroutine, a tween ends where it is when its object is deactivated.
    /// </summary>
    void OnDisable()
    {
        enabled = false;
    }
}
