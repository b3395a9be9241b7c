using UnityEngine;

/// <summary>
/// Tweens RectTransform.anchoredPosition (AnchorTo); z is carried but not stored.
/// </summary>
public class AnchorPositionTweener : Vector3Tweener
{
    protected override Vector3 Value
    {
        get { return GetComponent<RectTransform>().anchoredPosition; }
        set { GetComponent<RectTransform>().anchoredPosition = value; }
    }
}
