using UnityEngine;

/// <summary>
/// Base of a component that exists once in the scene: instance is the live object of type T, null
/// when there is none. The found object is cached and looked up again once it is destroyed.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    private static T cachedInstance;

    public static T instance
    {
        get
        {
            if (cachedInstance == null)
            {
                cachedInstance = FindObjectOfType<T>();
            }
            return cachedInstance;
        }
    }
}
