using UnityEngine;

/// <summary>
/// Colours a soldier or ship by colour style (the faction id its callers pass): every sprite of
/// the object and its children takes colors[style]. A style with no colour leaves them as they are.
/// </summary>
public class SwapColor : MonoBehaviour
{
    public Color[] colors;

    public void Show(int style)
    {
        if (style >= colors.Length)
        {
            return;
        }
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = colors[style];
        }
    }
}
