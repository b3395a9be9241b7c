using UnityEngine;

/// <summary>
/// Tweens transform.position (MoveTo).
/// </summary>
public class PositionTweener : Vector3Tweener
{
    protected override Vector3 Value
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}
