/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
public class SingleBase<T> where T : class, new()
{
    private static T instance;
    public static T getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
