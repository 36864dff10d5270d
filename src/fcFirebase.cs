/// <summary>
/// Firebase start-up. Push messaging is a device service, so there is nothing to start here.
/// </summary>
public static class fcFirebase
{
    public static void Initialize()
    {
    }
}
