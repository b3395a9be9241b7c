/// <summary>
/// Easing equations for the animation extensions: each maps value 0..1 between start and end.
/// </summary>
public static class EasingEquations
{
    public static float Linear(float start, float end, float value)
    {
        return (end - start) * value + start;
    }

    public static float EaseInQuad(float start, float end, float value)
    {
        return (end - start) * value * value + start;
    }

    public static float EaseOutQuart(float start, float end, float value)
    {
        value--;
        return -(end - start) * (value * value * value * value - 1) + start;
    }
}
