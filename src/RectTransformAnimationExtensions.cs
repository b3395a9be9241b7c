using UnityEngine;

/// <summary>
/// Slides a UI panel's anchored position from where it is to a target, frame by frame.
/// </summary>
public static class RectTransformAnimationExtensions
{
    /// <summary>
    /// Without a duration the slide takes 0.2 s, the time its callers wait for it.
    /// </summary>
    public static void AnchorTo(this RectTransform t, Vector3 position, float duration = 0.2f)
    {
        Vector3Tweener.Play<AnchorPositionTweener>(t, position, duration, null);
    }
}
