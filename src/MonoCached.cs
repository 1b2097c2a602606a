using UnityEngine;

/// <summary>
/// Base of components that keep their own GameObject at hand.
/// </summary>
public class MonoCached : MonoBehaviour
{
    private GameObject _cachedGameObject;

    public GameObject cachedGameObject
    {
        get
        {
            if (_cachedGameObject == null)
            {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;
        }
    }
}
