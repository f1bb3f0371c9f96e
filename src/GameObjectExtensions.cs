using UnityEngine;

public static class GameObjectExtensions
{
    // True when the object carries a component of type T (T may be an interface).
    public static bool HasComponent<T>(this GameObject self)
    {
        return self != null && self.GetComponent(typeof(T)) != null;
    }
}
