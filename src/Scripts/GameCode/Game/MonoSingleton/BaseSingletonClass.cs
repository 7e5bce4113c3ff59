/// <summary>
/// 普通类单例基类, 第一次访问Instance时创建
/// </summary>
public class BaseSingletonClass<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // The first read builds T with its parameterless constructor; every later read returns
            // that same object.
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
