/*
 * Moves relative to the parent, so a moving parent carries the tween along.
 */
using UnityEngine;

/// <summary>
/// Tweens transform.localPosition (MoveToLocal).
/// </summary>
public class LocalPositionTweener : Vector3Tweener
{
    protected override Vector3 Value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }
}
