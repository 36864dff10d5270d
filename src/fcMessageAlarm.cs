/// <summary>
/// Local notification alarms. Local notifications are a device service, so nothing is scheduled
/// or cleared.
/// </summary>
public class fcMessageAlarm
{
    private static fcMessageAlarm _instance = null;
    public static fcMessageAlarm Instance {
        get {
            if (_instance == null) _instance = new fcMessageAlarm();
            return _instance;
        }
    }

    public static void Initialize()
    {
        if (_instance == null) _instance = new fcMessageAlarm();
    }

    public void ClearAlarm()
    {
    }

    public void CheckAndSetAlarm()
    {
    }
}
