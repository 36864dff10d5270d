/// <summary>
/// One shared T per type argument, made once through its parameterless constructor.
/// </summary>
public class fcSingleton<T> where T : class, new()
{
    private static readonly T s_Instance = new T();
    public static T Instance
    {
        get
        {
            return s_Instance;
        }
    }
}
