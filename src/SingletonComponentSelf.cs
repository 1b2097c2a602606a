using UnityEngine;

/// <summary>
/// Base of a component that registers itself as instance when it wakes. A subclass with its own
/// Awake overrides this one and calls base.Awake().
/// </summary>
public class SingletonComponentSelf<T> : MonoBehaviour where T : SingletonComponentSelf<T>
{
    public static T instance { get; private set; }

    protected virtual void Awake()
    {
        instance = (T)this;
    }
}
