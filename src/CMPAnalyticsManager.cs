/// <summary>
/// Consent (CMP) analytics. No analytics service is joined: nothing is recorded.
/// </summary>
public static class CMPAnalyticsManager
{
    public static void Initialize()
    {
    }

    public static void track()
    {
    }
}
