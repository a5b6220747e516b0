/*
 * Component singleton: Instance adds T to a new GameObject when none is registered, and Awake
 * registers every instance Unity wakes, so the most recently awakened one is returned.
 */
using UnityEngine;


public class UnityInstanceBase<T> : MonoBehaviour where T : UnityInstanceBase<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject(typeof(T) + "(Instance)");

                instance = gameObject.AddComponent<T>();

            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
