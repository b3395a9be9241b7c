/*
 * Lets Vector3Tweener animate local scale by reading and writing transform.localScale as its
 * value.
 */
using UnityEngine;

/// <summary>
/// Tweens transform.localScale (ScaleTo).
/// </summary>
public class ScaleTweener : Vector3Tweener
{
    protected override Vector3 Value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }
}
