/// <summary>
/// Easing curves in the (t, start, change, duration) form: the value goes from start at t = 0 to
/// start + change at t = duration.
/// </summary>
public static class MyEase
{
    public static float easeTween(MyEaseType type, float t, float start, float change, float duration)
    {
        t /= duration;

        switch (type)
        {
            case MyEaseType.easeInQuad:
                return change * t * t + start;
            case MyEaseType.easeOutQuad:
                return -change * t * (t - 2f) + start;
            case MyEaseType.easeInOutQuad:
                t *= 2f;
                if (t < 1f)
                {
                    return change / 2f * t * t + start;
                }
                t -= 1f;
                return -change / 2f * (t * (t - 2f) - 1f) + start;
            default:
                return change * t + start;
        }
    }
}
