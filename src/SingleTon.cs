using UnityEngine;

/// <summary>
/// One shared instance of T, created on first use; dropped when the engine is reset.
/// </summary>
public class SingleTon<T> where T : new()
{
    private static T instance;

    static SingleTon()
    {
        Engine.Resetting += () => instance = default(T);
    }

    public static T Instance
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
