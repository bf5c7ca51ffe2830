/// <summary>
/// Creates one shared T with its parameterless constructor on first Instance access, with creation
/// guarded by a lock.
/// </summary>
public class SingletonNoMono<T> where T : new()
{
    private static T mInstance = default(T);
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (mInstance == null)
                {
                    mInstance = new T();
                }
            }
            return mInstance;
        }
    }
}
